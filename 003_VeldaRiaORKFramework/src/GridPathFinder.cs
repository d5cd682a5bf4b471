using System.Collections.Generic;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Finds the cells a combatant can move to on the battle grid (its move range) and the paths
	/// to them (breadth-first over neighbouring cells, using the cells' move costs).
	/// </summary>
	public class GridPathFinder
	{
		/// <summary>
		/// The cells the combatant can move to (reachable within its move range).
		/// </summary>
		public List<BattleGridCellComponent> availableTargets = new List<BattleGridCellComponent>();

		/// <summary>
		/// The cost to reach each found cell.
		/// </summary>
		protected Dictionary<BattleGridCellComponent, float> costs = new Dictionary<BattleGridCellComponent, float>();

		/// <summary>
		/// The cell each found cell is reached from.
		/// </summary>
		protected Dictionary<BattleGridCellComponent, BattleGridCellComponent> previous = new Dictionary<BattleGridCellComponent, BattleGridCellComponent>();

		/// <summary>
		/// Cells marked by other combatants' move selections aren't used.
		/// </summary>
		protected bool gridMoveSelectionAware = false;

		/// <summary>
		/// Creates a path finder.
		/// </summary>
		public GridPathFinder()
		{
		}

		/// <summary>
		/// Cells marked by other combatants (e.g. their selected move target) aren't used.
		/// </summary>
		public void SetGridMoveSelectionAware()
		{
			this.gridMoveSelectionAware = true;
		}

		/// <summary>
		/// Finds the cells the combatant can move to with its current or maximum move range.
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <param name="moveRangeType">The move range used.</param>
		public void CreateMoveRange(Combatant user, MoveRangeType moveRangeType)
		{
			this.CreateMoveRange(user, moveRangeType, null, null);
		}

		/// <summary>
		/// Finds the cells the combatant can move to.
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <param name="moveRangeType">The move range used.</param>
		/// <param name="passCheck">Cells the combatant can move over, null to use the cells' types.</param>
		/// <param name="targetCheck">Cells the combatant can move to, null for cells it can occupy.</param>
		public void CreateMoveRange(Combatant user, MoveRangeType moveRangeType, GridCellCheck passCheck, GridCellCheck targetCheck)
		{
			float range = MoveRangeType.Max == moveRangeType ? user.Battle.GridMoveRangeMax : user.Battle.GridMoveRange;
			this.Search(user, range, null, passCheck);
			this.availableTargets.Clear();
			foreach (BattleGridCellComponent cell in this.costs.Keys)
			{
				if (cell != user.Grid.Cell &&
					(targetCheck != null ? targetCheck(cell) : cell.CanOccupy(user)) &&
					(!this.gridMoveSelectionAware || cell.MarkedForCombatant == null || cell.MarkedForCombatant == user))
				{
					this.availableTargets.Add(cell);
				}
			}
		}

		/// <summary>
		/// Finds the path of the combatant to a cell (without range limit).
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <param name="target">The target cell.</param>
		public void CreatePathTo(Combatant user, BattleGridCellComponent target)
		{
			this.Search(user, float.PositiveInfinity, target, null);
			this.availableTargets.Clear();
			if (target != null && this.costs.ContainsKey(target))
			{
				this.availableTargets.Add(target);
			}
		}

		/// <summary>
		/// Adds the path to a found cell to a list (from the first step to the cell).
		/// </summary>
		/// <param name="target">The cell.</param>
		/// <param name="addStart">Adds the start cell as well.</param>
		/// <param name="list">The list.</param>
		/// <returns><c>true</c> if a path was found.</returns>
		public bool GetPath(BattleGridCellComponent target, bool addStart, ref List<BattleGridCellComponent> list)
		{
			if (target == null || !this.costs.ContainsKey(target))
			{
				return false;
			}
			List<BattleGridCellComponent> path = new List<BattleGridCellComponent>();
			BattleGridCellComponent cell = target;
			while (cell != null)
			{
				BattleGridCellComponent from;
				this.previous.TryGetValue(cell, out from);
				if (from != null || addStart)
				{
					path.Insert(0, cell);
				}
				cell = from;
			}
			list.AddRange(path);
			return true;
		}

		/// <summary>
		/// Gets the cost to reach a found cell, -1 if it wasn't found.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <returns>The cost.</returns>
		public float GetCost(BattleGridCellComponent cell)
		{
			float cost;
			return cell != null && this.costs.TryGetValue(cell, out cost) ? cost : -1;
		}

		/// <summary>
		/// Searches the cells reachable from the combatant's cell (cheapest cost first).
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <param name="range">The maximum cost.</param>
		/// <param name="target">Stops at this cell, null to search all.</param>
		/// <param name="passCheck">Cells the combatant can move over, null to use the cells' types.</param>
		protected void Search(Combatant user, float range, BattleGridCellComponent target, GridCellCheck passCheck)
		{
			this.costs.Clear();
			this.previous.Clear();
			BattleGridCellComponent start = user.Grid.Cell;
			if (start == null || ORK.Battle.Grid == null)
			{
				return;
			}
			List<BattleGridCellComponent> all = new List<BattleGridCellComponent>();
			ORK.Battle.Grid.GetCells(ref all, null);

			List<BattleGridCellComponent> open = new List<BattleGridCellComponent>();
			this.costs.Add(start, 0);
			this.previous.Add(start, null);
			open.Add(start);
			while (open.Count > 0)
			{
				int best = 0;
				for (int i = 1; i < open.Count; i++)
				{
					if (this.costs[open[i]] < this.costs[open[best]])
					{
						best = i;
					}
				}
				BattleGridCellComponent current = open[best];
				open.RemoveAt(best);
				if (current == target)
				{
					break;
				}
				for (int i = 0; i < all.Count; i++)
				{
					BattleGridCellComponent next = all[i];
					if (next != current &&
						current.CubeCoord.Distance(next.CubeCoord, true) == 1 &&
						this.CanPass(user, next, passCheck))
					{
						float cost = this.costs[current] + next.CellTypeSingle.GetMoveCost(user, next, current);
						float known;
						if (cost <= range && (!this.costs.TryGetValue(next, out known) || cost < known))
						{
							this.costs[next] = cost;
							this.previous[next] = current;
							if (!open.Contains(next))
							{
								open.Add(next);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks if the combatant can move over a cell: not blocked (unless passable) and not
		/// occupied by enemies (unless the combatant can move over them).
		/// </summary>
		/// <param name="user">The combatant.</param>
		/// <param name="cell">The cell.</param>
		/// <param name="passCheck">Cells the combatant can move over, null to use the cells' types.</param>
		/// <returns><c>true</c> if it can pass.</returns>
		protected bool CanPass(Combatant user, BattleGridCellComponent cell, GridCellCheck passCheck)
		{
			if (passCheck != null)
			{
				return passCheck(cell);
			}
			BattleGridCellType type = cell.CellType;
			if (type != null && type.blocked && !type.passable)
			{
				return false;
			}
			Combatant occupant = cell.MainOccupant;
			if (occupant != null && occupant != user)
			{
				return occupant.IsEnemy(user) ? user.Grid.MoveOverEnemies : user.Grid.MoveOverAllies;
			}
			return true;
		}
	}
}
