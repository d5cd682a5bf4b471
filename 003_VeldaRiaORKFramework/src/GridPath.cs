using System.Collections.Generic;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The path of a combatant over grid cells (e.g. the cells an action moves it over) and the
	/// move cost of the path, consumed from the combatant's grid move range.
	/// </summary>
	public class GridPath
	{
		/// <summary>
		/// A cell of the path and the move cost of entering it.
		/// </summary>
		public class PathCell
		{
			/// <summary>
			/// The cell.
			/// </summary>
			public BattleGridCellComponent cell;

			/// <summary>
			/// The move cost of entering the cell.
			/// </summary>
			public float moveCost = 1;

			/// <summary>
			/// Creates a path cell with a move cost of 1.
			/// </summary>
			/// <param name="cell">The cell.</param>
			public PathCell(BattleGridCellComponent cell)
			{
				this.cell = cell;
			}

			/// <summary>
			/// Creates a path cell.
			/// </summary>
			/// <param name="cell">The cell.</param>
			/// <param name="moveCost">The move cost of entering the cell.</param>
			public PathCell(BattleGridCellComponent cell, float moveCost)
			{
				this.cell = cell;
				this.moveCost = moveCost;
			}
		}

		/// <summary>
		/// The action the path belongs to.
		/// </summary>
		protected BaseAction action;

		/// <summary>
		/// The combatant moving along the path.
		/// </summary>
		protected Combatant user;

		/// <summary>
		/// The remaining cells of the path.
		/// </summary>
		protected List<PathCell> path;

		/// <summary>
		/// The total move cost not yet consumed.
		/// </summary>
		protected float moveCost = 0;

		/// <summary>
		/// Creates a path.
		/// </summary>
		/// <param name="action">The action the path belongs to.</param>
		/// <param name="user">The combatant moving along the path.</param>
		/// <param name="path">The cells of the path.</param>
		/// <param name="moveCost">The total move cost.</param>
		public GridPath(BaseAction action, Combatant user, List<PathCell> path, float moveCost)
		{
			this.action = action;
			this.user = user;
			this.path = path != null ? path : new List<PathCell>();
			this.moveCost = moveCost;
		}

		/// <summary>
		/// The combatant moving along the path.
		/// </summary>
		public Combatant User
		{
			get { return this.user; }
		}

		/// <summary>
		/// The number of remaining cells.
		/// </summary>
		/// <returns>The number of cells.</returns>
		public int GetRemainingPathLength()
		{
			return this.path.Count;
		}

		/// <summary>
		/// Checks if the path starts next to (or at) the user's cell.
		/// </summary>
		/// <returns><c>true</c> if the path can be started.</returns>
		public bool CheckValidStart()
		{
			return this.path.Count > 0 && this.user != null && this.user.Grid.Cell != null &&
				this.path[0].cell != null &&
				this.user.Grid.Cell.CubeCoord.Distance(this.path[0].cell.CubeCoord) <= 1;
		}

		/// <summary>
		/// Consumes move costs from the user's grid move range: the current (next) cell's cost
		/// or the total cost. Consumed costs are set to 0.
		/// </summary>
		/// <param name="currentCell">Only the current cell's cost is consumed.</param>
		public void ConsumeMoveCost(bool currentCell)
		{
			float cost = 0;
			if (currentCell)
			{
				if (this.path.Count > 0)
				{
					cost = this.path[0].moveCost;
					this.path[0].moveCost = 0;
					this.moveCost -= cost;
				}
			}
			else
			{
				cost = this.moveCost;
				this.moveCost = 0;
				for (int i = 0; i < this.path.Count; i++)
				{
					this.path[i].moveCost = 0;
				}
			}
			if (cost > 0 && this.user != null)
			{
				this.user.Battle.GridMoveRange -= cost;
			}
		}

		/// <summary>
		/// Ends the path: the remaining cost is consumed and the cells are removed.
		/// </summary>
		public void End()
		{
			this.ConsumeMoveCost(false);
			this.path.Clear();
		}

		/// <summary>
		/// Removes cells of the path.
		/// </summary>
		/// <param name="selection">The next, last or all cells.</param>
		public void RemoveCell(GridPathCellSelection selection)
		{
			if (this.path.Count > 0)
			{
				if (GridPathCellSelection.Next == selection)
				{
					this.path.RemoveAt(0);
				}
				else if (GridPathCellSelection.Last == selection)
				{
					this.path.RemoveAt(this.path.Count - 1);
				}
				else
				{
					this.path.Clear();
				}
			}
		}

		/// <summary>
		/// Gets the next cell of the path.
		/// </summary>
		/// <param name="remove">Removes the cell from the path.</param>
		/// <returns>The cell, or null.</returns>
		public BattleGridCellComponent GetNextPathCell(bool remove)
		{
			if (this.path.Count > 0)
			{
				BattleGridCellComponent cell = this.path[0].cell;
				if (remove)
				{
					this.path.RemoveAt(0);
				}
				return cell;
			}
			return null;
		}

		/// <summary>
		/// Gets the last cell of the path.
		/// </summary>
		/// <param name="remove">Removes the cell from the path.</param>
		/// <returns>The cell, or null.</returns>
		public BattleGridCellComponent GetLastPathCell(bool remove)
		{
			if (this.path.Count > 0)
			{
				BattleGridCellComponent cell = this.path[this.path.Count - 1].cell;
				if (remove)
				{
					this.path.RemoveAt(this.path.Count - 1);
				}
				return cell;
			}
			return null;
		}

		/// <summary>
		/// Gets the remaining cells of the path.
		/// </summary>
		/// <param name="remove">Removes the cells from the path.</param>
		/// <returns>The cells.</returns>
		public List<BattleGridCellComponent> GetRemainingPath(bool remove)
		{
			List<BattleGridCellComponent> list = new List<BattleGridCellComponent>();
			for (int i = 0; i < this.path.Count; i++)
			{
				list.Add(this.path[i].cell);
			}
			if (remove)
			{
				this.path.Clear();
			}
			return list;
		}

		/// <summary>
		/// Gets the combatants on the next cell.
		/// </summary>
		/// <param name="ignoreUser">The user isn't added.</param>
		/// <param name="remove">Removes the cell from the path.</param>
		/// <returns>The combatants.</returns>
		public List<Combatant> GetNextPathCellCombatants(bool ignoreUser, bool remove)
		{
			return this.GetCombatants(this.GetNextPathCell(remove), ignoreUser);
		}

		/// <summary>
		/// Gets the combatants on the last cell.
		/// </summary>
		/// <param name="ignoreUser">The user isn't added.</param>
		/// <param name="remove">Removes the cell from the path.</param>
		/// <returns>The combatants.</returns>
		public List<Combatant> GetLastPathCellCombatants(bool ignoreUser, bool remove)
		{
			return this.GetCombatants(this.GetLastPathCell(remove), ignoreUser);
		}

		/// <summary>
		/// Gets the combatants on the remaining cells.
		/// </summary>
		/// <param name="ignoreUser">The user isn't added.</param>
		/// <param name="remove">Removes the cells from the path.</param>
		/// <returns>The combatants.</returns>
		public List<Combatant> GetRemainingPathCombatants(bool ignoreUser, bool remove)
		{
			List<Combatant> list = new List<Combatant>();
			List<BattleGridCellComponent> cells = this.GetRemainingPath(remove);
			for (int i = 0; i < cells.Count; i++)
			{
				List<Combatant> onCell = this.GetCombatants(cells[i], ignoreUser);
				for (int j = 0; j < onCell.Count; j++)
				{
					if (!list.Contains(onCell[j]))
					{
						list.Add(onCell[j]);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the combatants on a cell.
		/// </summary>
		/// <param name="cell">The cell.</param>
		/// <param name="ignoreUser">The user isn't added.</param>
		/// <returns>The combatants.</returns>
		protected List<Combatant> GetCombatants(BattleGridCellComponent cell, bool ignoreUser)
		{
			List<Combatant> list = new List<Combatant>();
			if (cell != null)
			{
				cell.GetCombatants(ref list);
				if (ignoreUser)
				{
					list.Remove(this.user);
				}
			}
			return list;
		}
	}
}
