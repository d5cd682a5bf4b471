using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
{
	//an '[System.Serializable]' for the Unity editor to display this script properly
	[System.Serializable]
	/// <summary>
	/// Settings on which inventory data is accessed.
	/// </summary>
	public class InventoryAccessSettings : BaseData
	{
		// ! serialized members
		[EditorHelp("Add Currency", "Currency will be added to the list.", "")]
		public bool addCurrency = false;
		
		/// <summary>
		/// Shown only while addCurrency is on; with addCurrency off this flag has no effect on the
		/// lists built here.
		/// </summary>
		[EditorHelp("Empty Currency", "Currency without any quantity will be added to the list.", "")]
		[EditorIndent()]
		[EditorCondition("addCurrency", true)]
		[EditorEndCondition()]
		public bool addEmptyCurrency = true;
		
		[EditorHelp("Add Items", "Items will be added to the list.", "")]
		public bool addItems = true;
		
		[EditorHelp("Add Equipment", "Equipment will be added to the list.", "")]
		public bool addEquipment = true;
		
		/// <summary>
		/// The EditorEndCondition(2) below closes both this condition and the addEquipment one, so
		/// the level check shows only when both are on.
		/// </summary>
		[EditorHelp("Limit Level", "Only use equipment that matches a level check.")]
		[EditorIndent()]
		[EditorCondition("addEquipment", true)]
		public bool checkEquipmentLevel = false;
		
		[EditorIndent()]
		[EditorCondition("checkEquipmentLevel", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public LevelValueCheck equipmentLevelCheck;

		[EditorHelp("Add AI Behaviours", "AI behaviours will be added to the list.", "")]
		public bool addAIBehaviours = false;
		
		[EditorHelp("Add AI Rulesets", "AI rulesets will be added to the list.", "")]
		public bool addAIRulesets = false;

		[EditorHelp("Add Crafting Recipes", "Crafting recipes will be added to the list.", "")]
		public bool addCraftingRecipes = false;

		/// <summary>
		/// Creates a new instance of InventoryAccessSettings.
		/// </summary>
		public InventoryAccessSettings()
		{
		}
		
		/// <summary>
		/// Creates a new instance of InventoryAccessSettings.
		/// </summary>
		/// <param name="addAll">If true, all types will be added to the list, otherwise false.</param>
		public InventoryAccessSettings(bool addAll)
		{
			// addEmptyCurrency keeps its default true and checkEquipmentLevel stays false, so
			// "all" means every content kind with no equipment level limit.
			if(addAll)
			{
				this.addCurrency = true;
				this.addItems = true;
				this.addEquipment = true;
				this.addAIBehaviours = true;
				this.addAIRulesets = true;
				this.addCraftingRecipes = true;
			}
		}

		/// <summary>
		/// Returns if any type is allowed to access.
		/// </summary>
		/// <value>True, if any type is allowd, otherwise false.</value>
		public bool Any
		{
			get
			{
				// addEmptyCurrency and checkEquipmentLevel only narrow the other flags, so they do
				// not count toward Any.
				return this.addCurrency || this.addItems || this.addEquipment || this.addAIBehaviours || this.addAIRulesets || this.addCraftingRecipes;
			}
		}
		
		/// <summary>
		/// Checks if a shortcut can be added.
		/// </summary>
		/// <param name="shortcut">Shortcut to check.</param>
		/// <returns>True, if the shortcut can be used, otherwise false.</returns>
		public bool IsShortcut(IShortcut shortcut)
		{
			// Type order matters only if a shortcut class derives from another listed here; the
			// first match decides and unknown kinds return false.
			if(shortcut is CurrencyShortcut)
			{
				return this.addCurrency;
			}
			else if(shortcut is ItemShortcut)
			{
				return this.addItems;
			}
			else if(shortcut is EquipShortcut)
			{
				// The level check applies only when enabled; with it off any equipment level
				// passes.
				return this.addEquipment && (!this.checkEquipmentLevel || this.equipmentLevelCheck.Check(((EquipShortcut)shortcut).Level));
			}
			else if(shortcut is AIBehaviourShortcut)
			{
				return this.addAIBehaviours;
			}
			else if(shortcut is AIRulesetShortcut)
			{
				return this.addAIRulesets;
			}
			else if(shortcut is CraftingRecipeShortcut)
			{
				return this.addCraftingRecipes;
			}
		
			return false;
		}
		
		/// <summary>
		/// Gets a level for a maximum level.
		/// </summary>
		/// <param name="max">Maximum level.</param>
		/// <returns>Level within the maximum level.</returns>
		public int GetEquipmentLevel(int max)
		{
			// Without a level check a random level from 1 to max inclusive is picked, since
			// Unity's int Random.Range excludes its upper bound; e.g. max 3 gives 1, 2 or 3, and
			// max 0 or 1 gives 1.
			return this.checkEquipmentLevel ? 
				this.equipmentLevelCheck.GetLevel(max) : 
				(max>1 ? UnityEngine.Random.Range(1, max+1) : 1);
		}
		
		/// <summary>
		/// Gets all items with a type.
		/// </summary>
		/// <param name="inventory">Inventory to check.</param>
		/// <param name="onlySellable">If true, only sellable item shortcuts are used, otherwise all.</param>
		/// <returns>The item type list.</returns>
		public List<ItemType> GetItemTypes(IInventoryExchange inventory, bool onlySellable)
		{
			// Passing null for the level check tells the inventory not to filter equipment by
			// level; the same convention is used by every call below.
			return inventory.GetItemTypes(onlySellable, this.addCurrency, this.addEmptyCurrency, 
				this.addItems, this.addEquipment, 
				this.checkEquipmentLevel ? this.equipmentLevelCheck : null, 
				this.addAIBehaviours, this.addAIRulesets, this.addCraftingRecipes);
		}
		
		/// <summary>
		/// Gets all items with a type. and a parent type.
		/// </summary>
		/// <param name="inventory">Inventory to check.</param>
		/// <param name="parentType">Parent of the item type to get the items of.</param>
		/// <param name="onlySellable">If true, only sellable item shortcuts are used, otherwise all.</param>
		/// <returns>The item type list.</returns>
		public List<ItemType> GetItemTypes(IInventoryExchange inventory, ItemType parentType, bool onlySellable)
		{
			return inventory.GetItemTypes(parentType, onlySellable, 
				this.addCurrency, this.addEmptyCurrency, 
				this.addItems, this.addEquipment, 
				this.checkEquipmentLevel ? this.equipmentLevelCheck : null, 
				this.addAIBehaviours, this.addAIRulesets, this.addCraftingRecipes);
		}	
		
		/// <summary>
		/// Checks if the inventory has a certain item shortcut type.
		/// </summary>
		/// <param name="inventory">Inventory to check.</param>
		/// <param name="checkParent">If true, all items with the item type and the parent type are included.</param>
		/// <param name="itemType">Item type to find.</param>
		/// <param name="onlySellable">If true, only sellable item shortcuts are used, otherwise all.</param>
		/// <param name="checkNewContent">If new content is activated, only valid content will be returned.</param>
		/// <returns>True, if the inventory has an item shortcut of the item type, otherwise false.</returns>
		public bool HasItemType(IInventoryExchange inventory, 
			bool checkParent, ItemType itemType, bool onlySellable, 
			bool checkNewContent)
		{
			return inventory.HasItemType(checkParent, itemType, onlySellable, 
				this.addCurrency, this.addEmptyCurrency, this.addItems, 
			this.addEquipment, this.checkEquipmentLevel ? this.equipmentLevelCheck : null, 
			this.addAIBehaviours, this.addAIRulesets, this.addCraftingRecipes, checkNewContent);
		}
		
		/// <summary>
		/// Checks if the inventory has a certain item type that is unadded and not displayed yet.
		/// </summary>
		/// <param name="inventory">Inventory to check.</param>
		/// <param name="checkParent">If true, all items with the item type and the parent type are included.</param>
		/// <param name="types">Item types to use.</param>
		/// <param name="onlySellable">If true, only sellable item shortcuts are used, otherwise all.</param>
		/// <returns>True, if there is at least one item.</returns>
		public bool HasNewItemTypes(IInventoryExchange inventory, 
			bool checkParent, List<ItemType> types, bool onlySellable)
		{
			// No currency flags are passed here, so currency never counts as new content.
			return inventory.HasNewItemTypes(checkParent, types, onlySellable, 
				this.addItems, this.addEquipment, 
				this.checkEquipmentLevel ? this.equipmentLevelCheck : null, 
				this.addAIBehaviours, this.addAIRulesets, this.addCraftingRecipes);
		}

		/// <summary>
		/// Gets all items with a type.
		/// </summary>
		/// <param name="inventory">Inventory to get the items from.</param>
		/// <param name="itemType">Item type to get the items of.</param>
		/// <param name="checkParent">If true, all items with the item type and the parent type are included.</param>
		/// <param name="list">List to save the items to.</param>
		public void GetAll(Inventory inventory, ItemType itemType, bool checkParent, 
			ref List<IShortcut> list)
		{
			inventory.GetAll(this.addCurrency, this.addEmptyCurrency, 
				this.addItems, this.addEquipment,
				this.checkEquipmentLevel ? this.equipmentLevelCheck : null, 
				this.addAIBehaviours, this.addAIRulesets, this.addCraftingRecipes,
				itemType, checkParent, ref list);
		}
		
		/// <summary>
		/// Gets all items with a type.
		/// </summary>
		/// <param name="inventory">Inventory to get the items from.</param>
		/// <param name="itemType">Item type to get the items of.</param>
		/// <param name="checkParent">If true, all items with the item type and the parent type are included.</param>
		/// <param name="list">List to save the items to.</param>
		public void GetAll(IInventoryExchange inventory, ItemType itemType, bool checkParent, 
			ref List<IInventoryShortcut> list)
		{
			inventory.GetAll(this.addCurrency, this.addEmptyCurrency, 
				this.addItems, this.addEquipment,
				this.checkEquipmentLevel ? this.equipmentLevelCheck : null, 
				this.addAIBehaviours, this.addAIRulesets, this.addCraftingRecipes,
				itemType, checkParent, ref list);
		}
		
		/// <summary>
		/// Gets all items with a type, including items that are unadded.
		/// </summary>
		/// <param name="inventory">Inventory to get the items from.</param>
		/// <param name="itemType">Item type to get the items of.</param>
		/// <param name="checkParent">If true, all items with the item type and the parent type are included.</param>
		/// <param name="list">List to save the items to.</param>
		public void GetAllWithUnadded(Inventory inventory, ItemType itemType, bool checkParent, 
			ref List<IInventoryShortcut> list)
		{
			inventory.GetAllWithUnadded(this.addCurrency, this.addEmptyCurrency, 
				this.addItems, this.addEquipment,
				this.checkEquipmentLevel ? this.equipmentLevelCheck : null, 
				this.addAIBehaviours, this.addAIRulesets, this.addCraftingRecipes,
				itemType, checkParent, ref list);
		}
		
		/// <summary>
		/// Gets all items with a type.
		/// </summary>
		/// <param name="container">Container to get the items from.</param>
		/// <param name="itemType">Item type to get the items of.</param>
		/// <param name="checkParent">If true, all items with the item type and the parent type are included.</param>
		/// <param name="list">List to save the items to.</param>
		public void GetAll(InventoryContainer container, ItemType itemType, 
			bool checkParent, ref List<IShortcut> list)
		{
			container.GetAll(this.addCurrency, this.addEmptyCurrency, 
				this.addItems, this.addEquipment,
				this.checkEquipmentLevel ? this.equipmentLevelCheck : null, 
				this.addAIBehaviours, this.addAIRulesets, this.addCraftingRecipes,
				itemType, checkParent, ref list);
		}
		
		/// <summary>
		/// Checks if the inventory data changed.
		/// </summary>
		/// <param name="inventory">Inventory to check.</param>
		public void CheckDataChanged(IInventoryExchange inventory)
		{
			// Only the kind flags are passed; empty currency and level limits do not change which
			// data counts as changed.
			inventory.CheckDataChanged(
				this.addCurrency, this.addItems, 
				this.addEquipment, this.addAIBehaviours, 
				this.addAIRulesets, this.addCraftingRecipes);
		}
		
		/// <summary>
		/// Gets the available item counts
		/// </summary>
		/// <returns>The item count.</returns>
		/// <param name="inventory">Inventory to get the items from.</param>
		/// <param name="type">Type to check.</param>
		/// <param name="checkParent">If true, all items with the item type and the parent type are included.</param>
		public int GetCount(Inventory inventory, ItemType type, bool checkParent)
		{
			// Counts pass no addEmptyCurrency flag, unlike the listing calls.
			return inventory.GetCount(this.addCurrency, 
				this.addItems, this.addEquipment,
				this.checkEquipmentLevel ? this.equipmentLevelCheck : null, 
				this.addAIBehaviours, this.addAIRulesets, this.addCraftingRecipes,
				type, checkParent);
		}
		
		/// <summary>
		/// Gets all item settings of a type.
		/// </summary>
		/// <param name="type">Type to check.</param>
		/// <param name="checkParent">If true, all items with the item type and the parent type are included.</param>
		/// <returns>The item type list.</returns>
		public List<BaseLanguageData> GetAllSettings(ItemType type, bool checkParent)
		{
			// Reads the global settings rather than an inventory, so the list holds every defined
			// entry of the type, owned or not.
			List<BaseLanguageData> list = new List<BaseLanguageData>();
			if(this.addCurrency)
			{
				for(int i = 0; i < ORK.Currencies.Count; ++i)
				{
					Currency currency = ORK.Currencies.Get(i);
					if(currency.IsType(type, checkParent))
					{
						list.Add(currency);
					}
				}
			}
			if(this.addItems)
			{
				for(int i = 0; i < ORK.Items.Count; ++i)
				{
					Item item = ORK.Items.Get(i);
					if(item.IsType(type, checkParent))
					{
						list.Add(item);
					}
				}
			}
			if(this.addEquipment)
			{
				// Equipment qualifies only if it has at least as many levels as the lowest allowed
				// level; e.g. a minimum of 3 excludes equipment with 2 levels. Without a level
				// check the minimum is 1, so only equipment with no levels is left out.
				int level = (this.checkEquipmentLevel ? 
					this.equipmentLevelCheck.GetMinLevel() : 1);
				for(int i = 0; i < ORK.Equipment.Count; ++i)
				{
					Equipment equipment = ORK.Equipment.Get(i);
					if(level <= equipment.level.Length && equipment.IsType(type, checkParent))
					{
						list.Add(equipment);
					}
				}
			}
			if(this.addAIBehaviours)
			{
				for(int i = 0; i < ORK.AIBehaviours.Count; ++i)
				{
					AIBehaviour behaviour = ORK.AIBehaviours.Get(i);
					if(behaviour.IsItemType(type, checkParent))
					{
						list.Add(behaviour);
					}
				}
			}
			if(this.addAIRulesets)
			{
				for(int i = 0; i < ORK.AIRulesets.Count; ++i)
				{
					AIRuleset ruleset = ORK.AIRulesets.Get(i);
					if(ruleset.IsItemType(type, checkParent))
					{
						list.Add(ruleset);
					}
				}
			}
			if(this.addCraftingRecipes)
			{
				for(int i = 0; i < ORK.CraftingRecipes.Count; ++i)
				{
					CraftingRecipe recipe = ORK.CraftingRecipes.Get(i);
					if(recipe.IsItemType(type, checkParent))
					{
						list.Add(recipe);
					}
				}
			}
			return list;
		}
	}
}
