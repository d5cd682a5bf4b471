/*
 * Holds the editable settings of one equipment type and answers runtime questions about it: which
 * inventory, stack and quantity rules apply, which animations it adds, whether and where a
 * combatant may equip it, and how its name, description, icon, portrait and numbers are shown.
 * Most lookups walk a fixed chain of overrides: a per-level entry in the level array first, then
 * this equipment's own setting, then its primary item type's setting, and finally the global
 * settings reached through ORK. Level-based text methods take a 1-based level for names,
 * descriptions, icons and custom content, while prefab and portrait lookups use the level value
 * directly as a 0-based index. Description and custom content text pass through ReplaceContent,
 * which lazily creates the cached dummy shortcut that the later variable replacement step reads.
 */
using System;
using System.Collections.Generic;
using VeldaRia.ORKFramework.Animations;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Equipment.
	/// </summary>
	[TextCode(typeof(EquipmentAsset), "Equipment", "<equipment.",
        new string[] { "<equipment.name=", "<equipment.shortname=", "<equipment.description=", "<equipment.icon=",
        "<equipment.custom guid=\"", "<equipment.type.name=", "<equipment.type.shortname=", "<equipment.type.description=",
        "<equipment.type.icon=", "<equipment.type.custom guid=\"", "<equipment.inventory=", "<equipment.equipped=", "<statistic.created.equipment=",
        "<statistic.gained.equipment=" },
        new string[] { "Name", "Short Name", "Description", "Icon",
        "Custom Content", "Type Name", "Type Short Name", "Type Description", "Type Icon", "Type Custom Content", "In Inventory", "Equipped", "Statistic Created",
        "Statistic Gained" })]
	[EditorLanguageExport("Equipment")]
	public class Equipment : BaseLanguageDataWithSubType<ItemTypeAsset, ItemType>, IPortraitContent, ITextCode
    {
		#region SETTINGS

		#region ITEM SETTINGS

		/// <summary>
		/// The item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the primary item type of this equipment." +
			"\nThe item type is used to separate equipments in the menu system (inventory menu part) and in shops." +
			"\nThis is the item type the equipment will belong to and that's used for the equipment's type text codes." +
            "\nAdd secondary item types to list the equipment under multiple item types in menus/shops or other type checks.", "")]
		[EditorFoldout("Item Settings", "The base settings of this equipment.", "")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();
		/// <summary>
		/// The secondary item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that'll be used as a secondary item type." +
            "\nSecondary item types are used to list equipment under multiple item types in menus/shops or other type checks.", "")]
		[EditorArray("Add Secondary Item Type", "Adds a secondary item type." +
            "\nSecondary item types are used to list equipment under multiple item types in menus/shops or other type checks.", "",
            "Remove", "Removes the secondary item type.", "",
            isCopy = true, isMove = true, foldout = true,
            foldoutText = new string[] { "Secondary Item Type", "Select the item type that will be used as a secondary item type." +
            "\nSecondary item types are used to list equipment under multiple item types in menus/shops or other type checks.", "" })]
		public AssetSelection<ItemTypeAsset>[] secondaryItemType = new AssetSelection<ItemTypeAsset>[0];
		/// <summary>
		/// The dropable.
		/// </summary>
		[EditorHelp("Dropable", "The equipment can be removed or dropped from the inventory.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Item Settings")]
		public bool dropable = false;
		/// <summary>
		/// The stealable.
		/// </summary>
		[EditorHelp("Stealable", "The equipment can be stolen from the inventory.", "")]
		public bool stealable = false;
		/// <summary>
		/// The faction modifier.
		/// </summary>
		[EditorHelp("Sympathy Change", "Additional to the faction's take item sympathy change, " +
			"this value will be added to the change.\n" +
			"Use negative values to decrease sympathy, positive values to increase.", "")]
		[EditorSeparator]
		public float sympathyChange = 0.0f;
		/// <summary>
		/// The one time equip.
		/// </summary>
		[EditorHelp("One Time Equip", "This equipment can only be equipped once." +
			"\nWhen unequipped, the equipment is destroyed and not returned to the inventory.", "")]
		[EditorFoldout("Inventory Settings", "Define inventory related settings, e.g. " +
			"optionally override the space this equipment occupies.")]
		public bool oneTimeEquip = false;

		/// <summary>
		/// The own inventory add type.
		/// </summary>
		[EditorHelp("Own Stack Type", "Override the stack setting of the inventory settings.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Item Stacking")]
		public bool overrideInventoryAddType = false;
		/// <summary>
		/// The inventory add type.
		/// </summary>
		[EditorHelp("Stack Type", "Select how this equipment is stacked in the inventory:" +
			"\n- Add: Just adds the equipment as it is to the inventory (using the same quantity)." +
			"\n- Auto Stack: Automatically stacks this equipment, i.e. equipment that is equal " +
			"will be grouped together." +
			"\n- Auto Split: Automatically splits this equipment, i.e. adding multiple will " +
			"split them into single equipment " +
			"in the inventory.", "")]
		[EditorCondition("overrideInventoryAddType", true)]
		[EditorEndCondition]
		public InventoryAddType inventoryAddType = InventoryAddType.Add;

		/// <summary>
		/// The own inventory space.
		/// </summary>
		[EditorHelp("Own Inventory Space", "Override the default inventory space (Inventory Settings).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Inventory Space")]
		public bool ownInventorySpace = false;
		/// <summary>
		/// The inventory space.
		/// </summary>
		[EditorCondition("ownInventorySpace", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySpace inventorySpace;

		/// <summary>
		/// The own quantity limit.
		/// </summary>
		[EditorHelp("Own Quantity Limit", "Override the default quantity limit settings (Inventory Settings).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Quantity Limit")]
		public bool ownQuantityLimit = false;
		/// <summary>
		/// The quantity limit.
		/// </summary>
		[EditorCondition("ownQuantityLimit", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventoryQuantityLimit quantityLimit;
		/// <summary>
		/// The keep quantity zero.
		/// </summary>
		[EditorHelp("Keep 0 Quantity", "Select if this equipment overrides the default 'Keep 0 Quantity' setting:" +
			"\n- Default: Uses the default setting defined in the item type or 'Inventory > Inventory Settings'." +
			"\n- Yes: This equipment will remain in the inventory with a quantity of 0 when removed." +
			"\n- No: This equipment will be removed completely.")]
		public ToggleSettingOverride keepZeroQuantity = ToggleSettingOverride.Default;

		/// <summary>
		/// The own stack limits.
		/// </summary>
		[EditorHelp("Own Stack Limit", "Override the default stack limit settings (Inventory Settings).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Stack Limit")]
		public bool ownStackLimit = false;
		/// <summary>
		/// The stack limits.
		/// </summary>
		[EditorCondition("ownStackLimit", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventoryStackLimit stackLimit;

		/// <summary>
		/// The target selection.
		/// </summary>
		[EditorHelp("Own Menu Selection", "Override the menu target selection settings of this item's item type.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Menu Target Selection")]
		public bool ownMenuTargetSelection = false;
		/// <summary>
		/// The menu target selection.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownMenuTargetSelection", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public MenuTargetSelection menuTargetSelection;

		/// <summary>
		/// The price.
		/// </summary>
		[EditorFoldout("Price Settings", "Set the prices for buying and selling this equipment.", "")]
		[EditorEndFoldout]
		public PriceSettings price = new PriceSettings();
		/// <summary>
		/// The game prefabs.
		/// </summary>
		[EditorFoldout("Prefab Settings", "Define the prefab used to display this equipment in a scene." +
			"\nOptionally use conditional prefabs to display different prefabs based on variable conditions.", "")]
		[EditorEndFoldout]
		public EquipmentPrefabSettings prefabSettings = new EquipmentPrefabSettings();

		/// <summary>
		/// The own equip schematic.
		/// </summary>
		[EditorHelp("Own Equip Schematics", "Override the default init/equip/unequip schematics defined in " +
			"'Inventory > Inventory Settings'.")]
		[EditorFoldout("Schematic Settings", "Define custom schematics that are used by this equipment.")]
		public bool ownEquipSchematics = false;
		/// <summary>
		/// The equip schematic.
		/// </summary>
		[EditorCondition("ownEquipSchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public EquipmentSchematics equipSchematics;
		/// <summary>
		/// The own inventory schematic.
		/// </summary>
		[EditorHelp("Own Inventory Schematics", "This equipment overrides the default " +
			"inventory schematics ('Inventory > Inventory Settings').")]
		[EditorSeparator]
		public bool ownInventorySchematics = false;
		/// <summary>
		/// The inventory schematic.
		/// </summary>
		[EditorCondition("ownInventorySchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics inventorySchematics;
		/// <summary>
		/// The custom schematics.
		/// </summary>
		[EditorEndFoldout(3)]
		[EditorFoldout("Custom Schematics", "Custom schematics can be used on an instance of this equipment " +
			"in other schematics using a 'Custom Selected Data Schematic' node." +
			"\nThe equipment is available as (local) selected data via the key 'action'.", "")]
		[EditorArray("Add Custom Schematic", "Adds a custom schematic.", "", "Remove",
            "Removes the custom schematic.", "",
            isCopy = true, isMove = true, foldout = true,
            foldoutText = new string[] { "Custom Schematic", "Define the schematic assets that will be performed when using a 'Custom Selected Data " +
            "Schematic' node with a matching key on an instance of this equipment." +
			"\nThe equipment is available as (local) selected data via the key 'action'.", "" })]
		public KeySchematicSetting[] customSchematic = new KeySchematicSetting[0];
		/// <summary>
		/// The own shortcut UI.
		/// </summary>
		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for this equipment.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this equipment.", "",
			new string[] { "Custom Shortcut UI", "Optionally override the default shortcut UI setup " +
			"for this equipment.", "" })]
		public bool ownShortcutUI = false;
		/// <summary>
		/// The shortcut UI.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings shortcutUI;

		/// <summary>
		/// The portrait.
		/// </summary>
		[EditorFoldout("Portraits", "The equipment can display a portrait in menus when it's selected.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "",
			isMove = true, isCopy = true, foldout = true,
			foldoutText = new string[] { "Portrait", "Define the portrait that will be used.", "" })]
		public TypePrefabViewPortrait[] portrait = new TypePrefabViewPortrait[0];

		/// <summary>
		/// The own level format.
		/// </summary>
		[EditorHelp("Own Number Format", "This equipment overrides the default number " +
			"formats defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override notifications or " +
			"console texts for this equipment.","", new string[] { "Number Format", "This equipment can " +
			"optionally override the default number format defined in " +
			" 'UI > Text Display Settings'.", "" }, initialState = false)]
		public bool ownNumberFormat = false;
		/// <summary>
		/// The level format.
		/// </summary>
		[EditorFoldout("Level Format", "The format used to display the level of this equipment.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownNumberFormat", true)]
		[EditorAutoInit]
		public AdvancedNumberFormat levelFormat;
		/// <summary>
		/// The quantity format.
		/// </summary>
		[EditorFoldout("Quantity Format", "The format used to display the quantity of this equipment.", "")]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat quantityFormat;
		/// <summary>
		/// The own notifications.
		/// </summary>
		[EditorHelp("Own Notifications", "This equipment overrides the default equipment notifications.", "")]
		[EditorFoldout("Notification Settings", "Equipments can override the " +
			"default equipment notifications.", "")]
		public bool ownNotifications = false;
		/// <summary>
		/// The added notification.
		/// </summary>
		[EditorFoldout("Equipment Added", "This notification will be displayed when this equipment " +
			"is added to the player's inventory.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, " +
			"<customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
			"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<quantity> = quantity" +
			"\nUser:" +
			"\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'" +
			"\n<usertypename> = type name, <usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("ownNotifications", true)]
		[EditorAutoInit]
		public InventoryNotification addedNotification;
		/// <summary>
		/// The removed notification.
		/// </summary>
		[EditorFoldout("Equipment Removed", "This notification will be displayed when this equipment " +
			"is removed from the player's inventory.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
			"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<quantity> = quantity" +
			"\nUser:" +
			"\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'" +
			"\n<usertypename> = type name, <usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorAutoInit]
		public InventoryNotification removedNotification;
		/// <summary>
		/// The equipped notification.
		/// </summary>
		[EditorFoldout("Equipment Equipped", "This notification will be displayed when an equipment " +
			"has been equipped.", "")]
		[EditorEndFoldout]
		[EditorLabel("Equipment:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, " +
			"<customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
			"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)" +
			"\n<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)" +
			"\nUser:" +
			"\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'" +
			"\n<usertypename> = type name, <usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorAutoInit]
		public DurabilityNotification equippedNotification;
		/// <summary>
		/// The unequipped notification.
		/// </summary>
		[EditorFoldout("Equipment Unequipped", "This notification will be displayed when an equipment " +
			"has been unequipped.", "")]
		[EditorEndFoldout]
		[EditorLabel("Equipment:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
			"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)" +
			"\n<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)" +
			"\nUser:" +
			"\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'" +
			"\n<usertypename> = type name, <usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorAutoInit]
		public DurabilityNotification unequippedNotification;
		/// <summary>
		/// The incr durability.
		/// </summary>
		[EditorFoldout("Durability Increased", "This notification will be displayed when this " +
			"equipment's durability increased.", "")]
		[EditorEndFoldout]
		[EditorLabel("Equipment:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
			"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)" +
			"\n<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)" +
			"\n<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)" +
			"\nUser:" +
			"\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'" +
			"\n<usertypename> = type name, <usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorAutoInit]
		public DurabilityNotification incrDurabNotification;
		/// <summary>
		/// The decr durability.
		/// </summary>
		[EditorFoldout("Durability Decreased", "This notification will be displayed when this equipment's " +
			"durability decreased.", "")]
		[EditorEndFoldout]
		[EditorLabel("Equipment:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
			"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)" +
			"\n<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)" +
			"\n<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)" +
			"\nUser:" +
			"\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'" +
			"\n<usertypename> = type name, <usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorAutoInit]
		public DurabilityNotification decrDurabNotification;
		/// <summary>
		/// The outworn notification.
		/// </summary>
		[EditorFoldout("Durability Outworn", "This notification will be displayed when this equipment is outworn " +
			"(i.e. durability dropped to 0).", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("Equipment:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, " +
			"<customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
			"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)" +
			"\n<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)" +
			"\n<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)" +
			"\nUser:" +
			"\n<username> = name, <usershortname> = short name, <userdescription> = description, <usericon> = icon, " +
			"<usercustomcontent=KEY> = custom content 'KEY'" +
			"\n<usertypename> = type name, <usertypeshortname> = type short name, " +
			"<usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorAutoInit]
		public DurabilityNotification outwornNotification;
		/// <summary>
		/// The own console level up.
		/// </summary>
		[EditorHelp("Own Level Up Text", "This equipment overrides the default console level up text.", "")]
		[EditorFoldout("Console Texts", "An equipment can override the default console texts.", "")]
		public bool ownConsoleLevelUp = false;
		/// <summary>
		/// The console level up.
		/// </summary>
		[EditorFoldout("Level Up Text", "The text displayed for leveling up this equipment.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleLevelUp", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextLevelUp consoleLevelUp;
		/// <summary>
		/// The own console add.
		/// </summary>
		[EditorHelp("Own Add Text", "This equipment overrides the default console inventory add text.", "")]
		[EditorSeparator]
		public bool ownConsoleAdd = false;
		/// <summary>
		/// The console add.
		/// </summary>
		[EditorFoldout("Add Text", "The text displayed for adding this equipment to the inventory.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAdd", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextInventory consoleAdd;
		/// <summary>
		/// The own console remove.
		/// </summary>
		[EditorHelp("Own Remove Text", "This equipment overrides the default console inventory remove text.", "")]
		[EditorSeparator]
		public bool ownConsoleRemove = false;
		/// <summary>
		/// The console remove.
		/// </summary>
		[EditorFoldout("Remove Text", "The text displayed for removing this equipment from the inventory.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleRemove", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextInventory consoleRemove;
		/// <summary>
		/// The own console equipped.
		/// </summary>
		[EditorHelp("Own Equipped Text", "This equipment overrides the default console equipment equipped text.", "")]
		[EditorSeparator]
		public bool ownConsoleEquipped = false;
		/// <summary>
		/// The console equipped.
		/// </summary>
		[EditorFoldout("Equipped Text", "The text displayed when an equipment was equipped.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleEquipped", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextDurability consoleEquipped;
		/// <summary>
		/// The own console unequipped.
		/// </summary>
		[EditorHelp("Own Unquipped Text", "This equipment overrides the default console equipment unequipped text.", "")]
		[EditorSeparator]
		public bool ownConsoleUnequipped = false;
		/// <summary>
		/// The console unequipped.
		/// </summary>
		[EditorFoldout("Unequipped Text", "The text displayed when an equipment was unequipped.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleUnequipped", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextDurability consoleUnequipped;
		/// <summary>
		/// The own console incr durability.
		/// </summary>
		[EditorHelp("Own +Durability Text", "This equipment overrides the default console increase durability text.", "")]
		[EditorSeparator]
		public bool ownConsoleIncrDurab = false;
		/// <summary>
		/// The console incr durability.
		/// </summary>
		[EditorFoldout("+Durability Text", "The text displayed for this equipment's durability increasing.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleIncrDurab", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextDurability consoleIncreaseDurability;
		/// <summary>
		/// The own console decr durability.
		/// </summary>
		[EditorHelp("Own -Durability Text", "This equipment overrides the default console decrease durability text.", "")]
		[EditorSeparator]
		public bool ownConsoleDecrDurab = false;
		/// <summary>
		/// The console decr durability.
		/// </summary>
		[EditorFoldout("-Durability Text", "The text displayed for this equipment's durability decreasing.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleDecrDurab", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextDurability consoleDecreaseDurability;
		/// <summary>
		/// The own console outworn.
		/// </summary>
		[EditorHelp("Own Outworn Text", "This equipment overrides the default console durability outworn text.", "")]
		[EditorSeparator]
		public bool ownConsoleOutworn = false;
		/// <summary>
		/// The console outworn.
		/// </summary>
		[EditorFoldout("Outworn Text", "The text displayed for this equipment's durability reaching 0.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleOutworn", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextDurability consoleOutworn;
		#endregion

		#region EQUIPMENT SETTINGS
		/// <summary>
		/// The level up type.
		/// </summary>
		[EditorHelp("Level Up Type", "Select how this equipment will level up:" +
			"\n- None: No level up." +
			"\n- Auto: Automatically level up when the wearer receives experience points." +
			"\n- Spend: Level up when the player spends experience points on it." +
			"\n- Uses: Automatically level up when using a base/counter attack.", "")]
		[EditorFoldout("Equipment Settings", "Base settings of this equipment.", "")]
		[EditorTitleLabel("Level Up Settings")]
		public LevelUpType lvlType = LevelUpType.None;
		/// <summary>
		/// The experience.
		/// </summary>
		[EditorHelp("Experience", "Select the 'Experience' type status value used to level up this equipment.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Experience, true)]
		[EditorCondition("lvlType", LevelUpType.Auto)]
		[EditorCondition("lvlType", LevelUpType.Spend)]
		[EditorEndCondition]
		public AssetSelection<StatusValueAsset> exp = new AssetSelection<StatusValueAsset>();

		/// <summary>
		/// The own attack.
		/// </summary>
		[EditorHelp("Override Attack", "The equipment overrides the wearers base attack settings.", "")]
		[EditorFoldout("Attack Settings", "An equipment can have its own base attacks, they overwrite the wearers base attack." +
			"\nE.g. use this for special or elemental equipment attacks." +
			"\nAn equipment can have multiple base attacks to enable combo attacks - when using attacks, " +
			"the combatant will circle through the different base attacks, starting by the first one.", "")]
		public bool ownAttack = false;
		/// <summary>
		/// The attack.
		/// </summary>
		[EditorCondition("ownAttack", true)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		[EditorArray("Add Attack", "Add an ability used as base attack.", "", "Remove", "Remove this ability.", "",
			removeCheckField = "ability", noRemoveCount = 1, isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Base Attack", "Define the ability that will be used as base attack.", "" })]
		public ActiveAbilitySelection[] baseAttack;
		/// <summary>
		/// The own counter.
		/// </summary>
		[EditorHelp("Override Counter", "The equipment overrides the wearers counter attack settings.", "")]
		[EditorSeparator]
		public bool ownCounter = false;
		/// <summary>
		/// The counter attack.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("ownCounter", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ActiveAbilitySelection counterAttack;
		/// <summary>
		/// The animations.
		/// </summary>
		[EditorFoldout("Animation Settings", "An equipment can change a combatant's animations." +
			"\nUse this to have different animations for e.g. swords and spears." +
			"\nOnly animations defined by the selected animation settings will be overridden on the wearer." +
			"\nThe equipment's primary item type (i.e. not the secondary item types) can also define " +
			"animations that'll be used." +
			"\nThe equipment will override animations coming from it's item type (when using the same animation type).", "")]
		[EditorEndFoldout]
		public AnimationsFieldBattle animations = new AnimationsFieldBattle();
		/// <summary>
		/// The slot.
		/// </summary>
		[EditorLabel("A new equipment must be enabled in a combatant's class " +
			"(or the combatant itself) to be equipable.")]
		[EditorArray("Add Slot Set", "Add a set of equipment slots.", "", "Remove", "Removes this equipment slot set.", "",
			isMove = true, isCopy = true, noRemoveCount = 1, foldout = true,
			foldoutText = new string[] { "Equipment Slot Set", "Defines a set of equipment slots " +
			"this equipment will occupy or block.", "" })]
		public EquipmentSlotSet[] slotSet = new EquipmentSlotSet[] { new EquipmentSlotSet() };
		/// <summary>
		/// The equip conditions.
		/// </summary>
		[EditorFoldout("Equip Conditions", "Equipping this equipment on an equipment slot can depend on " +
			"valid conditions, " +
			"e.g. combatant status or variable conditions." +
			"\nThe combatant equipping the equipment is used for the checks.", "")]
		[EditorEndFoldout(2)]
		public EquipConditions equipConditions = new EquipConditions();

		// Per-level data, starting with one entry. GetDescription, GetDescription(int) and
		// GetCustomContent read level[0] without checking the length, so they expect at least one
		// entry. The level-based name, icon and custom content methods map level n to index n - 1,
		// while GetPrefabSettings and GetPortrait use the level value itself as the index.
		[EditorHide]
		public EquipmentLevel[] level = new EquipmentLevel[] { new EquipmentLevel() };
		#endregion
		#endregion

		// Built from this equipment by ReplaceContent the first time it runs with a non-empty
		// level array, then reused by every later call. It supplies the durability values written
		// into texts and the variables used by TextHelper.ReplaceSpecials, so GetDescription and
		// GetCustomContent call ReplaceContent before they read its Variables.
		EquipShortcut dummyShortcut;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Equipment"/> class.
        /// </summary>
        public Equipment() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Equipment"/> class.
        /// </summary>
        /// <param name="name">Name.</param>
        public Equipment(string name) : base(name)
        {
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="data">Data.</param>
        public override void SetData(DataObject data)
        {
            // base load
            base.SetData(data);
            // old menu target selection system
            if (!data.Contains<bool>("ownMenuTargetSelection"))
            {
                // Data saved without the "ownMenuTargetSelection" key keeps its target selection
                // under the "menuTargetSelection" file, so it is loaded into a new override object
                // and the override is switched on for now.
                this.ownMenuTargetSelection = true;
                this.menuTargetSelection = new MenuTargetSelection();
                this.menuTargetSelection.SetData(data.GetFile("menuTargetSelection"));
                // The loaded settings only count as an override if they define their own selection
                // or keep the menu open; when both flags are false the override is dropped again,
                // leaving the field null and the flag false so the item type's selection settings
                // are used instead.
                if (!this.menuTargetSelection.ownSelection && !this.menuTargetSelection.keepOpen)
                {
                    this.ownMenuTargetSelection = false;
                    this.menuTargetSelection = null;
                }
            }
        }
		/// <summary>
		/// Get a custom schematic by ID.
		/// </summary>
		/// <returns>The custom schematic.</returns>
		/// <param name="callKey">Custom call id.</param>
		public KeySchematicSetting GetCustomSchematic(string callKey)
		{
			// Scans the custom schematics in array order and returns the first whose call key
			// equals callKey by ordinary string equality, so keys are case-sensitive and a
			// duplicated key only ever yields its first entry.
			for (int i = 0; i < this.customSchematic.Length; i++)
			{
				if (this.customSchematic[i].callKey == callKey)
				{
					return this.customSchematic[i];
				}
			}
			// Reached when nothing matched, including when the array is empty; callers receive
			// null and must check for it.
			return null;
		}

        #region INVENTORY
        /// <summary>
        /// Gets the own inventory space.
        /// </summary>
        /// <value>The own inventory space.</value>
        public virtual InventorySpace InventorySpace
        {
            get
            {
                // Resolves the inventory space in three steps: this equipment's own setting, then
                // the primary item type's setting if TypeData exists and overrides it, then the
                // global inventory settings. For example, with ownInventorySpace false and a type
                // whose ownInventorySpace is true, the type's inventorySpace is returned.
                if (this.ownInventorySpace)
                {
                    return this.inventorySpace;
                }
                else if (this.TypeData != null && this.TypeData.ownInventorySpace)
                {
                    return this.TypeData.inventorySpace;
                }
                // Fallback when neither this equipment nor its item type overrides the space, and
                // also when no item type data is available.
                return ORK.InventorySettings.inventorySpace;
            }
        }

        /// <summary>
        /// Gets the own quantity limit.
        /// </summary>
        /// <value>The own quantity limit.</value>
        public virtual InventoryQuantityLimit InventoryQuantityLimit
        {
            get
            {
                // Same precedence as InventorySpace: this equipment's quantity limit, then the
                // item type's when it exists and overrides it, then the global quantity limit.
                if (this.ownQuantityLimit)
                {
                    return this.quantityLimit;
                }
                else if (this.TypeData != null && this.TypeData.ownQuantityLimit)
                {
                    return this.TypeData.quantityLimit;
                }
                // Global quantity limit, used when no override is active at either level.
                return ORK.InventorySettings.quantityLimit;
            }
        }

        /// <summary>
        /// Gets the own inventory stack limit settings.
        /// </summary>
        /// <value>The own inventory stack limit.</value>
        public virtual InventoryStackLimit InventoryStackLimit
        {
            get
            {
                // Same three-step precedence for stack limit settings; StackLimit reads this
                // property, so it reflects whichever level wins.
                if (this.ownStackLimit)
                {
                    return this.stackLimit;
                }
                else if (this.TypeData != null && this.TypeData.ownStackLimit)
                {
                    return this.TypeData.stackLimit;
                }
                // Global stack limit, used when neither the equipment nor its item type overrides
                // it.
                return ORK.InventorySettings.stackLimit;
            }
        }
		/// <summary>
		/// Gets the quantity stack limit.
		/// -1: Is unlimited.
		/// </summary>
		/// <value>The quantity stack limit.</value>
		public int StackLimit
		{
			get
			{
				// Turns the resolved settings into one number: maxQuantity when limitStack is set,
				// otherwise -1 for no limit. For example, a type override with limitStack true and
				// maxQuantity 5 gives 5, while limitStack false gives -1 whatever maxQuantity
				// holds.
				InventoryStackLimit limit = this.InventoryStackLimit;
				return limit.limitStack ? limit.maxQuantity : -1;
			}
		}
        #endregion

        #region ANIMATION
        /// <summary>
        /// Determines if animations are set for the combatant.
        /// </summary>
        /// <returns><c>true</c>, if the animations are set, <c>false</c> otherwise.</returns>
        /// <param name="combatant">Combatant.</param>
        public virtual bool HasAnimations(Combatant combatant)
		{
			// True if this equipment's own animation settings have animations for the combatant,
			// or, when a primary item type is selected, if that type's equipment animations do;
			// the type is not asked once the first check succeeds. Secondary item types are never
			// consulted.
			return this.animations.HasAnimations(combatant)
				|| (this.itemType.StoredAsset != null
				&& this.itemType.StoredAsset.Settings.equipmentAnimations.HasAnimations(combatant));
		}

		/// <summary>
		/// Gets the animations.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">List.</param>
		public virtual void GetAnimations(Combatant combatant, ref List<AnimationSetting> list)
		{
			// Fills the list from this equipment's animation settings first and from the primary
			// item type's equipment animations second; the type step is skipped when no primary
			// item type is selected.
			this.animations.GetAnimations(combatant, ref list);
			if (this.itemType.StoredAsset != null)
			{
				this.itemType.StoredAsset.Settings.equipmentAnimations.GetAnimations(combatant, ref list);
			}
		}
		#endregion

		#region EQUIPMENT
		#region LEVEL

		#region SETTINGS
		/// <summary>
		/// Determines if the level up type is none.
		/// </summary>
		/// <returns><c>true</c> if the level up type is none, <c>false</c> otherwise.</returns>
		public bool IsLevelUpNone()
		{
			// Only the level up type is checked; no experience status value is needed.
			return this.lvlType == LevelUpType.None;
		}

		/// <summary>
		/// Determines if the level up type is uses.
		/// </summary>
		/// <returns><c>true</c> if the level up type is uses, <c>false</c> otherwise.</returns>
		public bool IsLevelUpUses()
		{
			// Like None, this check does not require an experience status value to be selected.
			return LevelUpType.Uses == this.lvlType;
		}

		/// <summary>
		/// Determines if the level up type is auto.
		/// </summary>
		/// <returns><c>true</c> if is level up auto, <c>false</c> otherwise.</returns>
		public bool IsLevelUpAuto()
		{
			// Auto only counts when an experience status value is selected; with lvlType Auto but
			// no exp asset this returns false, so callers using it treat the equipment as not
			// levelling automatically.
			return LevelUpType.Auto == this.lvlType && this.exp.StoredAsset != null;
		}

		/// <summary>
		/// Determines if the level up type is spend.
		/// </summary>
		/// <returns><c>true</c> if is level up spend; otherwise, <c>false</c>.</returns>
		public bool IsLevelUpSpend()
		{
			// Same rule for Spend: the type must be Spend and an experience status value must be
			// selected.
			return LevelUpType.Spend == this.lvlType && this.exp.StoredAsset != null;
		}
		#endregion

		#region PREFAB
		/// <summary>
		/// Gets the game prefab.
		/// </summary>
		/// <returns>The game prefab.</returns>
		public EquipmentPrefabSettings GetPrefabSettings(int lvl)
		{
			// Here lvl indexes the level array directly (0 is the first entry), unlike the name
			// and icon methods that subtract 1. A level entry only replaces the base prefab
			// settings when it is in range and has ownPrefab set. Example: three levels with only
			// level[2].ownPrefab true: lvl 2 returns level[2]'s settings, while lvl 1 or lvl 3
			// returns the base prefabSettings.
			if (lvl >= 0 && lvl < this.level.Length
				&& this.level[lvl].ownPrefab)
			{
				return this.level[lvl].prefabSettings;
			}
			// Used for negative or too large values and for levels without their own prefab.
			return this.prefabSettings;
		}
		#endregion

		#region EQUIP
		/// <summary>
		/// Determines if this equipment is equipable on the specified equipment slot.
		/// Outputs the equipment slot set and index.
		/// </summary>
		/// <returns><c>true</c> if this instance is equipable on the specified equipmentSlot; otherwise, <c>false</c>.</returns>
		/// <param name="equipmentSlot">Equipment slot.</param>
		/// <param name="slotSet">Equipment slot set.</param>
		/// <param name="slotSetIndex">Equipment slot set index.</param>
		public bool IsEquipableOn(EquipmentSlotSetting equipmentSlot, Combatant combatant, out EquipableOn slotSet, ref int slotSetIndex)
		{
			// Tries each slot set in order with the combatant and stops at the first that accepts
			// the slot, reporting its index and its EquipableOn set. Example: with two slot sets
			// where only the second accepts the slot, slotSetIndex becomes 1 and slotSet comes
			// from slotSet[1].GetSet().
			for (int i = 0; i < this.slotSet.Length; i++)
			{
				if (this.slotSet[i].IsEquipableOn(equipmentSlot, combatant))
				{
					slotSetIndex = i;
					slotSet = this.slotSet[i].GetSet();
					return true;
				}
			}

			// On failure both outputs are still assigned, index 0 and a null set, so callers must
			// test the return value before using them; an index of 0 alone does not mean the first
			// set matched.
			slotSetIndex = 0;
			slotSet = null;
			return false;
		}

        /// <summary>
		/// Determines if this equipment is equipable on the specified equipment slot.
		/// </summary>
		/// <returns><c>true</c> if this instance is equipable on the specified equipment slot; otherwise, <c>false</c>.</returns>
		/// <param name="equipmentSlot">Equipment slot.</param>
		public bool IsEquipableOn(EquipmentSlotSetting equipmentSlot)
        {
            // Combatant-free variant: true as soon as any slot set accepts the slot, without
            // reporting which one; false for an empty slot set array.
            for (int i = 0; i < this.slotSet.Length; i++)
            {
                if (this.slotSet[i].IsEquipableOn(equipmentSlot))
                {
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Determines if the equipment is equipable by the combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance is equipable by the combatant, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant instance.</param>
		public bool CanEquip(Combatant combatant)
        {
            // Two gates must both pass: the combatant or its class must allow this equipment, and
            // then at least one slot set must accept the combatant. When the first gate fails the
            // slot sets are not checked at all.
            if (this.CanCombatantEquip(combatant))
            {
                for (int i = 0; i < this.slotSet.Length; i++)
                {
                    if (this.slotSet[i].CanEquip(combatant))
                    {
                        return true;
                    }
                }
            }
            // Reached when the combatant is not allowed, when no slot set accepts it, or when
            // slotSet is empty.
            return false;
        }

        /// <summary>
        /// Determines if the combatant can equip this equipment.
        /// It checks only the combatant's base settings.
        /// </summary>
        /// <returns><c>true</c> if this instance is can combatant equip; otherwise, <c>false</c>.</returns>
        /// <param name="combatant">Combatant.</param>
        public virtual bool CanCombatantEquip(Combatant combatant)
        {
            // Either source is enough: the combatant's own equipment settings or its class. Both
            // are read from the combatant without a null check, so combatant must not be null.
            return combatant.Equipment.Settings.IsEquipable(this)
                || combatant.Class.IsEquipmentEquipable(this);
        }
		#endregion
		#endregion

        #region INFORMATION
        /// <summary>
        /// Gets the item type.
        /// </summary>
        /// <value>The item type.</value>
        public override ItemTypeAsset TypeAsset
        {
            get
            {
                // Only the primary item type; secondary types are handled in IsType and GetType.
                // The stored asset is null when no primary type is selected, matching the null
                // checks on StoredAsset and TypeData elsewhere in this class.
                return this.itemType.StoredAsset;
            }
        }

        /// <summary>
        /// Determines whether this Equipment is a specified ItemType.
        /// </summary>
        /// <returns><c>true</c> if is the specified type; otherwise, <c>false</c>.</returns>
        /// <param name="type">Type.</param>
        /// <param name="checkParent">If set to <c>true</c> check parents.</param>
        public override bool IsType(ItemType type, bool checkParent)
        {
            // The base class check on the primary type runs first; secondary types are only
            // examined when it fails.
            if (base.IsType(type, checkParent))
            {
                return true;
            }

            // Each secondary entry with a selected asset is asked with the same checkParent flag;
            // entries without an asset are skipped and the first match returns true.
            for (int i = 0; i < this.secondaryItemType.Length; i++)
            {
                if (this.secondaryItemType[i].StoredAsset != null
                    && this.secondaryItemType[i].StoredAsset.Settings.IsType(type, checkParent))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the valid item types.
        /// </summary>
        /// <returns>The item type.</returns>
        public override void GetType(List<ItemType> addToList)
        {
            // Lets the base class add its types first, then appends each selected secondary type's
            // settings unless the list already contains it, so repeated secondary entries do not
            // produce duplicates.
            base.GetType(addToList);

            for (int i = 0; i < this.secondaryItemType.Length; i++)
            {
                if (this.secondaryItemType[i].StoredAsset != null
                    && !addToList.Contains(this.secondaryItemType[i].StoredAsset.Settings))
                {
                    addToList.Add(this.secondaryItemType[i].StoredAsset.Settings);
                }
            }
        }
		#endregion

		#region VIEWS

		/// <summary>
		/// Gets the equipment name.
		/// </summary>
		/// <returns>The name.</returns>
		/// <param name="lvl">Level.</param>
		public virtual string GetName(int lvl)
		{
			// Levels are 1-based here: level n reads level[n - 1], and 0, negative or too large
			// values fall back to the base name. The level's name is used only when ownName is
			// set. In both branches "<level>" is replaced with FormatLevel(lvl); for example lvl 2
			// without a level override and a base name "Sword <level>" gives "Sword " followed by
			// the formatted 2.
			if (lvl >= 1 && lvl <= this.level.Length
				&& this.level[lvl - 1].overrideContent.ownName)
			{
				string name = this.level[lvl - 1].overrideContent.name.Current;
				return name.Replace("<level>", this.FormatLevel(lvl));
			}
			// The base name keeps the same "<level>" placeholder handling, so names without the
			// token come back unchanged.
			return this.GetName().Replace("<level>", this.FormatLevel(lvl));
		}

		#region SHORT NAME
		/// <summary>
		/// Gets the equipment short name.
		/// </summary>
		/// <returns>The short name.</returns>
		/// <param name="lvl">Level.</param>
		public virtual string GetShortName(int lvl)
		{
			// Same 1-based rule and "<level>" replacement as GetName(int), driven by the level's
			// ownShortName flag.
			if (lvl >= 1 && lvl <= this.level.Length
				&& this.level[lvl - 1].overrideContent.ownShortName)
			{
				string name = this.level[lvl - 1].overrideContent.shortName.Current;
				return name.Replace("<level>", this.FormatLevel(lvl));
			}
			return this.GetShortName().Replace("<level>", this.FormatLevel(lvl));
		}
		#endregion

		#region DESCRIPTION
		/// <summary>
		/// Replaces bonus.
		/// </summary>
		/// <returns>The replace bonus.</returns>
		/// <param name="text">Text.</param>
		protected virtual string ReplaceContent(string text)
		{
			// With an empty level array the text is returned untouched: no bonus or durability
			// placeholders are replaced and no dummy shortcut is created.
			if (this.level.Length > 0)
			{
				//bonus
				if (text.Contains("<bonus>"))
				{
					// "<bonus>" is filled from the first level entry's bonus only, whatever level
					// the caller asked for; a new preview object collects the bonus values and
					// then writes them into the text.
					StatusPreviewInformation statusInformation = new StatusPreviewInformation(null);
					this.level[0].bonus.GetBonus(ref statusInformation);

					text = statusInformation.GetBonusTexts(text);
				}

				//dummy shortcut
				if (this.dummyShortcut == null)
				{
					// Created once and kept in dummyShortcut; later calls, and the variable
					// replacement in GetDescription and GetCustomContent, reuse the same instance.
					this.dummyShortcut = new EquipShortcut(this, 1, 1);
				}
				//durability
				if (this.dummyShortcut.UseDurability)
				{
					// Each durability token is written with 2, 1 or 0 decimals according to its
					// suffix; for example a max durability of 40 gives "40.00", "40.0" and "40".
					text = text.Replace("<durabilitymax2>", this.dummyShortcut.MaxDurability.ToString("0.00"))
						.Replace("<durabilitymax1>", this.dummyShortcut.MaxDurability.ToString("0.0"))
						.Replace("<durabilitymax>", this.dummyShortcut.MaxDurability.ToString("0"))
						.Replace("<durability2>", this.dummyShortcut.Durability.ToString("0.00"))
						.Replace("<durability1>", this.dummyShortcut.Durability.ToString("0.0"))
						.Replace("<durability>", this.dummyShortcut.Durability.ToString("0"));
				}
				else
				{
					// Without durability the same six tokens are removed, so no raw placeholder
					// reaches the displayed text.
					text = text.Replace("<durabilitymax2>", "")
						.Replace("<durabilitymax1>", "")
						.Replace("<durabilitymax>", "")
						.Replace("<durability2>", "")
						.Replace("<durability1>", "")
						.Replace("<durability>", "");
				}
			}
			return text;
		}

		/// <summary>
		/// Gets the equipment description.
		/// </summary>
		/// <returns>The description.</returns>
		public override string GetDescription()
		{
			// The base description goes through ReplaceContent first, which creates the dummy
			// shortcut when the level array is non-empty; the variable step below depends on that
			// order to find dummyShortcut set.
			string text = this.ReplaceContent(base.GetDescription());
			// Whether variable text codes are replaced is decided by the first level entry's
			// settings.
			if (this.level[0].variableSettings.useVariableDescription)
			{
				text = TextHelper.ReplaceSpecials(text, this.dummyShortcut.Variables);
			}
			return text;
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		/// <param name="lvl">Level.</param>
		public virtual string GetDescription(int lvl)
		{
			string value = "";
			// Same 1-based level rule as GetName(int): the level's description is used only when
			// ownDescription is set, otherwise the base description. Either text goes through
			// ReplaceContent, so "<bonus>" still comes from level[0] even when another level's
			// text is shown.
			if (lvl >= 1 && lvl <= this.level.Length
                && this.level[lvl - 1].overrideContent.ownDescription)
			{
                value = this.ReplaceContent(this.level[lvl - 1].overrideContent.description.Current);
			}
			else
			{
                value = this.ReplaceContent(base.GetDescription());
			}

			// Variable replacement is switched by level[0] for every lvl and reads the cached
			// shortcut created by the ReplaceContent call above.
			if (this.level[0].variableSettings.useVariableDescription)
			{
				value = TextHelper.ReplaceSpecials(value, this.dummyShortcut.Variables);
			}
			return value;
		}
		#endregion

		#region ICON
		/// <summary>
		/// Gets the equipment icon text code.
		/// </summary>
		/// <returns>The icon text code page.</returns>
		/// <param name="lvl">Level.</param>
		public virtual string GetIconTextCode(int lvl)
		{
			// Same 1-based level rule; the level's icon text code is used only when ownIcon is
			// set, otherwise the base icon text code.
			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.ownIcon)
			{
				return this.level[lvl - 1].overrideContent.icon.Current.textCode;
			}
			return this.GetIconTextCode();
		}

		/// <summary>
		/// Gets the equipment icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		/// <param name="lvl">Level.</param>
		public virtual Texture GetIconTexture(int lvl)
		{
			// Texture counterpart of GetIconTextCode(int), with the same level rule and ownIcon
			// check.
			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.ownIcon)
			{
				return this.level[lvl - 1].overrideContent.icon.Current.image.texture;
			}
			return this.GetIconTexture();
		}

		/// <summary>
		/// Gets the equipment icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		/// <param name="lvl">Level.</param>
		public virtual Sprite GetIconSprite(int lvl)
		{
			// Sprite counterpart of GetIconTextCode(int), with the same level rule and ownIcon
			// check.
			if (lvl >= 1 && lvl <= this.level.Length && this.level[lvl - 1].overrideContent.ownIcon)
			{
				return this.level[lvl - 1].overrideContent.icon.Current.image.sprite;
			}
			return this.GetIconSprite();
		}
		#endregion

		#region CUSTOM CONTENT
		/// <summary>
		/// Gets the equipment custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public override string GetCustomContent(string contentKey)
		{
			// Custom content gets the same bonus and durability replacement as the description;
			// its variable replacement is switched by level[0]'s useVariableCustomContent flag
			// rather than the description flag.
			string text = this.ReplaceContent(base.GetCustomContent(contentKey));
			if (this.level[0].variableSettings.useVariableCustomContent)
			{
				text = TextHelper.ReplaceSpecials(text, this.dummyShortcut.Variables);
			}
			return text;
		}

        /// <summary>
		/// Gets the item's custom content without replacing any placeholders.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContentNoReplace(string contentKey)
        {
            // Skips ReplaceContent and the variable step, returning the stored text with its
            // placeholders intact.
            return base.GetCustomContent(contentKey);
        }

        /// <summary>
        /// Gets the item level custom content.
        /// </summary>
        /// <returns>The level custom content.</returns>
        /// <param name="contentKey">Content key.</param>
        /// <param name="lvl">Level.</param>
        public virtual string GetCustomContentNoReplace(string contentKey, int lvl)
        {
            // A level takes over the lookup only when it is in 1-based range and has at least one
            // custom content entry of its own; this equipment's customContent array is handed over
            // along with the key. No placeholders are replaced on either path.
            if (lvl >= 1 && lvl <= this.level.Length
                && this.level[lvl - 1].overrideContent.customContent.Length > 0)
            {
                return this.level[lvl - 1].overrideContent.GetCustomContent(contentKey, this.customContent);
            }
            return base.GetCustomContent(contentKey);
        }
		#endregion

		#region FORMAT
		/// <summary>
		/// Formats the level value.
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="value">Value.</param>
		public virtual string FormatLevel(int value)
		{
			// One flag, ownNumberFormat, covers both the level and quantity formats. Precedence is
			// this equipment, then the primary type's equipment formats when TypeData exists and
			// overrides them, then the global equipment level format.
			if (this.ownNumberFormat)
			{
				return this.levelFormat.FormatInt(value);
			}
			else if (this.TypeData != null && this.TypeData.equipmentOwnNumberFormat)
			{
				return this.TypeData.equipmentLevelFormat.FormatInt(value);
			}
			// Global equipment level format from the text display settings, used when no override
			// applies.
			return ORK.TextDisplaySettings.numberFormatting.equipmentLevelFormat.FormatInt(value);
		}

		/// <summary>
		/// Formats the quantity.
		/// </summary>
		/// <returns>The quantity.</returns>
		/// <param name="value">Value.</param>
		public virtual string FormatQuantity(int value)
		{
			// Same precedence as FormatLevel, using the quantity formats; GetTextCode sends all of
			// its counts through here.
			if (this.ownNumberFormat)
			{
				return this.quantityFormat.FormatInt(value);
			}
			else if (this.TypeData != null && this.TypeData.equipmentOwnNumberFormat)
			{
				return this.TypeData.equipmentQuantityFormat.FormatInt(value);
			}
			return ORK.TextDisplaySettings.numberFormatting.equipmentQuantityFormat.FormatInt(value);
		}
		#endregion

		#region PORTRAIT
		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public virtual IPortrait GetPortrait(IVariableSource variableSource,
			PortraitTypeAsset portraitType, int lvl)
		{
			// Looks for a portrait of the given type in the level entry at index lvl (0-based, as
			// in GetPrefabSettings) when that entry has its own portraits, and otherwise in this
			// equipment's portrait list.
			TypePrefabViewPortrait portraitPrefab = null;
			if (lvl >= 0 && lvl < this.level.Length && this.level[lvl].ownPortraits)
			{
				portraitPrefab = TypePrefabViewPortrait.GetPortrait(portraitType, this.level[lvl].portrait);
			}
			// Also covers a level that has ownPortraits set but no portrait of the requested type.
			if (portraitPrefab == null)
			{
				portraitPrefab = TypePrefabViewPortrait.GetPortrait(portraitType, this.portrait);
			}
			// The prefab settings for the same level index set up the chosen portrait with the
			// variable source; whatever was found, possibly null, is passed on and returned.
			this.GetPrefabSettings(lvl).SetPortraitPrefab(portraitPrefab, variableSource);
			return portraitPrefab;
		}

		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType, int lvl)
		{
			// Same selection as the overload above, but no variable source is given to the prefab
			// settings.
			TypePrefabViewPortrait portraitPrefab = null;
			if (lvl >= 0 && lvl < this.level.Length && this.level[lvl].ownPortraits)
			{
				portraitPrefab = TypePrefabViewPortrait.GetPortrait(portraitType, this.level[lvl].portrait);
			}
			if (portraitPrefab == null)
			{
				portraitPrefab = TypePrefabViewPortrait.GetPortrait(portraitType, this.portrait);
			}
			this.GetPrefabSettings(lvl).SetPortraitPrefab(portraitPrefab, null);
			return portraitPrefab;
		}
		/// <summary>
		/// Gets the portrait prefab.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// Ignores levels entirely: only this equipment's own portraits and its base prefab
			// settings are used.
			TypePrefabViewPortrait portraitPrefab = TypePrefabViewPortrait.GetPortrait(portraitType, this.portrait);
			this.prefabSettings.SetPortraitPrefab(portraitPrefab, null);
			return portraitPrefab;
		}
		#endregion
		#endregion

		#region POINTS
		/// <summary>
		/// Formats the level points.
		/// </summary>
		/// <returns>The level points.</returns>
		/// <param name="value">Value.</param>
		public virtual string FormatLevelPoints(int value)
		{
			// Experience formatting only applies when an experience status value is selected and
			// the type is Auto or Spend; for None, Uses or a missing asset the number is printed
			// with plain ToString, so 250 becomes "250".
			if (this.exp.StoredAsset != null
				&& (LevelUpType.Auto == this.lvlType
					|| LevelUpType.Spend == this.lvlType))
			{
				return this.exp.StoredAsset.Settings.FormatValue(value);
			}
			return value.ToString();
		}
		#endregion
		#endregion

		// The index is the position of the code in this class's TextCode attribute list: 10 is
		// "<equipment.inventory=", 11 "<equipment.equipped=", 12 and 13 the two statistic codes.
		// Any other index, including 0 to 9 for the name, icon and type codes, returns an empty
		// string here.
		public string GetTextCode(int index)
		{
			switch (index)
			{
				case 10://<equipment.inventory=
					// Counts this equipment in the active group's inventory; ORK.Game.ActiveGroup
					// is read without a null check, so an active group must exist.
					return this.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Equipment.GetCount(this));

				case 11://<equipment.equipped=
					// Number of this equipment that the active group's inventory reports as
					// equipped, formatted like any quantity.
					return this.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Equipment.GetEquippedCount(this));

				case 12://<statistic.created.equipment=
					// Statistics are looked up by this equipment's ID, and the count is formatted
					// with the quantity format.
					return this.FormatQuantity(ORK.Statistic.GetCreatedEquipment(this.ID));

				case 13://<statistic.gained.equipment=
					return this.FormatQuantity(ORK.Statistic.GetGainedEquipment(this.ID));

				default:
					return "";
			}
		}
	}
}
