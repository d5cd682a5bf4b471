using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A use range: the maximum distance between a user and its targets, in world units or (in
	/// grid battles) in grid cells, and the battle systems it is used in.
	/// </summary>
	public class UseRange : BaseData
	{
		private static UseRange noneRange;

		[EditorHelp("No Range", "There is no use range, every target is in range.", "")]
		public bool noRange = false;

		[EditorHelp("Range", "The maximum distance between user and target.", "")]
		[EditorCondition("noRange", false)]
		public RangeValue range = new RangeValue(10);

		[EditorHelp("Grid Range", "The range in grid cells, used in grid battles.", "")]
		public GridRangeSetting gridRange = new GridRangeSetting();

		[EditorHelp("Move Into Range", "The user's move AI moves it into range of the target.", "")]
		public bool moveIntoRange = false;

		[EditorHelp("Use Stop Angle", "The move AI stops at the move AI's stop angle to the target.", "")]
		[EditorCondition("moveIntoRange", true)]
		[EditorEndCondition(2)]
		public bool useStopAngle = false;

		[EditorHelp("Field", "Available in the field (i.e. outside of battles).")]
		[EditorTitleLabel("Use In")]
		[EditorSeparator]
		public bool field = true;

		/// <summary>
		/// The battle systems the range is used in.
		/// </summary>
		public BattleSystemCheck battleSystemCheck = new BattleSystemCheck();

		/// <summary>
		/// The range as battle range.
		/// </summary>
		private BattleRangeSetting battleRange;

		/// <summary>
		/// Creates a new use range.
		/// </summary>
		public UseRange()
		{
		}

		/// <summary>
		/// A use range without limit.
		/// </summary>
		public static UseRange NoneRange
		{
			get
			{
				if (UseRange.noneRange == null)
				{
					UseRange.noneRange = new UseRange();
					UseRange.noneRange.noRange = true;
					UseRange.noneRange.gridRange.gridShapeType = GridShapeType.All;
				}
				return UseRange.noneRange;
			}
		}

		/// <summary>
		/// The grid range has no shape (grid distance isn't checked).
		/// </summary>
		public bool IsNoneGridShape
		{
			get { return GridShapeType.None == this.gridRange.gridShapeType; }
		}

		/// <summary>
		/// Checks if the range is used for the user: in the field when field is set, in battle
		/// when the battle system check passes.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns><c>true</c> if it is used.</returns>
		public virtual bool CheckBattleSystem(Combatant user)
		{
			if (!user.Battle.InBattle)
			{
				return this.field;
			}
			return this.battleSystemCheck.Check();
		}

		/// <summary>
		/// Gets the range value (cells in grid battles), -1 for no range.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The range value.</returns>
		public virtual float GetRangeValue(Combatant user)
		{
			if (this.noRange)
			{
				return -1;
			}
			if (this.UseGrid(user))
			{
				return this.gridRange.gridRange;
			}
			return this.range.GetValue();
		}

		/// <summary>
		/// Checks if the grid range is used for the user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns><c>true</c> in grid battles.</returns>
		protected virtual bool UseGrid(Combatant user)
		{
			return ORK.Battle.Grid != null && user.Grid.Cell != null && !this.IsNoneGridShape;
		}

		/// <summary>
		/// Checks if a target is in range.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(Combatant user, Combatant target)
		{
			if (this.noRange || user == target)
			{
				return true;
			}
			if (this.UseGrid(user) && target.Grid.Cell != null)
			{
				return this.gridRange.InRange(user.Grid.Cell, target.Grid.Cell);
			}
			return user.GameObject == null || target.GameObject == null ||
				this.range.InRange(user.GameObject, target.GameObject);
		}

		/// <summary>
		/// Checks if a position is in range.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="position">The position.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(Combatant user, Vector3 position)
		{
			if (this.noRange || user.GameObject == null)
			{
				return true;
			}
			if (this.UseGrid(user))
			{
				BattleGridCellComponent cell = ORK.Battle.Grid.GetNearestCell(position, ORK.BattleGridSettings.CellRadius * 2.0f);
				return cell != null && this.gridRange.InRange(user.Grid.Cell, cell);
			}
			return this.range.InRange(position, user.GameObject);
		}

		/// <summary>
		/// Checks if a grid cell is in range.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="target">The cell.</param>
		/// <returns><c>true</c> if in range.</returns>
		public virtual bool InRange(Combatant user, BattleGridCellComponent target)
		{
			if (this.noRange || target == null)
			{
				return this.noRange;
			}
			if (user.Grid.Cell != null && !this.IsNoneGridShape)
			{
				return this.gridRange.InRange(user.Grid.Cell, target);
			}
			return this.InRange(user, target.transform.position);
		}

		/// <summary>
		/// Moves a position out of range onto the range's border (towards the user).
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="position">The position.</param>
		public virtual void ClampToRange(Combatant user, ref Vector3 position)
		{
			if (!this.InRange(user, position) && user.GameObject != null)
			{
				Vector3 origin = user.GameObject.transform.position;
				float distance = this.GetRangeValue(user);
				if (distance >= 0)
				{
					Vector3 direction = position - origin;
					if (direction.magnitude > distance)
					{
						position = origin + direction.normalized * distance;
					}
				}
			}
		}

		/// <summary>
		/// Adds the grid cells in range of an origin combatant's cell.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="origin">The origin combatant.</param>
		/// <param name="list">The list the cells are added to.</param>
		/// <param name="check">Checks each cell, null for none.</param>
		public virtual void GetCells(Combatant user, Combatant origin, ref List<BattleGridCellComponent> list, GridCellCheck check)
		{
			if (origin != null)
			{
				this.GetCells(user, origin.Grid.Cell, ref list, check);
			}
		}

		/// <summary>
		/// Adds the grid cells in range of an origin cell.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="origin">The origin cell.</param>
		/// <param name="list">The list the cells are added to.</param>
		/// <param name="check">Checks each cell, null for none.</param>
		public virtual void GetCells(Combatant user, BattleGridCellComponent origin, ref List<BattleGridCellComponent> list, GridCellCheck check)
		{
			if (origin != null && ORK.Battle.Grid != null)
			{
				List<BattleGridCellComponent> cells = new List<BattleGridCellComponent>();
				ORK.Battle.Grid.GetCells(ref cells, check);
				for (int i = 0; i < cells.Count; i++)
				{
					if (!list.Contains(cells[i]) &&
						(this.noRange || this.gridRange.InRange(origin, cells[i])))
					{
						list.Add(cells[i]);
					}
				}
			}
		}

		/// <summary>
		/// Gets the combatants in range of an origin combatant.
		/// </summary>
		/// <param name="user">The user (decides who is an enemy).</param>
		/// <param name="origin">The origin.</param>
		/// <param name="isEnemy">Enemies of the user.</param>
		/// <param name="isDead">Dead combatants.</param>
		/// <param name="inBattle">Combatants in battle.</param>
		/// <returns>The combatants.</returns>
		public virtual List<Combatant> GetTargets(Combatant user, Combatant origin, Consider isEnemy, Consider isDead, Consider inBattle)
		{
			List<Combatant> list = ORK.Game.Combatants.Get(user, true, null, isEnemy, isDead, inBattle, null);
			if (!list.Contains(user) && Consider.Yes != isEnemy)
			{
				list.Add(user);
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != origin && !this.InRange(origin, list[i]))
				{
					list.RemoveAt(i--);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the combatants in range of an origin cell.
		/// </summary>
		/// <param name="user">The user (decides who is an enemy).</param>
		/// <param name="origin">The origin cell.</param>
		/// <param name="isEnemy">Enemies of the user.</param>
		/// <param name="isDead">Dead combatants.</param>
		/// <param name="inBattle">Combatants in battle.</param>
		/// <returns>The combatants.</returns>
		public virtual List<Combatant> GetTargets(Combatant user, BattleGridCellComponent origin, Consider isEnemy, Consider isDead, Consider inBattle)
		{
			List<Combatant> list = ORK.Game.Combatants.Get(user, true, null, isEnemy, isDead, inBattle, null);
			for (int i = 0; i < list.Count; i++)
			{
				if (origin == null || list[i].Grid.Cell == null ||
					!(this.noRange || this.gridRange.InRange(origin, list[i].Grid.Cell)))
				{
					list.RemoveAt(i--);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the range as battle range (maximum range and grid range).
		/// </summary>
		/// <returns>The battle range.</returns>
		public virtual BattleRangeSetting GetRange()
		{
			if (this.battleRange == null)
			{
				this.battleRange = new BattleRangeSetting();
			}
			this.battleRange.useMax = !this.noRange;
			this.battleRange.maxRange = this.range;
			this.battleRange.gridSettings = this.noRange ? UseRange.NoneRange.gridRange : this.gridRange;
			return this.battleRange;
		}

		/// <summary>
		/// The move AI can move the user into range.
		/// </summary>
		/// <returns><c>true</c> if it can.</returns>
		public virtual bool CanMoveIntoRange()
		{
			return this.moveIntoRange && !this.noRange;
		}

		/// <summary>
		/// Gets the move into range settings.
		/// </summary>
		/// <param name="moveIntoRange">Set to true if the move AI moves into range.</param>
		/// <param name="useStopAngle">Set to true if the stop angle is used.</param>
		public virtual void MoveIntoRange(ref bool moveIntoRange, ref bool useStopAngle)
		{
			if (this.CanMoveIntoRange())
			{
				moveIntoRange = true;
				useStopAngle = this.useStopAngle;
			}
		}

		/// <summary>
		/// The range used by the move AI to move into range, null for no range.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <returns>The range.</returns>
		public virtual IRange GetMoveAIUseRange(Combatant user)
		{
			return this.noRange ? null : this.range;
		}
	}
}
