using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	[TextCode(typeof(CurrencyAsset), "Currency", "<currency.", 
		new string[]{"<currency.name=", "<currency.shortname=", "<currency.description=", "<currency.icon=", "<currency.custom guid=\"",
			"<currency.type.name=", "<currency.type.shortname=", "<currency.type.description=", "<currency.type.icon=", "<currency.type.custom guid=\"",
				"<currency.exchangerate=", "<currency.inventory="},
		new string[]{"Name", "Short Name", "Description", "Icon", "Custom Content",
			"Type Name", "Type Short Name", "Type Description", "Type Icon", "Type Custom Content", "Exchange Rate", "In Inventory"})]
	[EditorLanguageExport("Currency")]
	public class Currency : BaseLanguageDataWithSubType<ItemTypeAsset, ItemType>, IPortraitContent, ITextCode
	{
		/// <summary>
		/// The prefab to be used for this item.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownPrefab", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ItemPrefabSettings prefabSettings;

		/// <summary>
		/// Custom schematics list the currency can perform when using the 'Custom Selected Data' schematic node.
		/// </summary>
		/// <value>The custom schematics.</value>
		[EditorCondition("ownInventorySchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics inventorySchematics;

		/// <summary>
		/// Shortcut UI
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings shortcutUI;

		/// <summary>
		/// The format to display the amount on the inventory.
		/// </summary>
		[EditorFoldout("Quantity Format", "The format used to display the quantity of this currency.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("ownNumberFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat quantityFormat;

		/// <summary>
		/// Notification for adding.
		/// </summary>
		[EditorFoldout("Currency Added", "This notification will be displayed when this currency is added to the player's inventory.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity\nUser:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("ownNotifications", true)]
		[EditorAutoInit]
		public InventoryNotification addedNotification;

		/// <summary>
		/// The removed notification.
		/// </summary>
		[EditorFoldout("Currency Removed", "This notification will be displayed when this currency is removed from the player's inventory.", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n<quantity> = quantity\nUser:\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, <usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventoryNotification removedNotification;

		/// <summary>
		/// The console add text.
		/// </summary>
		[EditorFoldout("Add Text", "The text displayed for adding this currency to the inventory.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAdd", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextInventory consoleAdd;

		/// <summary>
		/// The console remove text.
		/// </summary>
		[EditorFoldout("Remove Text", "The text displayed for removing this currency from the inventory.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleRemove", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextInventory consoleRemove;

		/// <summary>
		/// The console set text.
		/// </summary>
		[EditorFoldout("Set Text", "The text displayed for setting this currency to a quantity.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleSet", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextInventory consoleSet;

		/// <summary>
		/// The type of item.
		/// </summary>
		[EditorHelp("Item Type", "Select the primary item type of this currency.\nThis is the item type the currency will belong to and that's used for the currency's type text codes.\nAdd secondary item types to list the currency under multiple item types in menus/shops or other type checks.", "")]
		[EditorFoldout("Base Settings", "The base settings of this currency.", "")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		/// <summary>
		/// The secondary item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that'll be used as a secondary item type.\nSecondary item types are used to list currencies under multiple item types in menus/shops or other type checks.", "")]
		[EditorArray("Add Secondary Item Type", "Adds a secondary item type.\nSecondary item types are used to list currencies under multiple item types in menus/shops or other type checks.", "", "Remove", "Removes the secondary item type.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Secondary Item Type", "Select the item type that will be used as a secondary item type.\nSecondary item types are used to list currencies under multiple item types in menus/shops or other type checks.", ""})]
		public AssetSelection<ItemTypeAsset>[] secondaryItemType = new AssetSelection<ItemTypeAsset>[0];

		/// <summary>
		/// The exchange rate to other currencies.
		/// </summary>
		[EditorHelp("Exchange Rate", "The exchange rate between the different currencies.\nThe first currency is used as base and always uses an exchange rate of 1. All other currencies will use the base currency for calculating exchange rates, e.g. Currency A is the base currency, currency B has an exchange rate of 5 - 1 of currency A will be worth 5 in currency B.")]
		[EditorLimit(0.0001f, false)]
		[EditorSeparator]
		public float exchangeRate = 1.0f;

		/// <summary>
		/// Dropable settings.
		/// </summary>
		[EditorHelp("Dropable", "This currency can be dropped into the game world.", "")]
		[EditorSeparator]
		public bool dropable = false;

		/// <summary>
		/// The quantity limit.
		/// </summary>
		[EditorSeparator]
		public InventoryQuantityLimit quantityLimit = new InventoryQuantityLimit();

		/// <summary>
		/// Overrides the keep 0 quantity setting of the inventory/item type, if set.
		/// </summary>
		[EditorHelp("Keep 0 Quantity", "Select if this currency overrides the default 'Keep 0 Quantity' setting:\n- Default: Uses the default setting defined in the item type or 'Inventory > Inventory Settings'.\n- Yes: This currency will remain in the inventory with a quantity of 0 when removed.\n- No: This currency will be removed completely.")]
		public ToggleSettingOverride keepZeroQuantity = ToggleSettingOverride.Default;


		/// <summary>
		/// True, if the prefab gets overridden, false to use the one in 
		/// the inventory settings.
		/// </summary>
		[EditorHelp("Own Prefab", "Override the default item prefab defined in the inventory settings.")]
		[EditorFoldout("Prefab Settings", "Define the prefab used to display this currency in a scene.\nOptionally use conditional prefabs to display different prefabs based on variable conditions.", "")]
		public bool ownPrefab = false;

		/// <summary>
		/// True if the schematics get overriden, false if the inventory schematics get used.
		/// </summary>
		[EditorHelp("Own Inventory Schematics", "This currency overrides the default inventory schematics ('Inventory > Inventory Settings').")]
		[EditorFoldout("Schematic Settings", "Define custom schematics that are used by this currency.")]
		public bool ownInventorySchematics = false;

		/// <summary>
		/// Custom schematics.
		/// </summary>
		[EditorFoldout("Custom Schematics", "Custom schematics can be used on an instance of this currency in other schematics using a 'Custom Selected Data Schematic' node.\nThe currency is available as (local) selected data via the key 'action'.", "")]
		[EditorEndFoldout(3)]
		[EditorArray("Add Custom Schematic", "Adds a custom schematic.", "", "Remove", "Removes the custom schematic.", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Custom Schematic", "Define the schematic assets that will be performed when using a 'Custom Selected Data Schematic' node with a matching key on an instance of this currency.\nThe currency is available as (local) selected data via the key 'action'.", ""})]
		public KeySchematicSetting[] customSchematic = new KeySchematicSetting[0];

		/// <summary>
		/// Use this shortcut UI setup.
		/// </summary>
		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for this currency.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this currency.", "",
			new string[] {"Custom Shortcut UI", "Optionally override the default shortcut UI setup for this currency.", ""})]
		public bool ownShortcutUI = false;

		/// <summary>
		/// The portrait.
		/// </summary>
		[EditorFoldout("Portraits", "The currency can display a portrait in menus when it's selected.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true,
			foldout = true, foldoutText = new string[] {"Portrait", "Define the portrait that will be used.", ""})]
		public TypePrefabViewPortrait[] portrait = new TypePrefabViewPortrait[0];


		/// <summary>
		/// True to use special number format for this currency, false to use default.
		/// </summary>
		[EditorHelp("Own Number Format", "This currency overrides the default number formats defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override battle info, notifications or console texts for this item.", "",
		               new string[] {"Number Format", "This currency can optionally override the default number format defined in  'UI > Text Display Settings'.", ""}, initialState = false)]
		public bool ownNumberFormat = false;

		/// <summary>
		/// True to use special notifications otherwise false.
		/// </summary>
		[EditorHelp("Own Notifications", "This currency overrides the default currency notifications.", "")]
		[EditorFoldout("Notification Settings", "Currencies can override the default currency notifications.", "")]
		public bool ownNotifications = false;

		/// <summary>
		/// Override console text 
		/// </summary>
		[EditorHelp("Own Add Text", "This currency overrides the default console add currency text.", "")]
		[EditorFoldout("Console Texts", "A currency can override the default console inventory texts.", "")]
		public bool ownConsoleAdd = false;

		/// <summary>
		/// Override the Remove text command.
		/// </summary>
		[EditorHelp("Own Remove Text", "This currency overrides the default console remove currency text.", "")]
		[EditorSeparator]
		public bool ownConsoleRemove = false;

		/// <summary>
		/// Override the Set text command.
		/// </summary>
		[EditorHelp("Own Set Text", "This currency overrides the default console set currency text.", "")]
		[EditorSeparator]
		public bool ownConsoleSet = false;

		// Parameterless constructor, used when creating or loading the currency without a name.
		public Currency()
		{
		}

		public Currency(string name)
			: base(name)
		{
		}

		// Falls back to the prefab settings in the inventory settings unless this currency
		// overrides them.
		public virtual ItemPrefabSettings Prefab
		{
			get
			{
				return this.ownPrefab ? this.prefabSettings : ORK.InventorySettings.prefabSettings;
			}
		}

		/// <summary>
		/// The primary item type set.
		/// </summary>
		public override ItemTypeAsset TypeAsset
		{
			get
			{
				return this.itemType.StoredAsset;
			}
		}

		// A currency matches a type through its primary item type or any of its secondary item
		// types. Secondary entries with no asset selected are skipped.
		public override bool IsType(ItemType type, bool checkParent)
		{
			if(base.IsType(type, checkParent))
			{
				return true;
			}
			for(int i = 0; i < secondaryItemType.Length; i++)
			{
				if(this.secondaryItemType[i].StoredAsset != null && this.secondaryItemType[i].StoredAsset.Settings.IsType(type, checkParent))
				{
					return true;
				}
			}
			return false;
		}

		// Secondary types are only added when not already in the list, so the caller's list
		// receives no duplicates from them.
		public override void GetType(List<ItemType> addToList)
		{
			base.GetType(addToList);
			for(int i = 0; i < secondaryItemType.Length; i++)
			{
				if(this.secondaryItemType[i].StoredAsset != null && !addToList.Contains(this.secondaryItemType[i].StoredAsset.Settings))
				{
					addToList.Add(this.secondaryItemType[i].StoredAsset.Settings);
				}
			}
		}

		/// <summary>
		/// Gets the currency portrait for the given portrait type.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			var p = TypePrefabViewPortrait.GetPortrait(portraitType, this.portrait);
			// Applies this currency's prefab settings to the portrait returned from the lookup
			// before handing it out.
			this.Prefab.SetPortraitPrefab(p, null);
			return p;
		}

		
		/// <summary>
		/// Formats the quantity of this currency.
		/// </summary>
		/// <returns>The formatted quantity.</returns>
		public string FormatQuantity(int value)
		{
			// Uses this currency's own format only when ownNumberFormat is set, otherwise the
			// global currency quantity format.
			return ownNumberFormat ? this.quantityFormat.FormatInt(value) : ORK.TextDisplaySettings.numberFormatting.currencyQuantityFormat.FormatInt(value);
		}


		/// <summary>
		/// Returns the text for the exchange rate (index 10) or the active group's quantity (index 11).
		/// </summary>
		public string GetTextCode(int index)
		{
			// These indices follow the order of the TextCode attribute's codes: 10 is the exchange
			// rate code and 11 the inventory quantity code. Other codes return an empty string
			// here.
			if(index == 10) //exchange rate
			{
				return ORK.TextDisplaySettings.numberFormatting.FormatFloat(ORK.Game.GetExchangeRate(this));
			}
			else if(index == 11)
			{
				return FormatQuantity(ORK.Game.ActiveGroup.Inventory.GetCurrency(this)); //quantity
			}
			return "";
		}
		
		
		/// <summary>
		/// Gets the custom schematic with the specified key, or null.
		/// </summary>
		/// <returns>The custom schematic.</returns>
		/// <param name="callKey">Call key.</param>
		public KeySchematicSetting GetCustomSchematic(string callKey)
		{
			// Returns the first entry with a matching key, so with duplicate keys the later
			// entries are never used. Returns null when no key matches.
			for(int i = 0; i < customSchematic.Length; i++)
			{
				if(this.customSchematic[i].callKey == callKey)
				{
					return customSchematic[i];
				}
			}
			return null;
		}
	}
	
	
	
	
	
	/// <summary>
	/// The asset holding a currency's settings.
	/// </summary>
	public class CurrencyAsset : MakinomGenericAssetWithType<Currency, ItemTypeAsset>
	{
		public CurrencyAsset()
		{
		}
		
		/// <summary>
		/// Name identifying the data type of this asset.
		/// </summary>
		public override string DataName
		{
			get
			{
				return "Currency";
			}
		}
	}


}
