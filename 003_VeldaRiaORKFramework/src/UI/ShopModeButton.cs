/*
 * One configurable button of the buy/sell choice, pairing a shop mode with its button content.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class ShopModeButton : Makinom.BaseData
	{
		#region ButtonType

		[Makinom.EditorHelpAttribute("Button Type", "Select the type of the button:\n- Buy: Opens the shop for buying items and equipment.\n- Sell: Opens the shop for selling from the inventory to the shop.\n- Exit: Closes the shop.", "")]
		public ShopMode type = ShopMode.Buy;
		#endregion

		#region Button

		[Makinom.EditorSeparatorAttribute]
		[Makinom.EditorTitleLabelAttribute("Button")]
		public ContentInputCustom button = new ContentInputCustom("Buy");
		#endregion

		#region Functions

		public ShopModeButton()
			: base()
		{
		}
		public ShopModeButton(ShopMode type)
			: base()
		{
			// The label defaults to the mode's enum name, e.g. ShopMode.Sell gives "Sell"; the
			// parameterless constructor keeps Buy with "Buy".
			this.type = type;
			this.button = new ContentInputCustom(this.type.ToString());
		}
		#endregion
	}
}
