using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The none action: the user does nothing, its turn ends.
	/// </summary>
	/// <seealso cref="BaseAction"/>
	public class NoneAction : BaseAction
	{
		/// <summary>
		/// The none action is shown in the battle (plays its battle animation).
		/// </summary>
		protected bool animate = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="NoneAction"/> class.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="animate">Play the none battle animation.</param>
		public NoneAction(Combatant user, bool animate)
		{
			this.user = user;
			this.animate = animate;
			this.endTurnFlag = true;
			this.actionCost = ORK.Battle.System != null ? ORK.Battle.System.settings.GetNoneActionCost(this.user) : 0;
			this.originalActionCost = this.actionCost;
			this.CheckActionAffiliation();
		}

		/// <summary>
		/// Gets the name of the action.
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			return ORK.BattleTexts.DummyNoneAction.GetName();
		}

		/// <summary>
		/// Gets the content (name, description, icon) of the action.
		/// </summary>
		/// <returns>The content.</returns>
		public override IContent GetContent()
		{
			return ORK.BattleTexts.DummyNoneAction;
		}

		/// <summary>
		/// Checks if the action is the given action type.
		/// </summary>
		/// <param name="t">The action type.</param>
		/// <returns>True, if the action is the given type.</returns>
		public override bool IsType(ActionType t)
		{
			return ActionType.None == t;
		}

		/// <summary>
		/// The action targets its user.
		/// </summary>
		/// <returns><c>false</c>, the user is the target.</returns>
		public override bool TargetNone()
		{
			return true;
		}

		/// <summary>
		/// Sets up the action: the user is the target and the battle animation is added.
		/// </summary>
		protected override void ActionStartSetup()
		{
			if (this.animate)
			{
				this.user.GetBattleAnimation(BattleAnimationType.None, ref this.schematics);
			}
		}

		/// <summary>
		/// Calculates the action: nothing is changed, the turn ends.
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
			this.endTurnFlag = true;
			if (notify != null)
			{
				notify(new ActionResults());
			}
		}
	}
}
