using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Item box inventory.
	/// </summary>
	public class ItemBoxInventory : Inventory
	{
		/// <summary>
		/// The item box data.
		/// </summary>
		protected ItemBoxData itemBox;
		/// <summary>
		/// The combatant inventory.
		/// </summary>
		protected CombatantInventory combatants;

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemBoxInventory"/> class.
		/// </summary>
		/// <param name="itemBox">Item box.</param>
		public ItemBoxInventory(ItemBoxData itemBox)
		{
			this.itemBox = itemBox;
			// The stack mode comes from the global item box settings, not from the individual box.
			this.useStackType = ORK.InventorySettings.itemBoxCollection.useInventoryAddType;
			// Space is refreshed once on creation so the limit reflects the box data from the
			// start.
			this.UpdateSize();
		}

		/// <summary>
		/// Get all objects of the inventory.
		/// </summary>
		public override IContent GetContent()
		{
			if(this.itemBox != null)
			{
				// The content is that of the box data; with no box, the inventory reports no
				// content.
				return this.itemBox.Content;
			}
			return null;
		}

		/// <summary>
		/// Gets the combatant inventory.
		/// </summary>
		/// <value>The combatants.</value>
		public virtual CombatantInventory Combatants
		{
			get
			{
				// Created lazily on first access; the guards throughout this class check the
				// field, not the property, so that reading never creates the collection as a side
				// effect.
				if(this.combatants == null)
				{
					// The collection reports changes through the same item list callbacks as the
					// other goods, so listeners see combatants as normal inventory entries.
					this.combatants = new CombatantInventory(this, this.AddToItemList, this.RemoveFromItemList);
				}
				return this.combatants;
			}
		}

		/// <summary>
		/// Gets the item box.
		/// </summary>
		/// <value>The item box.</value>
		public virtual ItemBoxData ItemBox
		{
			get
			{
				return this.itemBox;
			}
		}

		/// <summary>
		/// Removes all items from the inventory.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			// The field is checked rather than the property so that clearing does not create an
			// empty collection.
			if(this.combatants != null)
			{
				this.combatants.Clear();
			}
		}

		/// <summary>
		/// Gets the count from all inherited lists.
		/// </summary>
		/// <value>The count.</value>
		public override int Count
		{
			get
			{
				int count = base.Count;
				if(this.combatants != null)
				{
					// Combatants add to the total count; for example, 3 goods plus 2 combatants
					// gives 5.
					count += this.combatants.Count;
				}
				return count;
			}
		}

		/// <summary>
		/// Checks if data has changed.
		/// </summary>
		/// <param name="checkCurrency">Check the currency data.</param>
		/// <param name="checkItems">Check the item data.</param>
		/// <param name="checkEquipment">Check the equipment data.</param>
		/// <param name="checkAIBehaviours">Check the AI behaviour data.</param>
		/// <param name="checkAIRulesets">Check the AI ruleset data.</param>
		/// <param name="checkCraftingRecipes">Check the crafting recipes data.</param>
		public override void CheckDataChanged(bool checkCurrency, bool checkItems, bool checkEquipment, bool checkAIBehaviours, bool checkAIRulesets, bool checkCraftingRecipes)
		{
			base.CheckDataChanged(checkCurrency, checkItems, checkEquipment, checkAIBehaviours, checkAIRulesets, checkCraftingRecipes);
			if(checkItems && this.combatants != null)
			{
				this.Combatants.CheckDataChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is empty.
		/// </summary>
		/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
		public override bool IsEmpty
		{
			get
			{
				// A box whose combatant collection was never created counts as empty for
				// combatants.
				return (base.IsEmpty && (this.combatants == null || this.Combatants.IsEmpty));
			}
		}

		/// <summary>
		/// Is this inventory has a space limit?
		/// </summary>
		/// <value><c>true</c> if has limit; otherwise, <c>false</c>.</value>
		public override bool HasLimit
		{
			get
			{
				// Without box data there is never a limit, whatever the box settings would say.
				return (this.itemBox != null && this.itemBox.UseSpaceLimit);
			}
		}
		
		/// <summary>
		/// Determines whether this instance can collect the specified item and quantity.
		/// </summary>
		/// <returns><c>true</c> if this instance can collect the specified item and quantity; otherwise, <c>false</c>.</returns>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity.</param>
		public override bool CanCollect (IShortcut item, int quantity)
		{
			if(item is CombatantShortcut)
			{
				// Combatants bypass space and quantity checks and can always be collected.
				return true;
			}
			return base.CanCollect (item, quantity);
		}

		/// <summary>
		/// Checks the space.
		/// </summary>
		/// <returns><c>true</c>, if space was checked, <c>false</c> otherwise.</returns>
		/// <param name="space">Space.</param>
		/// <param name="add">Add.</param>
		public override bool CheckSpace(float space, bool add)
		{
			bool result = true;
			if(this.HasLimit)
			{
				// The total is re-read from the box on every check, so changes to the box limit
				// apply at once.
				this.totalSpace = 0.0f;
				if(this.itemBox != null)
				{
					this.totalSpace = this.itemBox.SpaceLimit;
					if(this.occupiedSpace + space > this.totalSpace)
					{
						// Over the limit, only non-positive space is allowed, so freeing space
						// always succeeds. For example, with a limit of 10 and 8 occupied, +3
						// fails and -3 passes.
						result = (space <= 0.0f);
					}
					if(result && add)
					{
						// Occupied space only changes when the check passed and add is true; with
						// add false, this is a pure query.
						this.occupiedSpace += space;
					}
				}
			}
			else if(add)
			{
				// Without a limit, space is still tracked so that enabling a limit later starts
				// from the real occupation.
				this.occupiedSpace += space;
			}
			return result;
		}

		//containers
		/// <summary>
		/// Determines whether this instance has containers.
		/// </summary>
		/// <value><c>true</c> if this instance has containers; otherwise, <c>false</c>.</value>
		public override bool HasContainers
		{
			get
			{
				// Container slots are used only when the box has a collector whose settings enable
				// them.
				return (this.itemBox != null && this.itemBox.Collector != null && this.itemBox.Collector.settings.useContainerSlots);
			}
		}

		/// <summary>
		/// Inits the containers.
		/// </summary>
		protected override void InitContainers()
		{
			if(this.container == null)
			{
				// A single container with no asset serves as the backpack; an existing array is
				// kept.
				this.container = new InventoryContainer[]
				{
					new InventoryContainer(this, null)	//create backpack
				};
			}
		}

		//inherited list of all items/shortcuts
		/// <summary>
		/// Gets all shortcuts matching the filter.
		/// </summary>
		/// <param name="addCurrency">Should currencies be added?</param>
		/// <param name="addEmptyCurrency">Should currencies with a quantity of 0 or lower be added?</param>
		/// <param name="addItems">Should items be added?</param>
		/// <param name="addEquipment">Should equipment be added?</param>
		/// <param name="equipmentLevelCheck">Check for equipment level.</param>
		/// <param name="addAIBehaviours">Should ai behaviours be added?</param>
		/// <param name="addAIRulesets">Should ai rulesets be added?</param>
		/// <param name="addCraftingRecipes">Should crafting recipes be added?</param>
		/// <param name="itemType">Filter item data by item type?</param>
		/// <param name="checkParent">If using an item type, check all parent item types too?</param>
		/// <param name="list">Result list.</param>
		public override void GetAll(bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, ItemType itemType, bool checkParent, ref List<IShortcut> list)
		{
			base.GetAll(addCurrency, addEmptyCurrency, addItems, addEquipment, equipmentLevelCheck, addAIBehaviours, addAIRulesets, addCraftingRecipes, itemType, checkParent, ref list);
			// Combatants are listed only together with items and follow the same item type filter.
			if(addItems && this.combatants != null)
			{
				this.Combatants.GetByItemType(itemType, checkParent, ref list);
			}
		}

		/// <summary>
		/// Gets all shortcuts matching the filter.
		/// </summary>
		/// <param name="addCurrency">Should currencies be added?</param>
		/// <param name="addEmptyCurrency">Should currencies with a quantity of 0 or lower be added?</param>
		/// <param name="addItems">Should items be added?</param>
		/// <param name="addEquipment">Should equipment be added?</param>
		/// <param name="equipmentLevelCheck">Check for equipment level.</param>
		/// <param name="addAIBehaviours">Should ai behaviours be added?</param>
		/// <param name="addAIRulesets">Should ai rulesets be added?</param>
		/// <param name="addCraftingRecipes">Should crafting recipes be added?</param>
		/// <param name="itemType">Filter item data by item type?</param>
		/// <param name="checkParent">If using an item type, check all parent item types too?</param>
		/// <param name="list">Result list.</param>
		public override void GetAll(bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, ItemType itemType, bool checkParent, ref List<IInventoryShortcut> list)
		{
			base.GetAll(addCurrency, addEmptyCurrency, addItems, addEquipment, equipmentLevelCheck, addAIBehaviours, addAIRulesets, addCraftingRecipes, itemType, checkParent, ref list);
			if(addItems && this.combatants != null)
			{
				this.Combatants.GetByItemType(itemType, checkParent, ref list);
			}
		}
		
		/// <summary>
		/// Add the specified item.
		/// </summary>
		/// <param name="item">Item shortcut..</param>
		/// <param name="showNotification">Show ingame notification.</param>
		/// <param name="showConsole">Show console message.</param>
		/// <param name="markNewContent">Mark as new content.</param>
		public override bool Add(IShortcut item, bool showNotification, bool showConsole, bool markNewContent)
		{
			if(item is ShopWrapperShortcut)
			{
				// Shop wrappers are unwrapped so that the wrapped good is stored, not the wrapper.
				item = ((ShopWrapperShortcut)item).Shortcut;
			}

			//combatant
			if(item is CombatantShortcut)
			{
				// The collection is created through the property when the first combatant is
				// added.
				if(this.Combatants != null)
				{
					return this.Combatants.Add((CombatantShortcut)item, showNotification, showConsole, markNewContent);
				}
				return false;
			}

			return base.Add (item, showNotification, showConsole, markNewContent);
		}

		/// <summary>
		/// Removes an object from the inventory.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="showNotification">Should show notification.</param>
		/// <param name="showConsole">Should show console.</param>
		public override void Remove(IShortcut item, int quantity, bool showNotification, bool showConsole)
		{
			if(item is ShopWrapperShortcut)
			{
				item = ((ShopWrapperShortcut)item).Shortcut;
			}
			// A quantity of -1 means the whole quantity of the given shortcut.
			if(quantity == -1)
			{
				// This runs after unwrapping, so the count comes from the wrapped good.
				quantity = item.Quantity;
			}
			
			//combatant
			if(item is CombatantShortcut)
			{
				if(this.combatants != null)
				{
					this.Combatants.Remove((CombatantShortcut)item, quantity, showNotification, showConsole);
				}
			}
			else
			{
				base.Remove (item, quantity, showNotification, showConsole);
			}
		}
		
		//checks
		/// <summary>
		/// Checks if this inventory has the specified item.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity.</param>
		public override bool Has(IShortcut item, int quantity)
		{
			// This method does not unwrap shop wrappers, unlike Add, Remove and GetCount, so a
			// wrapped combatant goes to the base check.
			if(quantity == -1)
			{
				quantity = item.Quantity;
			}
			
			//combatant
			if(item is CombatantShortcut)
			{
				if(this.combatants != null)
				{
					// The match is by combatant setting, not by instance, so any combatant of the
					// same setting counts.
					return this.Combatants.Contains(((CombatantShortcut)item).Setting, quantity);
				}
				return false;
			}

			return base.Has (item, quantity);
		}
		
		/// <summary>
		/// Gets the amount of an item.
		/// </summary>
		/// <returns>The count.</returns>
		/// <param name="item">Item.</param>
		public override int GetCount(IShortcut item)
		{
			if(item is ShopWrapperShortcut)
			{
				item = ((ShopWrapperShortcut)item).Shortcut;
			}
			
			//combatant
			if(item is CombatantShortcut)
			{
				if(this.combatants != null)
				{
					return this.Combatants.GetCount(((CombatantShortcut)item).Setting);
				}
				return 0;
			}

			return base.GetCount (item);
		}

		/// <summary>
		/// Gets the overall count by filter.
		/// </summary>
		/// <returns>The count.</returns>
		/// <param name="addCurrency">Should currencies be added?</param>
		/// <param name="addItems">Should items be added?</param>
		/// <param name="addEquipment">Should equipment be added?</param>
		/// <param name="equipmentLevelCheck">Check for equipment level.</param>
		/// <param name="addAIBehaviours">Should ai behaviours be added?</param>
		/// <param name="addAIRulesets">Should ai rulesets be added?</param>
		/// <param name="addCraftingRecipes">Should crafting recipes be added?</param>
		/// <param name="itemType">Filter item data by item type?</param>
		/// <param name="checkParent">If using an item type, check all parent item types too?</param>
		public override int GetCount(bool addCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, ItemType itemType, bool checkParent)
		{
			int result = base.GetCount(addCurrency, addItems, addEquipment, equipmentLevelCheck, addAIBehaviours, addAIRulesets, addCraftingRecipes, itemType, checkParent);
			if(addItems && this.combatants != null)
			{
				result += this.Combatants.GetCount(itemType, checkParent);
			}
			return result;
		}
		
		/// <summary>
		/// Gets the allowed count of an shortcut.
		/// </summary>
		/// <returns>The allowed count.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public override int GetAllowedCount(IShortcut shortcut)
		{
			//combatant
			if(shortcut is CombatantShortcut)
			{
				// -1 here means no limit on the count of combatants.
				return -1;
			}

			return base.GetAllowedCount(shortcut);
		}

		//type
		/// <summary>
		/// Removes an item type.
		/// </summary>
		/// <param name="itemType">Item type.</param>
		/// <param name="removeSubTypes">Remove sub types?</param>
		/// <param name="removeCurrency">Remove currencies?</param>
		/// <param name="removeItems">Remove items?</param>
		/// <param name="removeEquipment">Remove equipment?</param>
		/// <param name="removeAIBehaviours">Remove AI behaviours?</param>
		/// <param name="removeAIRulesets">Remove AI rulesets?</param>
		/// <param name="removeCraftingRecipes">Remove crafting recipes?</param>
		/// <param name="showNotification">Should show notification.</param>
		/// <param name="showConsole">Show console message.</param>
		public override void RemoveItemType(ItemType itemType, bool removeSubTypes, bool removeCurrency, bool removeItems, bool removeEquipment, bool removeAIBehaviours, bool removeAIRulesets, bool removeCraftingRecipes, 
		                                    bool showNotification, bool showConsole)
		{
			base.RemoveItemType(itemType, removeSubTypes, removeCurrency, removeItems, removeEquipment, removeAIBehaviours, removeAIRulesets, removeCraftingRecipes, showNotification, showConsole);
			// Combatants are removed by item type only when items are removed.
			if(removeItems && this.combatants != null)
			{
				this.Combatants.RemoveItemType(itemType, removeSubTypes, showNotification, showConsole);
			}
		}
		
		/// <summary>
		/// Gets all assigned item types of all inherited objects and all sub types from these.
		/// </summary>
		/// <returns>The item types.</returns>
		/// <param name="onlySellable">Only sellable item types?</param>
		/// <param name="addCurrency">Should currencies be added?</param>
		/// <param name="addEmptyCurrency">Should currencies with a quantity of 0 or lower be added?</param>
		/// <param name="addItems">Should items be added?</param>
		/// <param name="addEquipment">Should equipment be added?</param>
		/// <param name="equipmentLevelCheck">Check for equipment level.</param>
		/// <param name="addAIBehaviours">Should ai behaviours be added?</param>
		/// <param name="addAIRulesets">Should ai rulesets be added?</param>
		/// <param name="addCraftingRecipes">Should crafting recipes be added?</param>
		public override List<ItemType> GetItemTypes(bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes)
		{
			var list = base.GetItemTypes(onlySellable, addCurrency, addEmptyCurrency, addItems, addEquipment, equipmentLevelCheck, addAIBehaviours, addAIRulesets, addCraftingRecipes);
			if(addItems && this.combatants != null)
			{
				this.Combatants.GetItemTypes(ref list, onlySellable);
			}
			return list;
		}

		/// <summary>
		/// Gets all assigned item types relative to a specific item type.
		/// </summary>
		/// <returns>The item types.</returns>
		/// <param name="parentType">Parent type.</param>
		/// <param name="onlySellable">Only sellable item types?</param>
		/// <param name="addCurrency">Should currencies be added?</param>
		/// <param name="addEmptyCurrency">Should currencies with a quantity of 0 or lower be added?</param>
		/// <param name="addItems">Should items be added?</param>
		/// <param name="addEquipment">Should equipment be added?</param>
		/// <param name="equipmentLevelCheck">Check for equipment level.</param>
		/// <param name="addAIBehaviours">Should ai behaviours be added?</param>
		/// <param name="addAIRulesets">Should ai rulesets be added?</param>
		/// <param name="addCraftingRecipes">Should crafting recipes be added?</param>
		public override List<ItemType> GetItemTypes(ItemType parentType, bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes)
		{
			var list = base.GetItemTypes(parentType, onlySellable, addCurrency, addEmptyCurrency, addItems, addEquipment, equipmentLevelCheck, addAIBehaviours, addAIRulesets, addCraftingRecipes);
			if(addItems && this.combatants != null)
			{
				this.Combatants.GetItemTypes(parentType, ref list, onlySellable);
			}
			return list;
		}
		
		/// <summary>
		/// Checks if the inventory has new item types.
		/// </summary>
		/// <returns><c>true</c>, if new item types were has, <c>false</c> otherwise.</returns>
		/// <param name="checkParent">If using an item type, check all parent item types too?</param>
		/// <param name="types">Used names.</param>
		/// <param name="onlySellable">Use only sellable item types?</param>
		/// <param name="addItems">Should items be added?</param>
		/// <param name="addEquipment">Should equipment be added?</param>
		/// <param name="equipmentLevelCheck">Check for equipment level.</param>
		/// <param name="addAIBehaviours">Should ai behaviours be added?</param>
		/// <param name="addAIRulesets">Should ai rulesets be added?</param>
		/// <param name="addCraftingRecipes">Should crafting recipes be added?</param>
		public override bool HasNewItemTypes(bool checkParent, List<ItemType> types, bool onlySellable, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes)
		{
			// Combatants are checked first; the base check is skipped once they already report new
			// types.
			if ((addItems && this.combatants != null && this.Combatants.HasNewItemTypes(checkParent, types, onlySellable))
			    || base.HasNewItemTypes(checkParent, types, onlySellable, addItems, addEquipment, equipmentLevelCheck, addAIBehaviours, addAIRulesets, addCraftingRecipes))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks if the inventory has an item type.
		/// </summary>
		/// <returns><c>true</c>, if the item type was found, <c>false</c> otherwise.</returns>
		/// <param name="checkParent">If using an item type, check all parent item types too?</param>
		/// <param name="itemType">Item type.</param>
		/// <param name="onlySellable">Use only sellable item types?</param>
		/// <param name="addCurrency">Should currencies be added?</param>
		/// <param name="addEmptyCurrency">Should currencies with a quantity of 0 or lower be added?</param>
		/// <param name="addItems">Should items be added?</param>
		/// <param name="addEquipment">Should equipment be added?</param>
		/// <param name="equipmentLevelCheck">Check for equipment level.</param>
		/// <param name="addAIBehaviours">Should ai behaviours be added?</param>
		/// <param name="addAIRulesets">Should ai rulesets be added?</param>
		/// <param name="addCraftingRecipes">Should crafting recipes be added?</param>
		/// <param name="checkNewContent">Check for new content.</param>
		public override bool HasItemType(bool checkParent, ItemType itemType, bool onlySellable, bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, bool checkNewContent)
		{
			if((addItems && this.combatants != null && this.Combatants.HasItemType(checkParent, itemType, onlySellable, checkNewContent))
			   || base.HasItemType(checkParent, itemType, onlySellable, addCurrency, addEmptyCurrency, addItems, addEquipment, equipmentLevelCheck, addAIBehaviours, addAIRulesets, addCraftingRecipes, checkNewContent))
			{
				return true;
			}
			return false;
		}
		
		//data
		/// <summary>
		/// Save game data with load and save.
		/// </summary>
		public override DataObject SaveGame()
		{
			var data = base.SaveGame();
			// Combatants are saved only when item saving is on, and only if the collection exists.
			if(ORK.SaveGameSettings.saveItems && this.combatants != null)
			{
				data.Set("combatants", this.combatants.SaveGame());
			}
			return data;
		}

		/// <summary>
		/// Load game data with load and save.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void LoadGame(DataObject data)
		{
			base.LoadGame(data);
			if(data != null)
			{
				if(ORK.SaveGameSettings.saveItems)
				{
					// A missing combatants entry leaves the collection untouched; a present one
					// creates it through the property.
					var combatantData = data.GetFile("combatants");
					if(combatantData != null)
					{
						this.Combatants.LoadGame(combatantData);
					}
				}
			}
		}
		
		/// <summary>
		/// Combatant inventory.
		/// </summary>
		public class CombatantInventory : InventoryCollection<CombatantShortcut, CombatantSetting>
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="ItemBoxInventory+CombatantInventory"/> class.
			/// </summary>
			/// <param name="parent">Parent.</param>
			/// <param name="addToList">Raise method.</param>
			/// <param name="removeFromList">Raise method.</param>
			public CombatantInventory(Inventory parent, ItemListChange addToList, ItemListChange removeFromList)
				: base(parent, addToList, removeFromList)
			{
			}

			/// <summary>
			/// Gets the setting by a guid.
			/// </summary>
			/// <returns>The setting.</returns>
			/// <param name="guid">Guid.</param>
			protected override CombatantSetting GetSetting(string guid)
			{
				// Settings are resolved by guid from the global combatant data when loading.
				return ORK.Combatants.Get(guid);
			}
			
			//inherited
			/// <summary>
			/// Gets the shortcuts by an item type.
			/// </summary>
			/// <returns>The shortcuts.</returns>
			/// <param name="type">Item Type.</param>
			/// <param name="checkParent">Check for parents.</param>
			/// <param name="list">Result list.</param>
			public override void GetByItemTypeWithUnadded(ItemType type, bool checkParent, ref List<IInventoryShortcut> list)
			{
				// Combatants have no unadded state, so this is the same as the plain item type
				// lookup.
				base.GetByItemType(type, checkParent, ref list);
			}
			
			/// <summary>
			/// Raise a change.
			/// </summary>
			public override void AddNotification(CombatantShortcut shortcut, int addedQuantity, bool showNotification, bool showConsole)
			{
				this.parent.FireChanged(addedQuantity, shortcut, showNotification, showConsole);
			}

			/// <summary>
			/// Raise a change.
			/// </summary>
			public override void RemoveNotification(CombatantShortcut shortcut, int removedQuantity, bool showNotification, bool showConsole)
			{
				// Removals are reported as a negative change; for example, removing 2 fires -2.
				this.parent.FireChanged(-removedQuantity, shortcut, showNotification, showConsole);
			}
		}
	}
}
