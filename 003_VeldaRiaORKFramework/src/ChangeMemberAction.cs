using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The change member action: the user is swapped with a member of its group's battle reserve.
	/// </summary>
	/// <seealso cref="BaseAction"/>
	public class ChangeMemberAction : BaseAction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChangeMemberAction"/> class.
		/// </summary>
		/// <param name="user">The user (leaves the battle).</param>
		/// <param name="combatant">The reserve member joining the battle.</param>
		public ChangeMemberAction(Combatant user, Combatant combatant)
		{
			this.user = user;
			this.target = new List<Combatant>();
			this.target.Add(combatant);
			this.actionCost = ORK.Battle.System != null ? ORK.Battle.System.settings.GetChangeMemberActionCost(this.user) : 0;
			this.originalActionCost = this.actionCost;
			this.CheckActionAffiliation();
		}

		/// <summary>
		/// Gets the name of the action.
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			return ORK.BattleTexts.DummyChangeMemberAction.GetName();
		}

		/// <summary>
		/// Gets the content (name, description, icon) of the action.
		/// </summary>
		/// <returns>The content.</returns>
		public override IContent GetContent()
		{
			return ORK.BattleTexts.DummyChangeMemberAction;
		}

		/// <summary>
		/// Checks if the action is the given action type.
		/// </summary>
		/// <param name="t">The action type.</param>
		/// <returns>True, if the action is the given type.</returns>
		public override bool IsType(ActionType t)
		{
			return ActionType.ChangeMember == t;
		}

		/// <summary>
		/// The action needs the reserve member as target.
		/// </summary>
		/// <returns><c>false</c>.</returns>
		public override bool TargetNone()
		{
			return false;
		}

		/// <summary>
		/// Only living members of the user's battle reserve can be targeted.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <returns><c>true</c> if it can be swapped in.</returns>
		public override bool CanTarget(Combatant combatant)
		{
			return combatant != null && !combatant.Status.IsDead &&
				this.user.Group.CanChangeBattle(this.user, combatant);
		}

		/// <summary>
		/// Keeps the reserve member as target, reserve members are not in battle range.
		/// </summary>
		public override void PerformCheckTargets()
		{
			if (this.target != null)
			{
				for (int i = 0; i < this.target.Count; i++)
				{
					if (!this.CanTarget(this.target[i]))
					{
						this.target.RemoveAt(i--);
					}
				}
			}
		}

		/// <summary>
		/// Checks if the action can be used.
		/// </summary>
		/// <returns><c>true</c> if it can be used.</returns>
		public override bool CanUse()
		{
			return base.CanUse() && this.target != null && this.target.Count > 0;
		}

		/// <summary>
		/// Calculates the action: the user and the reserve member change places.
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
			if (ts != null && ts.Count > 0 && this.CanTarget(ts[0]))
			{
				ORK.Access.Group.ChangeBattle(this.user.Group, this.user, ts[0]);
			}
			if (notify != null)
			{
				notify(new ActionResults());
			}
		}
	}
}
