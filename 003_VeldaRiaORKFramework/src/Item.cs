/*
 * Holds one item's editor settings and the runtime rules that read them: whether it can be used,
 * what it costs, and what happens to the user and each target when it is used. Many getters
 * resolve a setting in three steps: the item's own override when its flag is on, then the primary
 * item type's override, then the global ORK settings. Use runs a fixed sequence: pre-schematics,
 * the damage multiplier, optional use costs, a block/hit/critical/miss decision per target, user
 * changes, statistic, global machine, ability, post-schematics, and finally one notify call.
 * PredetermineResults makes the same per-target decisions without applying them; Use reads those
 * stored outcomes from the action instead of rolling again. SetData moves settings stored under
 * other keys or without their override flags into the current fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// ORK Framework "Item" class.
	/// </summary>
	/// <remarks>
	/// You can use the text code "&lt;item.KEY&gt;", where "KEY" is the item name, to display the specific item's name.
	/// </remarks>
	[TextCode(
		typeof(ItemAsset), "Item", "<item.",
		new string[]
		{ 
			"<item.name=", "<item.shortname=", "<item.description=", "<item.icon=", "<item.custom guid=\"",
			"<item.type.name=", "<item.type.shortname=", "<item.type.description=", "<item.type.icon=", "<item.type.custom guid=\"", 
			"<item.inventory=", "<statistic.used.item=", "<statistic.created.item=", "<statistic.gained.item="
		},
		new string[]
		{ 
			"Name", "Short Name", "Description", "Icon", "Custom Content",
			"Type Name", "Type Short Name", "Type Description", "Type Icon", "Type Custom Content",
			"In Inventory", "Statistic Used", "Statistic Created", "Statistic Gained"
		})]
	[EditorLanguageExport("Item")]
	public class Item
		: BaseLanguageDataWithSubType<ItemTypeAsset, ItemType>, IPortraitContent, ITextCode
	{
		// Primary type. TypeAsset returns this selection's stored asset. When ownDamageType is
		// off, Use takes the damage type from this asset's settings.
		[EditorHelp("Item Type", "Select the primary item type of this item.\n" +
			"This is the item type the item will belong to and that's used for the item's type text codes.\n" +
			"Add secondary item types to list the item under multiple item types in menus/shops or other type checks.", "")]
		[EditorFoldout("Item Settings", "The base settings of this item.", "")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();
		// Extra types checked by IsType and collected by GetType after the primary type. Entries
		// with no stored asset are skipped in both places, so an empty slot never matches or gets
		// listed.
		[EditorHelp("Item Type", "Select the item type that'll be used as a secondary item type.\n" +
			"Secondary item types are used to list items under multiple item types in menus/shops or other type checks.", "")]
		[EditorArray("Add Secondary Item Type", "Adds a secondary item type.\n" +
			"Secondary item types are used to list items under multiple item types in menus/shops or other type checks.", "",
			"Remove", "Removes the secondary item type.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] {
			"Secondary Item Type", "Select the item type that will be used as a secondary item type.\n" +
			"Secondary item types are used to list items under multiple item types in menus/shops or other type checks.", ""})]
		public AssetSelection<ItemTypeAsset>[] secondaryItemType = new AssetSelection<ItemTypeAsset>[0];
		// Only read by Use, and only while animating. When on, the item's damageType is used even
		// if it holds no asset: the damage type then stays null and does not fall back to the item
		// type's.
		[EditorHelp("Own Damage Type", "An item can use it's own damage type and override the item type's damage type.", "")]
		[EditorSeparator]
		public bool ownDamageType = false;
		// Null until the editor initialises it. Use only reads it when ownDamageType is set and
		// calculation options allow animation.
		[EditorHelp("Damage Type", "Select the damage type of this item.\n" +
			"The damage type defines the animation types that are used for damage, critical damage and evasion.\n" +
			"Override's the item type's damage type.", "")]
		[EditorCondition("ownDamageType", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<DamageTypeAsset> damageType;
		[EditorHelp("Hidden", "This item is hidden from the player.\n" +
			"It won't be displayed in 'Inventory' menu screen parts and battle menus.\n" +
			"It will still be displayed in item collectors.", "")]
		public bool hidden = false;
		[EditorHelp("Dropable", "The item can be removed or dropped from the inventory.", "")]
		[EditorSeparator]
		public bool dropable = false;
		[EditorHelp("Stealable", "The item can be stolen from the inventory.", "")]
		public bool stealable = false;
		[EditorHelp("Sympathy Change", "Additional to the faction's take item sympathy change, " +
			"this value will be added to the change.\n" +
			"Use negative values to decrease sympathy, positive values to increase.", "")]
		[EditorSeparator]
		public float sympathyChange = 0f;
		[EditorHelp("Own Stack Type", "Override the stack setting of the inventory settings.", "")]
		[EditorFoldout("Inventory Settings", "Define inventory related settings, e.g. optionally override the space this item occupies.")]
		[EditorTitleLabel("Item Stacking")]
		public bool overrideInventoryAddType = false;
		[EditorHelp("Stack Type", "Select how this item is stacked in the inventory:\n" +
			"- Add: Just adds the item as it is to the inventory (using the same quantity).\n" +
			"- Auto Stack: Automatically stacks this item, i.e. items that are equal will be grouped together.\n" +
			"- Auto Split: Automatically splits this item, i.e. adding multiple items will split them into single items in the inventory.", "")]
		[EditorCondition("overrideInventoryAddType", true)]
		[EditorEndCondition]
		public InventoryAddType inventoryAddType = InventoryAddType.Add;
		// Read only through the InventorySpace property. That property returns the item's
		// inventorySpace first, then the type's, then the inventory settings' space.
		[EditorHelp("Own Inventory Space", "Override the default inventory space (Inventory Settings).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Inventory Space")]
		public bool ownInventorySpace = false;
		// Used only while ownInventorySpace is true. With the flag off this value is ignored, even
		// when it is set.
		[EditorCondition("ownInventorySpace", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySpace inventorySpace;
		[EditorHelp("Own Quantity Limit", "Override the default quantity limit settings (Inventory Settings).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Quantity Limit")]
		public bool ownQuantityLimit = false;
		// Returned by InventoryQuantityLimit only when ownQuantityLimit is true; otherwise the
		// item type's override or the global limit is used.
		[EditorCondition("ownQuantityLimit", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventoryQuantityLimit quantityLimit;
		[EditorHelp("Keep 0 Quantity", "Select if this item overrides the default 'Keep 0 Quantity' setting:\n" +
			"- Default: Uses the default setting defined in the item type or 'Inventory > Inventory Settings'.\n" +
			"- Yes: This item will remain in the inventory with a quantity of 0 when removed.\n" +
			"- No: This item will be removed completely.")]
		public ToggleSettingOverride keepZeroQuantity = ToggleSettingOverride.Default;
		[EditorHelp("Own Stack Limit", "Override the default stack limit settings (Inventory Settings).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Stack Limit")]
		public bool ownStackLimit = false;
		// Returned by InventoryStackLimit when ownStackLimit is set. StackLimit turns whichever
		// limit wins into a number, or -1 for no limit.
		[EditorCondition("ownStackLimit", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventoryStackLimit stackLimit;
		// SetData may set this flag itself when the data has no stored flag, so loading can switch
		// it on without an editor change.
		[EditorHelp("Own Menu Selection", "Override the menu target selection settings of this item's item type.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Menu Target Selection")]
		public bool ownMenuTargetSelection = false;
		// SetData may create this object, or reset it to null when the loaded selection has
		// neither ownSelection nor keepOpen.
		[EditorEndFoldout]
		[EditorCondition("ownMenuTargetSelection", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public MenuTargetSelection menuTargetSelection;
		[EditorFoldout("Price Settings", "Set the prices for buying and selling this item.", "")]
		[EditorEndFoldout]
		public PriceSettings price = new PriceSettings();
		// Chooses between prefabSettings and the inventory settings' prefab in the Prefab
		// property, which the portrait lookups also use.
		[EditorHelp("Own Prefab", "Override the default item prefab defined in the inventory settings.")]
		[EditorFoldout("Prefab Settings", "Define the prefab used to display this item in a scene.\n" +
			"Optionally use conditional prefabs to display different prefabs based on variable conditions.", "")]
		public bool ownPrefab = false;
		// Only read while ownPrefab is on. Both GetPortrait overloads reach it through Prefab to
		// set the portrait prefab.
		[EditorEndFoldout]
		[EditorCondition("ownPrefab", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ItemPrefabSettings prefabSettings;
		// SetData switches this on when the data stores no flag but the init schematic field
		// already holds a stored asset.
		[EditorHelp("Own Init Schematic", "Override the default init schematic defined in 'Inventory > Inventory Settings'.")]
		[EditorFoldout("Schematic Settings", "Define custom schematics that are used by this item.")]
		public bool ownInitSchematic = false;
		// When SetData finds no stored flag and no stored asset, it sets this field to null. Code
		// reading it must allow for null.
		[EditorHelp("Init Schematic", "Select a schematic asset that will be started when creating an instance of this item.\n" +
			"The schematic will be performed after the item has been initialized, i.e. after setting item variables.\n" +
			"The player combatant will be used as 'Machine Object' and 'Starting Object'.\n" +
			"The item is available as (local) selected data with the key data 'action'.", "")]
		[EditorCondition("ownInitSchematic", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSource<MakinomSchematicAsset> initSchematicAsset;
		[EditorHelp("Own Inventory Schematics", "This item overrides the default inventory schematics ('Inventory > Inventory Settings').")]
		[EditorSeparator]
		public bool ownInventorySchematics = false;
		[EditorCondition("ownInventorySchematics", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventorySchematics inventorySchematics;
		// GetCustomSchematic searches this array by callKey and returns the first match, so if two
		// entries share a key the later one is never found.
		[EditorFoldout("Custom Schematics", "Custom schematics can be used on an instance of this item in other " +
			"schematics using a 'Custom Selected Data Schematic' node.\n" +
			"The item is available as (local) selected data via the key 'action'.", "")]
		[EditorEndFoldout(3)]
		[EditorArray("Add Custom Schematic", "Adds a custom schematic.", "", "Remove", "Removes the custom schematic.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[] {
			"Custom Schematic", "Define the schematic assets that will be performed when using a " +
			"'Custom Selected Data Schematic' node with a matching key on an instance of this item.\n" +
			"The item is available as (local) selected data via the key 'action'.", ""})]
		public KeySchematicSetting[] customSchematic = new KeySchematicSetting[0];
		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for this item.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this item.", "", new string[] {
			"Custom Shortcut UI", "Optionally override the default shortcut UI setup for this item.", "" })]
		public bool ownShortcutUI = false;
		[EditorEndFoldout]
		[EditorCondition("ownShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings shortcutUI;
		// GetPortrait picks one entry by portrait type from this array. It then has the Prefab
		// settings attach the prefab.
		[EditorFoldout("Portraits", "The item can display a portrait in menus when it's selected.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "",
			isMove = true, isCopy = true, foldout = true, foldoutText = new string[]
			{ 
				"Portrait", "Define the portrait that will be used.", ""
			})]
		public TypePrefabViewPortrait[] portrait = new TypePrefabViewPortrait[0];
		// The first check in FormatQuantity. When off, the item type's itemOwnNumberFormat decides
		// whether the type's format or the text display settings' item quantity format is used.
		[EditorHelp("Own Number Format", "This item overrides the default number formats defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override battle info, notifications or console texts for this item.", "",
			new string[] {
				"Number Format", "This item can optionally override the default number format defined in " +
				" 'UI > Text Display Settings'.", "" }, initialState = false)]
		public bool ownNumberFormat = false;
		// Only used by FormatQuantity while ownNumberFormat is true. It also formats the inventory
		// count and statistic text codes, indices 10 to 13.
		[EditorFoldout("Quantity Format", "The format used to display the quantity of this item.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("ownNumberFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AdvancedNumberFormat quantityFormat;
		[EditorHelp("Own Time Formatting", "Override the default time formatting settings ('UI > Text Display Settings').\n" +
			"Used to display the reuse time of the item.", "")]
		[EditorFoldout("Time Formatting", "Used to display the reuse time of the item.")]
		public bool ownTimeFormat = false;
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("ownTimeFormat", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimeFormatSettings timeFormat;
		[EditorHelp("Own Battle Info", "Override the item info text defined in 'Battle System > Battle Texts'.", "")]
		[EditorFoldout("Battle Info Text", "This item can optionally override the item info text defined in 'Battle System > Battle Texts'.", "")]
		public bool ownBattleInfoText = false;
		// SetData may replace this whole array with a single entry when the data holds a
		// 'battleInfoText' sub-file and 'ownBattleInfoText' is true.
		[EditorEndFoldout]
		[EditorLabel("User Content:\n" +
					"<username> = name, <usershortname> = short name, <userdescription> = description, " +
					"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
					"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, " +
					"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
					"Action Content:\n" +
					"<name> = name, <shortname> = short name, <description> = description, " +
					"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
					"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					"Target:\n" +
					"<targetname> = name, <targetshortname> = short name, <targetdescription> = description, " +
					"<targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n" +
					"<targettypename> = type name, <targettypeshortname> = type short name, <targettypedescription> = type description, " +
					"<targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'\n" +
					"<targetnames> = names of multiple targets (as defined in 'UI > Text Display Settings')")]
		[EditorCondition("ownBattleInfoText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("ItemInfo")]
		[EditorArray("Add Action Info", "Add action info settings.", "", "Remove", "Remove this action info settings.", "", 
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[] {
				"Action Info Notification", "Define the action info notification that will be displayed and for which group they're used.", "" })]
		public AlliedStateSettings<ActionInfo>[] actionInfo;
		[EditorHelp("Own Notifications", "This item overrides the default item notifications.", "")]
		[EditorFoldout("Notification Settings", "Items can override the default item notifications.", "")]
		public bool ownNotifications = false;
		[EditorFoldout("Item Added", "This notification will be displayed when this item is added to the player's inventory.", "")]
		[EditorEndFoldout]
		[EditorLabel("Item:\n" +
					"<name> = name, <shortname> = short name, <description> = description, " +
					"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
					"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					"<quantity> = quantity\n" +
					"User:\n" +
					"<username> = name, <usershortname> = short name, <userdescription> = description, " +
					"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
					"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, " +
					"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("ownNotifications", true)]
		[EditorAutoInit]
		public InventoryNotification addedNotification;
		[EditorFoldout("Item Removed", "This notification will be displayed when this item is removed from the player's inventory.", "")]
		[EditorEndFoldout(2)]
		[EditorLabel("Item:\n" +
					"<name> = name, <shortname> = short name, <description> = description, " +
					"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, " +
					"<typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					"<quantity> = quantity\n" +
					"User:\n" +
					"<username> = name, <usershortname> = short name, <userdescription> = description, " +
					"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n" +
					"<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, " +
					"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndCondition]
		[EditorAutoInit]
		public InventoryNotification removedNotification;
		[EditorHelp("Own Add Action Text", "This item overrides the default console add action text.", "")]
		[EditorFoldout("Console Texts", "An item can override the default console item texts.", "")]
		public bool ownConsoleAddAction = false;
		[EditorFoldout("Add Action Text", "The text displayed for adding this item action.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAddAction", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleAddAction;
		[EditorHelp("Own Perform Action Text", "This item overrides the default console perform action text.", "")]
		[EditorSeparator]
		public bool ownConsoleAction = false;
		[EditorFoldout("Perform Action Text", "The text displayed for using this item.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAction", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleAction;
		[EditorHelp("Own Cast Text", "This item overrides the default console cast text.", "")]
		[EditorSeparator]
		public bool ownConsoleCast = false;
		[EditorFoldout("Cast Item Text", "The text displayed for casting this item.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleCast", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleCast;
		[EditorHelp("Own Cancel Cast Text", "This item overrides the default console cancel cast text.", "")]
		[EditorSeparator]
		public bool ownConsoleCastCancel = false;
		[EditorFoldout("Cancel Cast Text", "The text displayed for canceling casting this item.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleCastCancel", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextActionPreview consoleCastCancel;
		[EditorHelp("Own Add Text", "This item overrides the default console add item text.", "")]
		[EditorSeparator]
		public bool ownConsoleAdd = false;
		[EditorFoldout("Add Text", "The text displayed for adding this item to the inventory.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAdd", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextInventory consoleAdd;
		[EditorHelp("Own Remove Text", "This item overrides the default console remove item text.", "")]
		[EditorSeparator]
		public bool ownConsoleRemove = false;
		[EditorFoldout("Remove Text", "The text displayed for removing this item from the inventory.", "")]
		[EditorEndFoldout(4)]
		[EditorCondition("ownConsoleRemove", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextInventory consoleRemove;
		// IsUseable compares this against the requested context. CanUse asks for Field or Battle,
		// depending on whether the user is currently in battle.
		[EditorHelp("Useable In", "Select where this item will be useable:\n" +
			"- Field: Useable in the field (i.e. not in battles).\n" +
			"- Battle: Useable in battles (i.e. not in the field).\n" +
			"- Both: Useable in battles and in the field.\n" +
			"- None: The item can't be used.", "")]
		[EditorFoldout("Use Settings", "Set if this item can be used, and what happens if it is used.", "")]
		public UseableIn useableIn = UseableIn.Both;
		[EditorHelp("Is Priority Action", "This item is a priority action and will be used before other actions.\n" +
			"This doesn't affect already performing actions.\n" +
			"Multiple priority actions will be ordered by their priority action value.")]
		[EditorCondition("useableIn", UseableIn.None)]
		[EditorElseCondition]
		public bool isPriorityAction = false;
		// Higher values are used first, as the help text states. The value only matters while
		// isPriorityAction is set.
		[EditorHelp("Priority Action Value", "Define the value of this priority action.\n" +
			"Higher values will be used before lower values.\n" +
			"Certain actions (e.g. death, defend, escape) can be either highest priority automatically.")]
		[EditorIndent]
		[EditorCondition("isPriorityAction", true)]
		[EditorEndCondition]
		public int priorityActionValue = 0;
		[EditorHelp("Dead User Calculation", "Action calculation is allowed if the user is dead.\n" +
			"E.g. if the user fired a projectile (with a 'Damage Dealer' component), " +
			"the projectile can still do damage if the user died before it can hit something.", "")]
		public bool allowDeadUser = false;
		// In Use and PredetermineResults, a dead target is only affected when this is on and the
		// target's death settings don't set noRevive; otherwise a dead target is passed over.
		[EditorHelp("Revive Target", "A dead target will be revived.", "")]
		public bool revive = false;
		[EditorHelp("Cancelable", "The item's use can be canceled by other actions that have 'Cancel Action' enabled in their target changes.", "")]
		public bool cancelable = false;
		// Use scans only when the user is player controlled and the target is an enemy of the
		// user. The two ignore flags below are passed straight to the bestiary.
		[EditorHelp("Scan Target", "The target will be added with a complete entry to the bestiary.\n" +
			"Only possible when the user is part of the player group and target is an enemy of the player group.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Bestiary Settings")]
		public bool scanTarget = false;
		[EditorHelp("Ignore Not Scanable", "The combatant's 'Not Scanable' setting will be ignored.", "")]
		[EditorCondition("scanTarget", true)]
		public bool scanIgnoreNotScanable = false;
		[EditorHelp("Ignore No Entry", "The combatant's 'No Bestiary Entry' setting will be ignored.", "")]
		[EditorEndCondition]
		public bool scanIgnoreNoEntry = false;
		// Checked after user changes in Use. If globalMachine has no stored asset, nothing is
		// called even with this flag on.
		[EditorHelp("Call Global Machine", "The item calls a global machine.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Global Machine")]
		public bool callGlobalMachine = false;
		[EditorHelp("Global Machine", "Select the global machine to be called on item use.\n" +
			"Uses the user as 'Machine Object' and 'Starting Object'.", "")]
		[EditorCondition("callGlobalMachine", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<GlobalMachineAsset> globalMachine;
		// Drives both the per-target roll and the user roll in Use and PredetermineResults.
		// SetData fills it from the top-level data when a 'useHitChance' value is present.
		[EditorFoldout("Hit Chance", "Define the hit chance of this item.\n" +
			"The item hits the target if the a random float number between two values " +
			"(default 0 and 100, you can change this in the game settings) is less or equal to this value.", "")]
		[EditorEndFoldout]
		public HitChance hitChance = new HitChance();
		// hasCritical also decides whether a DataCall is built for the critical damage
		// multipliers. SetData loads it together with hitChance from the same data.
		[EditorFoldout("Critical Chance", "Define the critical hit chance of this item.\n" +
			"The critical hit is performed if a random float number between two values " +
			"(default 0 and 100, you can change this in the game settings) is less or equal to this value.", "")]
		[EditorEndFoldout]
		public CriticalChance criticalChance = new CriticalChance();
		// Checked in CanUse against the user only, after the block, delay, context, status and
		// time checks have passed.
		[EditorFoldout("Use Conditions", "Using this item can depend on valid conditions, e.g. combatant status or variable conditions.\n" +
			"The item's user is used for the checks.", "")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		// Use reads this after user changes. With Use, notify is delayed until the ability
		// finishes. With Learn, every target learns. Either way nothing happens when the chosen
		// ability selection has no stored asset.
		[EditorHelp("Item Ability", "Select if the item can use an ability:\n" +
			"- None: No ability.\n" +
			"- Learn: The targets learn a defined ability.\n" +
			"- Use: The user uses a defined ability's calculations on the targets.", "")]
		[EditorFoldout("Ability Settings", "Optionally learn or use an ability.")]
		public ItemAbilityType itemAbility = ItemAbilityType.None;
		[EditorHelp("Ability", "Select the ability to be learned when using the item.", "")]
		[EditorCondition("itemAbility", ItemAbilityType.Learn)]
		public AssetSelection<AbilityAsset> learnAbility = new AssetSelection<AbilityAsset>();
		[EditorHelp("Group Ability", "The ability will be learned by the group, i.e. all group members will have access to it.\n" +
			"If disabled, only one combatant learns the ability.", "")]
		[EditorEndCondition]
		public bool isGroupAbility = false;
		[EditorHelp("Ability", "Select the ability to be used when using the item.", "")]
		[EditorCondition("itemAbility", ItemAbilityType.Use)]
		[EditorAssetSelectionCondition("useableIn", UseableIn.None, false)]
		public AssetSelection<AbilityAsset> useAbility = new AssetSelection<AbilityAsset>();
		[EditorHelp("Action Type", "Select the action type of the ability:\n" +
			"- Base Attack: Used as a base attack.\n" +
			"- Counter Attack: Used as a counter attack.\n" +
			"- Ability: Used as an ability.\n" +
			"Please note that this can have influence on the used ability, e.g. due to the target blocking base attack damage.", "")]
		[EditorEndCondition]
		public AbilityActionType actionType = AbilityActionType.Ability;
		// Shared by both ability modes. It is the level given to the AbilityShortcut for Use, and
		// the level passed to LearnAbility for Learn.
		[EditorHelp("Ability Level", "The level of the ability to learn or use.", "")]
		[EditorCondition("itemAbility", ItemAbilityType.Learn)]
		[EditorCondition("itemAbility", ItemAbilityType.Use)]
		[EditorEndCondition]
		public int abilityLevel = 1;
		[EditorHelp("Show Notification", "Learning the ability will display a notification.", "")]
		[EditorCondition("itemAbility", ItemAbilityType.Learn)]
		public bool abilityShowNotification = true;
		[EditorHelp("Show Console", "Learning the ability will be displayed in the console.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public bool abilityShowConsole = true;
		// Picks between reuseTime and the battle settings' item reuse time inside SetReuseAfter.
		[EditorHelp("Own Reuse Time", "This item overrides the default reuse time defined in the battle settings.", "")]
		[EditorFoldout("Battle Settings", "Override default timebar, action cost and other battle system related settings.", "",
			new string[] {
				"Reuse Settings", "An item can optionally be blocked from reuse for a defined amount of turns or time.\n" +
				"When using a formula to calculate the reuse turns/time, " +
				"the user of the item is used as user and target of the formula.", "" }, initialState = false)]
		public bool ownReuseTime = false;
		[EditorEndFoldout]
		[EditorCondition("ownReuseTime", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ReuseTimeSettings reuseTime;
		[EditorHelp("Own Cast Time", "This item overrides the default cast time defined in the battle settings.", "")]
		[EditorFoldout("Cast Time Settings", "An item can be casted for a set amount of time before it is used.\n" +
			"The cast time can be displayed in a HUD (either as a number or a bar).\n" +
			"When using a formula to calculate the cast time, the user of the item is used as user and target of the formula.", "")]
		public bool ownCastTime = false;
		[EditorEndFoldout]
		[EditorCondition("ownCastTime", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CastTimeSettings castTime;
		// SetReuseAfter picks delayTime or the battle settings' item delay time. The resulting
		// value is written to the user's DelayTime, which CanUse requires to be 0 or less.
		[EditorHelp("Own Delay Time", "This item overrides the default delay time defined in the battle settings.\n" +
			"If disabled, the default delay time will be used.", "")]
		[EditorFoldout("Delay Time", "Items can set a delay time after being used.\n" +
			"A combatant can't perform actions (e.g. attack, use an ability or item) during the delay time.\n" +
			"When using a formula, the user of the item is used as both user and target.", "")]
		public bool ownDelay = false;
		[EditorHelp("Delay Time (s)", "The delay time in seconds.")]
		[EditorEndFoldout]
		[EditorCondition("ownDelay", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public DelayTimeSettings delayTime;
		// Applied once per target that is actually affected (alive, or revived in this use), after
		// its target changes, whether or not the hit was critical.
		[EditorFoldout("Turn Based Order Changes", "An item can change the turn order in 'Turn Based' battles.", "")]
		[EditorEndFoldout]
		public TurnBasedOrderChanges turnBasedOrderChanges = new TurnBasedOrderChanges();
		[EditorHelp("Replace Default", "Replace the system action schematics defined by the battle system (or field mode settings).\n" +
			"If disabled, the schematics defined here will be used after the battle system/field mode's schematics.")]
		[EditorFoldout("System Action Schematics", "Optionally start schematics when actions are handled by the battle system.\n" +
			"The action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\n" +
			"The action itself is the action of the schematic (like when a schematic animates an action).\n" +
			"If it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\n" +
			"The schematic will share local variables and local selected data with the action " +
			"(i.e. using the same as the schematics animating the action).")]
		public bool replaceSystemActionSchematics = false;
		[EditorSeparator]
		[EditorEndFoldout(3)]
		public BattleSystemActionSchematicsSettings systemActionSchematics = new BattleSystemActionSchematicsSettings();
		// The TargetSelection property resolves the settings from this object. SetData turns it
		// into a Custom selection when a 'targetSettings' sub-file is present.
		[EditorFoldout("Target Selection Settings", "Define which targets are available, e.g. enemies, allies, etc.", "")]
		[EditorEndFoldout]
		public TargetSelection targetSelection = new TargetSelection();
		// Use runs the pre-schematic before anything else and the post-schematic just before the
		// final notify. Both get the whole target list.
		[EditorFoldout("User Settings", "Define changes that will be applied to the user.", "", new string[] {
			"Calculation Schematics", "Use a schematic for the user before and after calculating the item's outcome.\n" +
			"The user will be used as 'Machine Object', the target(s) as 'Starting Object'.\n" +
			"These schematics share the local variables and selected data with the battle animation schematics.", "" })]
		[EditorEndFoldout]
		public ActionCalculationSchematicSettings userCalculationSchematics = new ActionCalculationSchematicSettings();
		// Read only by Consume. When off, UseCosts still pays item consumes, status costs, use
		// count and reuse, but removes nothing of this item.
		[EditorHelp("Consume", "The item is consumed after use (one item is removed from the inventory).", "")]
		[EditorFoldout("Use Cost", "These settings define the costs for using the item.", "")]
		public bool consume = true;
		[EditorHelp("Show Notification", "Removing this item will display a notification.", "")]
		[EditorIndent]
		[EditorCondition("consume", true)]
		public bool consumeShowNotification = true;
		[EditorHelp("Show Console", "Removing this item will be displayed in the console.", "")]
		[EditorIndent]
		[EditorEndCondition]
		public bool consumeShowConsole = true;
		[EditorHelp("Auto Consume", "Select if the item will automatically be consumed when it is used (i.e. before the schematics):\n" +
			"- No: Only when the item outcome is calculated or through schematics.\n" +
			"- Without Targets: When the item is used without targets (e.g. 'None' target range).\n" +
			"- Always: The item will always be consumed when it is used.\n" +
			"- On Selection: The item will be consumed after selecting/adding the item action to the system.", "")]
		public UseCostAutoConsumeType autoConsumeType = UseCostAutoConsumeType.No;
		// UseCosts decrements the shortcut's UseCount before Consume runs. While the shortcut has
		// a use count above 0, Consume keeps the item.
		[EditorFoldout("Use Count", "Optionally limit using this item to a defined number of uses.\n" +
			"The use count can be auto reset and also changed using schematics.\n" +
			"Each use reduces the available uses by 1.\n" +
			"When 'Consume' is enabled, the item is consumed when the use count reached 0.\n" +
			"Reducing the quantity of the item will reset the use count.", "")]
		[EditorEndFoldout]
		public UseCountSettings useCount = new UseCountSettings();
		// Paid in UseCosts with the user as both user and target at factor and multiplier 1.
		// CanUse checks it only when checkUseCosts is true.
		[EditorFoldout("Status Changes", "These settings define how the user's status is affected when the item is used.", "")]
		[EditorEndFoldout]
		public StatusChange useCost = new StatusChange();
		// Passed to RemoveFromInventory in ConsumeItems, together with itemShowConsole, for every
		// consumed entry.
		[EditorHelp("Show Notification", "Removing the items from the inventory will display a notification.", "")]
		[EditorFoldout("Consume Items", "An item can consume (or add) items when used.\n" +
			"The item can't be used if the needed item isn't in the inventory.\n" +
			"Items are only consumed when the item is used by a combatant of the player group.", "")]
		public bool itemShowNotification = true;
		[EditorHelp("Show Console", "Removing the items from the inventory will be displayed in the console.", "")]
		public bool itemShowConsole = true;
		// CheckItems tests that every entry is in the user's inventory. ConsumeItems removes them
		// in array order.
		[EditorEndFoldout]
		[EditorArray("Add Item Consume", "An item consume setting is added to the list.", "",
			"Remove", "Removes the item consume setting from the list.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[] {
				"Item Consume", "Define the item that will be consumed/added when using this item.", "" })]
		public ItemGain<GameObjectSelection>[] itemConsume = new ItemGain<GameObjectSelection>[0];
		[EditorHelp("Own Timebar Cost", "Use different timebar settings for this item than defined in the 'Active Time' battle system.")]
		[EditorFoldout("Override Action Costs", "Optionally override the timebar ('Active Time') or action cost ('Turn Based' and 'Phase') of this item.")]
		public bool ownTimebarCost = false;
		[EditorFoldout("Timebar Settings", "Optionally use a different timebar cost for this item.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownTimebarCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public TimebarCost timebarCost;
		[EditorHelp("Own Turn Action Cost", "This item uses its own action cost, overriding the default/item action cost of turn based battles.", "")]
		public bool ownTurnActionCost = false;
		[EditorFoldout("Turn Action Cost", "This item can use its own action cost in turn based battles.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownTurnActionCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ActionCost turnActionCostSetting;
		[EditorHelp("Own Phase Action Cost", "This item uses its own action cost, overriding the default/item action cost of phase battles.", "")]
		public bool ownPhaseActionCost = false;
		[EditorFoldout("Phase Action Cost", "This item can use its own action cost in phase battles.", "")]
		[EditorEndFoldout(3)]
		[EditorCondition("ownPhaseActionCost", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ActionCost phaseActionCostSetting;
		// Gates the whole user-change block in Use on hitCount. A target counts as hit once its
		// hit check passes, even if it is dead and not revived.
		[EditorHelp("Target Hit Only", "User changes (including critical) will only be used if at least 1 target was hit.\n" +
			"If disabled, user changes will be used in any case.", "")]
		[EditorFoldout("User Changes", "This settings define how the item affects the user.", "")]
		public bool userChangeTargetHitOnly = false;
		// Applied in Use when the user roll hits without a critical, or in addition to
		// userCriticalChange when userCriticalUseRegular is on.
		[EditorEndFoldout]
		public StatusChange userChange = new StatusChange();
		// On a user critical, when on, userChange is applied with the damage multiplier scaled by
		// userCriticalDamageMultiplier, and then userCriticalChange is applied as well.
		[EditorHelp("Use Regular Changes", "Use the regular 'User Changes' with a different damage factor.\n" +
			"You can set up additional user changes for a critical hit, they'll be used together with the regular changes.\n" +
			"If disabled, only uses the critical changes for a critical hit.")]
		[EditorFoldout("User Critical Changes", "These settings define how the item affects the user on a critical hit.\n" +
			"Enable 'Critical Hit' in the 'Use Settings > Critical Chance' settings to enable using critical changes.", "")]
		[EditorCondition("criticalChance.hasCritical", true)]
		public bool userCriticalUseRegular = false;
		// Multiplied into damageMultiplier, e.g. 1.5 × 2 = 3.0 for the regular user changes on a
		// critical. Its NeedsCall decides whether the user DataCall is built.
		[EditorHelp("Damage Multiplier", "Set the damage multiplier of a critical hit, e.g.:\n" +
			"- A damage multiplier of 1 means normal damage.\n" +
			"- A damage multiplier of 2 means double damage.\n" +
			"- A damage multiplier of 0.5 means half damage.", "")]
		[EditorCondition("userCriticalUseRegular", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> userCriticalDamageMultiplier;
		// Applied on every user critical, with the unscaled damageMultiplier.
		[EditorSeparator]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StatusChange userCriticalChange;
		// When on, Use skips the status-effect block check. PredetermineResults does the same, so
		// such targets are never recorded as Block for that reason.
		[EditorHelp("Ignore Status Change Blocks", "The target changes of this item ignore any status change blocks on the target.\n" +
			"Status bonuses (e.g. from status effects or equipment) can block status changes from items or item types, " +
			"enabling this setting will ignore all status change blocks and perform the regular status changes.")]
		[EditorFoldout("Target Settings", "Define the changes that will be applied to the targets.")]
		public bool targetIgnoreStatusChangeBlocks = false;
		// Run per target with that target as machine object and the user as starting object:
		// pre-schematics before any rolls and post-schematics at the end of Use.
		[EditorFoldout("Calculation Schematics", "Use a schematic for each individual target before and after calculating the item's outcome.\n" +
			"The individual target will be used as 'Machine Object', the user as 'Starting Object'.\n" +
			"These schematics share the local variables and selected data with the battle animation schematics.", "")]
		[EditorEndFoldout]
		public ActionCalculationSchematicSettings targetCalculationSchematics = new ActionCalculationSchematicSettings();
		// Used for normal hits, for critical hits when targetCriticalUseRegular is on, and by
		// PredetermineBlockedHit. Under UseTargetChanges.One only the entry at targetChangeIndex
		// is used.
		[EditorFoldout("Target Changes", "This settings define how the item affects the targets.")]
		[EditorEndFoldout]
		[EditorArray("Add Target Change", "Adds target change settings.", "", "Remove", "Removes these target change settings.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[] {
				"Target Change", "Define the changes that will be applied to the target and if the target is an enemy, ally or " +
				"the faction is ignored.", "" })]
		public TargetStatusChange[] targetChange = new TargetStatusChange[0];
		// On a target critical, when on, targetChange is applied with damageMultiplier times
		// targetCriticalDamageMultiplier, and then targetCriticalChange is applied on top.
		[EditorHelp("Use Regular Changes", "Use the regular 'Target Changes' with a different damage factor.\n" +
			"You can set up additional target changes for a critical hit, they'll be used together with the regular changes.\n" +
			"If disabled, only uses the critical changes for a critical hit.")]
		[EditorFoldout("Target Critical Changes", "These settings define how the item affects the targets on a critical hit.\n" +
			"Enable 'Critical Hit' in the 'Use Settings > Critical Chance' settings to enable using critical changes.", "")]
		[EditorCondition("criticalChance.hasCritical", true)]
		public bool targetCriticalUseRegular = false;
		// Scales damageMultiplier for the regular target changes on a critical, e.g. 1.2 × 2 =
		// 2.4. It is evaluated with the per-target DataCall.
		[EditorHelp("Damage Multiplier", "Set the damage multiplier of a critical hit, e.g.:\n" +
			"- A damage multiplier of 1 means normal damage.\n" +
			"- A damage multiplier of 2 means double damage.\n" +
			"- A damage multiplier of 0.5 means half damage.", "")]
		[EditorCondition("targetCriticalUseRegular", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<GameObjectSelection> targetCriticalDamageMultiplier;
		// Use checks this for null before applying it. Its entries are applied with the unscaled
		// damageMultiplier and also feed PredetermineCriticalBlockedHit.
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorArray("Add Target Change", "Adds target change settings.", "", "Remove", "Removes these target change settings.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[] {
				"Target Change", "Define the changes that will be applied to the target and if the target is an enemy, ally or " +
				"the faction is ignored.", "" })]
		public TargetStatusChange[] targetCriticalChange;
		[EditorHelp("Use Start Animation", "This item uses the item start animation defined in the default battle animations " +
			"('Battle System > Battle Settings') or by the user combatant.\n" +
			"The item start animation's schematics will be used before this item's schematics.", "")]
		[EditorFoldout("Battle Animation", "Define if and how the item will be animated.\n" +
			"An item can be animated using one or multiple schematics.\n" +
			"You can override a schematic's prefabs and audio clips - allowing them to be shared across multiple abilities or items.\n" +
			"Combatants can optionally override this ability's battle animations.", "")]
		public bool useStartAnimation = true;
		[EditorHelp("Use End Animation", "This item uses the item end animation defined in the default battle animations " +
			"('Battle System > Battle Settings') or by the user combatant.\n" +
			"The item end animation's schematics will be used after this item's schematics.", "")]
		public bool useEndAnimation = true;
		public BattleAnimationSetting battleAnimation = new BattleAnimationSetting();
		[EditorHelp("Tag", "Define the tag that will be used to activate/deactivate the damage dealer.\n" +
			"Damage dealers that match one of the defined tags will be activated/deactivated, " +
			"ignoring if they're set up for this item or not.", "")]
		[EditorFoldout("Damage Dealer Settings", "Add tags to this item.\n" +
			"Damage dealers that match one of the defined tags will be activated/deactivated, " +
			"ignoring if they're set up for this item or not.\n" +
			"Damage dealers can also use schematics for more complex actions when hitting a damage zone.", "")]
		[EditorArray("Add Tag", "Adds a tag.\n" +
			"Damage dealers that match one of the defined tags will be activated/deactivated, " +
			"ignoring if they're set up for this item or not.", "",
			"Remove", "Removes this tag.", "", isHorizontal = true)]
		[EditorWidth(hideName = true)]
		public string[] activationTags = new string[0];
		[EditorSeparator]
		[EditorEndCondition]
		[EditorEndFoldout(2)]
		public DamageDealerActivation ddActivation = new DamageDealerActivation();
		// Its useVariableDescription and useVariableCustomContent flags decide whether
		// GetDescription and GetCustomContent replace variable codes.
		[EditorFoldout("Item Variables", "Item variables are attached to the individual items.\n" +
			"They can be used in schematics and formulas by using the 'Selected' variable origin if they are set as selected data.\n" +
			"Schematics of this item automatically set the item as (local) selected data with the key 'action'.", "")]
		[EditorEndFoldout]
		public ShortcutVariableChanges variableSettings = new ShortcutVariableChanges();
		[EditorFoldout("Custom Settings", "Add custom settings and functionality by extending from the 'BaseCustomSettingsType' class.\n" +
			"See the 'DebugCustomSettingsType' class for an example implementation.\n" +
			"For items, the 'Use' function will receive the 'ItemShortcut' instance of the item as instance.")]
		[EditorEndFoldout]
		public CustomSettings customSettings = new CustomSettings();
		// Created on first need by GetDescription or GetCustomContent as a quantity-1 shortcut of
		// this item and then kept. Later calls reuse its variables instead of building a new
		// shortcut each time.
		private ItemShortcut dummyShortcut = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Item"/> class.
		/// </summary>
		public Item()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Item"/> class.
		/// </summary>
		/// <param name="name">The item's name.</param>
		/// <remarks>
		/// This constructur does not automatically add the item to Control Panel.
		/// </remarks>
		public Item(string name)
			: base(name)
		{
		}

		// Reads the base data first. It then moves settings kept under other keys, or stored
		// without their override flags, into the current fields. The field initialisers have
		// already run, so targetSelection, hitChance and criticalChance exist when these steps
		// touch them.
		public override void SetData(DataObject data)
		{
			// Must run first: the steps below check and overwrite fields (such as
			// initSchematicAsset) that the base load may already have set.
			base.SetData(data);

			// A 'useHitChance' value means the hit and critical chance settings sit at the top
			// level of this data. Both are read from the same object.
			if (data.Contains<bool>("useHitChance"))
			{
				hitChance.SetData(data);
				criticalChance.SetData(data);
			}

			// A 'battleInfoText' sub-file holds a single info text. It only replaces actionInfo
			// when 'ownBattleInfoText' is also true; otherwise actionInfo is left unchanged.
			if (data.Contains<DataObject>("battleInfoText"))
			{
				bool b = false;
				data.Get("ownBattleInfoText", ref b);
				if (b)
				{
					// Wraps the single text in a default AlliedStateSettings. The result is a
					// one-entry array that Use-time info lookups can treat like any other
					// actionInfo list.
					AlliedStateSettings<ActionInfo> info = new AlliedStateSettings<ActionInfo>();
					info.settings.SetData(data.GetFile("battleInfoText"));
					this.actionInfo = new AlliedStateSettings<ActionInfo>[] { info };
				}
			}
			// No stored 'ownMenuTargetSelection' flag means the menu target settings are read from
			// the sub-file. The override is kept only if it changes something.
			if (!data.Contains<bool>("ownMenuTargetSelection"))
			{
				this.ownMenuTargetSelection = true;
				this.menuTargetSelection = new MenuTargetSelection();
				this.menuTargetSelection.SetData(data.GetFile("menuTargetSelection"));
				// If the loaded selection neither uses its own selection nor keeps the menu open,
				// it matches the type's default. The override is dropped and the field set to
				// null.
				if (!this.menuTargetSelection.ownSelection && !this.menuTargetSelection.keepOpen)
				{
					this.ownMenuTargetSelection = false;
					this.menuTargetSelection = null;
				}
			}

			// With no stored 'ownInitSchematic' flag, the flag is derived from the field itself. A
			// schematic with a stored asset turns the override on; anything else clears the field.
			if (!data.Contains<bool>("ownInitSchematic"))
			{
				if (this.initSchematicAsset != null && this.initSchematicAsset.StoredAsset != null)
				{
					this.ownInitSchematic = true;
				}
				else
				{
					this.initSchematicAsset = null;
				}
			}

			// A 'targetSettings' sub-file replaces the current selection with a Custom type built
			// from it. This overwrites whatever the base load set for targetSelection.
			if (data.Contains<DataObject>("targetSettings"))
			{
				this.targetSelection.type = TargetSelectionType.Custom;
				this.targetSelection.custom = new TargetSelectionSettings();
				this.targetSelection.custom.SetData(data.GetFile("targetSettings"));
			}
		}

		// Resolves the settings used for target selection. The item's targetSelection decides, and
		// it is offered the item type's defaultTargetSelections only when the type exists and sets
		// ownTargetSelections; otherwise it gets null.
		public TargetSelectionSettings TargetSelection
		{
			get
			{
				ItemType type = this.TypeData;

				return this.targetSelection.GetTargetSelection(type != null && type.ownTargetSelections
					? type.defaultTargetSelections : null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this item is able to be used at.
		/// </summary>
		/// <returns>True if is useable at the specific times, false if not.</returns>
		/// <param name="useIn">Useable in field or battle.</param>
		public bool IsUseable(UseableIn useIn)
		{
			// Equal values pass at once. For unequal values, None on either side fails. Otherwise
			// one side must be Both. E.g. item Both asked for Field: true. Item Field asked for
			// Battle: false. Item Field asked for Both: true.
			if (this.useableIn != useIn)
			{
				if (UseableIn.None == this.useableIn || UseableIn.None == useIn)
				{
					return false;
				}
				if (UseableIn.Both != useIn && UseableIn.Both != this.useableIn)
				{
					return false;
				}
			}

			return true;
		}

		// Virtual so subclasses can supply a different prefab. By default the item's
		// prefabSettings win only when ownPrefab is on; otherwise the inventory settings' prefab
		// is used.
		public virtual ItemPrefabSettings Prefab
		{
			get
			{
				return this.ownPrefab ? this.prefabSettings : ORK.InventorySettings.prefabSettings;
			}
		}

		// The item's override wins, then the primary item type's, then the global inventory
		// settings. TypeData is checked for null, so an item without a type falls straight through
		// to the global value.
		public virtual InventorySpace InventorySpace
		{
			get
			{
				if (this.ownInventorySpace)
				{
					return this.inventorySpace;
				}
				else if (this.TypeData != null && this.TypeData.ownInventorySpace)
				{
					return this.TypeData.inventorySpace;
				}
				return ORK.InventorySettings.inventorySpace;
			}
		}

		// Same three-step resolution as InventorySpace: item, then item type, then
		// ORK.InventorySettings.quantityLimit.
		public virtual InventoryQuantityLimit InventoryQuantityLimit
		{
			get
			{
				if (this.ownQuantityLimit)
				{
					return this.quantityLimit;
				}
				else if (this.TypeData != null && this.TypeData.ownQuantityLimit)
				{
					return this.TypeData.quantityLimit;
				}
				return ORK.InventorySettings.quantityLimit;
			}
		}

		// Same three-step resolution: the item's stackLimit, then the item type's, then the global
		// stack limit.
		public virtual InventoryStackLimit InventoryStackLimit
		{
			get
			{
				if (this.ownStackLimit)
				{
					return this.stackLimit;
				}
				else if (this.TypeData != null && this.TypeData.ownStackLimit)
				{
					return this.TypeData.stackLimit;
				}
				return ORK.InventorySettings.stackLimit;
			}
		}

		// Turns the resolved stack limit into a number. E.g. limitStack on with maxQuantity 99
		// gives 99; limitStack off gives -1 whatever maxQuantity holds.
		public int StackLimit
		{
			get
			{
				InventoryStackLimit limit = this.InventoryStackLimit;
				return limit.limitStack ? limit.maxQuantity : -1;
			}
		}

		// Starts reuse blocking and the delay time after a use. UseCosts calls it with the
		// Calculation start type. One DataCall is shared by both steps and is only created when a
		// setting needs it.
		public void SetReuseAfter(Combatant user, VariableHandler localVariables, SelectedDataHandler selectedData,
			ActionReuseStartType startType, bool forceStart)
		{
			DataCall call = null;
			// The item's own reuse settings win when ownReuseTime is set; otherwise the battle
			// settings' item reuse time is used.
			ReuseTimeSettings reuse = this.ownReuseTime ? this.reuseTime : ORK.BattleSettings.itemReuseTime;

			// In multi-use mode the reuse settings get a DataCall in every case and register the
			// item ID for the user themselves.
			if (reuse.multiUse)
			{
				call = new DataCall(user, localVariables, selectedData);
				reuse.SetItem(user, startType, forceStart, this.ID, call);
			}
			else
			{
				// GetReuseTime may return null for this user and start type. Then no reuse is set,
				// and no call is built here.
				ReuseTime rt = reuse.GetReuseTime(user, startType, forceStart);
				if (rt != null && rt.reuse.NeedsCall)
				{
					call = new DataCall(user, localVariables, selectedData);
				}
				if (rt != null)
				{
					rt.reuse.SetItem(user, this.ID, call);
				}
			}

			// The own or global delay settings produce a DelayTime for this start type. A null
			// result leaves the user's current delay unchanged.
			DelayTime delay = this.ownDelay ? this.delayTime.GetDelayTime(user, startType, forceStart)
				: ORK.BattleSettings.itemDelayTime.GetDelayTime(user, startType, forceStart);
			if (delay != null)
			{
				// Reuses the DataCall from the reuse step if there is one. A call is only built
				// here when none exists yet and the delay value needs it.
				if (call == null && delay.delayTimeValue.NeedsCall)
				{
					call = new DataCall(user, localVariables, selectedData);
				}
				// Overwrites rather than adds to the user's delay. CanUse rejects the user until
				// this value has counted down to 0 or below.
				user.Battle.DelayTime = delay.delayTimeValue.GetValue(call);
			}
		}

		/// <summary>
		/// Gets a custom schematic setting by its key.
		/// </summary>
		/// <returns>The custom schematic.</returns>
		/// <param name="callKey">Call key.</param>
		public KeySchematicSetting GetCustomSchematic(string callKey)
		{
			// Linear search by exact string equality. An unmatched key, or a null key when no
			// entry's key is null, returns null.
			for(int n = 0;n < this.customSchematic.Length;n++)
			{
				if(this.customSchematic[n].callKey == callKey)
				{
					return this.customSchematic[n];
				}
			}

			return null;
		}

		// Pays every cost of one use in a fixed order: item consumes, status cost, use count,
		// consuming this item, then reuse and delay. The use count must drop before Consume so the
		// last allowed use removes the item.
		public void UseCosts(Combatant user, ItemShortcut item, VariableHandler localVariables, SelectedDataHandler selectedData,
			bool fromAction)
		{
			this.ConsumeItems(user);
			// The user is both user and target of the cost changes, at factor and multiplier 1.
			// Costs are therefore not affected by the current damage factor.
			this.useCost.Use(user, user, null, 1f, 1f, item, null, false, null, localVariables, selectedData);
			// A null shortcut skips the use count. With onlyInBattle set, uses outside battle
			// don't count down. E.g. UseCount 1 becomes 0 here, and Consume then removes the item.
			if(item != null && (!this.useCount.onlyInBattle || user.Battle.InBattle))
			{
				item.UseCount--;
			}
			this.Consume(user, item);
			// Starts reuse and delay at the Calculation stage. forceStart is true when the costs
			// are paid outside an action, i.e. when fromAction is false.
			this.SetReuseAfter(user, localVariables, selectedData, ActionReuseStartType.Calculation, !fromAction);
		}

		// Every condition must hold, in this order, stopping at the first failure. checkTime adds
		// the battle action-cost check; checkUseCosts adds the item-consume and status-cost
		// checks. The reuse block is checked last.
		public bool CanUse(Combatant user, bool checkTime, bool checkUseCosts, ItemShortcut item,
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// The in-battle flag picks the context: outside battle the item must be field-usable,
			// inside battle it must be battle-usable. A Both item passes either way.
			return !user.Actions.BlockActionUse
				&& user.Battle.DelayTime <= 0
				&& ((!user.Battle.InBattle && this.IsUseable(UseableIn.Field)) || (user.Battle.InBattle && this.IsUseable(UseableIn.Battle)))
				&& !user.Status.Effects.BlockItems
				&& (!user.Status.Effects.IsItemUseBlocked(item))
				&& (!checkTime || user.Battle.CanUse(item.GetActionCost(user, ORK.Battle.System)))
				&& this.conditions.Check(user)
				&& (!checkUseCosts || (this.CheckItems(user) && this.useCost.CanUse(user, localVariables, selectedData)))
				&& !user.Battle.IsReuseBlocked(item);
		}

		// Removes each consume entry in array order after checking it is present. At the first
		// missing entry it returns false; entries before it have already been removed by then. An
		// empty array returns true.
		public bool ConsumeItems(Combatant combatant)
		{
			for(int n = 0;n < this.itemConsume.Length;n++)
			{
				if(this.itemConsume[n].HasInInventory(combatant.Call, combatant.Inventory))
				{
					this.itemConsume[n].RemoveFromInventory(combatant.Call, combatant.Inventory, true, this.itemShowNotification,
						this.itemShowConsole);
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		// Same presence test as ConsumeItems but removes nothing. CanUse uses it so missing items
		// can be reported before any are taken.
		public bool CheckItems(Combatant combatant)
		{
			for(int n = 0;n < this.itemConsume.Length;n++)
			{
				if(!this.itemConsume[n].HasInInventory(combatant.Call, combatant.Inventory))
				{
					return false;
				}
			}
			return true;
		}

		// Removes one of this item when consume is on. A shortcut with a use count still above 0
		// is kept, so a limited-use item only leaves the inventory once its count runs out.
		public void Consume(Combatant user, ItemShortcut item)
		{
			if(this.consume)
			{
				if(item != null)
				{
					if(!item.HasUseCount || !(item.UseCount > 0))
					{
						// Saved before removal so the check below can tell whether RemoveAccess
						// already lowered this shortcut.
						int quantity = item.Quantity;
						user.Inventory.RemoveAccess(item, 1, this.consumeShowNotification, this.consumeShowConsole);
						// The used item loses the consumed one: the inventory takes it off the stack,
						// but drops a stack of one (or finds the item elsewhere) without changing it,
						// so it's taken here, e.g. a used up item kept in a shortcut slot says 0.
						if(item.Quantity == quantity)
						{
							item.Quantity--;
						}
					}
				}
				else
				{
					// With no shortcut, removal goes through a new quantity-1 shortcut of this
					// item, so the inventory chooses which stack loses one.
					user.Inventory.RemoveAccess(new ItemShortcut(this, 1), 1, this.consumeShowNotification, this.consumeShowConsole);
				}
			}
		}

		/// <summary>
		/// Uses the item.
		/// </summary>
		/// <param name="user">The combatant using the item.</param>
		/// <param name="target">The combatants targeted by this item.</param>
		/// <param name="flyingTextTargetObject">Target for the flying texts.</param>
		/// <param name="fromAction">If set to <c>true</c> the item is used as used by an action, e.g. attack.</param>
		/// <param name="doUseCosts">If set to <c>true</c> the use costs will be performed.</param>
		/// <param name="damageFactor">The damage factor.</param>
		public void UseAccess(ItemShortcut item, Combatant user, List<Combatant> target, GameObject flyingTextTargetObject,
			bool fromAction, bool doUseCosts, float damageFactor, float damageMultiplier, ActionCalculationOptions calculationOptions,
			VariableHandler localVariables, SelectedDataHandler selectedData, ActionCalculationFinished notify, ItemAction action)
		{
			// Hands every argument, unchanged, to ORK.Access.Action.UseItem, which routes item use
			// through the access handler.
			ORK.Access.Action.UseItem(item, user, target, flyingTextTargetObject, fromAction, doUseCosts, damageFactor, damageMultiplier,
				calculationOptions, localVariables, selectedData, notify, action);
		}

		// Performs one use against a target list. The steps below always run in the same order,
		// and notify is called exactly once, either at the end or from the ability callback.
		// calculationOptions may be null; null then means animate and apply all target and user
		// changes.
		public void Use(ItemShortcut item, Combatant user, List<Combatant> target, GameObject flyingTextTargetObject, bool fromAction,
			bool doUseCosts, float damageFactor, float damageMultiplier, ActionCalculationOptions calculationOptions,
			VariableHandler localVariables, SelectedDataHandler selectedData, ActionCalculationFinished notify, ItemAction action)
		{
			// pre-schematics
			this.userCalculationSchematics.UsePreSchematic(user, target, action);
			// Each target gets its own pre-schematic, with itself as machine object and the user
			// as starting object, before any costs or rolls.
			for(int n = 0;n < target.Count;n++)
			{
				this.targetCalculationSchematics.UsePreSchematic(target[n], user, action);
			}

			// Adjusts damageMultiplier by ref from the target count before any change is applied.
			// Every later target and user change sees the adjusted value.
			this.TargetSelection.autoDamageMultipliers.Use(ref damageMultiplier, target.Count, user, localVariables, selectedData);

			// Collects block and miss counts and whatever the target changes record. Both notify
			// paths hand over this object.
			ActionResults results = new ActionResults();

			DamageType damageType = null;
			// The damage type is only resolved when animating. Otherwise it stays null, which also
			// disables the evade animation in the miss branch.
			if(calculationOptions == null || calculationOptions.animate)
			{
				if(this.ownDamageType)
				{
					if(this.damageType.StoredAsset != null)
					{
						damageType = this.damageType.StoredAsset.Settings;
					}
				}
				else if(this.itemType.StoredAsset != null && this.itemType.StoredAsset.Settings.damageType.StoredAsset != null)
				{
					damageType = this.itemType.StoredAsset.Settings.damageType.StoredAsset.Settings;
				}
			}

			// Costs are paid after the pre-schematics and before any target is rolled. A use whose
			// targets all miss still pays them.
			if(doUseCosts)
			{
				this.UseCosts(user, item, localVariables, selectedData, fromAction);
			}

			// Counts targets that passed the hit check. It only gates user changes through
			// userChangeTargetHitOnly.
			int hitCount = 0;

			// Filled through ref by the per-target hit and critical checks (the first target is
			// flagged by tID == 0). Both are later passed to the user's own hit and critical
			// checks.
			bool missAllies = false;
			bool criticalAllies = false;

			// With UseTargetChanges.None the whole target phase is skipped: no scan, block, hit,
			// miss, revive or turn order change, and hitCount stays 0.
			if(calculationOptions == null || UseTargetChanges.None != calculationOptions.useTargetChanges)
			{
				for(int tID = 0;tID < target.Count;tID++)
				{
					// scan
					if(this.scanTarget && user.IsPlayerControlled() && target[tID].IsEnemy(user))
					{
						List<Area> areas = new List<Area>();
						if(ORK.Game.Area != null)
						{
							areas.Add(ORK.Game.Area);
						}
						ORK.Game.Bestiary.SetComplete(target[tID], areas, this.scanIgnoreNotScanable, this.scanIgnoreNoEntry);
					}

					// Built only when a chance setting or the target critical multiplier needs it.
					// Otherwise null is passed to the checks and to GetValue.
					DataCall call = this.hitChance.NeedsCall || this.criticalChance.NeedsCall
						|| (this.criticalChance.hasCritical && this.targetCriticalUseRegular && this.targetCriticalDamageMultiplier.NeedsCall)
							? new DataCall(user, target[tID], localVariables, selectedData) : null;

					// predetermined results
					CombatantBattleActionResult predetermined = action != null && action.PredeterminedResults != null
						? action.PredeterminedResults.GetResult(target[tID]) : CombatantBattleActionResult.None;

					// With no predetermined result, the target's status effects decide unless
					// targetIgnoreStatusChangeBlocks is on. With one, only a stored Block blocks.
					if((CombatantBattleActionResult.None == predetermined
						? (!this.targetIgnoreStatusChangeBlocks && target[tID].Status.Effects.IsItemChangesBlocked(item))
						: CombatantBattleActionResult.Block == predetermined))
					{
						// item change are blocked
						results.block++;
						// Blocked targets count toward results.block and get no changes. The block
						// flying text is skipped when the target's settings suppress it.
						if(!target[tID].Setting.blockFlyingTextsBlocking)
						{
							ORK.Access.Battle.ShowBlockFlyingText("", target[tID], flyingTextTargetObject, item);
						}
					}
					else if(CombatantBattleActionResult.None == predetermined
						? this.hitChance.CheckTargetChance(user, call, tID == 0, ref missAllies)
						: (CombatantBattleActionResult.Hit == predetermined || CombatantBattleActionResult.Critical == predetermined))
					{
						// Counted before the dead check, so a hit on a dead target that can't be
						// revived still counts toward userChangeTargetHitOnly.
						hitCount++;

						// dead cannot be revived
						bool isReviving = target[tID].Status.IsDead && this.revive && !target[tID].Setting.Death.noRevive;

						// Dead targets that aren't revived get nothing more: no changes and no
						// turn order change, though they were counted as hit.
						if(!target[tID].Status.IsDead
							|| isReviving)	// can't hit dead character (if not reviving)
						{
							// reviving (before checking critical state)
							if(isReviving)
							{
								// Set alive before the critical roll and the changes, so those
								// apply to a living target. The revive animation only plays when
								// animating.
								target[tID].Status.DeathState = CombatantDeathState.Alive;
								if(calculationOptions == null || calculationOptions.animate)
								{
									target[tID].Animations.Play(ORK.AnimationTypes.revive);
								}
							}

							// cancel other ongoing action
							target[tID].Status.Effects.CheckEndItem(item);

							// hit (with critical)
							if(CombatantBattleActionResult.None == predetermined
								? this.criticalChance.CheckTargetChance(user, call, tID == 0, ref criticalAllies)
								: CombatantBattleActionResult.Critical == predetermined)
							{
								// Regular changes on a critical use damageMultiplier scaled by the
								// critical multiplier, e.g. 1.2 × 2 = 2.4, and are flagged as
								// critical.
								if(this.targetCriticalUseRegular)
								{
									// All (or null options) applies every entry the target passes
									// CanUse for. One applies only the entry at targetChangeIndex,
									// and nothing when that index is out of range.
									if(calculationOptions == null || UseTargetChanges.All == calculationOptions.useTargetChanges)
									{
										for(int scID = 0;scID < this.targetChange.Length;scID++)
										{
											if(this.targetChange[scID].CanUse(user, target[tID], action))
											{
												this.targetChange[scID].Use(user, target[tID], flyingTextTargetObject, damageFactor,
													damageMultiplier * this.targetCriticalDamageMultiplier.GetValue(call), item, results, true,
													damageType, localVariables, selectedData);
											}
										}
									}
									else if(UseTargetChanges.One == calculationOptions.useTargetChanges
										&& calculationOptions.targetChangeIndex >= 0 && calculationOptions.targetChangeIndex < this.targetChange.Length)
									{
										if(this.targetChange[calculationOptions.targetChangeIndex].CanUse(user, target[tID], action))
										{
											this.targetChange[calculationOptions.targetChangeIndex].Use(user, target[tID],
												flyingTextTargetObject, damageFactor, damageMultiplier * this.targetCriticalDamageMultiplier.GetValue(call),
												item, results, true, damageType, localVariables, selectedData);
										}
									}
								}
								// The critical-only changes are applied after any regular ones, at
								// the unscaled damageMultiplier, and follow the same All/One
								// selection.
								if(this.targetCriticalChange != null)
								{
									if(calculationOptions == null || UseTargetChanges.All == calculationOptions.useTargetChanges)
									{
										for(int scID = 0;scID < this.targetCriticalChange.Length;scID++)
										{
											if(this.targetCriticalChange[scID].CanUse(user, target[tID], action))
											{
												this.targetCriticalChange[scID].Use(user, target[tID], flyingTextTargetObject, damageFactor, damageMultiplier,
													item, results, true, damageType, localVariables, selectedData);
											}
										}
									}
									else if(UseTargetChanges.One == calculationOptions.useTargetChanges
										&& calculationOptions.targetChangeIndex >= 0 && calculationOptions.targetChangeIndex < this.targetCriticalChange.Length)
									{
										if(this.targetCriticalChange[calculationOptions.targetChangeIndex].CanUse(user, target[tID], action))
										{
											this.targetCriticalChange[calculationOptions.targetChangeIndex].Use(user, target[tID],
												flyingTextTargetObject, damageFactor, damageMultiplier,
												item, results, true, damageType, localVariables, selectedData);
										}
									}
								}
							}
							// normal hit
							else
							{
								// A normal hit applies the regular changes flagged as
								// non-critical, at the current damageMultiplier, with the same
								// All/One selection.
								if(calculationOptions == null || UseTargetChanges.All == calculationOptions.useTargetChanges)
								{
									for(int scID = 0;scID < this.targetChange.Length;scID++)
									{
										if(this.targetChange[scID].CanUse(user, target[tID], action))
										{
											this.targetChange[scID].Use(user, target[tID], flyingTextTargetObject, damageFactor, damageMultiplier,
												item, results, false, damageType, localVariables, selectedData);
										}
									}
								}
								else if(UseTargetChanges.One == calculationOptions.useTargetChanges
									&& calculationOptions.targetChangeIndex >= 0 && calculationOptions.targetChangeIndex < this.targetChange.Length)
								{
									if(this.targetChange[calculationOptions.targetChangeIndex].CanUse(user, target[tID], action))
									{
										this.targetChange[calculationOptions.targetChangeIndex].Use(user, target[tID], flyingTextTargetObject, damageFactor, damageMultiplier,
											item, results, false, damageType, localVariables, selectedData);
									}
								}
							}
							// Runs once per affected target, after its changes, whichever path was
							// taken.
							this.turnBasedOrderChanges.Use(user, target[tID], localVariables, selectedData);
						}
					}
					// miss
					else
					{
						// A missed target counts toward results.miss and only receives the miss
						// text, evade animation and miss schematic.
						results.miss++;
						if(!target[tID].Setting.blockFlyingTextsMiss)
						{
							ORK.Access.Battle.ShowMissFlyingText("", target[tID], flyingTextTargetObject, item);
						}
						// Evasion is animated only with a resolved damage type that uses evade,
						// and only if damage animations play during actions or the target isn't in
						// an action.
						if(damageType != null && damageType.useEvade
							&& (ORK.BattleSettings.playDamageAnim || CombatantActionState.InAction != target[tID].Actions.ActionState))
						{
							target[tID].Animations.Play(damageType.evadeAnimationType);
						}
						this.hitChance.PlayTargetMissSchematic(user, target[tID], localVariables, selectedData);
					}
				}
				// Stored results marked useOnce are cleared after all targets are handled, so the
				// next use of this action rolls again.
				if(action != null && action.PredeterminedResults != null && action.PredeterminedResults.useOnce)
				{
					action.PredeterminedResults = null;
				}
			}

			// user changes
			if((calculationOptions == null || calculationOptions.useUserChanges)
				&& (!this.userChangeTargetHitOnly || hitCount > 0))
			{
				// Like the per-target call but without a target. It is built only when the chances
				// or the user critical multiplier need it.
				DataCall call = this.hitChance.NeedsCall || this.criticalChance.NeedsCall
					|| (this.criticalChance.hasCritical && this.userCriticalUseRegular && this.userCriticalDamageMultiplier.NeedsCall)
						? new DataCall(user, localVariables, selectedData) : null;

				// The user's hit and critical checks receive the ally flags gathered from the
				// target loop. Predetermined results don't apply here.
				if(this.hitChance.CheckUserChance(user, call, missAllies))
				{
					if(this.criticalChance.CheckUserChance(user, call, criticalAllies))
					{
						// When on, the regular user changes run first with the critical-scaled
						// multiplier; the user critical changes then follow at the plain
						// multiplier.
						if(this.userCriticalUseRegular)
						{
							this.userChange.Use(user, user, null, damageFactor, damageMultiplier * this.userCriticalDamageMultiplier.GetValue(call), item, null, true, damageType,
							localVariables, selectedData);
						}
						this.userCriticalChange.Use(user, user, null, damageFactor, damageMultiplier, item, null, true, damageType,
							localVariables, selectedData);
					}
					else
					{
						this.userChange.Use(user, user, null, damageFactor, damageMultiplier, item, null, false, damageType,
							localVariables, selectedData);
					}
				}
				else
				{
					// A failed user roll applies no user changes and only starts the user miss
					// schematic.
					this.hitChance.PlayUserMissSchematic(user, localVariables, selectedData);
				}
			}

			// statistic last used item
			if(user.IsPlayerControlled())
			{
				ORK.Statistic.ItemUsed(this.ID);
			}

			// global machine
			if(this.callGlobalMachine)
			{
				// A missing asset skips the call. The user is passed as both machine and starting
				// object.
				GlobalMachineAsset globalMachine = this.globalMachine.StoredAsset;
				if(globalMachine != null)
				{
					globalMachine.Settings.Call(user, user, null);
				}
			}

			// ability
			bool calledAbilityFinished = true;
			if(ItemAbilityType.Use == this.itemAbility && this.useAbility.StoredAsset != null)
			{
				// Builds a temporary ability shortcut at abilityLevel with the chosen action type.
				// If it has no active level, nothing is used and notify is called at the end as
				// usual.
				AbilityShortcut ability = new AbilityShortcut(this.useAbility.StoredAsset.Settings, this.abilityLevel, AbilityAction.ToState(this.actionType));
				ActiveAbility activeAbility = ability.GetActiveLevel();
				if(activeAbility != null)
				{
					calledAbilityFinished = false;

					// The ability runs on the same targets with this use's factors and options.
					// Its callback gives notify this item's results, after calling GetCounter on
					// the ability's results with this item's counter value.
					activeAbility.UseAccess(ability, user, target, flyingTextTargetObject, false, true, false, damageFactor, damageMultiplier,
						calculationOptions, localVariables, selectedData, delegate(ActionResults abilityResults)
						{
							// counter for this action
							if(abilityResults != null)
							{
								abilityResults.GetCounter(results.counter);
							}
							// calculations done already in ability
							if(notify != null)
							{
								notify(results);
							}
						}, null);
				}
			}
			else if(ItemAbilityType.Learn == this.itemAbility && this.learnAbility.StoredAsset != null)
			{
				// Each target learns the ability. isGroupAbility is passed on so the learning can
				// go to the group.
				for(int n = 0;n < target.Count;n++)
				{
					ORK.Access.Combatant.LearnAbility(target[n], this.isGroupAbility, this.learnAbility.StoredAsset.Settings,
						this.abilityLevel, this.abilityShowNotification, this.abilityShowConsole);
				}
			}

			// post-schematics
			this.userCalculationSchematics.UsePostSchematic(user, target, action);
			for(int n = 0;n < target.Count;n++)
			{
				this.targetCalculationSchematics.UsePostSchematic(target[n], user, action);
			}

			// notification
			if(calledAbilityFinished)
			{
				if(notify != null)
				{
					notify(results);
				}
			}
		}

		// Rolls block, hit and critical for each target exactly as Use would, and records the
		// outcome without applying anything. A hit on a dead target that can't be revived adds no
		// entry for that target.
		public ActionResultsPredetermined PredetermineResults(ItemShortcut item, Combatant user, List<Combatant> target,
			VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			ActionResultsPredetermined results = new ActionResultsPredetermined();

			bool missAllies = false;
			bool criticalAllies = false;

			for(int tID = 0;tID < target.Count;tID++)
			{
				// Unlike Use, the critical damage multiplier isn't considered here, because no
				// changes are applied.
				DataCall call = this.hitChance.NeedsCall || this.criticalChance.NeedsCall
					? new DataCall(user, target[tID], localVariables, selectedData) : null;

				// Same status-effect block test as Use, honouring targetIgnoreStatusChangeBlocks.
				if(!this.targetIgnoreStatusChangeBlocks && target[tID].Status.Effects.IsItemChangesBlocked(item))
				{
					// item change are blocked
					results.Add(target[tID], CombatantBattleActionResult.Block);
				}
				else if(this.hitChance.CheckTargetChance(user, call, tID == 0, ref missAllies))
				{
					bool isReviving = target[tID].Status.IsDead && this.revive && !target[tID].Setting.Death.noRevive;

					if(!target[tID].Status.IsDead || isReviving)	// can't hit dead character (if not reviving)
					{
						// hit (with critical)
						if(this.criticalChance.CheckTargetChance(user, call, tID == 0, ref criticalAllies))
						{
							// A rolled critical becomes Block when a change used on criticals
							// predicts a block, else Critical.
							if(PredetermineCriticalBlockedHit(user, target[tID]))
							{
								results.Add(target[tID], CombatantBattleActionResult.Block);
							}
							else
							{
								results.Add(target[tID], CombatantBattleActionResult.Critical);
							}
						}
						// normal hit
						else
						{
							// A normal hit becomes Block when a regular target change predicts a
							// block, else Hit.
							if(PredetermineBlockedHit(user, target[tID]))
							{
								results.Add(target[tID], CombatantBattleActionResult.Block);
							}
							else
							{
								results.Add(target[tID], CombatantBattleActionResult.Hit);
							}
						}
					}
				}
				// miss
				else
				{
					// The entry holds only Miss. The random roll is not repeated when Use reads
					// it.
					results.Add(target[tID], CombatantBattleActionResult.Miss);
				}
			}

			return results;
		}

		// True as soon as any regular target change predicts a block for this pair. An empty array
		// gives false.
		protected virtual bool PredetermineBlockedHit(Combatant user, Combatant target)
		{
			for(int n = 0;n < this.targetChange.Length;n++)
			{
				if(this.targetChange[n].PredetermineBlocked(user, target))
				{
					return true;
				}
			}
			return false;
		}

		// Checks the regular changes only when they are also used on criticals
		// (targetCriticalUseRegular). The critical changes are then always checked.
		protected virtual bool PredetermineCriticalBlockedHit(Combatant user, Combatant target)
		{
			if(this.targetCriticalUseRegular)
			{
				for(int n = 0;n < this.targetChange.Length;n++)
				{
					if(this.targetChange[n].PredetermineBlocked(user, target))
					{
						return true;
					}
				}
			}
			for(int n = 0;n < this.targetCriticalChange.Length;n++)
			{
				if(this.targetCriticalChange[n].PredetermineBlocked(user, target))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the asset from type.
		/// </summary>
		/// <value>Asset or null.</value>
		public override ItemTypeAsset TypeAsset
		{
			// The primary item type's asset, or null when none is selected.
			get
			{
				return this.itemType.StoredAsset;
			}
		}

		// The base check runs first. Then each secondary type is asked with the same checkParent,
		// so a match through any secondary type's parent chain also counts when checkParent is
		// set.
		public override bool IsType(ItemType type, bool checkParent)
		{
			if(base.IsType(type, checkParent))
			{
				return true;
			}
			for(int n = 0;n < this.secondaryItemType.Length;n++)
			{
				if(this.secondaryItemType[n].StoredAsset != null && this.secondaryItemType[n].StoredAsset.Settings.IsType(type, checkParent))
				{
					return true;
				}
			}
			return false;
		}

		// Secondary types are appended after the base types. A type already in the list is not
		// added twice, and empty selections are skipped.
		public override void GetType(List<ItemType> addToList)
		{
			base.GetType(addToList);

			for(int n = 0;n < this.secondaryItemType.Length;n++)
			{
				if(this.secondaryItemType[n].StoredAsset != null && !addToList.Contains(this.secondaryItemType[n].StoredAsset.Settings))
				{
					addToList.Add(this.secondaryItemType[n].StoredAsset.Settings);
				}
			}
		}

		// When variable descriptions are on, special codes in the base description are replaced
		// with the variables of the cached quantity-1 shortcut, which is built on first use.
		public override string GetDescription()
		{
			string d = base.GetDescription();
			if(this.variableSettings.useVariableDescription)
			{
				if(this.dummyShortcut == null)
				{
					this.dummyShortcut = new ItemShortcut(this, 1);
				}
				d = TextHelper.ReplaceSpecials(d, this.dummyShortcut.Variables);
			}
			return d;
		}

		// Same replacement as GetDescription for one custom content key, sharing the same cached
		// shortcut. Without the flag the base text is returned unchanged.
		public override string GetCustomContent(string contentKey)
		{
			string d = base.GetCustomContent(contentKey);
			if(this.variableSettings.useVariableCustomContent)
			{
				if(this.dummyShortcut == null)
				{
					this.dummyShortcut = new ItemShortcut(this, 1);
				}
				d = TextHelper.ReplaceSpecials(d, this.dummyShortcut.Variables);
			}
			return d;
		}

		// Returns the custom content without variable replacement, for callers that replace codes
		// with their own variables.
		public virtual string GetCustomContentNoReplace(string contentKey)
		{
			return base.GetCustomContent(contentKey);
		}

		/// <summary>
		/// Gets a portrait prefab by its portrait type.
		/// </summary>
		/// <returns>The portrait prefab or <c>null</c> if none is defined.</returns>
		/// <param name="portraitType">Portrait type.</param>
		/// <param name="variableSource">Source of the formula variables.</param>
		public IPortrait GetPortrait(IVariableSource variableSource, PortraitTypeAsset portraitType)
		{
			// Finds the portrait for this type in the item's list, then lets the resolved prefab
			// settings attach a prefab using the given variable source.
			TypePrefabViewPortrait portrait = TypePrefabViewPortrait.GetPortrait(portraitType, this.portrait);
			this.Prefab.SetPortraitPrefab(portrait, variableSource);
			return portrait;
		}

		/// <summary>
		/// Gets a portrait prefab by its portrait type.
		/// </summary>
		/// <returns>The portrait prefab or <c>null</c> if none is defined.</returns>
		/// <param name="portraitType">Portrait type.</param>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// Same lookup as the overload above, but passes no variable source.
			TypePrefabViewPortrait portrait = TypePrefabViewPortrait.GetPortrait(portraitType, this.portrait);
			this.Prefab.SetPortraitPrefab(portrait, null);
			return portrait;
		}

		// Uses the item's own quantity format first, then the item type's when itemOwnNumberFormat
		// is set, then the text display settings' item quantity format.
		public string FormatQuantity(int value)
		{
			if(this.ownNumberFormat)
			{
				return this.quantityFormat.FormatInt(value);
			}
			else if(this.TypeData != null && this.TypeData.itemOwnNumberFormat)
			{
				return this.TypeData.itemQuantityFormat.FormatInt(value);
			}
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(value);
		}

		/// <summary>
		/// Gets the text code for the index.
		/// </summary>
		/// <returns>The text code.</returns>
		/// <param name="index">Index.</param>
		public string GetTextCode(int index)
		{
			// The index matches the position in the TextCode attribute's code list: 10 is the
			// inventory count, 11 to 13 are the used, created and gained statistics. Any other
			// index returns an empty string here.
			if(10 == index)
			{
				// Counts this item in the active group's inventory and formats it like any
				// quantity.
				return this.FormatQuantity(ORK.Game.ActiveGroup.Inventory.Items.GetCount(this));
			}
			else if(11 == index)
			{
				// Statistics are looked up by the item's ID and formatted with the same quantity
				// format cascade.
				return this.FormatQuantity(ORK.Statistic.GetUsedItem(this.ID));
			}
			else if(12 == index)
			{
				return this.FormatQuantity(ORK.Statistic.GetCreatedItem(this.ID));
			}
			else if(13 == index)
			{
				return this.FormatQuantity(ORK.Statistic.GetGainedItem(this.ID));
			}
			return "";
		}
	}
}
