/*
 * Settings for the box that shows the shop's name, plus the method that builds it. GetBox creates
 * the box, marks it as not controllable and follows the shop's pause setting. It then fills the
 * message and the optional title from the shop's placeholders and opens the box.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class ShopNamePart : Makinom.BaseData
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

		[Makinom.EditorHelpAttribute("UI Box", "Select the UI box used to display the shop name.", "")]
		public Makinom.UIBoxLayoutSelection uiBox = new Makinom.UIBoxLayoutSelection();

		[Makinom.EditorHelpAttribute("In Buy/Sell", "Show the name box during the buy/sell selection.", "")]
		public bool inBuySell = true;

		[Makinom.EditorHelpAttribute("Show Title", "Display a title in the name box of the used UI box.", "")]
		[Makinom.EditorSeparatorAttribute]
		public bool useTitle = false;

		[Makinom.EditorHelpAttribute("Message Content", "The content displayed in the dialogue.", "")]
		[Makinom.EditorFoldoutAttribute("Message Content", "The content displayed in the dialogue.", "")]
		[Makinom.EditorEndFoldoutAttribute]
		[Makinom.EditorLabelAttribute("Shop:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[Makinom.EditorLanguageExportAttribute("Message")]
		public Makinom.UI.Content message = new Content("<name>");
		#endregion

		#region Functions

		public Makinom.UI.IUIBox GetBox(ShopScreen parent, ShopSetting shop)
		{
			Makinom.UI.IUIBox box = this.uiBox.Create();
			// Returns null without building any content when Create gives no box.
			if (box != null)
			{
				box.Control = parent;
				box.IsControlable = false;
				box.InPause = shop.pauseGame;

				UIContent content = this.message.GetContent();
				content.ReplaceContent(shop);

				// The title stays null unless useTitle is set, while the message is always filled;
				// SetContent takes the title first and the message second.
				UIContent titlecontent = null;
				if (this.useTitle == true)
				{
					titlecontent = this.title.GetContent();
					titlecontent.ReplaceContent(shop);
				}
				box.SetContent(titlecontent, content);

				box.Open();
				return box;
			}
			return null;
		}
		#endregion
	}
}
