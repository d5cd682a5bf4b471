/*
 * Settings for the shop's item list box: the box itself, portraits, title, content layouts for
 * normal, new and combatant buttons, back button, sorting and mouse interactions. The constructor
 * fills in defaults for the fields it assigns. GetTitle builds the box title by putting both the
 * listed type's placeholders and the shop's prefixed placeholders into one content. The class
 * holds no state beyond these settings.
 */
using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public class ShopListPart : Makinom.BaseData
	{
		#region Layouts
		/// <summary>
		/// Tied to showPortraits. Like title and combatantChoice, it is not assigned in the
		/// constructor and carries EditorAutoInit instead.
		/// </summary>
		[Makinom.EditorHelpAttribute("Portrait Type", "Select the portrait type that will be displayed.", "")]
		[Makinom.EditorConditionAttribute("showPortraits", true)]
		[Makinom.EditorEndConditionAttribute]
		[Makinom.EditorAutoInitAttribute]
		public Makinom.AssetSelection<Makinom.PortraitTypeAsset> portraitType;

		#region ContentTitle
		[Makinom.EditorHelpAttribute("Title Content", "The title content of the box.", "")]
		[Makinom.EditorFoldoutAttribute("Title Content", "The title content of the box.", "")]
		[Makinom.EditorEndFoldoutAttribute]
		[Makinom.EditorLabelAttribute("Item Type:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\nShop:\n<shopname> = name, <shopshortname> = short name, <shopdescription> = description, <shopicon> = icon, <shopcustomcontent=KEY> = custom content 'KEY'")]
		[Makinom.EditorConditionAttribute("useTitle", true)]
		[Makinom.EditorEndConditionAttribute]
		[Makinom.EditorAutoInitAttribute]
		[Makinom.EditorLanguageExportAttribute("Title")]
		public Makinom.UI.Content title;
		[Makinom.EditorEndFoldoutAttribute]
		#endregion

		[Makinom.EditorSeparatorAttribute]
		[Makinom.EditorConditionAttribute("ownCombatantChoice", true)]
		[Makinom.EditorEndConditionAttribute(2)]
		[Makinom.EditorAutoInitAttribute]
		public CombatantChoiceLayout combatantChoice;
		#endregion

		#region General
		[Makinom.EditorHelpAttribute("UI Box", "Select the UI box used to display the item list.", "")]
		public Makinom.UIBoxLayoutSelection uiBox;

		[Makinom.EditorHelpAttribute("Show Portraits", "Display the portrait of a selected item, equipment, etc. (if available).", "")]
		public bool showPortraits;

		[Makinom.EditorHelpAttribute("Show Title", "Display a title in the name box of the used UI box.", "")]
		[Makinom.EditorSeparatorAttribute]
		public bool useTitle;

		[Makinom.EditorHelpAttribute("Mark New Items", "Use a different content layout for new items.", "")]
		[Makinom.EditorSeparatorAttribute]
		public bool useNewContentLayout;

		/// <summary>
		/// contentLayout and newContentLayout start out identical, so marking new items shows no
		/// difference until one of them is edited.
		/// </summary>
		[Makinom.EditorFoldoutAttribute("Content Layout", "Define the layout of the item buttons.", "")]
		[Makinom.EditorEndFoldoutAttribute]
		public ORKButtonContentLayout contentLayout;

		[Makinom.EditorFoldoutAttribute("New Content Layout", "Define the layout of the new item buttons.", "")]
		[Makinom.EditorEndFoldoutAttribute]
		[Makinom.EditorConditionAttribute("useNewContentLayout", true)]
		[Makinom.EditorEndConditionAttribute]
		public ORKButtonContentLayout newContentLayout;

		[Makinom.EditorFoldoutAttribute("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[Makinom.EditorEndFoldoutAttribute]
		public Makinom.UI.Headers headers;

		[Makinom.EditorSeparatorAttribute]
		public AddBackButton backButton;

		[Makinom.EditorHelpAttribute("Auto Select Item", "Automatically select an item when opening the item list box.\nOnly used if a back button is shown and selected when opening the item list box.", "")]
		[Makinom.EditorElseConditionAttribute]
		[Makinom.EditorEndConditionAttribute]
		public bool autoSelectItem;
		#endregion

		#region Sorting
		[Makinom.EditorSeparatorAttribute]
		[Makinom.EditorTitleLabelAttribute("Sorting")]
		public AdvancedContentSorter contentSorter;
		#endregion

		#region Interactions
		[Makinom.EditorHelpAttribute("Enable Dragging", "Items and equipments can be dragged.\nThis is only available when buying from the shop.", "")]
		[Makinom.EditorSeparatorAttribute]
		public bool enableDrag;

		[Makinom.EditorHelpAttribute("Enable Clicking", "Items and equipments can be clicked.\nThis is only available when buying from the shop.", "")]
		public bool enableClick;

		/// <summary>
		/// Limited to at least 1 in the editor; the constructor default is 2.
		/// </summary>
		[Makinom.EditorHelpAttribute("Click Count", "Define the number of clicks needed.", "")]
		[Makinom.EditorIndentAttribute]
		[Makinom.EditorLimitAttribute(1, false)]
		[Makinom.EditorConditionAttribute("enableClick", true)]
		[Makinom.EditorEndConditionAttribute]
		public int clickCount;

		[Makinom.EditorHelpAttribute("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a menu item.", "")]
		public bool enableTooltip;
		#endregion

		#region CombatantLayout

		/// <summary>
		/// Opens the combatant layout foldout. ownCombatantChoice is conditioned on this flag, and
		/// combatantChoice above is conditioned on ownCombatantChoice.
		/// </summary>
		[Makinom.EditorHelpAttribute("Use Combatant Layout", "Use a different content layout for buttons representing combatants.", "")]
		[Makinom.EditorFoldoutAttribute("Combatant Content Layout", "Optionally use a different content layout for buttons representing combatants.", "")]
		public bool useCombatantLayout;

		[Makinom.EditorHelpAttribute("Own Layout", "Override the default combatant choice layout (UI > Text Display Settings).", "")]
		[Makinom.EditorConditionAttribute("useCombatantLayout", true)]
		public bool ownCombatantChoice;
		#endregion

		#region Functions

		public ShopListPart()
			: base()
		{
			// Every bool starts false and clickCount starts at 2. Both content layouts get the
			// same "info" Info layout. Box, headers, back button and sorter are created here, so
			// none of these is null after construction.
			this.uiBox = new Makinom.UIBoxLayoutSelection();
			this.showPortraits = false;
			this.useTitle = false;
			this.useNewContentLayout = false;
			this.contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
			this.newContentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
			this.headers = new Makinom.UI.Headers();
			this.backButton = new AddBackButton();
			this.autoSelectItem = false;
			this.contentSorter = new AdvancedContentSorter();
			this.enableDrag = false;
			this.enableClick = false;
			this.clickCount = 2;
			this.enableTooltip = false;
			this.useCombatantLayout = false;
			this.ownCombatantChoice = false;
		}

		public Makinom.UI.UIContent GetTitle(Makinom.IContent content, ShopSetting shop)
		{
			// Returns null when titles are off, so callers must handle a missing title.
			if (this.useTitle == true)
			{
				Makinom.UI.UIContent retcontent = this.title.GetContent();
				// Two passes fill the same content. The first uses the default tags such as <name>
				// for the given content; the second uses the <shop...> tags for the shop, with the
				// remaining arguments empty. Example: "<name> at <shopname>" ends up as the given
				// content's name followed by the shop's name.
				retcontent.ReplaceContent(content);
				retcontent.ReplaceContent(shop, "<shopname>", "<shopshortname>", "<shopdescription>", "<shopicon>", "<shopcustomcontent=", "", "", "", "", "");
				return retcontent;
			}
			return null;
		}
		#endregion
	}
}
