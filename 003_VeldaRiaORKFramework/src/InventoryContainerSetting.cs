/*
 * Holds the per-container rules that InventoryContainer reads: how its slots are counted for group
 * inventories, what happens to shortcuts lost when the slot count shrinks, which shortcut kinds
 * and item types may be stored, and whether its own free-slot notifications replace the global
 * ones. The container gets its slot count from the combatants using this setting. It also calls
 * IsAllowed when checking whether a shortcut can be added or swapped into it.
 */
using UnityEngine;
using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[TextCodeAttribute(typeof(InventoryContainerAsset), "Inventory Container", "<inventorycontainer.", new string[]{"<inventorycontainer.name=", "<inventorycontainer.shortname=", "<inventorycontainer.description=", "<inventorycontainer.icon=", "<inventorycontainer.custom guid=\""}, new string[]{"Name", "Short Name", "Description", "Icon", "Custom Content"})]
	[EditorLanguageExport("InventoryContainer")]
	public class InventoryContainerSetting : BaseLanguageData
	{
		// In InventoryContainer.UpdateSlots, when the inventory belongs to a group, true takes
		// only the leader's slot count. A missing leader then gives zero slots. False sums the
		// counts of all non-null members.
		[EditorHelp("Only Leader (Group)", "Only use the leader of the group when using 'Group' inventory instead of summing up the value for each member.\nOnly used when using 'Group' inventory.")]
		[EditorFoldout("Slot Settings", "Define the number of slots that will be available.")]
		public bool onlyLeader = false;
		[EditorHelp("Slots", "Define the number of slots in this container.\nIf 'Group' inventory is used, the slots are calculated by summing up the value for all active group members.\nIf 'Only Leader' is enabled, the slots are calculated using the leader instead of summing up for all members.\nUsing 'Individual' inventory will only use the individual combatant.\nPlease note: Using variables (global or object variables on combatants), enable 'Update Size By Variables' in 'Inventory > Inventory Settings' to automatically update the slots on variable changes.")]
		public FloatValue<GameObjectSelection> slots = new FloatValue<GameObjectSelection>();
		// Read only in the InventoryContainer constructor, which creates the remember list just
		// when this is true, so changing it later does not affect existing containers.
		[EditorHelp("Remember Lost", "Remember items that where lost due to reducing the slot count.\nRemembered items will automatically occupy an empty slot when it becomes available.")]
		[EditorSeparator]
		[EditorTitleLabel("Lost Items")]
		public bool rememberLost = false;
		// Only takes effect when the parent inventory's showNotifications is also on. It covers
		// removing lost shortcuts and re-adding remembered ones.
		[EditorHelp("Show Notification", "Show the inventory notifications when adding/removing lost items.")]
		public bool lostShowNotification = true;
		[EditorHelp("Show Console", "Show the inventory console texts when adding/removing lost items.")]
		[EditorEndFoldout]
		public bool lostShowConsole = true;

		// These kind flags are the first gate in IsAllowed, so a shortcut of a disabled kind is
		// rejected before any item type is checked.
		[EditorHelp("Currencies", "Currencies can be stored in this container.")]
		[EditorFoldout("Items", "Define which kind of items, equipment, etc. can be stored in this container.")]
		public bool currencies = false;
		// Even when enabled, items whose setting is marked hidden are rejected by IsAllowed.
		[EditorHelp("Items", "Items can be stored in this container.")]
		public bool items = true;
		[EditorHelp("Equipment", "Equipment can be stored in this container.")]
		public bool equipment = true;
		[EditorHelp("AI Behaviours", "AI behaviours can be stored in this container.")]
		public bool aiBehaviours = false;
		[EditorHelp("AI Rulesets", "AI rulesets can be stored in this container.")]
		public bool aiRulesets = false;
		[EditorHelp("Crafting Recipes", "Crafting can be stored in this container.")]
		[EditorEndFoldout]
		public bool craftingRecipes = false;
		// Passed as the parent-check flag to IsItemType for every listed item type.
		[EditorHelp("Use Sub-Types", "The sub-types of the defined item types will also be allowed.", "")]
		[EditorFoldout("Item Types", "Optionally limit the items, equipment, etc. that can be stored in this container to defined item types.\nDon't add any item types to allow all item types.")]
		public bool useSubTypes = true;
		[EditorHelp("Item Type", "Select the item type that will be allowed.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Item Type", "Adds an item type that can be stored in this container.\nDon't add any item types to allow all item types.", "", "Remove", "Removes the item type.", "", foldout=true, foldoutText=new string[]{"Item Type", "Select the item type that will be allowed.", ""}, isCopy=true, isMove=true)]
		public AssetSelection<ItemTypeAsset>[] itemType = new AssetSelection<ItemTypeAsset>[0];

		// When true, ShowFreeSlotNotification uses the notifications field below instead of the
		// global container notifications.
		[EditorHelp("Own Notifications", "Override the default notifications defined in the general settings.")]
		[EditorFoldout("Notifications", "Optionally override the default notifications defined in the general settings.")]
		public bool ownNotifications = false;
		[EditorEndFoldout]
		[EditorCondition("ownNotifications", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		public InventoryContainerNotifications notifications;
		
		/// <summary>
		/// Indicates if the given shortcut is allowed.
		/// </summary>
		/// <returns><c>true</c> if the shortcut is allowed; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool IsAllowed(IInventoryShortcut shortcut)
		{
			// A null shortcut fails every type test and returns false. For example, with items on
			// and an ItemShortcut of a hidden item, the whole condition is false.
			if ((this.currencies && shortcut is CurrencyShortcut) || (this.items && shortcut is ItemShortcut && !((ItemShortcut)shortcut).Setting.hidden) || (this.equipment && shortcut is EquipShortcut) || (this.aiBehaviours && shortcut is AIBehaviourShortcut) || (this.aiRulesets && shortcut is AIRulesetShortcut) || (this.craftingRecipes && shortcut is CraftingRecipeShortcut))
			{
				// An empty list means any item type passes once the kind check succeeded.
				if (this.itemType.Length > 0)
				{
					for (int i = 0; i < this.itemType.Length; i++)
					{
						// Entries with no stored asset are skipped, so a list holding only empty
						// selections rejects every shortcut.
						if (this.itemType[i].StoredAsset != null && shortcut.IsItemType(this.itemType[i].StoredAsset.Settings, this.useSubTypes))
						{
							return true;
						}
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}
	}
}
