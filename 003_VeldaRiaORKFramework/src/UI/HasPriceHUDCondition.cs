using VeldaRia.Makinom.UI;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A HUD condition to check if a HUD user is something with price.
	/// </summary>
	[EditorSettingInfo("Has Price", "Checks if the HUD user is something with price information (buy/sell price).")]
	public class HasPriceHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// Has to have a price.
		/// </summary>
		[EditorHelp("Has Price", "Select the required price state:\n" +
			"- Yes: The HUD user has a buy or sell price.\n" +
			"- No: The HUD user has no price.\n" +
			"- Ignore: Ignores this condition.")]
		public Consider isShopUser = Consider.Ignore;

		public override string ToString()
		{
			return "Has Price";
		}

		public override bool Check(DataCall call)
		{
			if (this.isShopUser == Consider.Yes)
			{

				// Having a price means the user's shortcut implements IPriceShortcut; the price
				// amount itself is not checked.
				var priceShortcut = call.User.ToShortcut() as IPriceShortcut;
				return priceShortcut != null;
			}
			else if (Consider.No == this.isShopUser)
			{
				var priceShortcut = call.User.ToShortcut() as IPriceShortcut;
				// Unlike the cost check, No passes any user whose shortcut isn't a price shortcut,
				// including one with no shortcut at all.
				return priceShortcut == null;
			}
			return true;
		}
	}
}
