using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	//################################
	// Code
	//################################
	public class LayoutScreenLootBox : BaseData
	{
		[EditorHelp("Title Content", "The title content of the box.", ""),
		 EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout,
		 EditorCondition("useTitle", true)]
		[EditorEndCondition, EditorAutoInit]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'"),
		 EditorLanguageExport("Title")]
		public Content title;


		[EditorHelp("UI Box", "Select the UI box used to display each individual loot item.", "")]
		public UIBoxSelection box = new UIBoxSelection();


		[EditorHelp("Show Tooltip", "Show a tooltip when the cursor is over a loot's UI box.", "")]
		public bool showTooltip = false;


		public UILayoutSelection layout = new UILayoutSelection();


		/// <summary>
		/// Counting starts at 1 and rises to the loot's quantity over quantityTime seconds.
		/// </summary>
		[EditorHelp("Count to Quantity", "Count to the loot's quantity over time.\nCounting starts at 1.", "")]
		[EditorSeparator]
		public bool countToQuantity = false;
		[EditorHelp("Time (s)", "The time in seconds used for counting.", ""),
		 EditorIndent, EditorEndCondition]
		public float quantityTime = 1f;
		[EditorIndent,
		 EditorCondition("countToQuantity", true),
		 EditorAutoInit]
		public Makinom.Interpolation quantityInterpolation;


		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", ""), EditorSeparator]
		public bool useTitle = false;




		[EditorHelp("Loot Content", "The content that will be displayed.", ""),
		 EditorFoldout("Loot Content", "The content that will be displayed.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		public ContentWithHUD content = new ContentWithHUD();



		/// <summary>
		/// Initializes a new instance of the <see cref="LayoutScreenLootBox"/> class.
		/// </summary>
		public LayoutScreenLootBox()
			: base() {
		}


		/// <summary>
		/// Gets the title content.
		/// </summary>
		/// <returns>The title content.</returns>
		/// <param name="content">Content used for <name> and <description>.</param>
		public UIContent GetTitle(IContent content) {
			if (this.useTitle) {
				// A new UIContent is built from the title on each call. Callers get null when the
				// title is off, so they must check for it.
				UIContent uic = this.title.GetContent();

				// This replaces the name, description and type placeholders listed above with the
				// given content.
				uic.ReplaceContent(content);

				return uic;
			} else
				return null;
		}

		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="content">Content to replace the characters <name> and <description> in the defined content.</param>
		public UIContent GetContent(IContent content) {
			UIContent uic = this.content.GetContent(content);

			// ReplaceContent runs after GetContent to fill in the same placeholders in the
			// displayed text.
			uic.ReplaceContent(content);

			return uic;
		}

		/// <summary>
		/// Gets the fader used to count to the quantity.
		/// </summary>
		/// <returns>The fader or <c>null</c> if not used.</returns>
		public FadeFloat GetQuantityFader() {
			// This returns null when counting is off, so callers show the quantity directly.
			if (this.countToQuantity)
				return new FadeFloat(FadeType.Custom, this.quantityTime, this.quantityInterpolation, Maki.Game.Paused);
			return null;
		}
	}
}
