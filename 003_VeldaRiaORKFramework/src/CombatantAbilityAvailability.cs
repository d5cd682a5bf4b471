/*
 * Decides whether a combatant may use a given ability when ability availability is limited.
 * IsAvailabilityLimited reads limitAvailability and whether the combatant is player controlled to
 * tell if the limit applies to that combatant at all. IsAvailable then grants the ability if any
 * enabled flag matches it, trying the always-available categories before the shortcut-slot
 * lookups. IsAvailable never reads limitAvailability, so it gives the same answer whether or not
 * the limit applies.
 */
using VeldaRia.Makinom;
using System;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A class that defines the ability availability.
	/// </summary>
	[Serializable]
	public class CombatantAbilityAvailability : BaseData
	{
		/// <summary>
		/// Values take the implicit numbers 0 to 3, and the field below defaults to Disabled, which
		/// means no limit.
		/// </summary>
		public enum Type : int
		{
			Disabled,
			Enabled,
			PlayerOnly,
			NonPlayerOnly,
		}
		[EditorHelp("Limit Availability", "Select if availability of the combatant's abilities is limited:\n"
			+ "- Disabled: No limitations.\n"
			+ "- Enabled: Limitations for all combatants.\n"
			+ "- Player Only: Limitations for player group combatants only.\n"
			+ "- Non Player Only: Limitations for everyone except the player group combatants.")]
		public CombatantAbilityAvailability.Type limitAvailability = CombatantAbilityAvailability.Type.Disabled;

		/// <summary>
		/// Shown only when limitAvailability isn't Disabled; the condition block opened here closes
		/// at temporaryAbilities, so all seven flags hide and show together.
		/// </summary>
		[EditorHelp("Combatant Shortcuts", "The abilities are only available if they're currently set in a shortcut slot "
			+ "of the combatant or the combatant's class (when using class shortcut slots.\nOnly slots of the "
			+ "currently active shortcut list are considered.")]
		[EditorCondition("limitAvailability", CombatantAbilityAvailability.Type.Disabled)]
		[EditorElseCondition]
		public bool combatantShortcuts = true;
		[EditorHelp("Group Shortcuts", "The abilities are only available if they're currently set in a shortcut slot "
			+ "of the combatant's group (i.e. group shortcuts).n"
			+ "Only slots of the currently active shortcut list are considered.")]
		public bool groupShortcuts = false;

		[EditorHelp("Field Abilities", "Active abilities useable in the field (or both) are always available.")]
		public bool fieldAbilities = false;
		[EditorHelp("Battle Abilities", "Active abilities useable in battle (or both) are always available.")]
		public bool battleAbilities = false;
		[EditorHelp("Passive Abilities", "Passive abilities are always available.")]
		public bool passiveAbilities = false;
		[EditorHelp("Equipment Abilities", "Abilities coming from equipment are always available.")]
		public bool equipmentAbilities = false;
		[EditorHelp("Temporary Abilities", "Temporary abilities are always available.")]
		[EditorEndCondition]
		public bool temporaryAbilities = false;
		
		/// <summary>
		/// Creates a new ability availability setting.
		/// </summary>
		public CombatantAbilityAvailability(){}
	
		/// <summary>
		/// Returns true, if availability is limited.
		/// </summary>
		/// <param name="combatant">The combatant using the ability.</param>
		public virtual bool IsAvailabilityLimited(Combatant combatant)
		{
			if (this.limitAvailability == CombatantAbilityAvailability.Type.Disabled)
			{
				return false;
			}
			else if (CombatantAbilityAvailability.Type.Enabled == this.limitAvailability)
			{
				return true;
			}
			else
			{
				// For PlayerOnly and NonPlayerOnly the answer depends on who asks: a
				// player-controlled combatant is limited under PlayerOnly and free under
				// NonPlayerOnly, and a non-player combatant is the reverse.
				return (combatant.IsPlayerControlled() == true ?
					CombatantAbilityAvailability.Type.PlayerOnly == this.limitAvailability :
					CombatantAbilityAvailability.Type.NonPlayerOnly == this.limitAvailability);
			}
		}
		
		/// <summary>
		/// Returns true, if the ability is available.
		/// </summary>
		/// <param name="combatant">The combatant using the ability.</param>
		/// <param name="ability">The ability that should be checked.</param>
		public virtual bool IsAvailable(Combatant combatant, AbilityShortcut ability)
		{
			// Each check returns on the first match, so the flags combine as an OR; with every
			// flag false the method returns false and the ability is unavailable.
			if (this.fieldAbilities == true && ability.IsUseable(UseableIn.Field))
			{
				return true;
			}
			if (this.battleAbilities == true && ability.IsUseable(UseableIn.Battle))
			{
				return true;
			}
			if (this.passiveAbilities == true && ability.IsPassive == true)
			{
				return true;
			}
			if (this.equipmentAbilities == true && AbilityState.Equipment == ability.State)
			{
				return true;
			}
			if (this.temporaryAbilities == true && AbilityState.Temporary == ability.State)
			{
				return true;
			}
			// Both shortcut checks look only at the current list; the group check also passes the
			// combatant, so the group's list can answer per member.
			if (this.combatantShortcuts == true && combatant.Shortcuts.Current.Contains(ability))
			{
				return true;
			}
			if (this.groupShortcuts == true && combatant.Group.Shortcuts.Current.Contains(combatant, ability))
			{
				return true;
			}
			return false;
		}
	}
}
