using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A range on the battle grid: all cells, the cells within a distance, a ring or a mask.
	/// </summary>
	public class GridRangeSetting : BaseData
	{
		[EditorHelp("Grid Shape", "Select the shape of the range:\n" +
			"- None: No cells.\n" +
			"- All: All cells.\n" +
			"- Range: The cells within the range.\n" +
			"- Mask: The cells of a mask.\n" +
			"- Ring: The cells between a minimum range and the range.", "")]
		public GridShapeType gridShapeType = GridShapeType.Range;

		[EditorHelp("Range", "The distance in cells.", "")]
		[EditorLimit(0, false)]
		public int gridRange = 1;

		[EditorHelp("Minimum Range", "The minimum distance in cells of a ring.", "")]
		[EditorCondition("gridShapeType", GridShapeType.Ring)]
		[EditorEndCondition]
		public int minRange = 1;

		[EditorHelp("Block Diagonal Distance 1", "Diagonal neighbours of square grids aren't at distance 1.", "")]
		public bool blockDiagonalDistance1 = false;

		[EditorCondition("gridShapeType", GridShapeType.Mask)]
		[EditorEndCondition]
		[EditorAutoInit]
		public GridShapeMask mask;

		/// <summary>
		/// Creates a new grid range.
		/// </summary>
		public GridRangeSetting()
		{
		}

		/// <summary>
		/// Checks if a cell is in range of an origin cell.
		/// </summary>
		/// <param name="origin">The origin cell.</param>
		/// <param name="cell">The cell.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(BattleGridCellComponent origin, BattleGridCellComponent cell)
		{
			if (origin == null || cell == null)
			{
				return false;
			}
			if (GridShapeType.All == this.gridShapeType)
			{
				return true;
			}
			else if (GridShapeType.Range == this.gridShapeType)
			{
				return origin.CubeCoord.Distance(cell.CubeCoord, this.blockDiagonalDistance1) <= this.gridRange;
			}
			else if (GridShapeType.Ring == this.gridShapeType)
			{
				int distance = origin.CubeCoord.Distance(cell.CubeCoord, this.blockDiagonalDistance1);
				return distance >= this.minRange && distance <= this.gridRange;
			}
			else if (GridShapeType.Mask == this.gridShapeType)
			{
				return this.mask != null && this.mask.CoordCount > 0 &&
					this.mask.Contains(cell.CubeCoord - origin.CubeCoord);
			}
			return false;
		}

		/// <summary>
		/// Adds the combatants on the cells in range of an origin cell to a list.
		/// </summary>
		/// <param name="user">The user (decides who is an enemy).</param>
		/// <param name="origin">The origin cell.</param>
		/// <param name="list">The list the combatants are added to.</param>
		/// <param name="check">Checks the cells, null for all cells.</param>
		/// <param name="isEnemy">Enemies of the user.</param>
		/// <param name="isDead">Dead combatants.</param>
		/// <param name="inBattle">Combatants in battle.</param>
		public virtual void GetCellCombatantsFromCell(Combatant user, BattleGridCellComponent origin, ref List<Combatant> list,
			GridCellCheck check, Consider isEnemy, Consider isDead, Consider inBattle)
		{
			List<BattleGridCellComponent> cells = new List<BattleGridCellComponent>();
			this.GetCells(user, origin, -1, ref cells);
			List<Combatant> onCell = new List<Combatant>();
			for (int i = 0; i < cells.Count; i++)
			{
				if (check == null || check(cells[i]))
				{
					onCell.Clear();
					cells[i].GetCombatants(ref onCell);
					for (int j = 0; j < onCell.Count; j++)
					{
						Combatant combatant = onCell[j];
						if (!list.Contains(combatant) &&
							(Consider.Ignore == isEnemy || combatant.IsEnemy(user) == (Consider.Yes == isEnemy)) &&
							(Consider.Ignore == isDead || combatant.Status.IsDead == (Consider.Yes == isDead)) &&
							(Consider.Ignore == inBattle || combatant.Battle.InBattle == (Consider.Yes == inBattle)))
						{
							list.Add(combatant);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the cells in range of an origin combatant's cell.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="origin">The origin combatant.</param>
		/// <param name="direction">The direction (unused for ranges, -1 for none).</param>
		/// <param name="list">The list the cells are added to.</param>
		public virtual void GetCells(Combatant user, Combatant origin, int direction, ref List<BattleGridCellComponent> list)
		{
			if (origin != null)
			{
				this.GetCells(user, origin.Grid.Cell, direction, ref list);
			}
		}

		/// <summary>
		/// Adds the cells in range of an origin cell.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="origin">The origin cell.</param>
		/// <param name="direction">The direction (unused for ranges, -1 for none).</param>
		/// <param name="list">The list the cells are added to.</param>
		public virtual void GetCells(Combatant user, BattleGridCellComponent origin, int direction, ref List<BattleGridCellComponent> list)
		{
			if (origin != null && ORK.Battle.Grid != null)
			{
				List<BattleGridCellComponent> cells = new List<BattleGridCellComponent>();
				ORK.Battle.Grid.GetCells(ref cells, null);
				for (int i = 0; i < cells.Count; i++)
				{
					if (!list.Contains(cells[i]) && this.InRange(origin, cells[i]))
					{
						list.Add(cells[i]);
					}
				}
			}
		}
	}
}
