using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The defend action: the user defends itself until its next turn, lowering the damage it takes.
	/// </summary>
	/// <seealso cref="BaseAction"/>
	public class DefendAction : BaseAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DefendAction"/> class.
		/// </summary>
		/// <param name="user">The user.</param>
		public DefendAction(Combatant user)
		{
			this.user = user;
			this.actionCost = ORK.Battle.System != null ? ORK.Battle.System.settings.GetDefendActionCost(this.user) : 0;
			this.originalActionCost = this.actionCost;
			this.CheckActionAffiliation();
		}

		/// <summary>
		/// Gets the name of the action.
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			return ORK.BattleTexts.DummyDefendAction.GetName();
		}

		/// <summary>
		/// Gets the content (name, description, icon) of the action.
		/// </summary>
		/// <returns>The content.</returns>
		public override IContent GetContent()
		{
			return ORK.BattleTexts.DummyDefendAction;
		}

		/// <summary>
		/// Checks if the action is the given action type.
		/// </summary>
		/// <param name="t">The action type.</param>
		/// <returns>True, if the action is the given type.</returns>
		public override bool IsType(ActionType t)
		{
			return ActionType.Defend == t;
		}

		/// <summary>
		/// The action targets its user.
		/// </summary>
		/// <returns><c>false</c>, the user is the target.</returns>
		public override bool TargetNone()
		{
			return false;
		}

		/// <summary>
		/// Sets up the action: the user is the target, the battle animation is added and the console text printed.
		/// </summary>
		protected override void ActionStartSetup()
		{
			this.target = new List<Combatant>();
			this.target.Add(this.user);
			this.user.GetBattleAnimation(BattleAnimationType.Defend, ref this.schematics);
			if (ORK.ConsoleSettings.displayActions)
			{
				ORK.ConsoleSettings.actionDefend.Print(this.user);
			}
		}

		/// <summary>
		/// Calculates the action: the user is defending.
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
			if (this.user != null && !this.user.Status.IsDead)
			{
				this.user.Battle.Defending = true;
			}
			if (notify != null)
			{
				notify(new ActionResults());
			}
		}
	}
}
