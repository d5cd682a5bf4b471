/*
 * Runs a menu screen part that shows two inventories side by side so content can be moved between
 * them, or bought and sold when one side is a shop. It can also show an optional type box that
 * lists item types. Choosing a type filters both item boxes. Accepting an item, or dragging it
 * from one item box onto the other, calls Transfer, which starts a buy, sell or give quantity flow
 * depending on which side is the shop. The parts share typeSettings (current index and parent
 * type), lastFocus (which item box gets focus back) and the three box references, which are set to
 * null as boxes close. Show(MenuScreen) must run first, because it binds the screen and
 * inventories and subscribes MarkRefresh to both inventories' Changed events; Close removes those
 * subscriptions.
 */
namespace VeldaRia.ORKFramework.UI.Parts
{
	using System;
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using UnityEngine;

	/// <summary>
	/// Menu part of the inventory exchange screen.
	/// </summary>
	[EditorSettingInfo("Inventory Exchange",
"Displays the two inventories of different sources (e.g. 2 combatants) to exchange or buy/sell content.\n" +
"The content of the inventories can be separated by item types.")]
	public class InventoryExchangeMenuPart : BaseMenuPart, IUIBoxControl,
		IUIBoxInput, IUIBoxTab, IUIBoxDrop, IDragOrigin
	{
		/// <summary>
		/// Only used by ShowTypes when useTypeTitle is on, after passing through
		/// screen.GetUserContent so the user placeholders are filled in; otherwise the type box
		/// gets a null title.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.")]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
			"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("useTypeTitle", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("TypeTitle")]
		public Content typeTitle;
		/// <summary>
		/// Quantity call opened by DroppedToWorld, for both world drops and removals; its result is
		/// stored in openQuantitySelection.
		/// </summary>
		[EditorEndFoldout]

		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityCall dropQuantity;
		/// <summary>
		/// Passed into buy QuantityData only while showBuyQuestion is set, and closed by Close
		/// under the same flag.
		/// </summary>
		[EditorEndFoldout]

		[EditorCondition("showBuyQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityQuestionControl buyQuestion;
		/// <summary>
		/// Passed into sell QuantityData only while showSellQuestion is set; TransferAll passes no
		/// question, so bulk sells never ask.
		/// </summary>
		[EditorEndFoldout]

		[EditorCondition("showSellQuestion", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public QuantityQuestionControl sellQuestion;

		/// <summary>
		/// The type box. It is null while no type box exists, and it is cleared in BoxClosed and
		/// Close. In Same display it trades places with itemBox.Box, so only one of the two holds
		/// the shared UI box at a time.
		/// </summary>
		protected IUIBox box;

		/// <summary>
		/// Set by CheckShop to the shop's currency, or to ORK.Currencies.Get(0) when neither side
		/// is a shop; every QuantityData built here uses it.
		/// </summary>
		protected Currency usedCurrency;

		/// <summary>
		/// Dialog from the most recent quantity call, cleared by QuantityCallback and closed by
		/// Close. Ability and quest buys execute directly and never set it.
		/// </summary>
		protected QuantitySelectionControl openQuantitySelection;

		//choice kind
		[EditorFoldout("Available Item Types", 
"Define what item types will be displayed in this menu screen.")]
		[EditorEndFoldout]
		public MenuTypeSettings<ItemTypeAsset, ItemType> typeSettings =
			new MenuTypeSettings<ItemTypeAsset, ItemType>();

		//input
		protected List<UIButtonInputContent> typeChoice;

		/// <summary>
		/// Only UIBox creates the type box and adds the transfer-all and back entries. For the
		/// other values, Show goes straight to ShowItems, and CheckChangeTypeKeys steps through
		/// typeSettings.Types instead of the box.
		/// </summary>
		[EditorHelp("Type Display",
"Select how the item types will be displayed:\n" +
"- None: The types won't be displayed, they can be changed using the type change keys.\n" +
"- UI Box: The types are displayed in their own UI box.\n" +
"- Merged: The types are merged together, i.e. no type separation.\n" +
"- Tabs: The types are displayed as tabs in the item box.", "")]
		[EditorFoldout("Type Box Settings", "Define the content and layout of the item type box.")]
		public MenuTypeDisplay typeDisplay = MenuTypeDisplay.UIBox;
		/// <summary>
		/// Read by the item boxes; nothing in this class checks it.
		/// </summary>
		[EditorHelp("Tabs in Box 1", "Item box 1 will show the item type tabs.", "")]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		public bool tabsBox1 = true;
		[EditorHelp("Tabs in Box 2", "Item box 2 will show the item type tabs.", "")]
		[EditorEndCondition]
		public bool tabsBox2 = true;

		/// <summary>
		/// Picks the branch taken in InputAccepted, Cancel and BoxClosed when moving between the
		/// type box and the item boxes.
		/// </summary>
		[EditorHelp("Box Display", 
"Select the box display mode:\n" +
"- Same: Types and items/equipment use the same UI box.\n" +
"- One: Only one box will be displayed at a time. Types and items/equipment use different UI boxes.\n" +
"- Multi: Multiple boxes are displayed at the same time. Types and items/equipment use different UI boxes.\n" +
"- Sequence: Same as 'Multi', but the items/equipment will only be displayed when a type was selected.", "")]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorDefaultValue(MenuBoxDisplay.Multi)]
		public MenuBoxDisplay display = MenuBoxDisplay.Multi;

		/// <summary>
		/// In UIBox display with Same, Show overwrites this with itemBox.uiBox, so types and items
		/// are built from the same box layout.
		/// </summary>
		[EditorHelp("Type Box", "Select the UI box used to display the item types.\n\n" +
			"UI box schematics will use the user (combatant) of the menu screen as 'Starting Object'.", "")]
		[EditorCondition("display", MenuBoxDisplay.Same)]
		[EditorElseCondition]
		[EditorEndCondition]
		public UIBoxLayoutSelection uiBox = new UIBoxLayoutSelection();

		/// <summary>
		/// CreateTypeChoices calls AddButton with both typeChoice and typeSettings.Types, after the
		/// type entries and transfer-all are in place, and only in UIBox display.
		/// </summary>
		[EditorSeparator]
		public AddBackButton typeBackButton = new AddBackButton();

		/// <summary>
		/// Only added in UIBox display. Its slot in typeSettings.Types is null, which is how
		/// InputAccepted reaches the transfer-all check.
		/// </summary>
		[EditorHelp("Show Transfer All",
"A transfer all button is displayed.\n" +
"Using this button will transfer all items currently displayed by the defined item box into the other item box.", "")]
		[EditorSeparator]
		public bool showTransferAll = false;
		/// <summary>
		/// Chooses the source box for TransferAll; the target is always the other item box.
		/// </summary>
		[EditorHelp("From Box 2",
"If enabled, the items from item box 2 will be transfered to item box 1.\n" +
"If disabled, the items from item box 1 will be transfered to item box 2.", "")]
		[EditorCondition("showTransferAll", true)]
		public bool transferFromBox2 = true;
		/// <summary>
		/// When set, the button is inserted at index 0 of the choices before AddButton runs;
		/// otherwise it is appended after the type entries.
		/// </summary>
		[EditorHelp("Transfer All First",
"The transfer all button will be the first button of the list (after the back button).\n" +
"If disabled, it will be the last button (before the back button).", "")]
		public bool transferAllFirst = false;
		/// <summary>
		/// The content for this button is rebuilt on each CreateTypeChoices call.
		/// </summary>
		[EditorEndCondition]
		public ContentInputCustom transferAllButton = new ContentInputCustom("Transfer All");
		/// <summary>
		/// Compared by reference in InputAccepted to tell transfer-all apart from the other
		/// null-type entry. It is reset to null at the start of every CreateTypeChoices.
		/// </summary>
		protected UIButtonInputContent transferAllContent = null;

		/// <summary>
		/// Off means the type box gets a null title in ShowTypes; typeMessage is still always set.
		/// </summary>
		[EditorHelp("Show Title",
"Display a title in the name box of the used type UI box.", "")]
		[EditorSeparator]
		[EditorDefaultValue(false)]
		public bool useTypeTitle = false;

		/// <summary>
		/// Always run through screen.GetUserContent before it is set as the type box message.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the box.")]
		[EditorFoldout("Message Content", "The content displayed in the box.", initialState = false)]
		[EditorEndFoldout]
		[EditorLabel("User (Combatant):\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
		"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorLanguageExport("Message")]
		public Content typeMessage = new Content();

		/// <summary>
		/// Switches type buttons to newTypeContentLayout when either inventory has new content of
		/// that type. For the all-type button, new content anywhere is enough.
		/// </summary>
		[EditorHelp("Mark New Types",
"Use a different content layout for types that have new content.", "")]
		[EditorSeparator]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.Tabs)]
		public bool useNewTypeContentLayout = false;
		/// <summary>
		/// Default layout for type buttons and for the all-type button.
		/// </summary>
		[EditorFoldout("Type Content Layout",
"Define the layout of the item type buttons.")]
		[EditorEndFoldout]
		public ORKButtonContentLayout typeContentLayout = new ORKButtonContentLayout();
		/// <summary>
		/// Used only while useNewTypeContentLayout is set and new content was found.
		/// </summary>
		[EditorFoldout("New Type Content Layout",
"Define the layout of the item type buttons with new content.")]
		[EditorEndFoldout]
		[EditorCondition("useNewTypeContentLayout", true)]
		[EditorEndCondition(2)]
		public ORKButtonContentLayout newTypeContentLayout = new ORKButtonContentLayout();

		/// <summary>
		/// Set on the type box by ShowTypes each time it rebuilds the box.
		/// </summary>
		[EditorFoldout("Type Header Texts", "The header texts displayed above the choices.", initialState = false)]
		[EditorEndFoldout(2)]
		[EditorCondition("typeDisplay", MenuTypeDisplay.UIBox)]
		[EditorEndCondition]
		public Headers typeHeaders = new Headers();

		/// <summary>
		/// First inventory source. A lastFocus of 1 refers to this box, and it gets priority in
		/// CheckShop, GetShop and FocusFirst.
		/// </summary>
		[EditorFoldout("Item Box 1", "Define the content and layout of the first item box (inventory source 1).")]
		[EditorEndFoldout]
		public InventoryExchangeItemBox itemBox = new InventoryExchangeItemBox();

		/// <summary>
		/// Second inventory source. A lastFocus of 2 refers to this box.
		/// </summary>
		[EditorFoldout("Item Box 2", "Define the content and layout of the second item box (inventory source 2).")]
		[EditorEndFoldout]
		public InventoryExchangeItemBox itemBox2 = new InventoryExchangeItemBox();

		/// <summary>
		/// Checked in Tick, and only when the ticking box is one of the two item boxes.
		/// </summary>
		[EditorHelp("Use Box Switch Key", "Use an input key to switch between item box 1 and 2.", "")]
		[EditorFoldout("Input Settings", "Settings for quantity input and item box selection.")]
		public bool useBoxSwitchKey = false;
		/// <summary>
		/// When pressed in one item box, focus moves to the other one if it exists.
		/// </summary>
		[EditorFoldout("Box Switch Key", "Select the input key used to switch between item box 1 and 2.")]
		[EditorEndFoldout]
		[EditorCondition("useBoxSwitchKey", true)]
		[EditorEndCondition]
		public AudioInputSelection boxSwitchKey = new AudioInputSelection();

		/// <summary>
		/// Used by Transfer when neither side is a shop. It gives no confirmation question.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Exchange Quantity")]
		public QuantityCall exchangeQuantity = new QuantityCall();

		/// <summary>
		/// Opens the dialog for item and combatant buys. IsBuyAll reports whether its type is
		/// QuantityType.All.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Buy Quantity")]
		public QuantityCall buyQuantity = new QuantityCall();

		/// <summary>
		/// Opens the dialog for every sell in Transfer. IsSellAll reads its type.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Sell Quantity")]
		public QuantityCall sellQuantity = new QuantityCall();

		/// <summary>
		/// Gates DroppedToWorld. When false, world drops are refused and false is returned.
		/// </summary>
		[EditorHelp("Drop To World",
"Items will be dropped into the game world if they aren't dropped on a combatant or UI box.", "")]
		[EditorSeparator]
		[EditorTitleLabel("World Drop")]
		public bool dropToWorld = false;
		/// <summary>
		/// Switches the removal delegate from DropAccess to RemoveAccess and the mode from Drop to
		/// Remove.
		/// </summary>
		[EditorHelp("Remove On Drop",
"The items will be removed, not dropped.\n" +
"This prevents spawning item prefabs in your scene.", "")]
		[EditorCondition("dropToWorld", true)]
		public bool dropRemove = false;

		/// <summary>
		/// Also decides whether buyQuestion is closed in Close.
		/// </summary>
		[EditorHelp("Show Buy Question", "Show a question dialogue before buying something.\n" +
			"The question dialogue will be displayed after the quantity selection.", "")]
		[EditorFoldout("Buy Question", "Optionally display a question dialogue to confirm buying an item.")]
		public bool showBuyQuestion = false;

		/// <summary>
		/// Also decides whether sellQuestion is closed in Close.
		/// </summary>
		[EditorHelp("Show Sell Question", "Show a question dialogue before selling something.\n" +
			"The question dialogue will be displayed after the quantity selection.", "")]
		[EditorFoldout("Sell Question", "Optionally display a question dialogue to confirm selling an item.")]
		public bool showSellQuestion = false;

		/// <summary>
		/// Holds 1 or 2 for the item box that most recently had focus, was a transfer source, or
		/// was the shop side. FocusLastItemBox and ShowItems(true) read it to return focus there.
		/// </summary>
		protected int lastFocus = 1;

		/// <summary>
		/// Edge flag for Tick, so MarkRefresh fires once when the combatant's action state leaves
		/// Available and once when it returns, rather than every tick.
		/// </summary>
		protected bool inActionRefresh = false;

		/// <summary>
		/// True if one of the two inventories is a shop.
		/// </summary>
		protected bool isShop = false;

		/// <summary>
		/// Stores the last selected indeces of types.
		/// </summary>
		protected Dictionary<ItemType, int> lastTypeSelection = new Dictionary<ItemType, int>();

		/// <summary>
		/// True while any of the three boxes exists and reports IsOpen.
		/// </summary>
		public override bool IsOpened
		{
			get
			{
				return this.box != null && this.box.IsOpen ||
					this.itemBox.Box != null && this.itemBox.Box.IsOpen ||
					this.itemBox2.Box != null && this.itemBox2.Box.IsOpen;
			}
		}

		/// <summary>
		/// Only true once all three references are null, which happens through BoxClosed or an
		/// immediate Close.
		/// </summary>
		public override bool IsClosed
		{
			get
			{
				return this.box == null && this.itemBox.Box == null &&
					this.itemBox2.Box == null;
			}
		}

		/// <summary>
		/// Reading gives IsOpened; writing forwards the value to each box that currently exists.
		/// </summary>
		public override bool Controlable
		{
			get
			{
				return this.IsOpened;
			}
			set
			{
				if (this.box != null)
				{
					this.box.IsControlable = value;
				}
				if (this.itemBox.Box != null)
				{
					this.itemBox.Box.IsControlable = value;
				}
				if (this.itemBox2.Box != null)
				{
					this.itemBox2.Box.IsControlable = value;
				}
			}
		}

		/// <summary>
		/// Init the item boxes.
		/// </summary>
		/// <param name="inventory">The inventory of the first item box.</param>
		/// <param name="inventory2">The inventory of the second item box.</param>
		public void Init(IInventoryExchange inventory, IInventoryExchange inventory2)
		{
			// Both boxes must be initialized before CheckShop, which reads their IsShop and
			// Inventory.
			this.itemBox.Init(this, inventory);
			this.itemBox2.Init(this, inventory2);
			this.CheckShop();
		}

		/// <summary>
		/// Checks if one of the two inventories is a ORK shop.
		/// </summary>
		protected virtual void CheckShop()
		{
			// Box 1 is checked first, so if both sides are shops, box 1's shop and currency win.
			// lastFocus starts on the shop side.
			if (this.itemBox.IsShop)
			{
				this.isShop = true;
				this.lastFocus = 1;
				// The cast relies on IsShop meaning the inventory is a ShopScreen.
				this.usedCurrency = ((ShopScreen)this.itemBox.Inventory).Currency;
			}
			else if (this.itemBox2.IsShop)
			{
				this.isShop = true;
				this.lastFocus = 2;
				this.usedCurrency = ((ShopScreen)this.itemBox2.Inventory).Currency;
			}
			else
			{
				this.isShop = false;
				// Non-shop exchanges still need a currency for QuantityData.
				this.usedCurrency = ORK.Currencies.Get(0);
			}
		}

		/// <summary>
		/// Compares Type objects, so it is true only when value is typeof(ItemTypeAsset) itself,
		/// not an instance.
		/// </summary>
		public override bool IsType(object value)
		{
			return typeof(ItemTypeAsset).Equals(value);
		}

		/// <summary>
		/// Returns true if one of the two inventories is a ORK shop.
		/// </summary>
		public bool IsShop
		{
			get
			{
				return this.isShop;
			}
		}

		/// <summary>
		/// Gets the currency of the shop or the default currency if not a shop.
		/// </summary>
		public Currency Currency
		{
			get
			{
				return this.usedCurrency;
			}
		}

		public bool IsBuyAll
		{
			get
			{
				return QuantityType.All == this.buyQuantity.type;
			}
		}

		public bool IsSellAll
		{
			get
			{
				return QuantityType.All == this.sellQuantity.type;
			}
		}

		/// <summary>
		/// Gets the shop if one of the two inventories is a shop.
		/// </summary>
		/// <returns>The shop.</returns>
		public ShopScreen GetShop()
		{
			// Same box 1 priority as CheckShop. Returns null when neither side is a shop, which
			// sell paths check before using it.
			if (this.itemBox.IsShop)
			{
				return this.itemBox.Inventory as ShopScreen;
			}
			else if (this.itemBox2.IsShop)
			{
				return this.itemBox2.Inventory as ShopScreen;
			}

			return null;
		}

		/// <summary>
		/// Returns true only when a type change key was used, so the caller can treat the input as
		/// consumed; box switching returns false.
		/// </summary>
		public virtual bool Tick(IUIBox origin)
		{
			// For example, if the combatant starts an action, the first tick sets inActionRefresh
			// and marks a refresh. Later ticks do nothing until the state is Available again,
			// which marks one more refresh.
			if (this.screen.Combatant.Actions.ActionState != CombatantActionState.Available)
			{
				if (!this.inActionRefresh)
				{
					this.inActionRefresh = true;
					this.MarkRefresh();
				}
			}
			else if (this.inActionRefresh)
			{
				this.inActionRefresh = false;
				this.MarkRefresh();
			}
			if (this.CheckChangeTypeKeys(origin))
			{
				return true;
			}
			// Requires the key to be pressed in an item box; the type box never switches.
			if (this.useBoxSwitchKey && (this.itemBox.Box == origin || this.itemBox2.Box == origin) &&
				this.boxSwitchKey.GetButton(origin, this.InputID))
			{
				this.boxSwitchKey.ResetInput();
				// If the other box doesn't exist, focus stays put and lastFocus is unchanged.
				if (this.itemBox.Box == origin)
				{
					if (this.itemBox2.Box != null)
					{
						this.lastFocus = 2;
						this.itemBox2.Box.RequestFocus();
					}
				}
				else if (this.itemBox2.Box == origin)
				{
					if (this.itemBox.Box != null)
					{
						this.lastFocus = 1;
						this.itemBox.Box.RequestFocus();
					}
				}
			}
			return false;
		}

		public virtual bool UnfocusedTick(IUIBox origin)
		{
			return false;
		}

		public virtual bool NotControlableTick(IUIBox origin)
		{
			return false;
		}

		/// <summary>
		/// Uses the item type change keys if pressed.
		/// </summary>
		protected bool CheckChangeTypeKeys(IUIBox origin)
		{
			// A non-zero result is the step through the type list; its sign gives the direction.
			int change = this.typeSettings.UseTypeChangeKeys(origin, this.InputID);
			if (change != 0)
			{
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					// Wraps over typeChoice, which in UIBox display also holds the transfer-all
					// and back entries. For example, with 5 choices, index 0 and change -1 gives
					// -1, which wraps to 4, and 4 + 1 wraps to 0.
					int index = this.typeSettings.CurrentIndex + change;
					if (index < 0)
					{
						index = this.typeChoice.Count - 1;
					}
					else if (index >= this.typeChoice.Count)
					{
						index = 0;
					}
					if (this.box != null)
					{
						// This branch sets only the box's selected index;
						// typeSettings.CurrentIndex is not assigned here.
						this.box.SelectedIndex = index;
					}
					if (this.itemBox.Box == origin || this.itemBox2.Box == origin)
					{
						this.ShowItems(false);
					}
				}
				else if (this.itemBox.Box == origin || this.itemBox2.Box == origin)
				{
					// Without a type box there is no choice list, so the type list is rebuilt
					// first. The wrap then runs over typeSettings.Types, which holds no
					// transfer-all or back slots in this mode.
					this.CreateTypeList();
					this.typeSettings.CurrentIndex += change;
					if (this.typeSettings.CurrentIndex < 0)
					{
						this.typeSettings.CurrentIndex = this.typeSettings.Types.Count - 1;
					}
					else if (this.typeSettings.CurrentIndex >= this.typeSettings.Types.Count)
					{
						this.typeSettings.CurrentIndex = 0;
					}
					this.ShowItems(false);
				}
				// Any non-zero change counts as handled, even when the origin box needed no
				// update.
				return true;
			}

			return false;
		}

		public virtual void BoxOpened(IUIBox origin)
		{
			//not needed
		}

		/// <summary>
		/// An Exit close comes from Close and only clears the matching reference. Any other close
		/// of the type box or of an item box can open the next stage when display is One.
		/// </summary>
		public virtual void BoxClosed(IUIBox origin)
		{
			if (MenuScreen.ClosingInfo.Exit == origin.ClosingInfo)
			{
				if (this.box == origin)
				{
					this.box = null;
				}
				else if (this.itemBox.Box == origin)
				{
					this.itemBox.Box = null;
				}
				else if (this.itemBox2.Box == origin)
				{
					this.itemBox2.Box = null;
				}
				return;
			}
			// In One display, closing the type box opens the item boxes. Closing an item box opens
			// the types only once the other item box is gone too, so types appear after both have
			// closed.
			if (this.box == origin)
			{
				this.box = null;
				if (MenuBoxDisplay.One == this.display)
				{
					this.ShowItems(true);
				}
			}
			else if (this.itemBox.Box == origin)
			{
				this.itemBox.Box = null;
				if (this.itemBox2.Box == null && MenuTypeDisplay.UIBox == this.typeDisplay &&
					MenuBoxDisplay.One == this.display)
				{
					this.ShowTypes();
				}
			}
			else if (this.itemBox2.Box == origin)
			{
				this.itemBox2.Box = null;
				if (this.itemBox.Box == null && MenuTypeDisplay.UIBox == this.typeDisplay &&
					MenuBoxDisplay.One == this.display)
				{
					this.ShowTypes();
				}
			}
		}

		/// <summary>
		/// Skips the data-change checks while blockMarkRefresh is set, which Show() does around its
		/// setup.
		/// </summary>
		public virtual void FocusGained(IUIBox origin)
		{
			//not blocked, check for data changes
			if (!this.blockMarkRefresh)
			{
				this.itemBox.CheckDataChanged();
				this.itemBox2.CheckDataChanged();
			}
			//main
			if (this.box == origin && UIBoxSetting.IsActive(this.box))
			{
				// The index check keeps ShowDescription from reading outside the choice list after
				// types were rebuilt.
				if (this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 &&
					this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					this.ShowDescription(origin);
				}
				//sequence: close item box 1 and 2
				if (MenuTypeDisplay.UIBox == this.typeDisplay && MenuBoxDisplay.Sequence == this.display)
				{
					if (UIBoxSetting.IsActive(this.itemBox.Box))
					{
						this.itemBox.Box.Close();
					}
					if (UIBoxSetting.IsActive(this.itemBox2.Box))
					{
						this.itemBox2.Box.Close();
					}
				}
			}
			//item box 1
			else if (this.itemBox.Box == origin && UIBoxSetting.IsActive(this.itemBox.Box))
			{
				// Records box 1 as the last-focused side before refreshing its description and
				// preview.
				this.lastFocus = 1;
				if (this.itemBox.IsValidItemSelected)
				{
					this.itemBox.ShowDescription();
					this.itemBox.UnmarkView();
					this.itemBox.UnmarkSelection();
					this.itemBox.ShowPreview();
				}
			}
			//item box 2
			else if (this.itemBox2.Box == origin && UIBoxSetting.IsActive(this.itemBox2.Box))
			{
				this.lastFocus = 2;
				if (this.itemBox2.IsValidItemSelected)
				{
					this.itemBox2.ShowDescription();
					this.itemBox2.UnmarkView();
					this.itemBox2.UnmarkSelection();
					this.itemBox2.ShowPreview();
				}
			}
		}

		public virtual void FocusLost(IUIBox origin)
		{
			//item box 1 or 2
			if (this.itemBox.Box == origin || this.itemBox2.Box == origin)
			{
				// Clears the global preview whenever an item box loses focus.
				ORK.Game.Previews.Preview = null;
			}
		}

		/// <summary>
		/// Order of preference: a start-focused item box (box 1 first), then the type box, then any
		/// item box that exists. Returns false when no box exists.
		/// </summary>
		public override bool FocusFirst()
		{
			//item box 1 focus?
			if (this.itemBox.startFocused && this.itemBox.Box != null)
			{
				this.lastFocus = 1;
				this.itemBox.Box.RequestFocus();
				return true;
			}
			//item box 2 focus?
			if (this.itemBox2.startFocused && this.itemBox2.Box != null)
			{
				this.lastFocus = 2;
				this.itemBox2.Box.RequestFocus();
				return true;
			}
			//main box focus?
			if (this.box != null)
			{
				this.box.RequestFocus();
				return true;
			}
			//item box 1
			if (this.itemBox.Box != null)
			{
				this.lastFocus = 1;
				this.itemBox.Box.RequestFocus();
				return true;
			}
			//item box 2
			if (this.itemBox2.Box != null)
			{
				this.lastFocus = 2;
				this.itemBox2.Box.RequestFocus();
				return true;
			}
			return false;
		}

		public override bool IsFocused()
		{
			return this.box != null && this.box.IsFocused ||
				this.itemBox.Box != null && this.itemBox.Box.IsFocused ||
				this.itemBox2.Box != null && this.itemBox2.Box.IsFocused;
		}

		/// <summary>
		/// Does nothing when the box named by lastFocus doesn't exist.
		/// </summary>
		public void FocusLastItemBox()
		{
			if (this.lastFocus == 1)
			{
				if (this.itemBox.Box != null)
				{
					this.itemBox.Box.RequestFocus();
				}
			}
			else if (this.lastFocus == 2)
			{
				if (this.itemBox2.Box != null)
				{
					this.itemBox2.Box.RequestFocus();
				}
			}
		}

		public virtual void OutOfBoxClicked(IUIBox origin)
		{
			//not needed
		}

		public virtual bool IsOkButtonVisible(IUIBox origin)
		{
			return true;
		}

		public virtual bool IsOkButtonActive(IUIBox origin)
		{
			return true;
		}

		public virtual void Accepted(IUIBox origin)
		{
			// Forwards the box's current selection as if that index had been accepted.
			this.InputAccepted(origin, origin.SelectedIndex);
		}

		public virtual bool IsCancelButtonVisible(IUIBox origin)
		{
			return true;
		}

		public virtual bool IsCancelButtonActive(IUIBox origin)
		{
			return true;
		}

		public virtual void Canceled(IUIBox origin)
		{
			// Plays the cancel sound from the box that was canceled, then runs the shared Cancel
			// logic.
			origin.BoxSettings.Audio.PlayCancel();
			this.Cancel(origin);
		}

		public void Cancel(IUIBox origin)
		{
			// Checks both item boxes for changed data before any box is closed or swapped.
			this.itemBox.CheckDataChanged();
			this.itemBox2.CheckDataChanged();
			//type box
			if (this.box == origin)
			{
				//close on first level
				if (this.typeSettings.CurrentParentType == this.typeSettings.StartParentType)
				{
					this.screen.Close();
					return;
				}
				this.typeSettings.CurrentParentType = this.typeSettings.CurrentParentType.ParentType;
				if (this.typeSettings.CurrentParentType != null &&
					this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
				{
					this.typeSettings.CurrentIndex = this.lastTypeSelection[this.typeSettings.CurrentParentType];
				}
				else
				{
					this.typeSettings.CurrentIndex = 0;
				}
				this.ShowTypes();
			}
			else if (this.itemBox.Box == origin || this.itemBox2.Box == origin)
			{
				//types are displayed with a UI box
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					//same box
					if (this.display == MenuBoxDisplay.Same)
					{
						//move the item box to the main box
						this.box = this.itemBox.Box;
						this.itemBox.Box = null;
						this.ShowTypes();
					}
					//one box: close both item boxes
					else if (MenuBoxDisplay.One == this.display)
					{
						// One display: both item boxes close. BoxClosed then reopens the types
						// once both references are null, as long as the close isn't an Exit close.
						this.itemBox.Box.Close();
						this.itemBox2.Box.Close();
					}
					//multi box: focus types box
					else if (MenuBoxDisplay.Multi == this.display)
					{
						this.box.RequestFocus();
					}
					//sequence: close item boxes
					else if (MenuBoxDisplay.Sequence == this.display)
					{
						// Sequence display: hides the items and returns focus to the type box.
						this.itemBox.Box.Close();
						this.itemBox2.Box.Close();
						this.box.RequestFocus();
					}
				}
				//without types box: close menu screen
				else
				{
					// Without a type box, cancelling in an item box closes the whole screen.
					this.screen.Close();
				}
			}
		}

		public virtual void InputAccepted(IUIBox origin, int index)
		{
			//type selected
			if (this.box == origin && this.typeChoice != null && index >= 0 && index < this.typeChoice.Count)
			{
				// Runs selection handling only when the index actually changes, so description,
				// remembered selection and Multi refresh stay in sync.
				if (this.typeSettings.CurrentIndex != index)
				{
					this.InputSelected(origin, index);
				}
				this.typeSettings.CurrentIndex = index;

				//cancel button (all)
				if (this.typeSettings.CurrentType == null)
				{
					if (this.showTransferAll && this.typeChoice[this.typeSettings.CurrentIndex] ==
						this.transferAllContent)
					{
						if (this.transferFromBox2)
						{
							// Passes a copy of the box's items, so the loop runs over a list taken
							// before any transfer executes.
							this.TransferAll(this.itemBox2, new List<IInventoryShortcut>(this.itemBox2.Items));
						}
						else
						{
							this.TransferAll(this.itemBox, new List<IInventoryShortcut>(this.itemBox.Items));
						}
					}
					else
					{
						this.Cancel(this.box);
					}
					return;
				}

				// Merged subtypes and the all-type give null, so neither of them opens a
				// sub-level.
				ItemType type = (!this.typeSettings.mergeSubTypes &&
					!this.typeSettings.IsAllType(this.typeSettings.CurrentType) ?
					this.typeSettings.CurrentType : null);

				//has subtype?
				if (type != null && type != this.typeSettings.CurrentParentType && type.HasSubTypes())
				{
					//set the new type on the first level
					this.typeSettings.CurrentParentType = type;
					if (this.typeSettings.CurrentParentType != null &&
						this.lastTypeSelection.ContainsKey(this.typeSettings.CurrentParentType))
					{
						this.typeSettings.CurrentIndex = this.lastTypeSelection[this.typeSettings.CurrentParentType];
					}
					else
					{
						this.typeSettings.CurrentIndex = 0;
					}
					this.ShowTypes();
				}
				else
				{
					//same box: set box for item box 1 and close type box
					if (this.display == MenuBoxDisplay.Same)
					{
						// Same display: the shared box becomes item box 1 and the type box
						// reference is cleared.
						this.itemBox.Box = this.box;
						this.box = null;
						this.ShowItems(true);
					}
					//one box: close types box
					else if (MenuBoxDisplay.One == this.display)
					{
						// One display: closing the type box makes BoxClosed open the item boxes.
						this.box.Close();
					}
					//multi box: focus item box 1 or 2
					else if (MenuBoxDisplay.Multi == this.display)
					{
						this.FocusLastItemBox();
					}
					//sequence: show items
					else if (MenuBoxDisplay.Sequence == this.display)
					{
						this.ShowItems(true);
					}
				}
			}
			//item box 1
			else if (this.itemBox.Box == origin)
			{
				// The item box decides whether accepting its selection starts a transfer to the
				// other box.
				if (this.itemBox.InputAccepted(index))
				{
					this.Transfer(this.itemBox, this.itemBox2, this.itemBox.SelectedItem);
				}
			}
			//item box 2
			else if (this.itemBox2.Box == origin)
			{
				if (this.itemBox2.InputAccepted(index))
				{
					this.Transfer(this.itemBox2, this.itemBox, this.itemBox2.SelectedItem);
				}
			}
		}

		public virtual void InputSelected(IUIBox origin, int index)
		{
			//type selected
			if (this.box == origin)
			{
				// Selected index is stored per parent type, so going back up or down a level
				// restores it.
				this.typeSettings.CurrentIndex = index;

				//refresh description
				if (origin.IsFocused)
				{
					this.ShowDescription(origin);
				}
				if (this.typeSettings.CurrentParentType != null)
				{
					this.lastTypeSelection[this.typeSettings.CurrentParentType] = this.typeSettings.CurrentIndex;
				}

				//multi: refresh items
				if (MenuBoxDisplay.Multi == this.display)
				{
					this.ShowItems(false);
				}
				//sequence: refresh items
				else if (MenuBoxDisplay.Sequence == this.display &&
					UIBoxSetting.IsActive(this.itemBox.Box))
				{
					this.ShowItems(false);
				}
			}
			//item box 1
			else if (this.itemBox.Box == origin)
			{
				this.itemBox.InputSelected(index);
			}
			//item box 2
			else if (this.itemBox2.Box == origin)
			{
				this.itemBox2.InputSelected(index);
			}
		}

		/// <summary>
		/// The tab index is used directly as the type index, with no wrap or bounds check here.
		/// </summary>
		public virtual void TabAccepted(IUIBox origin, int index)
		{
			if (this.itemBox.Box == origin || this.itemBox2.Box == origin)
			{
				this.typeSettings.CurrentIndex = index;
				this.ShowItems(false);
			}
		}

		public virtual bool DroppedOnObject(object target, DragInfo drag)
		{
			//not needed
			return false;
		}

		public virtual bool DroppedToWorld(Vector3 position, DragInfo drag)
		{
			// Only shortcut drags from one of the two item boxes are handled; anything else
			// returns false so other handlers can act.
			if (this.dropToWorld && drag != null &&
				(drag.Content is DragShortcutWrapper))
			{
				DragShortcutWrapper content = (DragShortcutWrapper)drag.Content;
				if (content.Shortcut != null && content.Shortcut.IsDropable())
				{
					//box 1
					if (this.itemBox.Box == drag.UIOrigin)
					{
						this.lastFocus = 1;
						// Drop delegate by default; dropRemove swaps it for RemoveAccess, so the
						// item is removed without a drop.
						RemoveQuantity removeQuantity = new RemoveQuantity(this.itemBox.Inventory.DropAccess);
						if (this.dropRemove)
						{
							removeQuantity = new RemoveQuantity(this.itemBox.Inventory.RemoveAccess);
						}
						// The dragged shortcut's own Quantity is passed as the proposed amount,
						// along with the inventory's count of it. No add delegate is given and no
						// question is shown.
						this.openQuantitySelection = this.dropQuantity.Call(
							new QuantityData(this.itemBox.Combatant, this.screen.pauseGame,
								this.QuantityCallback, content.Shortcut, content.Shortcut.Quantity,
								this.itemBox.Inventory.GetCount(content.Shortcut),
								this.usedCurrency, this.itemBox.Inventory.GetCurrency(this.usedCurrency),
								this.dropRemove ? QuantitySelectionMode.Remove : QuantitySelectionMode.Drop,
								null,
								removeQuantity, null));
						return true;
					}
					//box 2
					else if (this.itemBox2.Box == drag.UIOrigin)
					{
						this.lastFocus = 2;
						RemoveQuantity removeQuantity = new RemoveQuantity(this.itemBox2.Inventory.DropAccess);
						if (this.dropRemove)
						{
							removeQuantity = new RemoveQuantity(this.itemBox2.Inventory.RemoveAccess);
						}
						this.openQuantitySelection = this.dropQuantity.Call(
							new QuantityData(this.itemBox2.Combatant, this.screen.pauseGame,
								this.QuantityCallback, content.Shortcut, content.Shortcut.Quantity,
								this.itemBox2.Inventory.GetCount(content.Shortcut),
								this.usedCurrency, this.itemBox2.Inventory.GetCurrency(this.usedCurrency),
								this.dropRemove ? QuantitySelectionMode.Remove : QuantitySelectionMode.Drop,
								null,
								removeQuantity, null));
						return true;
					}
				}
			}
			return false;
		}

		public virtual bool DropReceived(IUIBox origin, int index, DragInfo drag)
		{
			// Accepts inventory shortcuts, or shop wrapper shortcuts while a shop is involved.
			if (drag != null && drag.IsActive && drag.Content is DragShortcutWrapper)
			{
				DragShortcutWrapper wrapper = (DragShortcutWrapper)drag.Content;
				if (ShortcutHelper.IsInventoryShortcut(wrapper.Shortcut) ||
					(this.IsShop && wrapper.Shortcut is ShopWrapperShortcut))
				{
					//into box 1
					if (this.itemBox.Box == origin && this.itemBox2.Box == drag.UIOrigin)
					{
						this.Transfer(this.itemBox2, this.itemBox, wrapper.Shortcut);
						return true;
					}
					//into box 2
					else if (this.itemBox2.Box == origin && this.itemBox.Box == drag.UIOrigin)
					{
						this.Transfer(this.itemBox, this.itemBox2, wrapper.Shortcut);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Rebuilds typeSettings.Types as the union of both boxes' types under the current parent.
		/// For example, box 1 [Weapon, Potion] and box 2 [Potion, Armor] give [Weapon, Potion,
		/// Armor], which is then sorted and gets the all-type entry.
		/// </summary>
		protected virtual void CreateTypeList()
		{
			if (this.typeSettings.Types == null)
			{
				this.typeSettings.Types = new List<ItemType>();
			}
			else
			{
				this.typeSettings.Types.Clear();
			}

			//first box (append empty types)
			List<ItemType> types = this.itemBox.GetItemTypes(this.typeSettings.CurrentParentType);
			if (types != null)
			{
				this.typeSettings.Types.AddRange(types);
			}

			//second box (append new types)
			types = this.itemBox2.GetItemTypes(this.typeSettings.CurrentParentType);
			for (int i = 0; types != null && i < types.Count; i++)
			{
				if (!this.typeSettings.Types.Contains(types[i]))
				{
					this.typeSettings.Types.Add(types[i]);
				}
			}
			this.typeSettings.SortTypes();
			this.typeSettings.AddAllType();
		}

		public virtual void CreateTypeChoices()
		{
			this.transferAllContent = null;
			// Starts a fresh list each call. It stays empty when the screen has no combatant, so
			// index checks against typeChoice then fail.
			this.typeChoice = new List<UIButtonInputContent>();
			if (this.screen.Combatant != null)
			{
				this.CreateTypeList();

				// The all-type button counts as new when either box has new content in any listed
				// type.
				bool newContents = this.itemBox.HasNewItemTypes(this.typeSettings.Types) ||
					this.itemBox2.HasNewItemTypes(this.typeSettings.Types);

				// The all-type button only has an item count of its own, taken from both
				// inventories' IsEmpty.
				bool hasItems = !this.itemBox.Inventory.IsEmpty ||
					!this.itemBox2.Inventory.IsEmpty;

				//create choice button contents
				for (int i = 0; i < this.typeSettings.Types.Count; i++)
				{
					UIButtonInputContent content = null;
					// One button is added per type in the same order, so typeChoice[i] matches
					// typeSettings.Types[i].
					if (this.typeSettings.IsAllType(this.typeSettings.Types[i]))
					{
						if (this.useNewTypeContentLayout && newContents)
						{
							content = this.newTypeContentLayout.GetContent(
								this.typeSettings.allTypeButton.GetContent());
						}
						else
						{
							content = this.typeContentLayout.GetContent(
								this.typeSettings.allTypeButton.GetContent());

						}
						//empty types
						if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							content.IsActive = hasItems;
						}
					}
					else
					{
						//new content -> special layout

						if (this.useNewTypeContentLayout && (
							this.itemBox.HasItemType(this.typeSettings.Types[i], true) ||
							this.itemBox2.HasItemType(this.typeSettings.Types[i], true)))
						{
							content = this.newTypeContentLayout.GetContent(this.typeSettings.Types[i]);
						}
						else
						{
							//normal 
							content = this.typeContentLayout.GetContent(this.typeSettings.Types[i]);
						}
						
						// A normal type stays active if either box has items of it.
						if (this.typeSettings.showEmptyTypes && !this.typeSettings.activeEmptyTypes)
						{
							content.IsActive = (
								this.itemBox.HasItemType(this.typeSettings.Types[i], false) ||
								this.itemBox2.HasItemType(this.typeSettings.Types[i], false));
						}

						//tooltip
						if (this.typeSettings.enableTypeTooltip)
						{
							content.Tooltip = this.typeSettings.Types[i];
						}
					}
					this.typeChoice.Add(content);
				}

				// Transfer-all and the back entry exist only with a type box. Each one pushes a
				// matching null into Types so indices stay aligned.
				if (MenuTypeDisplay.UIBox == this.typeDisplay)
				{
					//transfer all
					if (this.showTransferAll)
					{
						this.transferAllContent = this.transferAllButton.GetContent();
						if (this.transferAllFirst)
						{
							this.typeChoice.Insert(0, this.transferAllContent);
							this.typeSettings.Types.Insert(0, null);
						}
						else
						{
							this.typeChoice.Add(this.transferAllContent);
							this.typeSettings.Types.Add(null);
						}
					}

					//back button
					this.typeBackButton.AddButton(this.typeChoice, this.typeSettings.Types);
				}
			}
		}

		public virtual List<UIButtonInputContent> TypeChoice
		{
			get
			{
				return this.typeChoice;
			}
		}

		protected virtual void ShowDescription(IUIBox origin)
		{
			//type box
			if (this.box == origin)
			{
				// When the index is out of range, the screen description is cleared instead of
				// showing stale content.
				if (this.typeChoice != null && this.typeSettings.CurrentIndex >= 0 &&
					this.typeSettings.CurrentIndex < this.typeChoice.Count)
				{
					this.screen.ShowDescription(this.typeChoice[this.typeSettings.CurrentIndex],
						this.typeSettings.GetDescriptionContent(this.typeSettings.CurrentIndex), this.box);
				}
				else
				{
					this.screen.ShowDescription(null, null, null);
				}
			}
			//first item box
			else if (this.itemBox.Box == origin)
			{
				this.itemBox.ShowDescription();
			}
			//second item box
			else if (this.itemBox2.Box == origin)
			{
				this.itemBox2.ShowDescription();
			}
		}

		/// <summary>
		/// Returns true when a description was shown for the focused box: the type box first, then
		/// item box 1, then item box 2.
		/// </summary>
		public override bool ShowFirstDescription()
		{
			//type box
			if (this.box != null && this.box.IsFocused && this.typeChoice != null &&
				this.typeSettings.CurrentIndex >= 0 && this.typeSettings.CurrentIndex < this.typeChoice.Count)
			{
				this.ShowDescription(this.box);
				return true;
			}
			//item box 1
			else if (this.itemBox.Box != null && this.itemBox.Box.IsFocused && this.itemBox.IsValidItemSelected)
			{
				this.itemBox.ShowDescription();
				return true;
			}
			//item box 2
			else if (this.itemBox2.Box != null && this.itemBox2.Box.IsFocused && this.itemBox2.IsValidItemSelected)
			{
				this.itemBox2.ShowDescription();
				return true;
			}
			return false;
		}

		public override void Refresh()
		{
			// Clears the pending refresh flag first, so refreshes triggered during the rebuild are
			// kept.
			this.markRefresh = false;
			//is type box displayed: show it again
			if (UIBoxSetting.IsActive(this.box))
			{
				this.ShowTypes();
			}
			else
			{
				//refresh
				this.CreateTypeChoices();
			}

			//refresh item boxes
			if (UIBoxSetting.IsActive(this.itemBox.Box) ||
				UIBoxSetting.IsActive(this.itemBox2.Box))
			{
				this.ShowItems(false);
			}
		}

		public override void Show(MenuScreen s)
		{
			// Show(MenuScreen) must set the screen first, because the later steps read the
			// combatant and pause setting through it.
			this.screen = s;

			this.typeSettings.SetStartParentType();

			//not set: init
			if (this.itemBox.Inventory == null)
			{
				this.itemBox.Init(this);
			}
			if (this.itemBox2.Inventory == null)
			{
				this.itemBox2.Init(this);
			}
			this.CheckShop();

			this.CreateTypeList();
			if (MenuTypeDisplay.UIBox == this.typeDisplay && this.display == MenuBoxDisplay.Same)
			{
				// Same display shares item box 1's layout selection, so the type box and item box
				// 1 come from one layout.
				this.uiBox = this.itemBox.uiBox; //use item box settings
			}
			// Changes to either inventory mark this part for refresh. The subscriptions are
			// removed in Close and moved in ChangeCombatant.
			this.itemBox.Inventory.Changed += this.MarkRefresh;
			this.itemBox2.Inventory.Changed += this.MarkRefresh;
			this.Show();
		}

		/// <summary>
		/// Rebinds only the box whose inventory belonged to the old combatant, moving the Changed
		/// subscription with it. If neither box matches, only a refresh is marked.
		/// </summary>
		public override void ChangeCombatant(Combatant old)
		{
			//update inventory
			if (this.itemBox.Inventory == old.Inventory)
			{
				this.itemBox.Inventory.Changed -= this.MarkRefresh;
				this.itemBox.Init(this, this.screen.Combatant.Inventory);
				this.itemBox.Inventory.Changed += this.MarkRefresh;
			}
			else if (this.itemBox2.Inventory == old.Inventory)
			{
				this.itemBox2.Inventory.Changed -= this.MarkRefresh;
				this.itemBox2.Init(this, this.screen.Combatant.Inventory);
				this.itemBox2.Inventory.Changed += this.MarkRefresh;
			}
			this.MarkRefresh();
		}

		public override void Close(bool closeImmediately)
		{
			// Unsubscribes first, so inventory changes during closing don't mark refreshes.
			this.itemBox.Inventory.Changed -= this.MarkRefresh;
			this.itemBox2.Inventory.Changed -= this.MarkRefresh;

			//close type box
			if (UIBoxSetting.IsActive(this.box))
			{
				// An immediate close detaches this part as the box's control before closing and
				// clears the reference itself. A normal close passes Exit, so BoxClosed only
				// clears references without opening other boxes.
				if (closeImmediately)
				{
					this.box.Control = null;
					this.box.CloseImmediately();
					this.box = null;
				}
				else
				{
					this.box.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			//item box 1
			if (UIBoxSetting.IsActive(this.itemBox.Box))
			{
				if (closeImmediately)
				{
					this.itemBox.Box.Control = null;
					this.itemBox.Box.CloseImmediately();
					this.itemBox.Box = null;
				}
				else
				{
					this.itemBox.Box.Close(MenuScreen.ClosingInfo.Exit);
				}
			}
			//item box 2
			if (UIBoxSetting.IsActive(this.itemBox2.Box))
			{
				if (closeImmediately)
				{
					this.itemBox2.Box.Control = null;
					this.itemBox2.Box.CloseImmediately();
					this.itemBox2.Box = null;
				}
				else
				{
					this.itemBox2.Box.Close(MenuScreen.ClosingInfo.Exit);
				}
			}

			// Closes question dialogues and any open quantity dialog, so none outlive the menu.
			if (this.showBuyQuestion)
			{
				this.buyQuestion.Close();
			}
			if (this.showSellQuestion)
			{
				this.sellQuestion.Close();
			}
			if (this.openQuantitySelection != null)
			{
				this.openQuantitySelection.Close();
				this.openQuantitySelection = null;
			}
		}

		public override void ResetSelection()
		{
			// Resets type and item indices and forgets all per-parent remembered selections.
			this.typeSettings.CurrentIndex = 0;
			this.itemBox.SelectedIndex = 0;
			this.itemBox2.SelectedIndex = 0;

			//clear selections
			this.lastTypeSelection.Clear();
		}

		/// <summary>
		/// Focus the first available box.
		/// </summary>
		public void Show()
		{
			// Blocks FocusGained's data-change checks while boxes open and focus is assigned.
			this.blockMarkRefresh = true;
			// Without remembered selection, every opening starts at index 0 and forgets the
			// per-parent indices.
			if (!this.screen.RememberSelection)
			{
				this.typeSettings.CurrentIndex = 0;
				this.itemBox.SelectedIndex = 0;
				this.itemBox2.SelectedIndex = 0;
				this.lastTypeSelection.Clear();
			}
			if (MenuTypeDisplay.UIBox == this.typeDisplay)
			{
				// Item box 2 is checked before box 1 here, which is the reverse of FocusFirst.
				this.ShowTypes();
				//item box 2 focus?
				if (this.itemBox2.startFocused && this.itemBox2.Box != null)
				{
					this.lastFocus = 2;
					this.itemBox2.Box.RequestFocus();
				}
				//item box 1 focus?
				else if (this.itemBox.startFocused && this.itemBox.Box != null)
				{
					this.lastFocus = 1;
					this.itemBox.Box.RequestFocus();
				}
				//main box focus?
				else if (this.box != null)
				{
					this.box.RequestFocus();
				}
			}
			else
			{
				// Without a type box, the item boxes open and the last-focused side gets focus.
				this.ShowItems(true);
			}
			this.blockMarkRefresh = false;
		}

		/// <summary>
		/// Shows the type box.
		/// </summary>
		protected void ShowTypes()
		{
			//get choices
			this.CreateTypeChoices();
			//create type box and open it
			if (this.box == null || this.box.IsClosingOrClosed)
			{
				this.box = this.uiBox.Create();
				if (this.box != null)
				{
					this.box.Control = this;
					this.box.InPause = this.screen.pauseGame;
				}
			}
			if (this.box != null)
			{
				// Clamps the current index to the rebuilt choice count, so a shrunken type list
				// can't leave it out of range.
				this.typeSettings.LimitIndex(this.typeChoice.Count - 1);

				this.box.SchematicContext = this.screen.Combatant;
				this.box.SetContent(this.useTypeTitle ? this.screen.GetUserContent(this.typeTitle.GetContent()) : null,
					this.screen.GetUserContent(this.typeMessage.GetContent()));
				this.box.SetHeaderContent(this.typeHeaders.GetContent());
				this.box.SetInputs(this.typeChoice);
				this.box.SelectInput(this.typeSettings.CurrentIndex, false);
				this.box.Open();
				// Runs selection handling after opening, to sync the description, the remembered
				// index and the Multi item refresh.
				this.InputSelected(this.box, this.typeSettings.CurrentIndex);
			}
		}

		/// <summary>
		/// Shows the items.
		/// </summary>
		/// <param name="openFocused">If set to <c>true</c> open with focus.</param>
		protected void ShowItems(bool openFocused)
		{
			// With openFocused set, only the box matching lastFocus opens with focus; otherwise
			// neither takes focus.
			if (openFocused)
			{
				this.itemBox.ShowItems(this.lastFocus == 1);
				this.itemBox2.ShowItems(this.lastFocus == 2);
			}
			else
			{
				this.itemBox.ShowItems(false);
				this.itemBox2.ShowItems(false);
			}
		}

		/// <summary>
		/// Called if the combatant choice closes.
		/// </summary>
		public override void CombatantChoiceClosed(bool canceled)
		{
			// Refreshes the content, then returns focus to the item box used last.
			this.MarkRefresh();
			this.FocusLastItemBox();
		}

		/// <summary>
		/// Executes the item box transfer process.
		/// </summary>
		/// <param name="from">The source item box.</param>
		/// <param name="to">The target item box.</param>
		/// <param name="shortcut">The item shortcut.</param>
		protected void Transfer(InventoryExchangeItemBox from, InventoryExchangeItemBox to, IShortcut shortcut)
		{
			// The source side becomes lastFocus, so QuantityCallback returns focus there.
			this.lastFocus = (this.itemBox == from ? 1 : 2);
			//buy item: show the amount selection
			if (from.IsShop)
			{
				ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
				if (item != null)
				{
					// Purchase cap for the buying combatant. When the shop stock (item.Quantity)
					// is -1, this cap is used alone; otherwise the smaller of stock and cap is
					// used. For example, stock 3 and cap 10 give 3.
					int max = item.GetMaxBuyQuantity(this.usedCurrency, to.Combatant);
					ShopScreen shop = this.GetShop();
					//buy ability
					if (item.IsAbility)
					{
						// Abilities are bought at quantity 1 by executing directly, with no
						// quantity dialog; the buy question is still passed on.
						new QuantityData(to.Combatant, this.screen.pauseGame,
							this.QuantityCallback,
							item, 1, 1, this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
							QuantitySelectionMode.Buy,
							new AddQuantity(shop.BuyAbility),
							new RemoveQuantity(from.Inventory.RemoveAccess),
							this.showBuyQuestion ? this.buyQuestion : null).Execute();
					}
					//buy combatant
					else if (item.IsCombatant)
					{
						this.openQuantitySelection = this.buyQuantity.Call(new QuantityData(to.Combatant, this.screen.pauseGame,
							this.QuantityCallback,
							item,
							(item.Quantity == -1 ? max : Mathf.Min(item.Quantity, max)), 0,
							this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
							QuantitySelectionMode.Buy,
							new AddQuantity(shop.BuyCombatant),
							new RemoveQuantity(from.Inventory.RemoveAccess),
							this.showBuyQuestion ? this.buyQuestion : null));
					}
					//buy quest
					else if (item.IsQuest)
					{
						new QuantityData(to.Combatant, this.screen.pauseGame,
							this.QuantityCallback,
							item, 1, 1, this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
							QuantitySelectionMode.Buy,
							new AddQuantity(shop.BuyQuest),
							new RemoveQuantity(from.Inventory.RemoveAccess),
							this.showBuyQuestion ? this.buyQuestion : null).Execute();
					}
					//item
					else
					{
						// The target inventory's GetAllowedQuantity can lower the amount further,
						// after the stock and cap limit.
						this.openQuantitySelection = this.buyQuantity.Call(new QuantityData(to.Combatant, this.screen.pauseGame,
							this.QuantityCallback, item,
							to.Inventory.GetAllowedQuantity(item,
							item.Quantity == -1 ? max : Mathf.Min(item.Quantity, max)),
							from.Inventory.GetCount(item),
							this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
							QuantitySelectionMode.Buy,
							new AddQuantity(shop.BuyItem),
							new RemoveQuantity(from.Inventory.RemoveAccess),
							this.showBuyQuestion ? this.buyQuestion : null));
					}
				}
			}
			//sell item: show the amount selection
			else if (to.IsShop)
			{
				ShopScreen shop = this.GetShop();
				ShopWrapperShortcut item = shortcut as ShopWrapperShortcut;
				// With buyback pricing on, the wrapper's buyback price is set from the seller's
				// sell price before the dialog opens.
				if (item != null && shop != null && shop.Setting.buybackPrice)
				{
					item.SetBuybackPrice(item.GetSellPriceShortcuts(this.usedCurrency, from.Combatant));
				}
				//sell combatant
				if (item != null && item.IsCombatant)
				{
					// Combatants are sold one at a time, and shop.SellCombatant does the removal
					// instead of the inventory.
					this.openQuantitySelection = this.sellQuantity.Call(new QuantityData(from.Combatant,
						this.screen.pauseGame, this.QuantityCallback,
						shortcut, 1, 1, this.usedCurrency, from.Inventory.GetCurrency(this.usedCurrency),
						QuantitySelectionMode.Sell,
						new AddQuantity(to.Inventory.AddAccess),
						new RemoveQuantity(shop.SellCombatant),
						this.showSellQuestion ? this.sellQuestion : null));
				}
				//sell item
				else
				{
					// -1 is passed as the requested amount, so the shop inventory's
					// GetAllowedQuantity decides the limit.
					this.openQuantitySelection = this.sellQuantity.Call(new QuantityData(from.Combatant,
						this.screen.pauseGame, this.QuantityCallback,
						shortcut, to.Inventory.GetAllowedQuantity(shortcut, -1),
						from.Inventory.GetCount(shortcut),
						this.usedCurrency, from.Inventory.GetCurrency(this.usedCurrency),
						QuantitySelectionMode.Sell,
						new AddQuantity(to.Inventory.AddAccess),
						new RemoveQuantity(from.Inventory.RemoveAccess),
						this.showSellQuestion ? this.sellQuestion : null));
				}
			}
			//exchange item: show the amount selection
			else
			{
				// Plain exchange between two non-shop inventories: the target's allowed amount is
				// the limit, and no question is shown.
				this.openQuantitySelection = this.exchangeQuantity.Call(new QuantityData(from.Combatant,
					this.screen.pauseGame, this.QuantityCallback,
					shortcut, to.Inventory.GetAllowedQuantity(shortcut, -1),
					from.Inventory.GetCount(shortcut),
					this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
					QuantitySelectionMode.Give,
					new AddQuantity(to.Inventory.AddAccess),
					new RemoveQuantity(from.Inventory.RemoveAccess), null));
			}
		}

		/// <summary>
		/// Executes the item box transfer process.
		/// </summary>
		/// <param name="from">The source item box.</param>
		/// <param name="items">The items shortcuts.</param>
		public void TransferAll(InventoryExchangeItemBox from, List<IInventoryShortcut> items)
		{
			// No dialogs or callbacks here. Each entry is executed at its computed maximum.
			ShopScreen shop = this.GetShop();
			//target box
			InventoryExchangeItemBox to = (this.itemBox == from ? this.itemBox2 : this.itemBox);
			this.lastFocus = (this.itemBox == from ? 1 : 2);

			//all items
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i] != null)
				{
					QuantityData data = null;
					//buy item: computed quantity, max to merge stacks
					if (from.IsShop)
					{
						ShopWrapperShortcut item = items[i] as ShopWrapperShortcut;
						if (item != null)
						{
							int max = item.GetMaxBuyQuantity(this.usedCurrency, to.Combatant);
							//buy ability
							if (item.IsAbility)
							{
								data = new QuantityData(to.Combatant, this.screen.pauseGame,
									null, item, 1, 1, this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
									QuantitySelectionMode.Buy,
									new AddQuantity(shop.BuyAbility),
									new RemoveQuantity(from.Inventory.RemoveAccess),
									null);
							}
							//buy combatant
							else if (item.IsCombatant)
							{
								// Unlike Transfer, a stock of -1 gives at most 1 per entry here.
								// For example, stock -1 and cap 5 give 1, while stock 4 and cap 2
								// give 2.
								data = new QuantityData(to.Combatant, this.screen.pauseGame, null, item,
									item.Quantity == -1 ? Mathf.Min(1, max) : Mathf.Min(item.Quantity, max),
									0,
									this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
									QuantitySelectionMode.Buy,
									new AddQuantity(shop.BuyCombatant),
									new RemoveQuantity(from.Inventory.RemoveAccess),
									null);
							}
							//buy quest
							else if (item.IsQuest)
							{
								data = new QuantityData(to.Combatant, this.screen.pauseGame,
									null, item, 1, 1, this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
									QuantitySelectionMode.Buy,
									new AddQuantity(shop.BuyQuest),
									new RemoveQuantity(from.Inventory.RemoveAccess),
									null);
							}
							//buy item
							else
							{
								data = new QuantityData(to.Combatant, this.screen.pauseGame, null, item,
									to.Inventory.GetAllowedQuantity(item,
									item.Quantity == -1 ? Mathf.Min(1, max) : Mathf.Min(item.Quantity, max)),
									to.Inventory.GetCount(item),
									this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
									QuantitySelectionMode.Buy,
									new AddQuantity(shop.BuyItem),
									new RemoveQuantity(from.Inventory.RemoveAccess),
									null);
							}
						}
					}
					//sell item: calculate quantity, max to add
					else if (to.IsShop)
					{
						// Entries that aren't sellable leave data null and are skipped.
						if (((IPriceShortcut)items[i]).Sellable)
						{
							if (shop != null && shop.Setting.buybackPrice && items[i] is ShopWrapperShortcut)
							{
								ShopWrapperShortcut item = (ShopWrapperShortcut)items[i];
								item.SetBuybackPrice(item.GetSellPriceShortcuts(
									this.usedCurrency, from.Combatant));
							}
							// Sells at the entry's own Quantity, with the seller's count of it.
							data = new QuantityData(from.Combatant, this.screen.pauseGame,
								null, items[i], items[i].Quantity, from.Inventory.GetCount(items[i]),
								this.usedCurrency, from.Inventory.GetCurrency(this.usedCurrency),
								QuantitySelectionMode.Sell,
								new AddQuantity(to.Inventory.AddAccess),
								new RemoveQuantity(from.Inventory.RemoveAccess),
								null);
						}
					}
					//exchange item: max to merge stacks
					else
					{
						data = new QuantityData(from.Combatant, this.screen.pauseGame, null,
							items[i], to.Inventory.GetAllowedQuantity(items[i], -1), to.Inventory.GetCount(items[i]),
							this.usedCurrency, to.Inventory.GetCurrency(this.usedCurrency),
							QuantitySelectionMode.Give,
							new AddQuantity(to.Inventory.AddAccess),
							new RemoveQuantity(from.Inventory.RemoveAccess),
							null);
					}

					//execute
					if (data != null)
					{
						// Quantity is forced to the computed maximum. Entries where it is zero or
						// less don't execute, for example when the target allows nothing more.
						data.quantity = data.maxQuantity;
						if (data.quantity > 0)
						{
							data.Execute();
						}
					}
				}
			}
		}

		public void QuantityCallback(IShortcut shortcut, int quantity, QuantitySelectionMode mode)
		{
			// Called when a quantity flow ends. It ignores its arguments, forgets the dialog and
			// refocuses the last item box.
			this.openQuantitySelection = null;
			this.FocusLastItemBox();
		}
	}
}
