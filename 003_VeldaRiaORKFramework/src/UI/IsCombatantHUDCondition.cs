/*
 * A HUD condition that tests whether ToCombatantOnly yields a combatant for the HUD user. Yes and
 * No are exact complements, and Ignore passes every user.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Is Combatant", "Checks if the HUD user is a combatant (i.e. an actual combatant, e.g. not a combatant coming from a shortcut).")]
	public class IsCombatantHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Is Combatant", "Select the required combatant state:\n" +
		                          "- Yes: The HUD user is a combatant.\n" +
		                          "- No: The HUD user isn't a combatant.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider isNewContent = Consider.Ignore;

		public IsCombatantHUDCondition()
			: base()
		{}

		public override string ToString()
		{
			return "Is Combatant";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.isNewContent)
			{
				// Uses ToCombatantOnly rather than the ToCombatant conversion the other conditions
				// use; a non-null result is the only test.
				return ORKComponentHelper.ToCombatantOnly(call.User) != null;
			}
			else if (Consider.No == this.isNewContent)
			{
				return ORKComponentHelper.ToCombatantOnly(call.User) == null;
			}
			else
			{
				return true;
			}
		}
	}
}
