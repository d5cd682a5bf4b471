/*
 * Holds the configuration for one item type, which acts as the shared default for the items and
 * equipment that use it. Most options come as a pair: a bool flag, and a settings object that the
 * EditorCondition attribute ties to that flag by its field name. Fields are grouped by region and
 * by foldout attributes into item settings and equipment settings. SetData first lets the base
 * class load the stored data, then may rebuild the battle info array from it. FormatQuantity picks
 * between this type's own quantity format and the global one, and HasSubTypes scans the global
 * item type list for types whose parent is this instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The two string arrays in TextCode are parallel: the code at each index pairs with the label
	/// at the same index, five of each. If you add or remove a text code, change the label at the
	/// same position, or codes and labels will no longer match.
	/// </summary>
	[EditorLanguageExport("ItemType")]
	[TextCode(typeof(ItemTypeAsset), "Item Type", "<itemtype.", new string[]{"<itemtype.name=", "<itemtype.shortname=", "<itemtype.description=", "<itemtype.icon=", "<itemtype.custom guid=\""}, new string[]{"Name", "Short Name", "Description", "Icon", "Custom Content"})]
	public class ItemType : BaseSubTypeData<ItemTypeAsset, ItemType>
	{
		#region EditorProperties
		#region DamageType
		// The field initializer creates an empty selection, so this field is never null right
		// after either constructor runs. The help text says items can replace this value
		// individually.
		[EditorHelp("Damage Type", "Select the damage type for all items of this item type.\n" +
			"The damage type defines the animation types that are used for damage, critical damage and evasion.\n" +
			"Each item can individually override their item type's damage type.", "")]
		[EditorFoldout("Item Type Settings", "Additional settings for this item type.", "")]
		public AssetSelection<DamageTypeAsset> damageType = new AssetSelection<DamageTypeAsset>();
		#endregion

		#region InventorySettings
		// The EditorCondition on inventoryAddType names this field as a string. Renaming this
		// field without updating that string breaks the link between the two.
		[EditorHelp("Own Stack Type", "Override the stack setting of the inventory settings.", "")]
		[EditorFoldout("Inventory Settings", "Define inventory related settings, e.g. optionally override the space " +
			"items or equipment of this item type occupies.\nItems and equipment can override these settings.\n" +
			"Please note that child types don't use their parent type's inventory settings.")]
		[EditorTitleLabel("Item/Equipment Stacking")]
		public bool overrideInventoryAddType = false;

		// Add is the value kept when the override flag is off. The condition opens and closes on
		// this same field, so it covers only this one setting.
		[EditorHelp("Stack Type", "Select how items/equipment of this item type are stacked in the inventory:\n" +
			"- Add: Just adds the item as it is to the inventory (using the same quantity).\n" +
			"- Auto Stack: Automatically stacks this item, i.e. items that are equal will be grouped together.\n" +
			"- Auto Split: Automatically splits this item, i.e. adding multiple items will split them into single items in the inventory.", "")]
		[EditorCondition("overrideInventoryAddType", true)]
		[EditorEndCondition]
		public InventoryAddType inventoryAddType = InventoryAddType.Add;

		// This flag gates inventorySpace through the EditorCondition on the next field.
		[EditorHelp("Own Inventory Space", "Override the default inventory space (Inventory Settings).", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Inventory Space")]
		public bool ownInventorySpace = false;
		// Unlike damageType, this field has no initializer. It is marked EditorAutoInit instead,
		// so neither constructor shown here builds it, and code that reads it should not assume it
		// exists.
		[EditorCondition("ownInventorySpace", true)]
		[EditorAutoInit()]
		[EditorEndCondition]
		public InventorySpace inventorySpace;

		// This flag gates quantityLimit in the same way as the inventory space pair above.
		[EditorHelp("Own Quantity Limit", "Override the default quantity limit settings (Inventory Settings).", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Quantity Limit")]
		public bool ownQuantityLimit = false;
		// This field has no initializer and is marked EditorAutoInit. It only applies while
		// ownQuantityLimit is set.
		[EditorCondition("ownQuantityLimit", true)]
		[EditorAutoInit()]
		[EditorEndCondition]
		public InventoryQuantityLimit quantityLimit;

		// Three-state override: Default defers to the global inventory setting, while Yes and No
		// replace it for content of this item type.
		[EditorHelp("Keep 0 Quantity", "Select if this item type overrides the default 'Keep 0 Quantity' setting:\n" +
			"- Default: Uses the default setting defined in 'Inventory > Inventory Settings'.\n" +
			"- Yes: Content of this item type will remain in the inventory with a quantity of 0 when removed.\n" +
			"- No: Content of this item type will be removed completely.")]
		public ToggleSettingOverride keepZeroQuantity = ToggleSettingOverride.Default;

		// This flag gates stackLimit through the EditorCondition on the next field.
		[EditorHelp("Own Stack Limit", "Override the default stack limit settings (Inventory Settings).", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Stack Limit")]
		public bool ownStackLimit = false;
		// This field has no initializer and is marked EditorAutoInit, like the other optional
		// inventory settings.
		[EditorCondition("ownStackLimit", true)]
		[EditorAutoInit()]
		[EditorEndCondition]
		public InventoryStackLimit stackLimit;

		// This field is always built by its initializer. Its EditorEndFoldout closes the Inventory
		// Settings foldout that was opened on overrideInventoryAddType.
		[EditorSeparator()]
		[EditorTitleLabel("Menu Target Selection")]
		[EditorEndFoldout]
		public MenuTargetSelection menuTargetSelection = new MenuTargetSelection();

		// This flag opens the Inventory Schematics foldout and gates inventorySchematics.
		[EditorHelp("Own Inventory Schematics", "This item overrides the default inventory schematics " +
			"('Inventory > Inventory Settings').")]
		[EditorFoldout("Inventory Schematics", "Optionally override inventory schematics for content of this item type.")]
		public bool ownInventorySchematics = false;
		// The foldout, the condition and auto-init all end on this single field. Adding a field
		// after it would put that field outside both the foldout and the condition.
		[EditorCondition("ownInventorySchematics", true)]
		[EditorEndFoldout()]
		[EditorEndCondition]
		[EditorAutoInit()]
		public InventorySchematics inventorySchematics;
		#endregion

		#region TargetSelections
		// This field opens and closes its own foldout. It is built by its initializer, so unlike
		// the flagged settings it has no on/off switch at the type level.
		[EditorFoldout("Use Range Setting", "An item type can override the default use range for all items using it as their primary item type.\n" +
			"The use range determines the maximum distance between user and target to allow using an item. " +
			"The range can be defined for each battle system type.\nItems can override the item type's use range " +
			"(and the default use range).", "")]
		[EditorEndFoldout()]
		public TargetUseRangeSettings useRange = new TargetUseRangeSettings();

		// This flag gates defaultTargetSelections. The label on that field says that only defined
		// selections take effect.
		[EditorHelp("Own Target Selectiosn", "This item type overrides the default target selections for all items using it as their primary item type.\n" +
			"Only defined target selections will override the default target selections (found in 'Battles > Target Settings').")]
		[EditorFoldout("Default Target Selections", "An item type can override the default target selections for all items using it as their primary item type.\n" +
			"The default target selections are defined in 'Battles > Target Settings'.")]
		public bool ownTargetSelections = false;
		// EditorEndFoldout takes a count here. Keep that count matched to the EditorFoldout
		// attributes opened above when you move or insert fields in this region.
		[EditorLabel("Only defined target selections will be used - select 'None' to keep the default target selection " +
			"('Battles > Target Settings').")]
		[EditorSeparator()]
		[EditorCondition("ownTargetSelections", true)]
		[EditorEndFoldout(2)]
		[EditorEndCondition]
		[EditorAutoInit()]
		public DefaultTargetSelections defaultTargetSelections;
		#endregion

		#region UI
		// This flag gates itemShortcutUI and opens the Item UI Settings foldout, which has a
		// nested Custom Shortcut UI header.
		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for items of this item type.")]
		[EditorFoldout("Item UI Settings", "Define UI related settings for items of this item type.", "",
			new[]{"Custom Shortcut UI", "Optionally override the default shortcut UI setup for items of this item type.", ""})]
		public bool itemOwnShortcutUI = false;
		// This field has no initializer and is marked EditorAutoInit. It is only meaningful while
		// itemOwnShortcutUI is set.
		[EditorCondition("itemOwnShortcutUI", true)]
		[EditorEndFoldout()]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public UIShortcutSettings itemShortcutUI;

		// FormatQuantity reads this flag to decide whether itemQuantityFormat or the global item
		// quantity format formats a value.
		[EditorHelp("Own Number Format", "This item type overrides the default number formats defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override battle info, notifications or console texts for this item.", "",
			new[]{"Number Format", "This item can optionally override the default number format defined in " +
				" 'UI > Text Display Settings'.", ""}, initialState = false)]
		public bool itemOwnNumberFormat = false;
		// FormatQuantity uses this field only when itemOwnNumberFormat is true. When the flag is
		// false, the field is never touched there.
		[EditorFoldout("Quantity Format", "The format used to display the quantity of items of this item type.", "")]
		[EditorEndFoldout(2)]
		[EditorCondition("itemOwnNumberFormat", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AdvancedNumberFormat itemQuantityFormat;

		// This flag gates itemActionInfo. SetData also reads a stored key with this name when it
		// decides whether to rebuild that array.
		[EditorHelp("Own Battle Info", "Override the item info text defined in 'Battle System > Battle Texts'.", "")]
		[EditorFoldout("Battle Info Text", "This item type can optionally override the item info text " +
			"defined in 'Battle System > Battle Texts'.", "")]
		public bool itemOwnBattleInfoText = false;
		// An array of per-group action info settings that can be copied, moved and removed as
		// entries. SetData may replace the whole array with a single entry built from stored data.
		[EditorLabel("User Content:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, <usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Action Content:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Target:\n<targetname> = name, <targetshortname> = short name, <targetdescription> = description, " +
			"<targeticon> = icon, <targetcustomcontent=KEY> = custom content 'KEY'\n<targettypename> = type name, <targettypeshortname> = type short name, " +
			"<targettypedescription> = type description, <targettypeicon> = type icon, <targettypecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<targetnames> = names of multiple targets (as defined in 'UI > Text Display Settings')")]
		[EditorCondition("itemOwnBattleInfoText", true)]
		[EditorEndFoldout()]
		[EditorEndCondition()]
		[EditorAutoInit()]
		[EditorLanguageExport("ItemInfo")]
		[EditorArray("Add Action Info", "Add action info settings.", "",
			"Remove", "Remove this action info settings.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{"Action Info Notification",
			"Define the action info notification that will be displayed and for which group they're used.", ""})]
		public AlliedStateSettings<ActionInfo>[] itemActionInfo;

		// One flag gates both item notifications. Its condition opens on itemAddedNotification and
		// only closes on itemRemovedNotification.
		[EditorHelp("Own Notifications", "This item type overrides the default item notifications.", "")]
		[EditorFoldout("Notification Settings", "Items can override the default item notifications.", "")]
		public bool itemOwnNotifications = false;
		// There is no EditorEndCondition here, so the condition started on this field stays open
		// for the removed notification that follows.
		[EditorFoldout("Item Added", "This notification will be displayed when items of this item type is added to the player's inventory.", "")]
		[EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity\n" +
			"User:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, " +
			"<usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("itemOwnNotifications", true)]
		[EditorEndFoldout]
		[EditorAutoInit()]
		public InventoryNotification itemAddedNotification;
		// This field carries no EditorCondition of its own. It is still covered by
		// itemOwnNotifications, because the condition opened above closes here together with two
		// foldout levels.
		[EditorFoldout("Item Removed", "This notification will be displayed when items of this item type is removed from the player's inventory.", "")]
		[EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity\n" +
			"User:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, " +
			"<usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout(2)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public InventoryNotification itemRemovedNotification;

		// Each console text below has its own flag and a settings field gated by that flag. The
		// pairs are independent, so one text can be overridden without the others.
		[EditorHelp("Own Add Action Text", "This item type type overrides the default console add action text.", "")]
		[EditorFoldout("Console Texts", "An item can override the default console item texts.", "")]
		public bool itemOwnConsoleAddAction = false;
		// This field has no initializer and is marked EditorAutoInit. It only applies while
		// itemOwnConsoleAddAction is set.
		[EditorFoldout("Add Action Text", "The text displayed for adding an item action.", "")]
		[EditorCondition("itemOwnConsoleAddAction", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextActionPreview itemConsoleAddAction;

		// This flag gates itemConsoleAction, the text shown when an item is used.
		[EditorHelp("Own Perform Action Text", "This item type overrides the default console perform action text.", "")]
		[EditorSeparator()]
		public bool itemOwnConsoleAction = false;
		[EditorFoldout("Perform Action Text", "The text displayed for using an item.", "")]
		[EditorCondition("itemOwnConsoleAction", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextActionPreview itemConsoleAction;

		// This flag gates itemConsoleCast.
		[EditorHelp("Own Cast Text", "This item type overrides the default console cast text.", "")]
		[EditorSeparator()]
		public bool itemOwnConsoleCast = false;
		[EditorFoldout("Cast Item Text", "The text displayed for casting an item.", "")]
		[EditorCondition("itemOwnConsoleCast", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextActionPreview itemConsoleCast;

		// This flag gates itemConsoleCastCancel.
		[EditorHelp("Own Cancel Cast Text", "This item type overrides the default console cancel cast text.", "")]
		[EditorSeparator()]
		public bool itemOwnConsoleCastCancel = false;
		[EditorFoldout("Cancel Cast Text", "The text displayed for canceling casting an item.", "")]
		[EditorCondition("itemOwnConsoleCastCancel", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextActionPreview itemConsoleCastCancel;

		// This flag gates itemConsoleAdd. Note that it uses the inventory text type rather than
		// the action preview type used above.
		[EditorHelp("Own Add Text", "This item type overrides the default console add item text.", "")]
		[EditorSeparator()]
		public bool itemOwnConsoleAdd = false;
		[EditorFoldout("Add Text", "The text displayed for adding an item to the inventory.", "")]
		[EditorCondition("itemOwnConsoleAdd", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextInventory itemConsoleAdd;

		// This flag gates itemConsoleRemove, the last field of the item UI region.
		[EditorHelp("Own Remove Text", "This item type overrides the default console remove item text.", "")]
		[EditorSeparator()]
		public bool itemOwnConsoleRemove = false;
		// EditorEndFoldout(4) closes the nested console and UI foldouts opened earlier in this
		// region. Adjust the count if you add a foldout level above.
		[EditorFoldout("Remove Text", "The text displayed for removing an item from the inventory.", "")]
		[EditorCondition("itemOwnConsoleRemove", true)]
		[EditorEndFoldout(4)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextInventory itemConsoleRemove;
		#endregion
		#endregion

		#region EditorPropertiesEquipment
		#region UI
		// These animations are always built by the initializer. The help text states that only the
		// equipment's primary item type supplies them.
		[EditorFoldout("Equipment Settings", "Define settings for equipment of this item type.", "",
			new[]{"Animation Settings", "An equipment can change a combatant's animations.\nUse this to have different " +
				"animations for e.g. swords and spears.\nOnly animations defined by the selected animation settings will " +
				"be overridden on the wearer.\nPlease note that only the primary item type of the equipment is used, " +
				"i.e. animations from secondary item types are not used.", ""})]
		[EditorEndFoldout()]
		public AnimationsFieldBattle equipmentAnimations = new AnimationsFieldBattle();

		// This flag gates equipmentShortcutUI. It is separate from itemOwnShortcutUI, so items and
		// equipment of this type can use different shortcut setups.
		[EditorHelp("Own Shortcut UI", "Use a different shortcut UI setup for equipment of this item type.")]
		[EditorFoldout("Custom Shortcut UI", "Optionally override the default shortcut UI setup for equipment of this item type.", "")]
		public bool equipmentOwnShortcutUI = false;
		// This field has no initializer and is marked EditorAutoInit. It only applies while
		// equipmentOwnShortcutUI is set.
		[EditorCondition("equipmentOwnShortcutUI", true)]
		[EditorEndFoldout()]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public UIShortcutSettings equipmentShortcutUI;
		// This single flag gates both equipmentLevelFormat and equipmentQuantityFormat. Its
		// condition stays open across both fields.
		[EditorHelp("Own Number Format", "This item type overrides the default number formats defined in the text display settings.", "")]
		[EditorFoldout("Information Overrides", "Optionally override notifications or console texts for equipment of this item type.", "",
			new[]{"Number Format", "This item type can optionally override the default number format defined in " +
				" 'UI > Text Display Settings'.", ""}, initialState = false)]
		public bool equipmentOwnNumberFormat = false;
		// No EditorEndCondition here, so the condition continues into the quantity format field
		// below.
		[EditorFoldout("Level Format", "The format used to display the level of an equipment.", "")]
		[EditorCondition("equipmentOwnNumberFormat", true)]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public AdvancedNumberFormat equipmentLevelFormat;
		// The condition opened on equipmentLevelFormat closes here. FormatQuantity does not read
		// this field; it only uses the item quantity format.
		[EditorFoldout("Quantity Format", "The format used to display the quantity of an equipment.", "")]
		[EditorEndFoldout(2)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AdvancedNumberFormat equipmentQuantityFormat;

		// This one flag gates all five equipment notifications that follow. The condition opens on
		// the added notification and closes on the outworn notification.
		[EditorHelp("Own Notifications", "This item type overrides the default equipment notifications.", "")]
		[EditorFoldout("Notification Settings", "Equipments can override the default equipment notifications.", "")]
		public bool equipmentOwnNotifications = false;
		// The condition opens here and is not closed until equipmentOutwornNotification.
		[EditorFoldout("Equipment Added", "This notification will be displayed when an equipment is added to the player's inventory.", "")]
		[EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity\n" +
			"User:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, " +
			"<usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorCondition("equipmentOwnNotifications", true)]
		[EditorEndFoldout]
		[EditorAutoInit()]
		public InventoryNotification equipmentAddedNotification;
		// This field lies inside the equipmentOwnNotifications condition, although it carries no
		// condition attribute of its own.
		[EditorFoldout("Equipment Removed", "This notification will be displayed when an equipment is removed from the player's inventory.", "")]
		[EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity\n" +
			"User:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, " +
			"<usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public InventoryNotification equipmentRemovedNotification;
		// This uses the durability notification type, which adds durability placeholders that the
		// inventory notifications above lack.
		[EditorFoldout("Equipment Equipped", "This notification will be displayed when an equipment has been equipped.", "")]
		[EditorLabel("Equipment:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"User:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, " +
			"<usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public DurabilityNotification equipmentEquippedNotification;
		// This field is still inside the open equipmentOwnNotifications condition.
		[EditorFoldout("Equipment Unequipped", "This notification will be displayed when an equipment has been unequipped.", "")]
		[EditorLabel("Equipment:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"User:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, " +
			"<usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public DurabilityNotification equipmentUnequippedNotification;
		// This field adds the durability change placeholders for increases.
		[EditorFoldout("Durability Increased", "This notification will be displayed when an equipment's durability increased.", "")]
		[EditorLabel("Equipment:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)\n" +
			"User:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, " +
			"<usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public DurabilityNotification equipmentIncrDurabNotification;
		// This field mirrors the increase notification, but for durability drops.
		[EditorFoldout("Durability Decreased", "This notification will be displayed when an equipment's durability decreased.", "")]
		[EditorLabel("Equipment:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)\n" +
			"User:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, " +
			"<usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public DurabilityNotification equipmentDecrDurabNotification;
		// This field closes both the notification condition and two foldout levels. Any
		// notification added after it would not be gated by equipmentOwnNotifications.
		[EditorFoldout("Durability Outworn", "This notification will be displayed when an equipment is outworn (i.e. durability dropped to 0).", "")]
		[EditorLabel("Equipment:\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, " +
			"<typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<durability> = durability (0), <durability1> = durability (0.0), <durability2> = durability (0.00)\n" +
			"<durabilitymax> = max durability (0), <durabilitymax1> = max durability (0.0), <durabilitymax2> = max durability (0.00)\n" +
			"<durabilitychange> = change (0), <durabilitychange1> = change (0.0), <durabilitychange2> = change (0.00)\n" +
			"User:\n<username> = name, <usershortname> = short name, <userdescription> = description, " +
			"<usericon> = icon, <usercustomcontent=KEY> = custom content 'KEY'\n<usertypename> = type name, " +
			"<usertypeshortname> = type short name, <usertypedescription> = type description, " +
			"<usertypeicon> = type icon, <usertypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorEndFoldout(2)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public DurabilityNotification equipmentOutwornNotification;

		// Each equipment console text has its own flag and a gated settings field, like the item
		// console texts.
		[EditorHelp("Own Level Up Text", "This item type overrides the default console level up text.", "")]
		[EditorFoldout("Console Texts", "An equipment can override the default console texts.", "")]
		public bool equipmentOwnConsoleLevelUp = false;
		// This field has no initializer and is marked EditorAutoInit. It only applies while
		// equipmentOwnConsoleLevelUp is set.
		[EditorFoldout("Level Up Text", "The text displayed for leveling up an equipment.", "")]
		[EditorCondition("equipmentOwnConsoleLevelUp", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextLevelUp equipmentConsoleLevelUp;
		// This flag gates equipmentConsoleAdd.
		[EditorHelp("Own Add Text", "This item type overrides the default console inventory add text.", "")]
		[EditorSeparator()]
		public bool equipmentOwnConsoleAdd = false;
		// This field uses the same inventory text type as itemConsoleAdd, but is kept as a
		// separate override for equipment.
		[EditorFoldout("Add Text", "The text displayed for adding an equipment to the inventory.", "")]
		[EditorCondition("equipmentOwnConsoleAdd", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextInventory equipmentConsoleAdd;
		// This flag gates equipmentConsoleRemove.
		[EditorHelp("Own Remove Text", "This item type overrides the default console inventory remove text.", "")]
		[EditorSeparator()]
		public bool equipmentOwnConsoleRemove = false;
		// This field is the equipment counterpart of itemConsoleRemove.
		[EditorFoldout("Remove Text", "The text displayed for removing an equipment from the inventory.", "")]
		[EditorCondition("equipmentOwnConsoleRemove", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextInventory equipmentConsoleRemove;
		// This flag gates equipmentConsoleEquipped.
		[EditorHelp("Own Equipped Text", "This item type overrides the default console equipment equipped text.", "")]
		[EditorSeparator()]
		public bool equipmentOwnConsoleEquipped = false;
		// This field uses the durability text type, like the remaining equipment console texts.
		[EditorFoldout("Equipped Text", "The text displayed when an equipment was equipped.", "")]
		[EditorCondition("equipmentOwnConsoleEquipped", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextDurability equipmentConsoleEquipped;
		// This flag gates equipmentConsoleUnequipped.
		[EditorHelp("Own Unequipped Text", "This item type overrides the default console equipment unequipped text.", "")]
		[EditorSeparator()]
		public bool equipmentOwnConsoleUnequipped = false;
		// This field has no initializer and is marked EditorAutoInit.
		[EditorFoldout("Unequipped Text", "The text displayed when an equipment was unequipped.", "")]
		[EditorCondition("equipmentOwnConsoleUnequipped", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextDurability equipmentConsoleUnequipped;
		// This flag gates equipmentConsoleIncreaseDurability. Note that the flag name is shortened
		// while the settings field name is spelled out.
		[EditorHelp("Own +Durability Text", "This item type overrides the default console increase durability text.", "")]
		[EditorSeparator()]
		public bool equipmentOwnConsoleIncrDurab = false;
		// This field is only meaningful while equipmentOwnConsoleIncrDurab is set.
		[EditorFoldout("+Durability Text", "The text displayed for an equipment's durability increasing.", "")]
		[EditorCondition("equipmentOwnConsoleIncrDurab", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextDurability equipmentConsoleIncreaseDurability;
		// This flag gates equipmentConsoleDecreaseDurability.
		[EditorHelp("Own -Durability Text", "This item type overrides the default console decrease durability text.", "")]
		[EditorSeparator()]
		public bool equipmentOwnConsoleDecrDurab = false;
		// This field is only meaningful while equipmentOwnConsoleDecrDurab is set.
		[EditorFoldout("-Durability Text", "The text displayed for an equipment's durability decreasing.", "")]
		[EditorCondition("equipmentOwnConsoleDecrDurab", true)]
		[EditorEndFoldout]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextDurability equipmentConsoleDecreaseDurability;
		// This flag gates equipmentConsoleOutworn, the last flag and field pair in the class.
		[EditorHelp("Own Outworn Text", "This item type overrides the default console durability outworn text.", "")]
		[EditorSeparator()]
		public bool equipmentOwnConsoleOutworn = false;
		// EditorEndFoldout(4) closes the console and equipment foldout levels opened in this
		// region.
		[EditorFoldout("Outworn Text", "The text displayed for an equipment's durability reaching 0.", "")]
		[EditorCondition("equipmentOwnConsoleOutworn", true)]
		[EditorEndFoldout(4)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ConsoleTextDurability equipmentConsoleOutworn;
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public ItemType()
			: base()
		{
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">The name of the object.</param>
		public ItemType(string name)
			: base(name)
		{
		}
		#endregion

		#region Functions
		// Loads this type from stored data. It then rebuilds itemActionInfo only when the data
		// holds an itemBattleInfoText object and the itemOwnBattleInfoText flag is true; otherwise
		// the base load stands unchanged.
		public override void SetData(DataObject data)
		{
			// The base load runs first, so the array written below overwrites whatever
			// itemActionInfo the base load set.
			base.SetData(data);

			//itemBattleInfoText
			if (data.Contains<DataObject>("itemBattleInfoText"))
			{
				// Starts false, so when the flag is missing or false the block below is skipped
				// and itemActionInfo keeps its loaded value.
				bool own = false;
				// Reads the stored flag into own by reference, under the same key name as the
				// itemOwnBattleInfoText field.
				data.Get("itemOwnBattleInfoText", ref own);
				// For example, data holding itemBattleInfoText and itemOwnBattleInfoText = true
				// ends with itemActionInfo holding exactly one entry; with the flag false, the
				// array is left as the base load set it.
				if (own)
				{
					// This is a fresh settings wrapper, so nothing from the previous array entries
					// carries over.
					AlliedStateSettings<ActionInfo>	actionInfo = new AlliedStateSettings<ActionInfo>();
					// This passes the outer data object, not the nested itemBattleInfoText object,
					// to the inner settings.
					actionInfo.settings.SetData(data);
					// Replaces the whole array with one entry, dropping any other entries the base
					// load produced.
					this.itemActionInfo = new AlliedStateSettings<ActionInfo>[]{actionInfo};
				}
			}
		}

		/// <summary>
		/// Format an item quantity using the set number format.
		/// </summary>
		/// <param name="value">The value that is formatted to a string.</param>
		/// <returns>The formatted value_</returns>
		public string FormatQuantity(int value)
		{
			// Selects the formatter by flag alone. For example, with the flag true and a value of
			// 5, the result is whatever this type's itemQuantityFormat makes of 5.
			if(this.itemOwnNumberFormat == true)
			{
				// Only reached when the flag is set, and reads itemQuantityFormat directly.
				return this.itemQuantityFormat.FormatInt(value);
			}
			else
			{
				// Falls back to the global item quantity format, so every type without the flag
				// formats quantities the same way.
				return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(value);
			}
		}

		// Returns true as soon as one registered item type names this instance as its parent, and
		// false otherwise.
		public override bool HasSubTypes()
		{
			// Walks the whole global item type list by index, so the cost grows with the number of
			// registered types. An empty list returns false.
			for (int i=0; i<ORK.ItemTypes.Count; i++)
			{
				// ParentType is read from each listed type, so this instance finds its children
				// without keeping a child list of its own.
				ItemType parent = ORK.ItemTypes.Get(i).ParentType;
				// This compares against this exact instance. For example, with types A and B where
				// B's parent is A, A returns true at B and B returns false.
				if (parent == this)
				{
					// Stops at the first child found, so the number of children is never counted.
					return true;
				}
			}
			// No listed type named this instance as its parent, which includes the case where the
			// list is empty.
			return false;
		}
		#endregion
	}
}
