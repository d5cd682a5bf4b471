/*
 * A HUD condition that reads the new-content mark of the HUD user. It tries the user itself as
 * IMarkNewContent first and then the shortcut the user converts to.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Is New Content", "Checks if the HUD user is marked as new content.")]
	public class IsNewContentHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Is New Content", "Select the required new content state:\n" +
		                          "- Yes: The HUD user is marked as new content.\n" +
		                          "- No: The HUD user isn't marked as new content.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider isNewContent = Consider.Ignore;

		public IsNewContentHUDCondition()
			: base()
		{}

		public override string ToString()
		{
			return "Is New Content";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.isNewContent)
			{
                if (!(call.User is IMarkNewContent markContent))
					markContent = ORKComponentHelper.ToShortcut(call.User) as IMarkNewContent;

				// Users without an IMarkNewContent object fail Yes and No alike, so No means
				// content whose mark is not set, not any user that isn't new.
				return markContent != null && markContent.IsNewContent;
			}
			else if (Consider.No == this.isNewContent)
			{
                if (!(call.User is IMarkNewContent markContent))
					markContent = ORKComponentHelper.ToShortcut(call.User) as IMarkNewContent;

				return markContent != null && !markContent.IsNewContent;
			}
			else
			{
				return true;
			}
		}
	}
}
