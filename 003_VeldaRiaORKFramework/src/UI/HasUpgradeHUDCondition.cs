/*
 * A HUD condition that tests whether the HUD user, converted to a shortcut, offers a level
 * upgrade, and optionally whether the user's combatant can use that upgrade now. Check reads
 * hasUpgrade first. canUpgrade is consulted only when hasUpgrade is Yes, and Ignore on hasUpgrade
 * passes every user.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Has Upgrade", "Checks if the HUD user is an equipment/ability with level upgrade or an equipment ability with upgrade learning.\n" +
	                                  "Can also check if the upgrade can be used.")]
	public class HasUpgradeHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Has Upgrade", "Select if the HUD user has to be an equipment/ability with level upgrade or an equipment ability with upgrade learning:\n" +
		                          "- Yes: The HUD user has an upgrade.\n" +
		                          "- No: The HUD user doesn't have an upgrade (but is an equipment/ability).\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider hasUpgrade = Consider.Ignore;
		[EditorHelp("Can Upgrade", "Select if the upgrade can be used:\n" +
		                          "- Yes: The upgrade can be used (i.e. costs are valid).\n" +
		                          "- No: The upgrade can't be used (i.e. costs are invalid).\n" +
		                          "- Ignore: Ignores this condition.")]
		[EditorCondition("hasUpgrade", Consider.Yes)]
		[EditorEndCondition]
		public Consider canUpgrade = Consider.Ignore;

		public HasUpgradeHUDCondition()
			: base()
		{}

		public override string ToString()
		{
			return "Has Upgrade";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.hasUpgrade)
			{
				// The shortcut must implement ILevelUpgrade and report an upgrade; anything else
				// fails the Yes case.
				if (ORKComponentHelper.ToShortcut(call.User) is ILevelUpgrade level
				    && level.HasLevelUpgrade())
				{
					if (Consider.Yes == this.canUpgrade)
					{
                        // The upgrade test needs a combatant found from the same user, so without
                        // one both the Yes and the No setting of canUpgrade return false.
                        var combatant = ORKComponentHelper.ToCombatant(call.User);
                        return combatant != null && level.CanUpgradeLevel(combatant);
					}
					else if (Consider.No == this.canUpgrade)
					{
                        var combatant = ORKComponentHelper.ToCombatant(call.User);
                        return combatant != null && !level.CanUpgradeLevel(combatant);
                    }
					else
					{
						return true;
					}
				}

				return false;
            }
			else if (Consider.No == this.hasUpgrade)
			{
				// No still requires an ILevelUpgrade shortcut, so users that aren't upgradable at
				// all fail instead of passing.
				return (
					ORKComponentHelper.ToShortcut(call.User) is ILevelUpgrade level
					&& !level.HasLevelUpgrade()
				);
			}
			else
			{
				return true;
			}
		}
	}
}
