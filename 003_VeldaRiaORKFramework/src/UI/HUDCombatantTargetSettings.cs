/*
 * Resolves one combatant related to a given combatant for a HUD element. Depending on
 * targetOrigin, that is a selected target of its group or of itself picked by index, the first of
 * its last targets, the first combatant it was attacked by, or the first target highlighted by its
 * battle menu. Register and Unregister attach and detach a refresh callback on the combatant event
 * matching that origin, with group and individual targets sharing AfterTargetChange. targetOrigin
 * must not change between registering and unregistering.
 */
using System;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// \ingroup UISystemHUD
	/// \brief Options for HUD combatant target.
	public class HUDCombatantTargetSettings : BaseData
	{
		///
		/// \brief The type of combatant to display.
		///
		[EditorHelp ("Target Origin", 
		             "Select which combatant will be used:\n" +
		             "- Group Target: A group target of the combatant's group.\n" +
		             "- Individual Target: An individual target of the combatant.\n" +
		             "- Last Target: The last target the combatant attacked or used an " +
		             "ability/item on.\n" +
		             "- Attacked By: Another combatant the combatant was attacked by.\n" +
		             "- Selected: The currently selected targets of the combatant's " +
		             "target selection (only used when the player selects targets).", "")]
		public HUDCombatantTargetType targetOrigin = HUDCombatantTargetType.LastTarget;
		
		///
		/// \brief The index of the group/individual target.
		///
		[EditorHelp ("Target Index",
		             "The index of the group/individual target.\n" +
		             "Nothing will be displayed if the index exceeds the " +
		             "available targets or no target is selected.", "")]
		[EditorLimit (0)]
		[EditorCondition ("targetOrigin", HUDCombatantTargetType.GroupTarget)]
		[EditorCondition ("targetOrigin", HUDCombatantTargetType.IndividualTarget)]
		[EditorEndCondition]
		public int originTargetIndex = 0;
		
		///
		/// \brief Initializes a new instance of the
		/// VeldaRia.ORKFramework.UI.HUDCombatantTargetSettings class.
		///
		public HUDCombatantTargetSettings ()
		{
		}
		

		/// \cond
		public virtual Combatant GetTarget (Combatant combatant)
		{
			// A null combatant, or an origin none of the branches handle, gives null.
			if (combatant != null)
			{
				if (this.targetOrigin == HUDCombatantTargetType.GroupTarget)
				{
					// originTargetIndex picks a slot in the group's selected targets; EditorLimit
					// keeps it at 0 or above, and the result for an index past the end depends on
					// that indexer.
					return combatant.Group.SelectedTargets[this.originTargetIndex];
				}
				if (HUDCombatantTargetType.IndividualTarget == this.targetOrigin)
				{
					// Same index, but read from the combatant's own selected targets instead of
					// its group's.
					return combatant.SelectedTargets[this.originTargetIndex];
				}
				if (HUDCombatantTargetType.LastTarget == this.targetOrigin)
				{
					// Only the first entry is used, and an empty list gives null instead of being
					// indexed.
					return (combatant.Battle.LastTargets.Count > 0 ?
					        combatant.Battle.LastTargets[0] : null);
				}
				if (HUDCombatantTargetType.AttackedBy == this.targetOrigin)
				{
					// As with last targets, only entry 0 is shown and an empty list gives null.
					return (combatant.Battle.AttackedBy.Count > 0 ?
					        combatant.Battle.AttackedBy[0] : null);
				}
				if (HUDCombatantTargetType.Selected == this.targetOrigin)
				{
					// Needs both a battle menu and at least one highlighted target; a combatant
					// without a battle menu gets null.
					return (combatant.Battle.BattleMenu != null &&
					        combatant.Battle.BattleMenu.TargetHighlight.
					            SelectedTargets.Count > 0 ?
					        combatant.Battle.BattleMenu.TargetHighlight.
					            SelectedTargets[0] : null);
				}
			}
			return null;
		}
		
		
		public virtual void Register (Combatant combatant, Notify notify)
		{
			// Group and individual targets are read from different lists in GetTarget, but both
			// refresh on the same AfterTargetChange event.
			if (this.targetOrigin == HUDCombatantTargetType.GroupTarget ||
			    HUDCombatantTargetType.IndividualTarget == this.targetOrigin)
			{
				combatant.Events.AfterTargetChange += notify;
			}
			else if (HUDCombatantTargetType.LastTarget == this.targetOrigin)
			{
				combatant.Events.LastTargetsChanged += notify;
			}
			else if (HUDCombatantTargetType.AttackedBy == this.targetOrigin)
			{
				combatant.Events.AttackedByChanged += notify;
			}
			else if (HUDCombatantTargetType.Selected == this.targetOrigin)
			{
				combatant.Events.SelectedTargetsChanged += notify;
			}
		}
		
		
		/// <summary>
		/// The branches match Register exactly, so the handler is removed from the same event it
		/// was added to.
		/// </summary>
		public virtual void Unregister (Combatant combatant, Notify notify)
		{
			if (this.targetOrigin == HUDCombatantTargetType.GroupTarget ||
			    HUDCombatantTargetType.IndividualTarget == this.targetOrigin)
			{
				combatant.Events.AfterTargetChange -= notify;
			}
			else if (HUDCombatantTargetType.LastTarget == this.targetOrigin)
			{
				combatant.Events.LastTargetsChanged -= notify;
			}
			else if (HUDCombatantTargetType.AttackedBy == this.targetOrigin)
			{
				combatant.Events.AttackedByChanged -= notify;
			}
			else if (HUDCombatantTargetType.Selected == this.targetOrigin)
			{
				combatant.Events.SelectedTargetsChanged -= notify;
			}
		}
		/// \endcond
	}
}
