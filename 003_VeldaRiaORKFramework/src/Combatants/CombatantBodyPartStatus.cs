/*
 * Handles the death of a combatant that is a body part of another combatant. It marks the part
 * dead, stops its animations and applies its own death changes. It then applies the body part's
 * death status changes to the parent combatant and takes the part out of action choosing. A
 * player-controlled part leads to a game over or battle end check. Any other part is either
 * counted as a defeated enemy or removed from the battle, and it may then be detached from its
 * parent.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Body Part status.
	/// </summary>
	public class CombatantBodyPartStatus : CombatantStatus
	{
		protected CombatantBodyPart bodyPart;

		/// <summary>
		/// Initializes a new instance of the <see cref="ORKFramework.Combatants.CombatantBodyPartStatus"/> class.
		/// </summary>
		/// <param name="owner">Owner.</param>
		public CombatantBodyPartStatus(Combatant owner)
			: base(owner)
		{
			// The as-cast gives null for any owner that is not a CombatantBodyPart, and HasDied
			// reads bodyPart throughout, so the owner is expected to be a body part.
			this.bodyPart = owner as CombatantBodyPart;
		}

		/// <summary>
		/// Call when killed.
		/// </summary>
		public override void HasDied()
		{
			// Read before the removals below, so the branch at the end uses the in-battle state as
			// it was when death began.
			bool battleProcess = this.owner.Battle.InBattle;
			CombatantDeathSettings death = this.owner.Setting.Death;
			this.DeathState = CombatantDeathState.Dead;
			this.owner.Actions.ActionState = CombatantActionState.Available;
			this.owner.Animations.StopAll();
			death.UseDeathChanges(this.owner);
			this.bodyPart.BodyPartSetting.deathStatusChanges.Use(this.bodyPart.Parent);
			ORK.Battle.RemoveChoosingCombatant(this.owner);
			if (ORK.BattleSettings.removeDeadActions == true)
			{
				ORK.Battle.Actions.RemoveFromUser(this.owner);
			}
			if (ORK.Combatants.combatantLinksAutoClearDead == true && 
				this.owner.Battle.HasCombatantLinks == true)
			{
				this.owner.Battle.CombatantLinks.Clear();
			}
			if (this.owner.Group.IsPlayerControlled() == true)
			{
				if (battleProcess == true)
				{
					if (ORK.Battle.IsRealTimeArea() == true)
					{
						ORK.Game.CheckGameOver();
					}
					else
					{
						ORK.Battle.CheckBattleEnd();
					}
				}
				else
				{
					ORK.Game.CheckGameOver();
				}
			}
			else
			{
				// Only an enemy of the active group's leader that the active group's faction
				// attacked goes through EnemyDefeated; any other non-player part is simply removed
				// from the battle.
				if (this.owner.Group.IsEnemy(ORK.Game.ActiveGroup.Leader) && 
					this.owner.Battle.CheckAttackedByFaction(ORK.Game.ActiveGroup.Faction) == true)
				{
					ORK.Battle.EnemyDefeated(this.owner);
				}
				else
				{
					ORK.Battle.RemoveCombatant(this.owner, true, true);
				}
			}
			ORK.Access.Combatant.ClearAttackedBy(this.owner);
			// Detaching happens after all battle cleanup and before FireChanged, so change
			// listeners already see the part removed.
			if (this.bodyPart.BodyPartSetting.removeOnDeath == true)
			{
				this.bodyPart.Parent.RemoveBodyPart(this.bodyPart);
			}
			this.owner.FireChanged();
		}
	}
}
