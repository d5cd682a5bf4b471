using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The death of a combatant in battle: its death battle animation is played, then the combatant dies
	/// (unless the death was canceled, e.g. by a schematic reviving it).
	/// </summary>
	public class DeathAction : BaseAction
	{
		/// <summary>
		/// True if the death was canceled (the combatant doesn't die).
		/// </summary>
		public bool cancelDeath = false;

		/// <summary>
		/// Creates the death action of a combatant.
		/// </summary>
		/// <param name="user">The dying combatant.</param>
		public DeathAction(Combatant user)
		{
			this.user = user;
			this.outsideBattleOrder = true;
		}

		/// <summary>
		/// Gets the name of the action (the dying combatant's name).
		/// </summary>
		public override string GetName()
		{
			return this.user.GetName();
		}

		/// <summary>
		/// True for the death action type.
		/// </summary>
		/// <param name="t">The action type.</param>
		public override bool IsType(ActionType t)
		{
			return ActionType.Death == t;
		}

		/// <summary>
		/// The death action has no targets.
		/// </summary>
		public override bool TargetNone()
		{
			return true;
		}

		/// <summary>
		/// The death can always be performed.
		/// </summary>
		public override bool CanUse()
		{
			return true;
		}

		/// <summary>
		/// Gets the death battle animation of the combatant and prints the console text.
		/// </summary>
		protected override void ActionStartSetup()
		{
			this.user.GetBattleAnimation(BattleAnimationType.Death, ref this.schematics);
			if (ORK.ConsoleSettings.displayActions)
			{
				ORK.ConsoleSettings.actionDeath.Print(this.user);
			}
		}

		/// <summary>
		/// The combatant dies after the animation (unless canceled).
		/// </summary>
		protected override void ActionEndSetup()
		{
			if (!this.cancelDeath)
			{
				this.user.Status.HasDied();
			}
		}

		/// <summary>
		/// The death has no results.
		/// </summary>
		public override void Calculate(List<Combatant> ts, float damageFactor,
			ActionCalculationOptions calculationOptions, GameObject flyingTextTargetObject,
			ActionCalculationFinished notify)
		{
			if (notify != null)
			{
				notify(new ActionResults());
			}
		}
	}
}
