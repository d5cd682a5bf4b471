/*
 * Configures and builds the box that offers a shop screen's buy, sell and exit choice. GetBox
 * creates the box, ties it to the screen and the pause setting, and calls UpdateContent, which
 * rebuilds the choice list in button order. Only after that are headers set and the box opened.
 * The caller's list is replaced through ref, so its indexes match the button array; this is how a
 * selected index maps back to a mode. GetName looks up a button's label by mode.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class ShopBuySellPart : Makinom.BaseData
	{
		#region UIBox

		[Makinom.EditorHelpAttribute("Title Content", "The title content of the box.", "")]
		[Makinom.EditorFoldoutAttribute("Title Content", "The title content of the box.", "")]
		[Makinom.EditorEndFoldoutAttribute]
		[Makinom.EditorLabelAttribute("Shop:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[Makinom.EditorConditionAttribute("useTitle", true)]
		[Makinom.EditorEndConditionAttribute]
		[Makinom.EditorAutoInitAttribute]
		[Makinom.EditorLanguageExportAttribute("Title")]
		public Makinom.UI.Content title;

		[Makinom.EditorHelpAttribute("UI Box", "Select the UI box used to display the buy/sell choice.", "")]
		public Makinom.UIBoxLayoutSelection uiBox = new Makinom.UIBoxLayoutSelection();
		#endregion

		#region BuySellChoice

		[Makinom.EditorHelpAttribute("Keep Open", "The buy/sell box will remain open while the type/list boxes are displayed.\nIf disabled, the buy/sell box will be closed after selecting buy or sell.")]
		[Makinom.EditorSeparatorAttribute]
		public bool keepOpen = false;

		[Makinom.EditorHelpAttribute("Show On Selection", "Buy or sell mode will be shown when selecting (not accepting) the buy or sell button.\nIf disabled, buy or sell mode are only shown when accepting a button.")]
		[Makinom.EditorIndentAttribute]
		[Makinom.EditorConditionAttribute("keepOpen", true)]
		[Makinom.EditorEndConditionAttribute]
		public bool showOnSelection = false;

		[Makinom.EditorHelpAttribute("Show Backgrounds", "Show the background images in the buy/sell choice.\nIf disabled, the background images will not be displayed in the buy/sell choice.", "")]
		public bool showBackgrounds = true;

		[Makinom.EditorHelpAttribute("Show Title", "Display a title in the name box of the used UI box.", "")]
		[Makinom.EditorSeparatorAttribute]
		public bool useTitle = false;

		[Makinom.EditorFoldoutAttribute("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[Makinom.EditorEndFoldoutAttribute]
		public Headers headers = new Headers();
		#endregion

		#region Buttons

		[Makinom.EditorSeparatorAttribute]
		[Makinom.EditorArrayAttribute("Add Button", "Adds a button to the buy/sell choice.", "", "Remove", "Removes this button.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] { "Button", "The button is displayd in the buy/sell choice.\nIf the choice is selected, the defined button type will be executed.", "" })]
		public ShopModeButton[] button = new ShopModeButton[]
		{
			new ShopModeButton(ShopMode.Buy),
			new ShopModeButton(ShopMode.Sell),
			new ShopModeButton(ShopMode.Exit)
		};
		#endregion

		#region Functions

		public Makinom.UI.IUIBox GetBox(ShopScreen parent, ShopSetting shop, ref List<UIButtonInputContent> buySellChoices, int selection)
		{
			IUIBox box = this.uiBox.Create();
			// When Create gives no box, null is returned and the caller's choice list is left
			// untouched, since UpdateContent never runs.
			if (box != null)
			{
				box.Control = parent;
				box.InPause = shop.pauseGame;

				this.UpdateContent(box, parent, shop, ref buySellChoices, selection);

				box.SetHeaderContent(this.headers.GetContent());
				box.Open();
				return box;
			}
			return null;
		}
		public virtual void UpdateContent(Makinom.UI.IUIBox box, ShopScreen parent, ShopSetting shop, ref List<UIButtonInputContent> buySellChoices, int selection)
		{
			// Without a title, null is passed, so the box gets no title content.
			UIContent content = null;
			if (this.useTitle == true)
			{
				content = this.title.GetContent();
				content.ReplaceContent(shop);
			}
			box.SetContent(content, null);

			// A new list replaces the caller's, with one entry per button in array order. Example:
			// with the default Buy, Sell, Exit buttons, index 1 is Sell.
			buySellChoices = new List<UIButtonInputContent>();
			for (int i = 0; i < this.button.Length; ++i)
			{
				UIButtonInputContent buttoninput = this.button[i].button.GetContent();
				// Buy and Sell are disabled only when the layout forbids them without goods and
				// the screen has none; Exit and other modes keep whatever active state their
				// content sets. Example: sellWithoutItems false and HasSellable false make the
				// Sell entry inactive, but it is still listed.
				if (this.button[i].type == ShopMode.Buy && parent.Layout.buyWithoutItems == false)
				{
					buttoninput.IsActive = parent.HasBuyable();
				}
				else if (ShopMode.Sell == this.button[i].type && parent.Layout.sellWithoutItems == false)
				{
					buttoninput.IsActive = parent.HasSellable();
				}
				buySellChoices.Add(buttoninput);
			}

			box.SetInputs(buySellChoices);
			box.SelectedIndex = selection;
		}

		public string GetName(ShopMode mode)
		{
			// If several buttons share a mode, the first one wins. A fresh content is built just
			// to read its main text, and an empty string is returned when no button has the mode.
			for (int i = 0; i < this.button.Length; ++i)
			{
				if (this.button[i].type == mode)
				{
					UIButtonInputContent buttoninput = this.button[i].button.GetContent();
					return buttoninput.mainContent.Text;
				}
			}
			return "";
		}
		#endregion
	}
}
