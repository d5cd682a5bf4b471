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

		/// <summary>
		/// Creates new area settings.
		/// </summary>
		public GridCellAreaSettings()
		{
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
			if (direction < 0)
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
