using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Helper functions for battle grid cells.
	/// </summary>
	public static class BattleGridHelper
	{
		/// <summary>
		/// Gets the cell of a game object (or its parents), or null.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		/// <returns>The cell.</returns>
		public static BattleGridCellComponent GetCell(GameObject gameObject)
		{
			return gameObject != null ? gameObject.GetComponentInParent<BattleGridCellComponent>() : null;
		}

		/// <summary>
		/// Gets the first cell of the game objects, or null.
		/// </summary>
		/// <param name="gameObjects">The game objects.</param>
		/// <returns>The cell.</returns>
		public static BattleGridCellComponent GetCell(List<GameObject> gameObjects)
		{
			for (int i = 0; i < gameObjects.Count; i++)
			{
				BattleGridCellComponent cell = BattleGridHelper.GetCell(gameObjects[i]);
				if (cell != null)
				{
					return cell;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the cells of the game objects (each once).
		/// </summary>
		/// <param name="gameObjects">The game objects.</param>
		/// <returns>The cells.</returns>
		public static List<BattleGridCellComponent> GetCells(List<GameObject> gameObjects)
		{
			List<BattleGridCellComponent> list = new List<BattleGridCellComponent>();
			for (int i = 0; i < gameObjects.Count; i++)
			{
				BattleGridCellComponent cell = BattleGridHelper.GetCell(gameObjects[i]);
				if (cell != null && !list.Contains(cell))
				{
					list.Add(cell);
				}
			}
			return list;
		}

		/// <summary>
		/// Highlights a cell.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="type">The highlight.</param>
		public static void Highlight(BattleGridCellComponent cell, GridCellHighlight type)
		{
			if (cell != null)
			{
				cell.Highlight(type);
			}
		}

		/// <summary>
		/// Highlights cells.
		/// </summary>
		/// <param name="cells">The cells.</param>
		/// <param name="type">The highlight.</param>
		public static void Highlight(List<BattleGridCellComponent> cells, GridCellHighlight type)
		{
			if (cells != null)
			{
				for (int i = 0; i < cells.Count; i++)
				{
					BattleGridHelper.Highlight(cells[i], type);
				}
			}
		}

		/// <summary>
		/// Stops a cell's highlight.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="type">The highlight.</param>
		public static void StopHighlight(BattleGridCellComponent cell, GridCellHighlight type)
		{
			if (cell != null)
			{
				cell.StopHighlight(type);
			}
		}

		/// <summary>
		/// Stops cells' highlight.
		/// </summary>
		/// <param name="cells">The cells.</param>
		/// <param name="type">The highlight.</param>
		public static void StopHighlight(List<BattleGridCellComponent> cells, GridCellHighlight type)
		{
			if (cells != null)
			{
				for (int i = 0; i < cells.Count; i++)
				{
					BattleGridHelper.StopHighlight(cells[i], type);
				}
			}
		}

		/// <summary>
		/// Checks if a cell is of one of the cell types.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="cellTypes">The cell types.</param>
		/// <returns><c>true</c> if it is one of them.</returns>
		public static bool IsCellType(BattleGridCellComponent cell, AssetSelection<BattleGridCellTypeAsset>[] cellTypes)
		{
			if (cell != null && cellTypes != null)
			{
				for (int i = 0; i < cellTypes.Length; i++)
				{
					if (BattleGridHelper.IsCellType(cell, cellTypes[i]))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if a cell is of a cell type.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="cellType">The cell type.</param>
		/// <returns><c>true</c> if it is.</returns>
		public static bool IsCellType(BattleGridCellComponent cell, AssetSelection<BattleGridCellTypeAsset> cellType)
		{
			return cell != null && cellType != null && cellType.StoredAsset != null &&
				cell.CellType == cellType.StoredAsset.Settings;
		}

		/// <summary>
		/// Checks if a cell is empty (no occupants and guests).
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <returns><c>true</c> if empty.</returns>
		public static bool IsEmptyCell(BattleGridCellComponent cell)
		{
			return cell != null && cell.IsEmpty;
		}

		/// <summary>
		/// Checks if a cell isn't blocked.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <returns><c>true</c> if not blocked.</returns>
		public static bool IsUnblockedCell(BattleGridCellComponent cell)
		{
			return cell != null && !cell.IsBlocked;
		}

		/// <summary>
		/// Rotates a combatant towards a position; on square grids without diagonal rotation
		/// the rotation snaps to 90 degree steps.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="position">The position.</param>
		/// <param name="allowDiagonal">Diagonal rotation is allowed.</param>
		public static void RotateToPosition(Combatant combatant, Vector3 position, bool allowDiagonal)
		{
			if (combatant != null && combatant.GameObject != null)
			{
				Vector3 direction = position - combatant.GameObject.transform.position;
				direction.y = 0;
				if (direction.sqrMagnitude > 0)
				{
					float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
					float step = BattleGridType.Square == ORK.BattleGridSettings.type ?
						(allowDiagonal ? 45 : 90) : 60;
					angle = Mathf.Round(angle / step) * step;
					combatant.GameObject.transform.rotation = Quaternion.Euler(0, angle, 0);
				}
			}
		}

		/// <summary>
		/// The angle of one direction step: 90 degrees on square grids, 60 on hexagonal grids.
		/// </summary>
		/// <param name="allowDiagonal">Diagonal directions are used on square grids (45 degrees).</param>
		/// <returns>The angle.</returns>
		private static float DirectionStep(bool allowDiagonal)
		{
			return BattleGridType.Square == ORK.BattleGridSettings.type ? (allowDiagonal ? 45 : 90) : 60;
		}

		/// <summary>
		/// Gets the direction a combatant faces as number of direction steps.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="allowDiagonal">Diagonal directions are used on square grids.</param>
		/// <returns>The direction.</returns>
		public static int GetCombatantDirection(Combatant combatant, bool allowDiagonal)
		{
			if (combatant == null || combatant.GameObject == null)
			{
				return 0;
			}
			float step = BattleGridHelper.DirectionStep(allowDiagonal);
			int count = Mathf.RoundToInt(360 / step);
			int direction = Mathf.RoundToInt(combatant.GameObject.transform.eulerAngles.y / step);
			return ((direction % count) + count) % count;
		}

		/// <summary>
		/// Converts a direction to its angle.
		/// </summary>
		/// <param name="direction">The direction.</param>
		/// <param name="allowDiagonal">Diagonal directions are used on square grids.</param>
		/// <returns>The angle.</returns>
		public static float DirectionToAngle(int direction, bool allowDiagonal)
		{
			return direction * BattleGridHelper.DirectionStep(allowDiagonal);
		}
	}
}
