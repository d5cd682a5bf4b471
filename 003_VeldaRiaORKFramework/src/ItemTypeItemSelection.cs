/*
 * Selects items by item type rather than by a single item, so each operation works on a random
 * pick, or a count, among the settings and inventory entries of that type, with sub-types included
 * when useSubTypes is set. inventoryAccess does the filtering: it lists matching settings for
 * CreateShortcut and matching stacks in an inventory or container for the lookup, count and
 * removal methods. Most methods first need a stored item type asset, and without one they return
 * null, false or 0, or do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Item Type", "An item type is used.\nUses a random item, equipment, currency, crafting recipe, AI behaviour " +
		"or AI ruleset of the defined item type.\nDepending on where it's used, this'll generate a random item, get a random item of " +
		"the type from an inventory, check if an item of the type is in an inventory, etc.")]
	public class ItemTypeItemSelection : BaseItemSelection
	{
		[EditorHelp("Item Type", "Select the item type that will be used.")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();
		
		[EditorHelp("Use Sub-Types", "The sub-types of the defined item type will also be used.", "")]
		[EditorIndent]
		public bool useSubTypes = false;
		[EditorSeparator]
		public InventoryAccessSettings inventoryAccess = new InventoryAccessSettings();

		//! @cond
		public ItemTypeItemSelection()
		{
		}
		
		public override string ToString()
		{
			return this.itemType.ToString();
		}
		
		public override BaseLanguageData GetSettings()
		{
			if (this.itemType.StoredAsset != null) return this.itemType.StoredAsset.Settings;
			return null;
		}
		
		public override IContent GetTypeContent()
		{
			if (this.itemType.StoredAsset != null) return this.itemType.StoredAsset.Settings;
			return null;
		}
		
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// An item type offers no portrait, so this always returns null.
			return null;
		}

		public override string FormatQuantity(int quantity)
		{
			if (this.itemType.StoredAsset != null)
			{
				return this.itemType.StoredAsset.Settings.FormatQuantity(quantity);
			}
			// Without an item type, quantities use the global item quantity format from the text
			// display settings.
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}

		public override IShortcut CreateShortcut(int quantity)
		{
			if (this.itemType.StoredAsset != null)
			{
				List<BaseLanguageData> allSettings = this.inventoryAccess.GetAllSettings(this.itemType.StoredAsset.Settings, this.useSubTypes);
				if (allSettings.Count > 0)
				{
					// Random.Range with int arguments excludes the maximum, so the index runs from
					// 0 to Count - 1; with 3 settings it is 0, 1 or 2.
					BaseLanguageData random = allSettings[UnityEngine.Random.Range(0, allSettings.Count)];
					// The type checks run in this order and the first match builds the shortcut; a
					// type not listed here gives null.
					if (random is Currency)
					{
						return new CurrencyShortcut((Currency)random, quantity);
					}
					
					if (random is Item)
					{
						return new ItemShortcut((Item)random, quantity);
					}
					
					if (random is Equipment)
					{
						Equipment equipment = (Equipment)random;
						// The level comes from inventoryAccess, given the number of defined
						// levels. Only a result from 1 to that count builds an equipment shortcut:
						// with 3 levels, a result of 0 or 4 falls through to the remaining checks.
						int level = this.inventoryAccess.GetEquipmentLevel(equipment.level.Length);
						if (level >= 1 && level <= equipment.level.Length)
						{
							return new EquipShortcut(equipment, level, quantity);
						}
					}
					
					if (random is AIBehaviour)
					{
						return new AIBehaviourShortcut((AIBehaviour)random, quantity);
					}
					
					if (random is AIRuleset)
					{
						return new AIRulesetShortcut((AIRuleset)random, quantity);
					}
					
					if (random is CraftingRecipe)
					{
						return new CraftingRecipeShortcut((CraftingRecipe)random, quantity);
					}
				}
			}

			return null;
		}

		public override bool IsShortcut(IShortcut shortcut)
		{
			if (shortcut is IInventoryShortcut && this.itemType.StoredAsset != null)
			{
				// Both tests must pass: the shortcut's own item type check, with sub-types if
				// enabled, and the inventory access filter.
				return ((IInventoryShortcut)shortcut).IsItemType(this.itemType.StoredAsset.Settings, this.useSubTypes) && this.inventoryAccess.IsShortcut(shortcut);
			}
			
			return false;
		}

		public override bool HasInInventory(Inventory inventory, int quantity)
		{
			if (this.itemType.StoredAsset != null)
			{
				return this.inventoryAccess.HasItemType(inventory,
					this.useSubTypes, this.itemType.StoredAsset.Settings, false, false);
			}
			
			return false;
		}

		public override IShortcut GetFromInventory(Inventory inventory)
		{
			if (this.itemType.StoredAsset != null)
			{
				List<IShortcut> list = new List<IShortcut>();
				this.inventoryAccess.GetAll(inventory, this.itemType.StoredAsset.Settings, this.useSubTypes, ref list);
				if (list.Count > 0)
				{
					// Picks one random stack among all matching ones, without regard to that
					// stack's quantity.
					return list[UnityEngine.Random.Range(0, list.Count)];
				}
			}
			return null;
		}

		public override void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list)
		{
			if (this.itemType.StoredAsset != null)
			{
				List<IShortcut> tmp = new List<IShortcut>();
				this.inventoryAccess.GetAll(inventory, this.itemType.StoredAsset.Settings, this.useSubTypes, ref tmp);
				if (tmp.Count > 0)
				{
					// Adds one random matching stack, or nothing when none match; entries already
					// in the caller's list are kept.
					list.Add(tmp[UnityEngine.Random.Range(0, tmp.Count)]);
				}
			}
		}

		public override void GetFromInventoryContainer(InventoryContainer container, int quantity, ref List<IShortcut> list)
		{
			if (this.itemType.StoredAsset != null)
			{
				List<IShortcut> tmp = new List<IShortcut>();
				this.inventoryAccess.GetAll(container, this.itemType.StoredAsset.Settings, this.useSubTypes, ref tmp);
				if (tmp.Count > 0)
				{
					list.Add(tmp[UnityEngine.Random.Range(0, tmp.Count)]);
				}
			}

		}

		public override int GetInventoryCount(Inventory inventory)
		{
			if (this.itemType.StoredAsset != null)
			{
				return this.inventoryAccess.GetCount(inventory, this.itemType.StoredAsset.Settings, this.useSubTypes);
			}
			
			return 0;
		}

		public override void RemoveFromInventory(Inventory inventory, int quantity, bool showNotification, bool showConsole)
		{
			if (this.itemType.StoredAsset == null)
			{
				return;
			}
			List<IShortcut> list = new List<IShortcut>();
			this.inventoryAccess.GetAll(inventory, this.itemType.StoredAsset.Settings, this.useSubTypes, ref list);
			if (list.Count > 0)
			{
				// Stacks are drawn at random without repeats, and each is dropped from the local
				// list once used. The loop ends when the quantity is met or every matching stack
				// has been drawn.
				while (quantity > 0 && list.Count > 0)
				{
					int rndIndex = UnityEngine.Random.Range(0, list.Count);
					IShortcut shortcut = list[rndIndex];
					list.RemoveAt(rndIndex);
					// Takes as much of the drawn stack as is still needed. Asking for 5 with
					// stacks of 4 and 3: drawing the 4 first removes 4, then 1 from the 3; drawing
					// the 3 first removes 3, then 2 from the 4.
					int removeQuantity = Mathf.Min(shortcut.Quantity, quantity);
					inventory.RemoveAccess(shortcut, removeQuantity, showNotification, showConsole);
					// Subtracts the quantity taken from this stack; once this reaches zero
					// or below the loop ends.
					quantity -= removeQuantity;
				}
			}
		}
		//! @endcond
	}
}
