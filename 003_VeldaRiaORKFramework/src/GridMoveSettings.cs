using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Grid move settings: how a combatant moves on the battle grid relative to its targets
	/// (e.g. toward or away from them) when it doesn't select the cell itself.
	/// </summary>
	public class GridMoveSettings : BaseData
	{
		[EditorHelp("Move Type", "Select how the combatant moves:\n" +
			"- Move Toward Target: To the reachable cell nearest to the targets.\n" +
			"- Flee From Target: To the reachable cell farthest from the targets.\n" +
			"- Random: To a random reachable cell.\n" +
			"- Grid Formation: To its position in the group's grid formation.\n" +
			"- Grid Cell Type: To the nearest reachable cell of a cell type.", "")]
		public AIGridMove moveType = AIGridMove.MoveTowardTarget;

		[EditorHelp("Cell Type", "The cell type moved to.", "")]
		[EditorCondition("moveType", AIGridMove.GridCellType)]
		[EditorEndCondition]
		public AssetSelection<BattleGridCellTypeAsset> cellType = new AssetSelection<BattleGridCellTypeAsset>();

		[EditorHelp("Move Range", "Select which move range is used.", "")]
		public MoveRangeType moveRangeType = MoveRangeType.Current;

		/// <summary>
		/// Creates new grid move settings.
		/// </summary>
		public GridMoveSettings()
		{
		}

		/// <summary>
		/// Creates the move action of a combatant.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="user">The combatant.</param>
		/// <param name="targets">The targets moved toward or away from.</param>
		/// <param name="passCheck">Cells the combatant can move over, null to use the cells' types.</param>
		/// <param name="targetCheck">Cells the combatant can move to, null for cells it can occupy.</param>
		/// <param name="action">The move action, null if the combatant can't move.</param>
		/// <param name="shortcut">The grid move shortcut used.</param>
		public virtual void GetMoveAction(IDataCall call, Combatant user, List<Combatant> targets,
			GridCellCheck passCheck, GridCellCheck targetCheck, out GridMoveAction action, IShortcut shortcut)
		{
			action = null;
			if (user == null || user.Grid.Cell == null || ORK.Battle.Grid == null)
			{
				return;
			}
			GridPathFinder finder = new GridPathFinder();
			finder.CreateMoveRange(user, this.moveRangeType, passCheck, targetCheck);
			if (finder.availableTargets.Count == 0)
			{
				return;
			}
			BattleGridCellComponent cell = null;
			if (AIGridMove.Random == this.moveType)
			{
				cell = finder.availableTargets[UnityEngine.Random.Range(0, finder.availableTargets.Count)];
			}
			else if (AIGridMove.GridCellType == this.moveType)
			{
				float best = float.MaxValue;
				for (int i = 0; i < finder.availableTargets.Count; i++)
				{
					if (BattleGridHelper.IsCellType(finder.availableTargets[i], this.cellType) &&
						finder.GetCost(finder.availableTargets[i]) < best)
					{
						best = finder.GetCost(finder.availableTargets[i]);
						cell = finder.availableTargets[i];
					}
				}
			}
			else if (targets != null && targets.Count > 0)
			{
				bool flee = AIGridMove.FleeFromTarget == this.moveType;
				float best = flee ? float.MinValue : float.MaxValue;
				for (int i = 0; i < finder.availableTargets.Count; i++)
				{
					float distance = this.GetDistance(finder.availableTargets[i], targets);
					if (flee ? distance > best : distance < best)
					{
						best = distance;
						cell = finder.availableTargets[i];
					}
				}
			}
			if (cell != null)
			{
				action = GridMoveSettings.CreateMoveAction(finder, user, cell);
			}
		}

		/// <summary>
		/// Creates the move action of a combatant to a cell found by a path finder, with the path
		/// to the cell and its move cost.
		/// </summary>
		/// <param name="finder">The path finder that found the cell.</param>
		/// <param name="user">The combatant.</param>
		/// <param name="cell">The cell moved to.</param>
		/// <returns>The move action.</returns>
		public static GridMoveAction CreateMoveAction(GridPathFinder finder, Combatant user, BattleGridCellComponent cell)
		{
			List<BattleGridCellComponent> cells = new List<BattleGridCellComponent>();
			finder.GetPath(cell, false, ref cells);
			List<GridPath.PathCell> path = new List<GridPath.PathCell>();
			for (int i = 0; i < cells.Count; i++)
			{
				path.Add(new GridPath.PathCell(cells[i]));
			}
			GridMoveAction action = new GridMoveAction(user, cell, null);
			action.GridPath = new GridPath(action, user, path, finder.GetCost(cell));
			return action;
		}

		/// <summary>
		/// Gets the summed distance of a cell to the targets' cells.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="targets">The targets.</param>
		/// <returns>The distance.</returns>
		protected virtual float GetDistance(BattleGridCellComponent cell, List<Combatant> targets)
		{
			float distance = 0;
			for (int i = 0; i < targets.Count; i++)
			{
				if (targets[i] != null && targets[i].Grid.Cell != null)
				{
					distance += cell.CubeCoord.Distance(targets[i].Grid.Cell.CubeCoord);
				}
			}
			return distance;
		}
	}
}
