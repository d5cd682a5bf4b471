/*
 * Picks one action of a combatant for a HUD element, the current, casting or next one depending on
 * actionOrigin, and lets the HUD subscribe a refresh callback to the combatant event matching that
 * origin. Register and Unregister choose the event from actionOrigin at call time, so it has to
 * stay the same between the two calls.
 */
using System;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// \ingroup UISystemHUD
	/// \brief Options for HUD combatant action.
	public class HUDCombatantActionSettings : BaseData
	{
		///
		/// \brief The type of action to display.
		///
		[EditorHelp ("Action Origin", 
		             "Select which action of the combatant will be used:\n" + 
		             "- Current: The combatant's current active action.\n" +
		             "- Casting: The action the combatant is currently casting.\n" +
		             "- Next: The next action that's planned to be use (added as " +
		             "'Next' action or queued by the battle AI, i.e. not yet scheduled " +
		             "with the battle system).", "")]
		public HUDCombatantActionType actionOrigin = HUDCombatantActionType.Current;
		
		///
		/// \brief Initializes a new instance of the
		/// VeldaRia.ORKFramework.UI.HUDCombatantActionSettings class.
		///
		public HUDCombatantActionSettings ()
		{
		}
		

		/// \cond
		public virtual BaseAction GetAction (Combatant combatant)
		{
			// A null combatant returns null, and so does an origin none of the branches handle.
			if (combatant != null)
			{
				if (this.actionOrigin == HUDCombatantActionType.Current)
				{
					return combatant.Actions.Current;
				}
				if (HUDCombatantActionType.Casting == this.actionOrigin)
				{
					return combatant.Actions.GetCastingAction ();
				}
				if (HUDCombatantActionType.Next == this.actionOrigin)
				{
					// The combatant's own next action takes precedence; only if it has none is the
					// AI's queued action used, so either source can fill this slot.
					BaseAction action = combatant.Actions.GetNextAction ();
					if (action == null)
					{
						action = combatant.AI.PeekNextQueuedAction ();
					}
					return action;
				}
			}
			return null;
		}
		
		
		public virtual void Register (Combatant combatant, Notify notify)
		{
			if (this.actionOrigin == HUDCombatantActionType.Current)
			{
				combatant.Events.CurrentActionChangedSimple += notify;
			}
			else if (HUDCombatantActionType.Casting == this.actionOrigin)
			{
				combatant.Events.CastingStateChangedSimple += notify;
			}
			else if (HUDCombatantActionType.Next == this.actionOrigin)
			{
				combatant.Events.NextActionChangedSimple += notify;
			}
		}
		
		
		/// <summary>
		/// Must pair with Register using the same notify delegate and actionOrigin so that the -=
		/// removes the handler that was added.
		/// </summary>
		public virtual void Unregister (Combatant combatant, Notify notify)
		{
			if (this.actionOrigin == HUDCombatantActionType.Current)
			{
				combatant.Events.CurrentActionChangedSimple -= notify;
			}
			else if (HUDCombatantActionType.Casting == this.actionOrigin)
			{
				combatant.Events.CastingStateChangedSimple -= notify;
			}
			else if (HUDCombatantActionType.Next == this.actionOrigin)
			{
				combatant.Events.NextActionChangedSimple -= notify;
			}
		}
		/// \endcond
	}
}
