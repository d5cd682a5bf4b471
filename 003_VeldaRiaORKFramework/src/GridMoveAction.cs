using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The grid move action: the user moves to a cell of the battle grid.
	/// </summary>
	/// <seealso cref="BaseAction"/>
	public class GridMoveAction : BaseAction
	{
		/// <summary>
		/// The grid move state of the user isn't changed by this action.
		/// </summary>
		public bool blockGridMoveStateChange = false;

		/// <summary>
		/// The cell the user moves to.
		/// </summary>
		protected BattleGridCellComponent cell;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridMoveAction"/> class.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="cell">The cell the user moves to.</param>
		/// <param name="path">The path to the cell, <c>null</c> for a direct move.</param>
		public GridMoveAction(Combatant user, BattleGridCellComponent cell, GridPath path)
		{
			this.user = user;
			this.cell = cell;
			this.gridPath = path;
			this.actionCost = ORK.Battle.System != null ? ORK.Battle.System.settings.GetGridMoveActionCost(this.user) : 0;
			this.originalActionCost = this.actionCost;
			this.CheckActionAffiliation();
		}

		/// <summary>
		/// The cell the user moves to.
		/// </summary>
		public virtual BattleGridCellComponent Cell
		{
			get { return this.cell; }
		}

		/// <summary>
		/// Gets the name of the action.
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			return ORK.BattleTexts.DummyGridMoveAction.GetName();
		}

		/// <summary>
		/// Gets the content (name, description, icon) of the action.
		/// </summary>
		/// <returns>The content.</returns>
		public override IContent GetContent()
		{
			return ORK.BattleTexts.DummyGridMoveAction;
		}

		/// <summary>
		/// Checks if the action is the given action type.
		/// </summary>
		/// <param name="t">The action type.</param>
		/// <returns>True, if the action is the given type.</returns>
		public override bool IsType(ActionType t)
		{
			return ActionType.GridMove == t;
		}

		/// <summary>
		/// The move targets a cell, no combatant.
		/// </summary>
		/// <returns><c>true</c>.</returns>
		public override bool TargetNone()
		{
			return true;
		}

		/// <summary>
		/// Checks if the action can be used: the user can move and the cell can be occupied.
		/// </summary>
		/// <returns><c>true</c> if it can be used.</returns>
		public override bool CanUse()
		{
			return base.CanUse() && this.cell != null &&
				(this.ignoreCanUse || this.user.Grid.CanMove);
		}

		/// <summary>
		/// Sets up the action: the grid move battle animation is added.
		/// </summary>
		protected override void ActionStartSetup()
		{
			this.rayTargetSet = true;
			this.rayObject = this.cell.gameObject;
			this.rayPoint = this.cell.transform.position;
			this.user.GetBattleAnimation(BattleAnimationType.GridMove, ref this.schematics);
		}

		/// <summary>
		/// Calculates the action: the user moves to the cell and the move cost is consumed.
		/// </summary>
		/// <param name="ts">The targets.</param>
		/// <param name="damageFactor">The damage factor.</param>
		/// <param name="calculationOptions">The calculation options.</param>
		/// <param name="flyingTextTargetObject">The flying text object.</param>
		/// <param name="notify">Called with the results.</param>
		public override void Calculate(List<Combatant> ts, float damageFactor,
			ActionCalculationOptions calculationOptions, GameObject flyingTextTargetObject,
			ActionCalculationFinished notify)
		{
			if (this.cell != null && this.user != null && !this.user.Grid.IsOnCell(this.cell))
			{
				if (this.gridPath != null)
				{
					this.gridPath.ConsumeMoveCost(false);
				}
				this.user.Grid.SetMoveCell(this.cell);
				if (!this.blockGridMoveStateChange)
				{
					this.user.Battle.GridMoveState = GridMoveState.Performed;
				}
			}
			if (notify != null)
			{
				notify(new ActionResults());
			}
		}
	}
}
