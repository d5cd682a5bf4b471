/*
 * A HUD condition that passes depending on whether the HUD user, or the shortcut it converts to,
 * yields a non-empty use cost text. The user itself is tried as IUseCostDisplay first and its
 * shortcut second. The combatant found for the same user is handed to GetUseCostText, so the text
 * can depend on who would pay.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Has Use Cost Display", "Checks if the HUD user is something that can display a use cost (text).")]
	public class HasUseCostDisplayHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Has Use Cost Display", "Select if the HUD user has to be something that displays a use cost text:\n" +
		                          "- Yes: The HUD user can display a use cost.\n" +
		                          "- No: The HUD user can't display a use cost.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider hasUseCostDisplay = Consider.Ignore;

		public HasUseCostDisplayHUDCondition()
			: base()
		{}

		public override string ToString()
		{
			return "Has Use Cost Display";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.hasUseCostDisplay)
			{
                if (!(call.User is IUseCostDisplay costDisplay))
					costDisplay = ORKComponentHelper.ToShortcut(call.User) as IUseCostDisplay;

                var combatant = ORKComponentHelper.ToCombatant(call.User);
				// Yes needs a display object and a non-empty text for that combatant.
				return costDisplay != null
				       && !string.IsNullOrEmpty(costDisplay.GetUseCostText(combatant));
            }
			else if (Consider.No == this.hasUseCostDisplay)
			{
                if (!(call.User is IUseCostDisplay costDisplay))
					costDisplay = ORKComponentHelper.ToShortcut(call.User) as IUseCostDisplay;

                var combatant = ORKComponentHelper.ToCombatant(call.User);
				// No is the exact complement of Yes: users with no display object pass, as do
				// displays whose text is null or empty.
				return costDisplay == null
				       || string.IsNullOrEmpty(costDisplay.GetUseCostText(combatant));
			}

			return true;
		}
	}
}
