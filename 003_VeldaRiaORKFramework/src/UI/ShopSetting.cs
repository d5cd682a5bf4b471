/*
 * Holds the editor-configured settings of one shop and turns them into runtime data when asked.
 * Most fields are flags and asset selections read elsewhere, with editor attributes deciding which
 * of them are shown; the TextCode attribute declares the text codes for the shop's name, short
 * name, description, icon and custom content. GetSellableItemTypes builds the filter for what the
 * player may sell. GetItemList appends the shop's stock to a caller's list, from loot settings,
 * explicit entries and item-type expansions. ExchangeCurrency converts a quantity with either this
 * shop's fixed rate or the game's current rate. The methods only read the fields and never write
 * them, so they can be called in any order and repeatedly.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The shop settings.
	/// </summary>
	[TextCode(typeof(ShopAsset), "Shop", "<shop.",
		new string[] { "<shop.name=", "<shop.shortname=", "<shop.description=", "<shop.icon=", "<shop.custom guid=\"" },
		new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content" })]
	[EditorLanguageExport("Shop")]
	public class ShopSetting : BaseLanguageData
	{
		#region Fields

		/// <summary>
		/// Uses the inventory exchange menu.
		/// </summary>
		[EditorHelp("Use Menu Screen", "Use a menu screen with an 'Inventory Exchange' menu part instead of a shop layout." +
			"\nSet up the menu screen in 'UI > Menu Screens'." +
			"\nPlease note that using a menu screen will not use shop background images.", "")]
		[EditorFoldout("Shop Settings", "The base settings of this shop.")]
		public bool useInventoryExchangeMenu = false;

		/// <summary>
		/// Inventory exchange menu asset.
		/// </summary>
		[EditorHelp("Menu Screen", "Select a menu screen with an 'Inventory Exchange' menu part." +
			"\nIf your shop pauses the game, make sure that the selected menu screen also pauses the game.", "")]
		[EditorCondition("useInventoryExchangeMenu", true)]
		[EditorAutoInit]
		public AssetSelection<MenuScreenAsset> menuScreen;

		// menu

		/// <summary>
		/// The layout.
		/// </summary>
		[EditorHelp("Shop Layout", "Select the shop layout used by this shop.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<ShopLayoutAsset> layout = new AssetSelection<ShopLayoutAsset>();

		/// <summary>
		/// Uses the inventory stack type when adding items.
		/// </summary>
		[EditorHelp("Use Stack Type", "Items will be added to the shop according to their inventory stack type (e.g. auto stack)." +
			"\nIf disabled, items will be added as is, i.e. with their quantity without grouping them together." +
			"\nThis is only used by items with a quantity, e.g. shop items that don't limit quantity will be added as is.", "")]
		public bool useInventoryAddType = false;

		/// <summary>
		/// Blocks the control.
		/// </summary>
		[EditorHelp("Block Control", "The player control is blocked while this shop is displayed.", "")]
		[EditorSeparator]
		public bool blockControl = true;

		/// <summary>
		/// Blocks the move AI.
		/// </summary>
		[EditorHelp("Block Move AI", "The move AI is blocked while this shop is opened.", "")]
		public bool blockMoveAI = false;

		/// <summary>
		/// Blocks the move AI of the shop's game object.
		/// </summary>
		[EditorHelp("Block Owner Move AI", "The move AI of the shop's game object is blocked.", "")]
		[EditorCondition("blockMoveAI", false)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool blockOwnerMoveAI = false;

		/// <summary>
		/// Blocks the control maps.
		/// </summary>
		[EditorHelp("Block Control Maps", "The control maps are blocked while this shop is opened.", "")]
		public bool blockControlMaps = false;

		/// <summary>
		/// Pause notifications.
		/// </summary>
		[EditorHelp("Pause Notifications", "Pause notifications while the shop is open.", "")]
		public bool pauseNotifications = false;

		// behaviour

		/// <summary>
		/// Saves the shop.
		/// </summary>
		[EditorHelp("Save Shop", "The content of this shop will be saved when leaving the shop (using the shop ID defined in the scene)." +
			"\nIf disabled, the shop will reset every time it's opened.", "")]
		[EditorSeparator]
		public bool saveShop = false;

		/// <summary>
		/// Saves sold items.
		/// </summary>
		[EditorHelp("Save Sold Items", "Items and equipment sold to this shop will be saved and can be bought back." +
			"\nIf disabled, the items will be gone when sold to the shop and specific information (e.g. an equipment's level points) will be lost." +
			"\nIf the 'Save Shops' option in the save game settings isn't used, nothing will be saved.", "")]
		[EditorCondition("saveShop", true)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool saveSold = false;

		/// <summary>
		/// Uses buyback price.
		/// </summary>
		[EditorHelp("Buyback Sell Price", "Items sold to the shop can be bought back for the price they where sold." +
			"\nThe items are available for buyback even when not using 'Save Shop' and 'Save Sold Items'." +
			"\nIf disabled, items can only be bought back when using 'Save Shop' and 'Save Sold Items', seling for the regular item price.")]
		public bool buybackPrice = false;

		/// <summary>
		/// Resets the buyback price.
		/// </summary>
		[EditorHelp("Reset Price", "The buyback price is reset to the regular price when leaving the shop.")]
		[EditorIndent]
		[EditorCondition(new string[] { "buybackPrice", "saveSold" }, new object[] { true, true })]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool buybackReset = false;

		/// <summary>
		/// Uses space limit.
		/// </summary>
		[EditorHelp("Use Space Limit", "Limit the space available in the shop (like to inventory space)." +
			"\nE.g. items exceeding the space limit can no longer be sold to the shop.", "")]
		[EditorSeparator]
		public bool useSpaceLimit = false;

		/// <summary>
		/// Recalculates the space limit each time.
		/// </summary>
		[EditorHelp("Recalculate", "The space limit will be recalculated each time the shop is opened." +
			"\nIn this case, changes to the space limit via schematics will be used in addition to the defined/calculated space limit." +
			"\nPlease note that the space limit will be recalculated each time if the shop isn't saved.", "")]
		[EditorIndent]
		[EditorCondition("useSpaceLimit", true)]
		public bool recalculateLimit = false;

		/// <summary>
		/// The space limit.
		/// </summary>
		[EditorHelp("Space Limit", "The space limit that will be used.")]
		[EditorIndent]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> spaceLimit;

		/// <summary>
		/// Pauses the game.
		/// </summary>
		[EditorHelp("Pause Game", "The game will be paused while this shop is opened.", "")]
		[EditorFoldout("Pause Settings", "Optionally pause the game while this shop is opened.")]
		public bool pauseGame = false;

		/// <summary>
		/// Pauses the time scale.
		/// </summary>
		[EditorHelp("Pause Time", "The game time (play time) will pause when the game is paused.", "")]
		[EditorCondition("pauseGame", true)]
		public bool pauseTime = false;

		/// <summary>
		/// Freezes the time scale.
		/// </summary>
		[EditorHelp("Freeze Pause", "The game freezes in pause, i.e. animations, movements, etc. will stop.", "")]
		public bool freezePause = false;

		/// <summary>
		/// Sets the time scale.
		/// </summary>
		[EditorHelp("Change Time Scale", "Change the time scale while displaying the shop." +
			"\nThis can be used to slow down or speed up the game.", "")]
		[EditorElseCondition]
		public bool setTimeScale = false;

		/// <summary>
		/// Sets the Makinom time scale.
		/// </summary>
		[EditorHelp("Set Makinom Scale", "Set the Makinom time scale - it's used only for Makinom and ORK Framework related things, like battles, schematics, etc." +
			"\nIf disabled, the Unity time scale will be set, affecting everything in the game.", "")]
		[EditorIndent]
		[EditorCondition("setTimeScale", true)]
		public bool setMakinomScale = false;

		/// <summary>
		/// The time scale.
		/// </summary>
		[EditorHelp("Time Scale", "Define the time scale that will be used while displaying the shop." +
			"\nA time scale of 1 is normal speed, 0.5 is half speed, 2 is double speed." +
			"\nA time scale of 0 will freeze time (same as using freeze pause).", "")]
		[EditorEndFoldout]
		[EditorIndent]
		[EditorEndCondition(2)]
		[EditorLimit(0f, false)]
		public float timeScale = 1;

		// schematics

		/// <summary>
		/// The open schematic asset.
		/// </summary>
		[EditorHelp("Open Schematic", "Select a schematic asset that will be started when opening this shop." +
			"\nThe shop's game object (if available) is used as 'Maschine Object', the shop's user as 'Starting Object'.", "")]
		[EditorFoldout("Schematic Settings", "Optionally use schematics when opening/closing this shop or buying/selling in this shop.", "")]
		public AssetSource<MakinomSchematicAsset> openSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Waits for the open schematic.
		/// </summary>
		[EditorHelp("Wait (Open)", "Wait for the open schematic to finish before showing the shop.", "")]
		[EditorCondition("openSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		[EditorIndent]
		public bool openWaitForSchematic = false;

		/// <summary>
		/// The close schematic asset.
		/// </summary>
		[EditorHelp("Close Schematic", "Select a schematic asset that will be started when closing this shop." +
			"\nThe shop's game object (if available) is used as 'Maschine Object', the shop's user as 'Starting Object'.", "")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> closeSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Waits for the close schematic.
		/// </summary>
		[EditorHelp("Wait (Close)", "Wait for the close schematic to finish before fully closing the shop.", "")]
		[EditorCondition("closeSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		[EditorIndent]
		public bool closeWaitForSchematic = false;

		/// <summary>
		/// The buy schematic asset.
		/// </summary>
		[EditorHelp("Buy Schematic", "Select a schematic asset that will be started when buying something in this shop." +
			"\nThe shop's game object (if available) is used as 'Maschine Object', the shop's user as 'Starting Object'. The purchased item/ability/etc. is available as local selected data via the data key 'action'." +
			"\nFor buying combatants, the schematic is started for each combatant when buying more than 1.", "")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> buySchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The sell schematic asset.
		/// </summary>
		[EditorHelp("Sell Schematic", "Select a schematic asset that will be started when selling something to this shop." +
			"\nThe shop's game object (if available) is used as 'Maschine Object', the shop's user as 'Starting Object'. The sold item/ability/etc. is available as local selected data via the data key 'action'.", "")]
		[EditorEndFoldout]
		public AssetSource<MakinomSchematicAsset> sellSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		// background image

		/// <summary>
		/// Uses own background.
		/// </summary>
		[EditorHelp("Own Background", "Override the default or shop layout's background image settings.", "")]
		[EditorFoldout("Shop Backgrounds", "Optionally override the default or shop layout's backgrounds.")]
		public bool ownBG = false;

		/// <summary>
		/// The background image data.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Background", "Adds a background UI.", "", "Remove", "Removes this background UI.", "",
			foldout = true, foldoutText = new[] { "Background", "Define the background UI that will be displayed.", "" })]
		[EditorCondition("ownBG", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIBackgroundSettings[] background;

		// content

		/// <summary>
		/// Sells the equipped equipment.
		/// </summary>
		[EditorHelp("Sell Equipped Equipment", "Sell equipment currently equipped to combatants in the shop.")]
		[EditorFoldout("Sell to Shop", "Define what the player can sell to this shop.", "")]
		public bool sellEquippedEquipment = false;

		/// <summary>
		/// Sells the group equipment.
		/// </summary>
		[EditorHelp("Sell Group Equipment", "Sell the equipped equipment of the whole group." +
			"\nIf disabled, only the equipment of the shop user will be sold.")]
		[EditorIndent]
		[EditorCondition("sellEquippedEquipment", true)]
		[EditorEndCondition]
		public bool sellEquippedGroup = true;

		/// <summary>
		/// Sells all item types.
		/// </summary>
		[EditorHelp("Sell All Item Types", "The player can sell all item types to this shop." +
			"\nIf disabled, the player can sell only defined item types to this shop.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Item Types")]
		public bool sellAllItemTypes = true;

		/// <summary>
		/// Adds a requried item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that can be sold by the player.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Item Type", "Adds an item type that can be sold by the player.", "", "Remove", "Removes this item type.", "",
			isCopy = true, isMove = true, noRemoveCount = 1, foldout = true,
			foldoutText = new[] { "Item Type", "Select the item type that will be used.", "" })]
		[EditorCondition("sellAllItemTypes", false)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<ItemTypeAsset>[] sellItemType;

		// currency

		/// <summary>
		/// The currency.
		/// </summary>
		[EditorHelp("Currency", "Select the currency this shop deals in.", "")]
		[EditorFoldout("Currency Settings", "Settings related to the used currency and buy/sell prices.", "")]
		public AssetSelection<CurrencyAsset> currency = new AssetSelection<CurrencyAsset>();

		/// <summary>
		/// Uses custom exchange rate.
		/// </summary>
		[EditorHelp("Set Exchange Rate", "Set the exchange rate for the currency." +
			"\nIf disabled, the current exchange rate of the currency will be used.", "")]
		[EditorSeparator]
		public bool setExchangeRate = false;

		/// <summary>
		/// The exchange rate.
		/// </summary>
		[EditorHelp("Exchange Rate", "Define the exchange rate used for the currency.", "")]
		[EditorLimit(0.0001f)]
		[EditorCondition("setExchangeRate", true)]
		[EditorEndCondition]
		public float exchangeRate = 1;

		/// <summary>
		/// The round buy prices.
		/// </summary>
		[EditorHelp("Buy Price Rounding", "Buy prices are used as whole numbers (integers), using exchange rates and modifiers can result in decimal values (which would be cut off)." +
			"\nDefine how the buy prices should be rounded:" +
			"\n- Default: Uses the default rounding defined in 'Game > Game Settings'." +
			"\n- None: No rounding." +
			"\n- Ceil: The price will be rounded up (e.g. 14.2 will become 15)." +
			"\n- Floor: The price will be rounded down (e.g. 14.8 will become 14)." +
			"\n- Round: The price will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorSeparator]
		public Rounding buyPriceRounding = Rounding.Default;

		/// <summary>
		/// The round sell prices.
		/// </summary>
		[EditorHelp("Sell Price Rounding", "Sell prices are used as whole numbers (integers), using exchange rates and modifiers can result in decimal values (which would be cut off)." +
			"\nDefine how the sell prices should be rounded:" +
			"\n- Default: Uses the default rounding defined in 'Game > Game Settings'." +
			"\n- None: No rounding." +
			"\n- Ceil: The price will be rounded up (e.g. 14.2 will become 15)." +
			"\n- Floor: The price will be rounded down (e.g. 14.8 will become 14)." +
			"\n- Round: The price will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		public Rounding sellPriceRounding = Rounding.Default;

		/// <summary>
		/// Uses a seperate buy price modifier for this shop.
		/// </summary>
		[EditorHelp("Use Buy Price Modifier", "Use a modifier for all buy prices of the shop." +
			"\nThis will override the buy price modifier of the shop's faction/sympathy (if used).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Buy Price Modifier")]
		public bool useBuyPriceModifier = false;

		/// <summary>
		/// The buy price modifier.
		/// </summary>
		[EditorHelp("Buy Price Modifier", "The buy price modifier that will be used.")]
		[EditorCondition("useBuyPriceModifier", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> buyPriceModifier;

		/// <summary>
		/// Uses a seperate sell price modifier for this shop.
		/// </summary>
		[EditorHelp("Use Sell Price Modifier", "Use a modifier for all sell prices of the shop." +
			"\nThis will override the sell price modifier of the shop's faction/sympathy (if used).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Sell Price Modifier")]
		public bool useSellPriceModifier = false;

		/// <summary>
		/// The sell price modifier.
		/// </summary>
		[EditorHelp("Sell Price Modifier", "The sell price modifier that will be used.")]
		[EditorEndFoldout]
		[EditorCondition("useSellPriceModifier", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> sellPriceModifier;

		// music

		/// <summary>
		/// Plays own music.
		/// </summary>
		[EditorHelp("Own Music", "This shop plays a different music clip while opened.", "")]
		[EditorFoldout("Music Settings", "A shop can play a different music clip while opened." +
			"\nThe currently playing clip will resume playing after the store has been closed.", "")]
		public bool ownMusic = false;

		/// <summary>
		/// The stored music identifier.
		/// </summary>
		[EditorHelp("Stored ID", "Define the ID usted to store the currently playing music.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Play Music")]
		[EditorCondition("ownMusic", true)]
		public int musicStoreID = 1;

		/// <summary>
		/// The play music.
		/// </summary>
		[EditorAutoInit]
		public PlayMusic playMusic;

		/// <summary>
		/// The play stored music.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Resume Music")]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit]
		public PlayMusicStored playStored;

		// loot

		/// <summary>
		/// Gets a random loot.
		/// </summary>
		[EditorHelp("Get Random", "One of the defined loot settings will be selected randomly to fill the shop's stock." +
			"\nIf disabled, all loot settings are used.", "")]
		[EditorFoldout("Loot", "You can use loot tables to fill the shop's stock." +
			"\nThe player's level will be used to select the loot table." +
			"\nOnly items and equipment will be added to the shop, currency will be ignored.", "")]
		public bool lootRandom = false;

		/// <summary>
		/// The loot.
		/// </summary>
		[EditorHelp("Loot", "Select the loot setting that will be used to fill the shop's stock." +
			"\nOnly loot tables matching the player's level will be used." +
			"\nOnly items and equipment will be added to the shop, currency will be ignored.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Loot", "Adds a loot setting that will be used.", "", "Remove", "Removes this loot setting.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new[] { "Loot", "Select the loot setting that will be used.", "" })]
		public AssetSelection<LootAsset>[] loot = new AssetSelection<LootAsset>[0];

		// items

		/// <summary>
		/// The item list.
		/// </summary>
		[EditorFoldout("Items", "Define the items that will be sold by this shop.", "")]
		[EditorArray("Add Item", "Adds an item to be sold in this shop.", "", "Remove", "Removes this item.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] { "Item", "This item will be sold in the shop.", "" })]
		public ShopItem[] item = new ShopItem[0];

		/// <summary>
		/// Adds a required item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be sold." +
			"\nAll items of the item type will be sold in the shop.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Item Type", "Adds an item type that will be sold." +
			"\nAll items of the added item types will be sold in the shop.", "", "Remove", "Removes this item type.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new[] { "Item Type", "Select the item type that will be sold." +
				"\nAll items of the added item types will be sold in the shop.", "" })]
		public AssetSelection<ItemTypeAsset>[] itemsItemType = new AssetSelection<ItemTypeAsset>[0];

		// equipment

		/// <summary>
		/// Only sells equipment the shop user can equip.
		/// </summary>
		[EditorFoldout("Equipment", "Define the equipment that will be sold by this shop.", "")]
		[EditorHelp("Sell Only Equipable", "Only equipment that can be equipped by the current shop user (combatant) can be purchased.")]
		[EditorSeparator]
		public bool equipmentSellOnlyEquipable = false;
		// The explicit equipment stock. GetItemList asks each entry to add itself through
		// AddShortcut, after the items and their item-type expansion and before the equipment
		// item-type expansion. The field starts as an empty array, so that loop simply does
		// nothing when no equipment is set.
		[EditorArray("Add Equipment", "Adds a equipment to be sold in this shop.", "", "Remove", "Removes this equipment.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] { "Equipment", "This equipment will be sold in the shop.", "" })]
		public ShopEquipment[] equipment = new ShopEquipment[0];

		/// <summary>
		/// Adds a requried item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be sold." +
			"\nAll equipment of the item type will be sold in the shop.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Item Type", "Adds an item type that will be sold." +
			"\nAll equipment of the added item types will be sold in the shop.", "", "Remove", "Removes this item type.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new[] { "Item Type", "Select the item type that will be sold." +
				"\nAll equipment of the added item types will be sold in the shop.", "" })]
		public AssetSelection<ItemTypeAsset>[] equipmentItemType = new AssetSelection<ItemTypeAsset>[0];

		// ability

		/// <summary>
		/// The ability list.
		/// </summary>
		[EditorFoldout("Abilities", "Define the abilities that will be sold by this shop." +
			"\nAn ability can only be sold once per combatant (or group, when using group abilities).", "")]
		[EditorEndFoldout]
		[EditorArray("Add Ability", "Adds an ability to be sold in this shop.", "", "Remove", "Removes this ability.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] { "Ability", "This ability will be sold in the shop.", "" })]
		public ShopAbility[] ability = new ShopAbility[0];

		// combatant

		/// <summary>
		/// The combatant list.
		/// </summary>
		[EditorFoldout("Combatants", "Define the combatants that will be sold by this shop." +
			"\nBought combatants will join the player's group.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Combatant", "Adds a combatant to be sold in this shop.", "", "Remove", "Removes this combatant.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] { "Combatant", "This combatant will be sold in the shop.", "" })]
		public ShopCombatant[] combatant = new ShopCombatant[0];

		// class

		/// <summary>
		/// The class list.
		/// </summary>
		[EditorFoldout("Classes", "Define the classes that will be sold by this shop." +
			"\nBought classes will be added to the shop user's available classes.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Class", "Adds a class to be sold in this shop.", "", "Remove", "Removes this class.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] { "Class", "This class will be sold in the shop.", "" })]
		public ShopClass[] classes = new ShopClass[0];

		// AI behaviour

		/// <summary>
		/// The AI behaviour list.
		/// </summary>
		[EditorFoldout("AI Behaviours", "Define the AI behaviours that will be sold by this shop.", "")]
		[EditorArray("Add AI Behaviour", "Adds an AI behaviour to be sold in this shop.", "", "Remove", "Removes this AI behaviour.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] { "AI Behaviour", "This AI behaviour will be sold in the shop.", "" })]
		public ShopAIBehaviour[] aiBehaviour = new ShopAIBehaviour[0];

		/// <summary>
		/// Adds a required item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be sold." +
			"\nAll AI behaviours of the item type will be sold in the shop.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Item Type", "Adds an item type that will be sold." +
			"\nAll AI behaviours of the added item types will be sold in the shop.", "", "Remove", "Removes this item type.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new[] { "Item Type", "Select the item type that will be sold." +
				"\nAll AI behaviours of the added item types will be sold in the shop.", "" })]
		public AssetSelection<ItemTypeAsset>[] aiBehaviourItemType = new AssetSelection<ItemTypeAsset>[0];

		// AI ruleset

		/// <summary>
		/// The AI ruleset list.
		/// </summary>
		[EditorFoldout("AI Rulesets", "Define the AI rulesets that will be sold by this shop.", "")]
		[EditorArray("Add AI Ruleset", "Adds an AI ruleset to be sold in this shop.", "", "Remove", "Removes this AI ruleset.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] { "AI Ruleset", "This AI ruleset will be sold in the shop.", "" })]
		public ShopAIRuleset[] aiRuleset = new ShopAIRuleset[0];

		/// <summary>
		/// Adds a required item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be sold." +
			"\nAll AI rulesets of the item type will be sold in the shop.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Item Type", "Adds an item type that will be sold." +
			"\nAll AI rulesets of the added item types will be sold in the shop.", "", "Remove", "Removes this item type.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new[] { "Item Type", "Select the item type that will be sold." +
				"\nAll AI rulesets of the added item types will be sold in the shop.", "" })]
		public AssetSelection<ItemTypeAsset>[] aiRulesetItemType = new AssetSelection<ItemTypeAsset>[0];

		// crafting recipe

		/// <summary>
		/// The crafting recepie list.
		/// </summary>
		[EditorFoldout("Crafting Recipes", "Define the crafting recipes that will be sold by this shop.", "")]
		[EditorArray("Add Crafting Recipe", "Adds a crafting recipe to be sold in this shop.", "", "Remove", "Removes this crafting recipe.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] { "Crafting Recipe", "This crafting recipe will be sold in the shop.", "" })]
		public ShopCraftingRecipe[] craftingRecipe = new ShopCraftingRecipe[0];

		/// <summary>
		/// Adds a required item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be sold." +
			"\nAll crafting recipes of the item type will be sold in the shop.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Item Type", "Adds an item type that will be sold." +
			"\nAll crafting recipes of the added item types will be sold in the shop.", "", "Remove", "Removes this item type.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new[] { "Item Type", "Select the item type that will be sold." +
				"\nAll crafting recipes of the added item types will be sold in the shop.", "" })]
		public AssetSelection<ItemTypeAsset>[] recipeItemType = new AssetSelection<ItemTypeAsset>[0];

		// quest

		/// <summary>
		/// The quest list.
		/// </summary>
		[EditorFoldout("Quests", "Define the quests that will be sold by this shop.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Quest", "Adds a quest to be sold in this shop.", "", "Remove", "Removes this quest.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new[] { "Quest", "This quest will be sold in the shop.", "" })]
		public ShopQuest[] quest = new ShopQuest[0];

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ShopSetting"/>class.
		/// </summary>
		public ShopSetting()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ShopSetting"/>class.
		/// </summary>
		/// <param name="name">Name.</param>
		public ShopSetting(string name)
			: base(name)
		{ }

		// get the item types that can be sold to the shop
		public virtual List<ItemType> GetSellableItemTypes()
		{
			// When every item type may be sold, null is returned instead of a list. Callers must
			// therefore tell null (no filter at all) apart from a list, which is only empty when
			// every selection below is unset.
			if (this.sellAllItemTypes)
			{
				return null;
			}

			// A new list is built on each call, so a caller changing it does not affect later
			// calls or this setting's fields.
			var list = new List<ItemType>();
			// Walks the configured types in array order, so the result keeps the order in which
			// each type first appears.
			for (var a = 0; a < this.sellItemType.Length; a++)
			{
				// Unset selections are skipped, and so are types already in the list, as judged by
				// List.Contains. For example, selections [A, unset, A, B] give [A, B].
				if (this.sellItemType[a].StoredAsset != null &&
					!list.Contains(this.sellItemType[a].StoredAsset.Settings))
				{
					// The stored asset's Settings object is added, not the asset itself, which
					// matches the ItemType element type of the result.
					list.Add(this.sellItemType[a].StoredAsset.Settings);
				}
			}

			// May be empty but never null on this path, unlike the sellAllItemTypes case above.
			return list;
		}

		// get a list of all items in the shop
		public virtual void GetItemList(ref List<ShopWrapperShortcut> list)
		{
			// user for combatant data
			var user = ORK.Game.ActiveGroup.Leader;

			// Loot is first gathered into this untyped scratch list and only filtered into the
			// caller's list afterwards. The caller's list is appended to and never cleared or
			// reassigned, so existing contents stay in front. Entries then follow in a fixed
			// order: loot, items, item-type items, equipment, item-type equipment, abilities,
			// combatants, classes, AI behaviours and their item types, AI rulesets and their item
			// types, crafting recipes and their item types, and finally quests.
			var lootlist = new List<IShortcut>();

			// get a random loot
			if (this.lootRandom && this.loot.Length > 0)
			{
				// Exactly one loot entry is chosen, using the index UnityWrapper.Range returns for
				// 0 and the array length. The Length > 0 check keeps an empty loot array from
				// reaching this call; with random on but no loot, the else branch runs and its
				// loop does nothing.
				var loot = this.loot[UnityWrapper.Range(0, this.loot.Length)].StoredAsset;
				// If the chosen entry has no stored asset, no loot is added at all in random mode,
				// because another entry is not tried.
				if (loot != null)
				{
					// The active group leader is passed for both combatant arguments. The loot
					// setting appends its results into lootlist through the ref parameter.
					loot.Settings.Get(ref lootlist, user, user, true);
				}
			}
			else
			{
				// get all loot
				for (var a = 0; a < this.loot.Length; a++)
				{
					// In non-random mode every set loot entry contributes, and all of them append
					// into the same lootlist. Unset entries are skipped silently.
					if (this.loot[a].StoredAsset != null)
					{
						// Results from several loot settings accumulate here, so the same thing
						// can come back more than once if two settings both produce it.
						this.loot[a].StoredAsset.Settings.Get(ref lootlist, user, user, true);
					}
				}
			}

			// add the supported loot
			for (var a = 0; a < lootlist.Count; a++)
			{
				// Only these nine shortcut kinds are carried over into the shop; any other kind
				// the loot produced is dropped without notice.
				if (lootlist[a] is ItemShortcut ||
					lootlist[a] is EquipShortcut ||
					lootlist[a] is AIBehaviourShortcut ||
					lootlist[a] is AIRulesetShortcut ||
					lootlist[a] is CraftingRecipeShortcut ||
					lootlist[a] is AbilityShortcut ||
					lootlist[a] is ClassShortcut ||
					lootlist[a] is QuestShortcut ||
					lootlist[a] is CombatantShortcut)
				{
					// Each passing shortcut is wrapped with a null second argument. The item-type
					// expansions below use the same form, while the explicit entries build their
					// own wrappers inside AddShortcut.
					list.Add(new ShopWrapperShortcut(lootlist[a] as IPriceShortcut, null));
				}
			}

			// add shop content
			for (var a = 0; a < this.item.Length; a++)
			{
				// Each configured ShopItem decides for itself what, if anything, to append to the
				// list.
				this.item[a].AddShortcut(ref list);
			}

			// Item-type expansion scans every registered item once for each set type. No check is
			// made against earlier entries, so an item that is both listed explicitly and matched
			// by a type appears once per source.
			for (var a = 0; a < this.itemsItemType.Length; a++)
			{
				// Unset type selections are skipped, so an empty slot adds nothing.
				if (this.itemsItemType[a].StoredAsset != null)
				{
					// Items are read by index from 0 to Count - 1 through Get. This gives the
					// order in which matching items are added.
					for (var b = 0; b < ORK.Items.Count; b++)
					{
						// The local name item shadows the field only inside this loop; the field
						// is still reached as this.item.
						var item = ORK.Items.Get(b);
						// Matching is done by the selection's Is check against the item's type
						// asset. Each match gets an ItemShortcut built with -1, like the other
						// type expansions here.
						if (this.itemsItemType[a].Is(item.TypeAsset))
							list.Add(new ShopWrapperShortcut(new ItemShortcut(item, -1), null));
					}
				}
			}

			// The explicit equipment entries are added after all item entries.
			for (var a = 0; a < this.equipment.Length; a++)
			{
				// Each ShopEquipment appends its own wrapper through the shared ref list.
				this.equipment[a].AddShortcut(ref list);
			}

			// Works the same way as the item-type expansion above, but it scans the registered
			// equipment instead of the items.
			for (var a = 0; a < this.equipmentItemType.Length; a++)
			{
				// Unset selections are skipped.
				if (this.equipmentItemType[a].StoredAsset != null)
				{
					// Equipment is read by index through Get, in registry order.
					for (var b = 0; b < ORK.Equipment.Count; b++)
					{
						// The local name equipment shadows the field inside the loop; the field is
						// still reached through this.
						var equipment = ORK.Equipment.Get(b);
						// Every match is wrapped as an EquipShortcut with the arguments 1 and -1,
						// and the second argument of the wrapper is null.
						if (this.equipmentItemType[a].Is(equipment.TypeAsset))
							list.Add(new ShopWrapperShortcut(new EquipShortcut(equipment, 1, -1), null));
					}
				}
			}

			// The explicit ability entries, each added through its own AddShortcut. These have no
			// item-type expansion.
			for (var a = 0; a < this.ability.Length; a++)
			{
				// Appends into the same list, after all equipment.
				this.ability[a].AddShortcut(ref list);
			}

			// The explicit combatant entries. These also have no item-type expansion.
			for (var a = 0; a < this.combatant.Length; a++)
			{
				// Each ShopCombatant adds its own wrapper.
				this.combatant[a].AddShortcut(ref list);
			}

			// The explicit class entries, which come after the combatants.
			for (var a = 0; a < this.classes.Length; a++)
			{
				// Each ShopClass adds its own wrapper.
				this.classes[a].AddShortcut(ref list);
			}

			// The explicit AI behaviour entries are added before the AI behaviours matched by item
			// type.
			for (var a = 0; a < this.aiBehaviour.Length; a++)
			{
				// Each ShopAIBehaviour adds its own wrapper.
				this.aiBehaviour[a].AddShortcut(ref list);
			}

			// AI behaviour type expansion. Unlike the items and equipment, matching is asked of
			// the behaviour itself rather than of the selection.
			for (var a = 0; a < this.aiBehaviourItemType.Length; a++)
			{
				// Unset selections are skipped before the registry is scanned.
				if (this.aiBehaviourItemType[a].StoredAsset != null)
				{
					// All registered AI behaviours are checked by index for each set type.
					for (var b = 0; b < ORK.AIBehaviours.Count; b++)
					{
						// The behaviour is fetched by its index in the registry.
						var aibehav = ORK.AIBehaviours.Get(b);
						// The type's Settings object is passed to IsItemType along with false.
						// Each match is wrapped with -1 and a null second argument.
						if (aibehav.IsItemType(this.aiBehaviourItemType[a].StoredAsset.Settings, false))
							list.Add(new ShopWrapperShortcut(new AIBehaviourShortcut(aibehav, -1), null));
					}
				}
			}

			// The explicit AI ruleset entries are added before the rulesets matched by item type.
			for (var a = 0; a < this.aiRuleset.Length; a++)
			{
				// Each ShopAIRuleset adds its own wrapper.
				this.aiRuleset[a].AddShortcut(ref list);
			}

			// AI ruleset type expansion, following the same pattern as the AI behaviours.
			for (var a = 0; a < this.aiRulesetItemType.Length; a++)
			{
				// Unset selections are skipped.
				if (this.aiRulesetItemType[a].StoredAsset != null)
				{
					// All registered AI rulesets are checked by index for each set type.
					for (var b = 0; b < ORK.AIRulesets.Count; b++)
					{
						// The ruleset is fetched by its index in the registry.
						var airuleset = ORK.AIRulesets.Get(b);
						// Matching uses IsItemType with the type's Settings object and false, and
						// each match is wrapped with -1.
						if (airuleset.IsItemType(this.aiRulesetItemType[a].StoredAsset.Settings, false))
							list.Add(new ShopWrapperShortcut(new AIRulesetShortcut(airuleset, -1), null));
					}
				}
			}

			// The explicit crafting recipe entries are added before the recipes matched by item
			// type.
			for (var a = 0; a < this.craftingRecipe.Length; a++)
			{
				// Each ShopCraftingRecipe adds its own wrapper.
				this.craftingRecipe[a].AddShortcut(ref list);
			}

			// Crafting recipe type expansion, following the same pattern as the AI behaviours and
			// rulesets.
			for (var a = 0; a < this.recipeItemType.Length; a++)
			{
				// Unset selections are skipped.
				if (this.recipeItemType[a].StoredAsset != null)
				{
					// All registered crafting recipes are checked by index for each set type.
					for (var b = 0; b < ORK.CraftingRecipes.Count; b++)
					{
						// The recipe is fetched by its index in the registry.
						var recipe = ORK.CraftingRecipes.Get(b);
						// Matching uses IsItemType with the type's Settings object and false, and
						// each match is wrapped with -1.
						if (recipe.IsItemType(this.recipeItemType[a].StoredAsset.Settings, false))
							list.Add(new ShopWrapperShortcut(new CraftingRecipeShortcut(recipe, -1), null));
					}
				}
			}

			// Quests come last and have no item-type expansion.
			for (var a = 0; a < this.quest.Length; a++)
			{
				// Each ShopQuest adds its own wrapper, which ends the list.
				this.quest[a].AddShortcut(ref list);
			}
		}

		// exchange currency
		public virtual float ExchangeCurrency(Currency currency, float quantity)
		{
			// With a fixed rate, the result depends only on the quantity, the current rate of the
			// first registered currency and exchangeRate. The currency argument is not read on
			// this path. The editor limits exchangeRate to at least 0.0001.
			if (this.setExchangeRate)
			{
				// The quantity is divided by the first currency's current rate and then multiplied
				// by the fixed rate. For example, 100 with a rate of 2 and an exchangeRate of 1.5
				// gives 100 / 2 * 1.5 = 75. Under float division, a current rate of 0 would give
				// infinity.
				return quantity / ORK.Game.GetExchangeRate(ORK.Currencies.Get(0)) * this.exchangeRate;
			}

			// Without a fixed rate, the conversion is left to the game's ExchangeCurrency, going
			// from the first registered currency to the given one with the game's current rates.
			return ORK.Game.ExchangeCurrency(ORK.Currencies.Get(0), quantity, currency);
		}
	}
}
