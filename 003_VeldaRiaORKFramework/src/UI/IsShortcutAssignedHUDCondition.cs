/*
 * A HUD condition that checks whether the HUD user's shortcut sits in the current shortcut list of
 * the combatant found from the same user. When isGroupShortcut is set, it checks that combatant's
 * group list instead. Both the combatant and the shortcut must resolve from call.User; if either
 * is missing, Yes and No both return false, while Ignore passes every user.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Is Shortcut Assigned", "Checks if the HUD user is a shortcut (e.g. ability or item) assigned to a shortcut slot of a combatant's current shortcut list.")]
	public class IsShortcutAssignedHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Is Assigned", "Select if the HUD user has to be a shortcut that is currently assigned to a combatant's current shortcut list:\n" +
		                          "- Yes: The HUD user is an assigned shortcut.\n" +
		                          "- No: The HUD user is an unassigned shortcut.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider isAssigned = Consider.Ignore;
		[EditorHelp("Is Group Shortcut", "Checks the combatant's group shortcuts instead of the combatant's shortcuts.")]
		[EditorCondition("isAssigned", Consider.Ignore)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool isGroupShortcut = false;

		public IsShortcutAssignedHUDCondition()
			: base()
		{}

		public override string ToString()
		{
			return "Is Shortcut Assigned";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.isAssigned)
			{
                var combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					var shortcut = ORKComponentHelper.ToShortcut(call.User);
					if (shortcut != null)
					{
						// The group's list is asked with the combatant as well as the shortcut,
						// while the combatant's own list is asked with the shortcut alone.
						return (this.isGroupShortcut
						        ? combatant.Group.Shortcuts.Current.Contains(combatant, shortcut)
						        : combatant.Shortcuts.Current.Contains(shortcut));
					}
				}

				return false;
			}
			else if (Consider.No == this.isAssigned)
			{
				var combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					var shortcut = ORKComponentHelper.ToShortcut(call.User);
					if (shortcut != null)
					{
						// This is the Yes branch's lookup negated, so a resolved shortcut outside
						// the chosen list passes.
						return !(this.isGroupShortcut
						         ? combatant.Group.Shortcuts.Current.Contains(combatant, shortcut)
						         : combatant.Shortcuts.Current.Contains(shortcut));
					}
				}

				return false;
			}
			else
			{
				return true;
			}
		}
	}
}
