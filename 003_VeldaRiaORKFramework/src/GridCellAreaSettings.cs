using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The area of grid cells a combatant occupies (e.g. large combatants using several cells),
	/// relative to its cell and direction.
	/// </summary>
	public class GridCellAreaSettings : BaseData
	{
		/// <summary>
		/// The cells of the area (around the combatant's cell at the center).
		/// </summary>
		public GridShapeMask mask = new GridShapeMask(1);

		[EditorHelp("In Local Space", "The area turns with the combatant's direction.\nIf disabled, the area keeps its orientation on the grid.", "")]
		public bool inLocalSpace = true;

		/// <summary>
		/// The area turns with the combatant's direction.
		/// </summary>
		public bool InLocalSpace
		{
			get { return this.inLocalSpace; }
		}

		/// <summary>
		/// Creates new area settings.
		/// </summary>
		public GridCellAreaSettings()
		{
		}

		/// <summary>
		/// Checks if all cells of the area around a cell exist and pass a check.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="call">The call.</param>
		/// <param name="cell">The combatant's cell.</param>
		/// <param name="direction">The combatant's direction, -1 for its current direction.</param>
		/// <param name="check">Checks the cells.</param>
		/// <returns><c>true</c> if all area cells pass.</returns>
		public virtual bool CheckSizeCells(Combatant combatant, IDataCall call, BattleGridCellComponent cell, int direction, GridCellCheck check)
		{
			if (cell == null)
			{
				return false;
			}
			List<BattleGridCellComponent> cells = new List<BattleGridCellComponent>();
			this.GetCells(combatant, call, cell, direction, null, true, ref cells);
			int needed = 0;
			int count = this.mask.CoordCount;
			for (int i = 0; i < count; i++)
			{
				if (this.mask.GetRotatedCoord(i, 0) != new CubeCoord(0, 0, 0))
				{
					needed++;
				}
			}
			if (cells.Count < needed)
			{
				return false;
			}
			for (int i = 0; i < cells.Count; i++)
			{
				if (check != null && !check(cells[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Adds the cells of the area around a cell to a list.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="call">The call.</param>
		/// <param name="cell">The combatant's cell.</param>
		/// <param name="direction">The combatant's direction (rotation steps), -1 for its current direction.</param>
		/// <param name="check">Checks the cells, null for all cells.</param>
		/// <param name="ignoreOrigin">The combatant's cell isn't added.</param>
		/// <param name="list">The list.</param>
		public virtual void GetCells(Combatant combatant, IDataCall call, BattleGridCellComponent cell, int direction,
			GridCellCheck check, bool ignoreOrigin, ref List<BattleGridCellComponent> list)
		{
			if (cell == null || cell.Grid == null)
			{
				return;
			}
			if (list == null)
			{
				list = new List<BattleGridCellComponent>();
			}
			if (!this.inLocalSpace)
			{
				direction = 0;
			}
			else if (direction < 0)
			{
				direction = BattleGridHelper.GetCombatantDirection(combatant, false);
			}
			int count = this.mask.CoordCount;
			for (int i = 0; i < count; i++)
			{
				CubeCoord offset = this.mask.GetRotatedCoord(i, direction);
				if (ignoreOrigin && offset == new CubeCoord(0, 0, 0))
				{
					continue;
				}
				BattleGridCellComponent areaCell = cell.Grid.GetCell(cell.CubeCoord + offset);
				if (areaCell != null && !list.Contains(areaCell) && (check == null || check(areaCell)))
				{
					list.Add(areaCell);
				}
			}
		}
	}
}
