/*
 * Configures the shop's shopping cart, from its UI box, input key, click, drag and tooltip options
 * to the cart's buttons, and builds the texts shown for it. GetTitle produces the box title from
 * the shop's placeholders when a title is used. GetMessage fills the message HUD with the shop
 * placeholders plus the cart's total quantity and a total price that depends on whether the shop
 * is selling or buying. Several fields declared near the top are shown in the editor only under
 * switches defined further down, such as showPortraits, useTitle and ownCombatantChoice.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class ShoppingCart : BaseData
	{
		/// <summary>
		/// Only shown in the editor while showPortraits is on.
		/// </summary>
		[EditorHelp("Portrait Type", "Select the portrait type that will be displayed.", "")]
		[EditorCondition("showPortraits", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<PortraitTypeAsset> portraitType;
	#region Title and Content
		/// <summary>
		/// Read only by GetTitle, and only while useTitle is on.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorEndFoldout]
		[EditorLabel("Shop:\n<name> = name, <shortname> = short name, <description> = description, "+
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'")]
		[EditorCondition("useTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("Title")]
		public Content title;

		[EditorEndFoldout]
		[EditorSeparator]
		[EditorCondition("ownCombatantChoice", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public CombatantChoiceLayout combatantChoice;
	#endregion

		[EditorHelp("Use Shopping Cart", "Use the shopping cart for buying/selling.\nAccepting items "+
			"(after quantity selection, confirmations, etc.) will add them to the shopping cart "+
			"instead of buying/selling them immediately.\nThe shopping cart has to be confirmed "+
			"to buy/sell all items in it.")]
		public bool useShoppingCart = false;
		[EditorHelp("UI Box", "Select the UI box used to display the shopping cart choice.", "")]
		[EditorCondition("useShoppingCart", true)]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();
		[EditorHelp("Always Display", "The shopping cart will be displayed while the type/list boxes are displayed.\n"+
			"If disabled, the shopping cart will only be displayed when using the input key to open/change to it.")]
		[EditorSeparator]
		public bool alwaysDisplay = false;
		[EditorHelp("Remove 2nd Add", "Adding an item to the cart a 2nd time will remove it.\nIf disabled, "+
			"items can be added as long as the available quantity (or allowed quantity) isn't exceeded, "+
			"otherwise the item isn't added (but not removed).")]
		public bool remove2ndAdd = false;
		[EditorHelp("Open Cart Key", "Select the input key used to open or change to the cart.\n"+
			"When using 'Always Display', the key will change focus to the cart's box.\n"+
			"When not using 'Always Display', the key will open the cart box.")]
		[EditorSeparator]
		public AssetSelection<InputKeyAsset> openCartKey = new AssetSelection<InputKeyAsset>();
		[EditorHelp("Key Closes Cart", "Using the 'Open Cart Key' while focusing the cart's UI box will close the box.\n"+
			"When using 'Always Display', this'll return to the list box.")]
		[EditorIndent]
		public bool keyClosesCart = false;

		[EditorHelp("Show Portraits", "Display the portrait of a selected item, equipment, etc. (if available).", "")]
		[EditorSeparator]
		public bool showPortraits = false;
		[EditorHelp("Enable Dragging", "Items can be dragged on the list box to remove them from the cart.", "")]
		[EditorSeparator]
		public bool enableDrag = false;
		[EditorHelp("Enable Clicking", "Items can be clicked.\n"+
			"Clicking on the list box after clicking an item will remove it from the cart.", "")]
		public bool enableClick = false;
		/// <summary>
		/// Limited to 1 or more in the editor; defaults to 2.
		/// </summary>
		[EditorHelp("Click Count", "Define the number of clicks needed.", "")]
		[EditorIndent]
		[EditorLimit(1, false)]
		[EditorCondition("enableClick", true)]
		[EditorEndCondition]
		public int clickCount = 2;
		[EditorHelp("Enable Tooltip", "A tooltip HUD can be displayed when the mouse position is over a menu item.", "")]
		public bool enableTooltip = false;

		[EditorSeparator]
		[EditorTitleLabel("Remove Quantity")]
		public QuantityCall removeQuantity = new QuantityCall();

		[EditorHelp("Show Title", "Display a title in the name box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		/// <summary>
		/// Its content is built in GetMessage with the cart's drag wrapper, which is how the cart's
		/// combined costs reach the HUD.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.\n"+
			"Using HUD will have the shopping cart's combined costs available to display.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.\n"+
			"Using HUD will have the shopping cart's combined costs available to display.", "")]
		[EditorEndFoldout]
		[EditorLabel("Shop:\n<name> = name, <shortname> = short name, <description> = description, "+
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"+
			"Shopping Cart:\n"+
			"<quantity> = total quantity in cart\n"+
			"<price> = total price of everything in cart")]
		public ContentWithUIKeyHUD messageHUD = new ContentWithUIKeyHUD();

		[EditorFoldout("Content Layout", "Define the layout of the item buttons.", "")]
		[EditorEndFoldout]
		public ORKButtonContentLayout contentLayout = new ORKButtonContentLayout("info", ORKContentLayoutType.Info);
		[EditorHelp("Use Combatant Layout", "Use a different content layout for buttons representing combatants.", "")]
		[EditorFoldout("Combatant Content Layout", "Optionally use a different content layout for buttons representing combatants.", "")]
		public bool useCombatantLayout = false;
		[EditorHelp("Own Layout", "Override the default combatant choice layout (UI > Text Display Settings).", "")]
		[EditorCondition("useCombatantLayout", true)]
		public bool ownCombatantChoice = false;

		[EditorFoldout("Header Texts", "The header texts displayed above the choices.", "", initialState = false)]
		[EditorEndFoldout]
		public Headers headers = new Headers();

		/// <summary>
		/// Defaults to one Confirm and one Cancel button; each button's afterItems setting places
		/// it before or after the cart's items.
		/// </summary>
		[EditorSeparator]
		[EditorEndCondition]
		[EditorArray("Add Button",  "Adds a button to the cart choice.",      "",
					 "Remove",      "Removes this button.",                   "",
					 isCopy = true, isMove = true, noRemoveCount = 1, foldout = true,
					 foldoutText = new string[]{ "Button", "The button is displayd in the cart choice.", "" })]
		public ShoppingCartButton[] button = new ShoppingCartButton[]
			{
				new ShoppingCartButton(ShoppingCartButton.Type.Confirm),
				new ShoppingCartButton(ShoppingCartButton.Type.Cancel)
			};

		/// <summary>
		/// Gets the title of the confirmation screen.
		/// </summary>
		public UIContent GetTitle(ShopSetting shop)
		{
			// When useTitle is off, null is returned, so callers must accept having no title.
			if (this.useTitle)
			{
				UIContent uicontent = this.title.GetContent();
				// Shop placeholders use no prefix here, e.g. '<name>'.
				uicontent.ReplaceContent(shop, "<name>", "<shortname>",
					"<description>", "<icon>",
					"<customcontent=", "");
				return uicontent;
			}
			return null;
		}

		/// <summary>
		/// Gets the message content of the shopping cart.
		/// </summary>
		public UIContent GetMessage(ShopScreen shop, ShoppingCartShortcut cart)
		{
			// The same wrapper is passed for both HUD arguments, giving the HUD the cart's
			// contents for the shop's user.
			DragShortcutWrapper dragShortcut = cart.GetDrag(shop.User);
			UIContent uicontent = this.messageHUD.GetContent(dragShortcut, dragShortcut);
			uicontent.ReplaceContent(shop.Setting, "<name>", "<shortname>",
				"<description>", "<icon>",
				"<customcontent=", "");
			// Replaced after the shop placeholders, so <quantity> and <price> receive the cart's
			// totals rather than shop data.
			uicontent.Replace("<quantity>", cart.QuantityFormatted);
			// Any mode other than Sell, including buying, shows the buy price total.
			if (ShopMode.Sell == shop.Mode)
			{
				uicontent.Replace("<price>", cart.GetSellPriceText(shop.Currency, shop.User, 1));
			}
			else
			{
				uicontent.Replace("<price>", cart.GetBuyPriceText(shop.Currency, shop.User, 1));
			}
			return uicontent;
		}
	}
}
