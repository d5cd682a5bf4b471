using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A group's battle grid formation: the formation's cells around the leader's cell and the
	/// group's battle members that take them.
	/// </summary>
	public class GroupGridFormation
	{
		/// <summary>
		/// The group.
		/// </summary>
		protected Group owner;

		/// <summary>
		/// The formation the group uses, null if the group isn't in a formation.
		/// </summary>
		protected BattleGridFormation formation;

		/// <summary>
		/// The leader of the formation (the other positions are around the leader's cell).
		/// </summary>
		protected Combatant leader;

		/// <summary>
		/// The formation's positions, in formation order.
		/// </summary>
		protected List<GroupGridFormationPosition> positions = new List<GroupGridFormationPosition>();

		/// <summary>
		/// The cells highlighted for the formation.
		/// </summary>
		protected List<BattleGridCellComponent> highlightedCells = new List<BattleGridCellComponent>();

		/// <summary>
		/// The cells highlighted as a combatant's formation position.
		/// </summary>
		protected List<BattleGridCellComponent> highlightedPositions = new List<BattleGridCellComponent>();

		/// <summary>
		/// Creates the grid formation of a group.
		/// </summary>
		/// <param name="owner">The group.</param>
		public GroupGridFormation(Group owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// True if the group is in a formation.
		/// </summary>
		public virtual bool InFormation
		{
			get { return this.formation != null && this.leader != null; }
		}

		/// <summary>
		/// Gets the formation the group uses, null if none.
		/// </summary>
		public virtual BattleGridFormation Formation
		{
			get { return this.formation; }
		}

		/// <summary>
		/// Gets the leader of the formation, null if the group isn't in a formation.
		/// </summary>
		public virtual Combatant Leader
		{
			get { return this.leader; }
		}

		/// <summary>
		/// Gets the formation's positions.
		/// </summary>
		public virtual List<GroupGridFormationPosition> Positions
		{
			get { return this.positions; }
		}

		#region Start and end
		/// <summary>
		/// The group takes a formation led by a combatant: the formation's cells around the leader's cell
		/// are found and the group's battle members take them.
		/// </summary>
		/// <param name="formation">The formation.</param>
		/// <param name="leader">The leader.</param>
		public virtual void InitFormation(BattleGridFormation formation, Combatant leader)
		{
			if (this.InFormation)
			{
				this.EndFormation(null);
			}
			if (formation != null && leader != null)
			{
				this.formation = formation;
				this.leader = leader;
				this.UpdatePositionCoords();
				this.FindPositionCombatants();
				this.UpdateHighlight();
			}
		}

		/// <summary>
		/// Ends the formation the group uses.
		/// </summary>
		/// <param name="formation">Only ends if the group uses this formation; null ends any formation.</param>
		public virtual void EndFormation(BattleGridFormation formation)
		{
			if (this.InFormation &&
				(formation == null || this.IsFormation(formation)))
			{
				this.StopHighlight();
				this.positions.Clear();
				this.formation = null;
				this.leader = null;
			}
		}
		#endregion

		#region Checks
		/// <summary>
		/// True if the group uses the formation.
		/// </summary>
		/// <param name="formation">The formation.</param>
		public virtual bool IsFormation(BattleGridFormation formation)
		{
			return this.formation != null && this.formation == formation;
		}

		/// <summary>
		/// True if the combatant is part of the formation (its leader or holding a position).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsInFormation(Combatant combatant)
		{
			return combatant != null && this.InFormation &&
				(this.leader == combatant || this.GetPosition(combatant) != null);
		}

		/// <summary>
		/// True if the combatant stands in its formation position (the leader always does).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsInPosition(Combatant combatant)
		{
			if (combatant != null && this.InFormation)
			{
				if (this.leader == combatant)
				{
					return true;
				}
				GroupGridFormationPosition position = this.GetPosition(combatant);
				return position != null && position.IsReached(-1);
			}
			return false;
		}

		/// <summary>
		/// True if the formation's positions are taken: each position's combatant stands in its cell
		/// (or within a grid distance of it) and, if checked, faces like the leader.
		/// </summary>
		/// <param name="onlyFilled">Only the positions that have a combatant are checked, else each position needs one.</param>
		/// <param name="checkRotation">The combatants face the leader's direction.</param>
		/// <param name="gridDistance">The grid distance a combatant may be away from its position's cell, -1 for the cell itself.</param>
		public virtual bool PositionsFilled(bool onlyFilled, bool checkRotation, int gridDistance)
		{
			if (!this.InFormation)
			{
				return false;
			}
			int direction = checkRotation ? BattleGridHelper.GetCombatantDirection(this.leader, false) : 0;
			for (int i = 0; i < this.positions.Count; i++)
			{
				if (this.positions[i].Combatant == null)
				{
					if (!onlyFilled)
					{
						return false;
					}
				}
				else if (!this.positions[i].IsReached(gridDistance) ||
					(checkRotation && BattleGridHelper.GetCombatantDirection(this.positions[i].Combatant, false) != direction))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True if the formation can be taken at the leader's cell (enough formation cells for the group's battle members).
		/// </summary>
		public virtual bool IsFormationPossible()
		{
			return this.InFormation && this.formation.IsFormationPossible(this.leader);
		}

		/// <summary>
		/// Gets the position a combatant holds, null if none.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual GroupGridFormationPosition GetPosition(Combatant combatant)
		{
			for (int i = 0; i < this.positions.Count; i++)
			{
				if (this.positions[i].Combatant == combatant)
				{
					return this.positions[i];
				}
			}
			return null;
		}
		#endregion

		#region Positions
		/// <summary>
		/// Finds the formation's cells around the leader's current cell; the positions keep their combatants.
		/// </summary>
		public virtual void UpdatePositionCoords()
		{
			if (this.InFormation)
			{
				List<BattleGridCellComponent> cells = this.formation.GetCells(this.leader);
				for (int i = 0; i < cells.Count; i++)
				{
					if (i < this.positions.Count)
					{
						this.positions[i].Cell = cells[i];
					}
					else
					{
						this.positions.Add(new GroupGridFormationPosition(cells[i]));
					}
				}
				if (this.positions.Count > cells.Count)
				{
					this.positions.RemoveRange(cells.Count, this.positions.Count - cells.Count);
				}
			}
		}

		/// <summary>
		/// Fills the positions without a combatant with the group's other battle members,
		/// each member taking the free position nearest to its cell.
		/// </summary>
		public virtual void FindPositionCombatants()
		{
			if (this.InFormation)
			{
				for (int i = 0; i < this.positions.Count; i++)
				{
					if (this.positions[i].Combatant != null &&
						(this.positions[i].Combatant.Group != this.owner ||
							this.positions[i].Combatant.Status.IsDead))
					{
						this.positions[i].Combatant = null;
					}
				}
				List<Combatant> members = this.owner.GetBattle();
				for (int i = 0; i < members.Count; i++)
				{
					if (members[i] != this.leader &&
						!members[i].Status.IsDead &&
						this.GetPosition(members[i]) == null)
					{
						GroupGridFormationPosition nearest = null;
						int nearestDistance = int.MaxValue;
						for (int j = 0; j < this.positions.Count; j++)
						{
							if (this.positions[j].Combatant == null)
							{
								// a member without a cell takes the first free position
								int distance = members[i].Grid.Cell != null ?
									members[i].Grid.Cell.CubeCoord.Distance(this.positions[j].Cell.CubeCoord) :
									j;
								if (distance < nearestDistance)
								{
									nearest = this.positions[j];
									nearestDistance = distance;
								}
							}
						}
						if (nearest == null)
						{
							break;
						}
						nearest.Combatant = members[i];
					}
				}
			}
		}

		/// <summary>
		/// Rotates the formation's combatants to face the leader's direction.
		/// </summary>
		public virtual void UsePositionRotations()
		{
			for (int i = 0; i < this.positions.Count; i++)
			{
				if (this.positions[i].Combatant != null)
				{
					this.UsePositionRotations(this.positions[i].Combatant);
				}
			}
		}

		/// <summary>
		/// Rotates a combatant of the formation to face the leader's direction.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void UsePositionRotations(Combatant combatant)
		{
			if (this.InFormation && combatant != null && combatant != this.leader &&
				combatant.GameObject != null && this.IsInFormation(combatant))
			{
				combatant.GameObject.transform.rotation = Quaternion.Euler(0,
					BattleGridHelper.DirectionToAngle(BattleGridHelper.GetCombatantDirection(this.leader, false), false), 0);
			}
		}

		/// <summary>
		/// A combatant of the group moved to another cell: the leader moving moves the formation's cells.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void CombatantCellChanged(Combatant combatant)
		{
			if (this.InFormation && combatant != null)
			{
				if (this.leader == combatant)
				{
					this.UpdatePositionCoords();
				}
				this.UpdateHighlight();
			}
		}
		#endregion

		#region Highlight
		/// <summary>
		/// Highlights the formation's cells, and the cells of the positions that have a combatant as formation positions.
		/// </summary>
		public virtual void UpdateHighlight()
		{
			this.StopHighlight();
			if (this.InFormation)
			{
				for (int i = 0; i < this.positions.Count; i++)
				{
					BattleGridCellComponent cell = this.positions[i].Cell;
					if (cell != null)
					{
						this.highlightedCells.Add(cell);
						if (this.positions[i].Combatant != null)
						{
							this.highlightedPositions.Add(cell);
						}
					}
				}
				BattleGridHelper.Highlight(this.highlightedCells, GridCellHighlight.GridFormation);
				BattleGridHelper.Highlight(this.highlightedPositions, GridCellHighlight.GridFormationPosition);
			}
		}

		/// <summary>
		/// Stops the formation's highlights.
		/// </summary>
		public virtual void StopHighlight()
		{
			BattleGridHelper.StopHighlight(this.highlightedCells, GridCellHighlight.GridFormation);
			BattleGridHelper.StopHighlight(this.highlightedPositions, GridCellHighlight.GridFormationPosition);
			this.highlightedCells.Clear();
			this.highlightedPositions.Clear();
		}
		#endregion
	}

	/// <summary>
	/// A position of a group's grid formation: a cell and the combatant taking it.
	/// </summary>
	public class GroupGridFormationPosition
	{
		/// <summary>
		/// The cell of the position.
		/// </summary>
		public BattleGridCellComponent Cell { get; set; }

		/// <summary>
		/// The combatant taking the position, null if none.
		/// </summary>
		public Combatant Combatant { get; set; }

		/// <summary>
		/// Creates a position.
		/// </summary>
		/// <param name="cell">The cell.</param>
		public GroupGridFormationPosition(BattleGridCellComponent cell)
		{
			this.Cell = cell;
		}

		/// <summary>
		/// True if the position's combatant stands in the cell, or within a grid distance of it.
		/// </summary>
		/// <param name="gridDistance">The grid distance, -1 for the cell itself.</param>
		public virtual bool IsReached(int gridDistance)
		{
			if (this.Combatant != null && this.Cell != null && this.Combatant.Grid.Cell != null)
			{
				return gridDistance < 0 ?
					this.Combatant.Grid.Cell == this.Cell :
					this.Combatant.Grid.Cell.CubeCoord.Distance(this.Cell.CubeCoord) <= gridDistance;
			}
			return false;
		}
	}
}
