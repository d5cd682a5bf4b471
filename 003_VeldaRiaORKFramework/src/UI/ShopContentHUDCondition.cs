using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Matches shop wrapper shortcuts only; a plain item in the inventory is not shop content.
	/// </summary>
	[EditorSettingInfo("Shop Content", "Checks if the HUD user is something listed in a shop.")]
	public class ShopContentHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// States if it has to be a shop content.
		/// </summary>
		[EditorHelp("Is Shop Content", "Select the required shop content state:\n" +
		                               "- Yes: The HUD user is a shop content.\n" +
		                               "- No: The HUD user isn't a shop content.\n" +
		                               "- Ignore: Ignores this condition.")]
		public Consider isShopUser = Consider.Ignore;
		
		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Shop Content";
		}
		/// <summary>
		/// Checks the HUD condition.
		/// Called at the time required for a check on the HUD condition.
		/// Might not be called if <see cref="BaseHUDCondition.Register"/> was used to call another function.
		/// </summary>
		/// <param name="call">
		/// The call making the check.
		/// It can be changed later on to send the HUD item to be checked to the action as an item.
		/// </param>
		/// <returns>Returns if this HUD condition is valid.</returns>
		public override bool Check(DataCall call)
		{
			if (this.isShopUser == Consider.Yes)
			{
				IShortcut shortcut = call.User.ToShortcut();

				// A type test on null is false, so a user with no shortcut fails Yes.
				return shortcut is ShopWrapperShortcut;
			}
			else if (Consider.No == this.isShopUser)
			{
				IShortcut shortcut = call.User.ToShortcut();

				// A user with no shortcut passes No.
				return shortcut == null || !(shortcut is ShopWrapperShortcut);
			}

			return true;
		}
	}
}
