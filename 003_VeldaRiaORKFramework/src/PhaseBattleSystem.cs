using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Phase battle system.
	/// The factions take turns (phases): in a faction's phase all its combatants act, ordered by
	/// their turn value, before the next faction's phase starts.
	/// </summary>
	[EditorSettingInfo("Phase", "The factions take turns, all combatants of a faction act in its phase.")]
	public class PhaseBattleSystem : TurnBasedBattleSystem
	{
		/// <summary>
		/// The faction of the current phase.
		/// </summary>
		protected FactionSetting currentFaction;

		/// <summary>
		/// The factions that already had their phase in this turn.
		/// </summary>
		protected List<FactionSetting> phasedFactions = new List<FactionSetting>();

		/// <summary>
		/// Initializes a new instance of the <see cref="PhaseBattleSystem"/> class.
		/// </summary>
		public PhaseBattleSystem()
		{
		}

		/// <summary>
		/// Type of this battle system.
		/// </summary>
		public override BattleSystemType Type
		{
			get { return BattleSystemType.Phase; }
		}

		/// <summary>
		/// Checks if a faction has its phase.
		/// </summary>
		/// <param name="faction">The faction.</param>
		/// <returns><c>true</c> if it's the faction's phase.</returns>
		public virtual bool IsCurrentFaction(FactionSetting faction)
		{
			return this.currentFaction != null && this.currentFaction == faction;
		}

		/// <summary>
		/// Ends the current faction's phase, the next faction's phase starts with the next tick.
		/// </summary>
		public override void ClearCurrentFaction()
		{
			this.order.Clear();
			if (this.current != null)
			{
				this.EndCurrentTurn();
			}
			base.ClearCurrentFaction();
		}

		/// <summary>
		/// Ends this battle system.
		/// </summary>
		public override void EndBattle()
		{
			base.EndBattle();
			this.currentFaction = null;
			this.phasedFactions.Clear();
		}

		/// <summary>
		/// Gets the combatants of the next faction's phase. The player's faction comes first,
		/// then the other factions in the order of the combatants in battle; when all had their
		/// phase a new turn starts.
		/// </summary>
		/// <returns>The combatants of the phase.</returns>
		protected override List<Combatant> GetTurnCombatants()
		{
			if (this.currentFaction != null)
			{
				this.CheckPhase(false);
			}
			List<Combatant> inBattle = ORK.Game.Combatants.GetInBattle();
			List<FactionSetting> factions = new List<FactionSetting>();
			if (ORK.Game.ActiveGroup != null && ORK.Game.ActiveGroup.Faction != null)
			{
				factions.Add(ORK.Game.ActiveGroup.Faction);
			}
			for (int i = 0; i < inBattle.Count; i++)
			{
				if (this.CanAct(inBattle[i]) && !factions.Contains(inBattle[i].Group.Faction))
				{
					factions.Add(inBattle[i].Group.Faction);
				}
			}

			this.currentFaction = null;
			for (int i = 0; i < factions.Count; i++)
			{
				if (!this.phasedFactions.Contains(factions[i]) && this.HasCombatants(inBattle, factions[i]))
				{
					this.currentFaction = factions[i];
					break;
				}
			}
			if (this.currentFaction == null)
			{
				// All factions had their phase: a new turn starts with the first faction.
				this.phasedFactions.Clear();
				for (int i = 0; i < factions.Count; i++)
				{
					if (this.HasCombatants(inBattle, factions[i]))
					{
						this.currentFaction = factions[i];
						break;
					}
				}
			}

			List<Combatant> list = new List<Combatant>();
			if (this.currentFaction != null)
			{
				this.phasedFactions.Add(this.currentFaction);
				for (int i = 0; i < inBattle.Count; i++)
				{
					if (inBattle[i].Group.Faction == this.currentFaction)
					{
						list.Add(inBattle[i]);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Checks if a faction has combatants that can act.
		/// </summary>
		/// <param name="combatants">The combatants in battle.</param>
		/// <param name="faction">The faction.</param>
		/// <returns><c>true</c> if a combatant can act.</returns>
		protected virtual bool HasCombatants(List<Combatant> combatants, FactionSetting faction)
		{
			for (int i = 0; i < combatants.Count; i++)
			{
				if (combatants[i].Group.Faction == faction && this.CanAct(combatants[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The next phase started: the battle turn only changes when the first faction's phase
		/// starts again; the status effects of the combatants in battle check the phase start.
		/// </summary>
		protected override void NextBattleTurn()
		{
			if (this.phasedFactions.Count <= 1)
			{
				base.NextBattleTurn();
			}
			this.CheckPhase(true);
		}

		/// <summary>
		/// The status effects of the combatants in battle check the start or end of the current
		/// faction's phase.
		/// </summary>
		/// <param name="phaseStart"><c>true</c> when the phase starts, <c>false</c> when it ends.</param>
		protected virtual void CheckPhase(bool phaseStart)
		{
			List<Combatant> combatants = new List<Combatant>(ORK.Game.Combatants.GetInBattle());
			for (int i = 0; i < combatants.Count; i++)
			{
				combatants[i].Status.Effects.CheckPhase(phaseStart);
			}
		}

		/// <summary>
		/// Gets the ability action cost: the ability level's own phase cost or the default cost.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="ability">Ability.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		/// <returns>The action cost.</returns>
		public override float GetAbilityActionCost(Combatant user, AbilityShortcut ability, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			ActiveAbility active = ability.GetActiveLevel();
			if (active != null && active.ownPhaseActionCost)
			{
				return active.phaseActionCostSetting.GetCost(user, localVariables, selectedData);
			}
			return this.defaultActionCost.GetCost(user, localVariables, selectedData);
		}

		/// <summary>
		/// Gets the action cost settings of an item: its own phase cost or the default cost.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <returns>The action cost settings.</returns>
		public override ActionCost GetItemActionCostSettings(ItemShortcut item)
		{
			if (item.Setting.ownPhaseActionCost)
			{
				return item.Setting.phaseActionCostSetting;
			}
			return this.defaultActionCost;
		}
	}
}
