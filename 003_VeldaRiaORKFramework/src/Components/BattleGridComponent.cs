using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// A battle grid: the cells (child objects with cell components) combatants are placed on
	/// and move over in grid battles.
	/// </summary>
	public class BattleGridComponent : MonoBehaviour
	{
		private static BattleGridCellType defaultCellType;

		/// <summary>
		/// The cells by coordinate.
		/// </summary>
		protected Dictionary<CubeCoord, BattleGridCellComponent> cells;

		/// <summary>
		/// The cells with a line highlight, by highlight.
		/// </summary>
		protected Dictionary<GridCellHighlight, List<BattleGridCellComponent>> lineHighlights =
			new Dictionary<GridCellHighlight, List<BattleGridCellComponent>>();

		/// <summary>
		/// The cell prefabs are shown.
		/// </summary>
		protected bool prefabsShown = true;

		/// <summary>
		/// The cell type of cells without cell type.
		/// </summary>
		public static BattleGridCellType DefaultCellType
		{
			get
			{
				if (BattleGridComponent.defaultCellType == null)
				{
					BattleGridComponent.defaultCellType = new BattleGridCellType("Default");
				}
				return BattleGridComponent.defaultCellType;
			}
		}

		/// <summary>
		/// Collects the cells of the grid (cell components in child objects).
		/// </summary>
		protected virtual void InitCells()
		{
			if (this.cells == null)
			{
				this.cells = new Dictionary<CubeCoord, BattleGridCellComponent>();
				BattleGridCellComponent[] found = this.GetComponentsInChildren<BattleGridCellComponent>(true);
				for (int i = 0; i < found.Length; i++)
				{
					found[i].Grid = this;
					if (!this.cells.ContainsKey(found[i].CubeCoord))
					{
						this.cells.Add(found[i].CubeCoord, found[i]);
					}
				}
			}
		}

		/// <summary>
		/// Gets the cell at a coordinate, or null.
		/// </summary>
		/// <param name="coord">The coordinate.</param>
		/// <returns>The cell.</returns>
		public virtual BattleGridCellComponent GetCell(CubeCoord coord)
		{
			this.InitCells();
			BattleGridCellComponent cell;
			return this.cells.TryGetValue(coord, out cell) ? cell : null;
		}

		/// <summary>
		/// Adds the cells passing a check to a list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="check">The check, null for all cells.</param>
		public virtual void GetCells(ref List<BattleGridCellComponent> list, GridCellCheck check)
		{
			this.InitCells();
			foreach (BattleGridCellComponent cell in this.cells.Values)
			{
				if (cell != null && !list.Contains(cell) && (check == null || check(cell)))
				{
					list.Add(cell);
				}
			}
		}

		/// <summary>
		/// Gets the nearest cell to a position within a distance.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="maxDistance">The maximum distance.</param>
		/// <param name="check">The check cells must pass, null for all cells.</param>
		/// <returns>The cell, or null.</returns>
		public virtual BattleGridCellComponent GetNearestCell(Vector3 position, float maxDistance, GridCellCheck check = null)
		{
			this.InitCells();
			BattleGridCellComponent nearest = null;
			float distance = maxDistance;
			foreach (BattleGridCellComponent cell in this.cells.Values)
			{
				if (cell != null && (check == null || check(cell)))
				{
					float d = Vector3.Distance(position, cell.transform.position);
					if (d <= distance)
					{
						distance = d;
						nearest = cell;
					}
				}
			}
			return nearest;
		}

		/// <summary>
		/// Gets the nearest cell to a combatant it can occupy.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns>The cell, or null.</returns>
		public virtual BattleGridCellComponent GetNearestFreeCell(Combatant combatant)
		{
			Vector3 position = combatant.GameObject != null ? combatant.GameObject.transform.position : this.transform.position;
			return this.GetNearestCell(position, float.PositiveInfinity,
				delegate (BattleGridCellComponent cell)
				{
					return cell.CanOccupy(combatant);
				});
		}

		/// <summary>
		/// Gets the nearest deployment cell to a combatant it can occupy.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="useFreeCell">Falls back to the nearest free cell without a free deployment cell.</param>
		/// <returns>The cell, or null.</returns>
		public virtual BattleGridCellComponent GetNearestDeploymentCell(Combatant combatant, bool useFreeCell)
		{
			Vector3 position = combatant.GameObject != null ? combatant.GameObject.transform.position : this.transform.position;
			BattleGridCellComponent cell = this.GetNearestCell(position, float.PositiveInfinity,
				delegate (BattleGridCellComponent c)
				{
					return c.deploymentCell && c.CanOccupy(combatant);
				});
			if (cell == null && useFreeCell)
			{
				cell = this.GetNearestFreeCell(combatant);
			}
			return cell;
		}

		/// <summary>
		/// Removes the cell type overrides of all cells.
		/// </summary>
		public virtual void ResetGridCellTypeOverrides()
		{
			this.InitCells();
			foreach (BattleGridCellComponent cell in this.cells.Values)
			{
				cell.CellTypeOverride = null;
			}
		}

		/// <summary>
		/// Shows the prefabs of the cells.
		/// </summary>
		public virtual void ShowGridPrefabs()
		{
			this.SetPrefabsActive(true);
		}

		/// <summary>
		/// Hides the prefabs of the cells.
		/// </summary>
		public virtual void HideGridPrefabs()
		{
			this.SetPrefabsActive(false);
		}

		/// <summary>
		/// Destroys the prefabs of the cells.
		/// </summary>
		public virtual void RemoveGridPrefabs()
		{
			this.InitCells();
			foreach (BattleGridCellComponent cell in this.cells.Values)
			{
				if (cell.PrefabInstance != null)
				{
					Destroy(cell.PrefabInstance);
					cell.PrefabInstance = null;
				}
			}
		}

		/// <summary>
		/// Activates or deactivates the prefabs of the cells.
		/// </summary>
		/// <param name="active">Active or not.</param>
		protected virtual void SetPrefabsActive(bool active)
		{
			this.InitCells();
			this.prefabsShown = active;
			foreach (BattleGridCellComponent cell in this.cells.Values)
			{
				if (cell.PrefabInstance != null)
				{
					cell.PrefabInstance.SetActive(active);
				}
			}
		}

		/// <summary>
		/// Adds a cell to a line highlight.
		/// </summary>
		/// <param name="type">The highlight.</param>
		/// <param name="line">The line highlight settings.</param>
		/// <param name="cell">The cell.</param>
		public virtual void LineHighlight(GridCellHighlight type, LineGridHighlight line, BattleGridCellComponent cell)
		{
			List<BattleGridCellComponent> list;
			if (!this.lineHighlights.TryGetValue(type, out list))
			{
				list = new List<BattleGridCellComponent>();
				this.lineHighlights.Add(type, list);
			}
			if (cell != null && !list.Contains(cell))
			{
				list.Add(cell);
				cell.Highlight(type);
			}
		}

		/// <summary>
		/// Adds cells to a line highlight.
		/// </summary>
		/// <param name="type">The highlight.</param>
		/// <param name="line">The line highlight settings.</param>
		/// <param name="cells">The cells.</param>
		public virtual void LineHighlight(GridCellHighlight type, LineGridHighlight line, List<BattleGridCellComponent> cells)
		{
			for (int i = 0; i < cells.Count; i++)
			{
				this.LineHighlight(type, line, cells[i]);
			}
		}

		/// <summary>
		/// Removes a cell from a line highlight.
		/// </summary>
		/// <param name="type">The highlight.</param>
		/// <param name="line">The line highlight settings.</param>
		/// <param name="cell">The cell.</param>
		public virtual void StopLineHighlight(GridCellHighlight type, LineGridHighlight line, BattleGridCellComponent cell)
		{
			List<BattleGridCellComponent> list;
			if (cell != null && this.lineHighlights.TryGetValue(type, out list) && list.Remove(cell))
			{
				cell.StopHighlight(type);
			}
		}

		/// <summary>
		/// Removes cells from a line highlight.
		/// </summary>
		/// <param name="type">The highlight.</param>
		/// <param name="line">The line highlight settings.</param>
		/// <param name="cells">The cells.</param>
		public virtual void StopLineHighlight(GridCellHighlight type, LineGridHighlight line, List<BattleGridCellComponent> cells)
		{
			for (int i = 0; i < cells.Count; i++)
			{
				this.StopLineHighlight(type, line, cells[i]);
			}
		}
	}
}
