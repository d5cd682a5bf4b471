using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	public class CraftingInventory : InventoryCollection<CraftingRecipeShortcut, CraftingRecipe>
	{
		protected SubTypeHandler<CraftingTypeAsset, CraftingType> craftingTypes;

		protected Makinom.Notify craftingListChangedHandler;
		public event Makinom.Notify CraftingListChanged
		{
			add { this.craftingListChangedHandler = (Makinom.Notify)Delegate.Combine(this.craftingListChangedHandler, value); }
			remove { this.craftingListChangedHandler = (Makinom.Notify)Delegate.Remove(this.craftingListChangedHandler, value); }
		}
		protected List<IShortcut> craftingItemList = new List<IShortcut>();
		protected int craftingListCreated = 0;
		/// <summary>
		/// Creates a new CraftingInventory.
		/// </summary>
		/// <param name="parent">Reference to the parent of the inventory (for callbacks).</param>
		/// <param name="addToList">The method called when adding to the list.</param>
		/// <param name="removeFromList">The method called when removing from the list.</param>
		public CraftingInventory(Inventory parent, ItemListChange addToList, ItemListChange removeFromList) : base(parent, addToList, removeFromList)
		{
			// The handler receives UpdateLists as its callback, so it can refresh the type filters
			// when it needs them.
			this.craftingTypes = new SubTypeHandler<CraftingTypeAsset, CraftingType>(this.UpdateLists);
		}
		/// <summary>
		/// Overrides base method for finding the crafting recipe setting based on a guid.
		/// </summary>
		/// <param name="guid">The guid of the crafting recipe setting to look for.</param>
		/// <returns>Returns the crafting recipe setting for the given guid or null if no setting was found.</returns>
		protected override CraftingRecipe GetSetting(string guid)
		{
			return ORK.CraftingRecipes.Get(guid);
		}
		/// <summary>
		/// Overrides the base method for clearing the inventory.
		/// This also clears crafting types created for this inventory.
		/// </summary>
		public override void Clear()
		{
			// The crafting types are cleared before the base items are cleared, so the filters do
			// not keep types from removed entries.
			this.craftingTypes.Clear();
			base.Clear();
		}
		/// <summary>
		/// Overrides the base method for updating item list.
		/// This also updates the inventory types to be filtered by.
		/// </summary>
		public override void UpdateLists()
		{
			// Rebuilds the type filters only after a change. Add and remove notifications set
			// dataChanged, so repeated calls stay cheap.
			if (this.dataChanged == true)
			{
				this.craftingTypes.Clear();
				this.itemTypes.Clear();
				for (int i = 0; i < this.itemList.Count; i++)
				{
					this.itemList[i].GetItemType(this.itemTypes.Types);
					this.itemList[i].Setting.GetType(this.craftingTypes.Types);
					// New types are collected only from entries still flagged as new content, so
					// the filters can highlight them.
					if (this.itemList[i].IsNewContent == true)
					{
						this.itemList[i].GetItemType(this.itemTypes.NewTypes);
						this.itemList[i].Setting.GetType(this.craftingTypes.NewTypes);
					}
				}
				this.dataChanged = false;
			}
		}

		/// <summary>
		/// Gets the crafting types in the inventory.
		/// </summary>
		public SubTypeHandler<CraftingTypeAsset, CraftingType> CraftingTypes { get { return this.craftingTypes; } }

		/// <summary>
		/// Gets all shortcuts of the given item type with unadded to this list.
		/// Amount for the unadded will be 0.
		/// </summary>
		/// <param name="type">The type to get items for.</param>
		/// <param name="checkParent">Check for parent types.</param>
		/// <param name="list">A list to add to.</param>
		public override void GetByItemTypeWithUnadded(ItemType type, bool checkParent, ref List<IInventoryShortcut> list)
		{
			this.UpdateLists();
			// Held entries come first with their real quantities. Every other matching recipe from
			// the global list follows with quantity 0, and the set keeps each recipe to one entry.
			HashSet<CraftingRecipe> alreadyAdded = new HashSet<CraftingRecipe>();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (type == null || this.itemList[i].IsItemType(type, checkParent) == true)
				{
					list.Add(this.itemList[i]);
					if (alreadyAdded.Contains(this.itemList[i].Setting) == false)
					{
						alreadyAdded.Add(this.itemList[i].Setting);
					}
				}
			}
			for (int i = 0; i < ORK.CraftingRecipes.Count; i++)
			{
				CraftingRecipe recipe = ORK.CraftingRecipes.Get(i);
				if (alreadyAdded.Contains(recipe) == false)
				{
					if (type == null || recipe.IsItemType(type, checkParent) == true)
					{
						alreadyAdded.Add(recipe);
						list.Add(new CraftingRecipeShortcut(recipe, 0));
					}
				}
			}
		}

		/// <summary>
		/// Checks if contains the item of the given type and quantity.
		/// </summary>
		/// <param name="item">The item to check for.</param>
		/// <param name="quantity">The quantity to check for.</param>
		/// <returns>Returns true if item was found in inventory.</returns>
		public override bool Contains(CraftingRecipe item, int quantity)
		{
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting == item)
				{
					// For recipes that are not consumed, any requested quantity counts as
					// available once the recipe is known.
					return (this.itemList[i].Setting.consume == true ? this.itemList[i].Quantity >= quantity : true);
				}
			}
			return false;
		}

		/// <summary>
		/// Checks how many of the given item is in the inventory.
		/// </summary>
		/// <param name="item">The item to check count for.</param>
		/// <returns>Returns the number of this type stored.</returns>
		public override int GetCount(CraftingRecipe item)
		{
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting == item)
				{
					return this.itemList[i].Quantity;
				}
			}
			return 0;
		}

		/// <summary>
		/// Gets shortcuts of the given item type and quantity.
		/// </summary>
		/// <param name="item">The item to get.</param>
		/// <param name="quantity">The quantity to get.</param>
		/// <param name="list">A list to add to.</param>
		public override void Get(CraftingRecipe item, int quantity, ref List<IShortcut> list)
		{
			this.UpdateLists();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting == item)
				{
					// Returns the held shortcut itself when the request covers all of it, and a
					// copy limited to the requested amount otherwise. For example, holding 5 and
					// asking for 3 yields a copy of 3.
					if (this.itemList[i].Quantity <= quantity)
					{
						list.Add(this.itemList[i]);
					}
					else if (this.itemList[i].Quantity > quantity)
					{
						list.Add(this.itemList[i].GetCopy(quantity));
					}
					return;
				}
			}
		}

		/// <summary>
		/// Gets all CraftingRecipe instance of the given crafting type as settings in an array.
		/// </summary>
		/// <param name="craftingType">The crafting type to search for.</param>
		/// <param name="checkParent">Check for parent types.</param>
		/// <returns>Returns a list of shortcuts of the given crafting type.</returns>
		public virtual List<CraftingRecipeShortcut> GetByCraftingType(CraftingType craftingType, bool checkParent)
		{
			List<CraftingRecipeShortcut> list = new List<CraftingRecipeShortcut>();
			this.GetByCraftingType(craftingType, checkParent, ref list);
			return list;
		}
		/// <summary>
		/// Gets all CraftingRecipe instance of the given crafting type as settings in the given list.
		/// </summary>
		/// <param name="craftingType">The crafting type to search for.</param>
		/// <param name="checkParent">Check for parent types.</param>
		/// <param name="list">A list to add to.</param>
		public virtual void GetByCraftingType(CraftingType craftingType, bool checkParent, ref List<CraftingRecipeShortcut> list)
		{
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (craftingType == null || this.itemList[i].Setting.IsType(craftingType, checkParent) == true)
				{
					list.Add(this.itemList[i]);
				}
			}
		}

		/// <summary>
		/// Adds a new item instance to the list.
		/// </summary>
		/// <param name="shortcut">The shortcut to add.</param>
		/// <param name="markNewContent">Mark the shortcut as new content.</param>
		protected virtual void AddNew(CraftingRecipeShortcut shortcut, bool markNewContent)
		{
			// addedItems remembers every recipe ever added, even after it is removed. That decides
			// whether a re-add is marked as a first add or as a repeated add.
			this.AddToItemList(shortcut, true);
			if (this.addedItems.Contains(shortcut.Setting) == true)
			{
				if (markNewContent == true)
				{
					MarkNewContent.CraftingRecipe.MarkEachAdd(shortcut);
				}
			}
			else
			{
				this.addedItems.Add(shortcut.Setting);
				if (markNewContent == true)
				{
					MarkNewContent.CraftingRecipe.MarkFirstAdd(shortcut);
				}
			}
		}

		/// <summary>
		/// Adds all crafting recipes of the given crafting type to the inventory.
		/// </summary>
		/// <param name="craftingType">The crafting type to add recipes for.</param>
		/// <param name="checkParent">Check for parent types.</param>
		/// <param name="quantity">The quantity of each recipe to add.</param>
		/// <param name="showNotification">Add with notification?</param>
		/// <param name="showConsole">Add with console display?</param>
		public virtual void AddCraftingType(CraftingType craftingType, bool checkParent, int quantity, bool showNotification, bool showConsole)
		{
			for (int i = 0; i < ORK.CraftingRecipes.Count; i++)
			{
				CraftingRecipe recipe = ORK.CraftingRecipes.Get(i);
				// Matches the type exactly, or any subtype when checkParent is set. Each match
				// goes through the parent, so the slot checks and notifications there still apply.
				if (recipe.TypeData == craftingType ||
					(checkParent == true && recipe.TypeData != null && recipe.TypeData.IsSubTypeOf(craftingType) == true))
				{
					this.parent.AddAccess(new CraftingRecipeShortcut(recipe, quantity), showNotification, showConsole, true);
				}
			}
		}
		/// <summary>
		/// Overrides base method for adding.
		/// </summary>
		/// <param name="shortcut">The shortcut to add.</param>
		/// <param name="showNotification">Add with notification?</param>
		/// <param name="showConsole">Add with console display?</param>
		/// <param name="markNewContent">Mark as new content?</param>
		/// <returns>Returns the results of the added action.</returns>
		public override bool Add(CraftingRecipeShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent)
		{
			bool changed = false;
			int addedQuantity = shortcut.Quantity;
			// Only consumed recipes stack. Every shortcut with a matching ID gets the added
			// quantity, and the sum saturates instead of overflowing. A new entry is created only
			// when no match exists and the parent has a free slot.
			if (shortcut.Setting.consume == true)
			{
				for (int i = 0; i < this.itemList.Count; i++)
				{
					if (this.itemList[i].ID == shortcut.ID)
					{
						this.itemList[i].Quantity = Makinom.ValueHelper.AdditionOverflowSafe(this.itemList[i].Quantity, shortcut.Quantity);
						// After this, the existing stack is reported to notifications in place of
						// the incoming shortcut. addedQuantity still holds the incoming amount, so
						// a stack of 3 plus 2 reports 2 added.
						shortcut = this.itemList[i];
						if (markNewContent == true)
						{
							MarkNewContent.CraftingRecipe.MarkEachChange(this.itemList[i]);
						}
						changed = true;
					}
				}
				if (changed == false && this.parent.CanAddToSlot(shortcut) == true)
				{
					this.AddNew(shortcut, markNewContent);
					changed = true;
				}
			}
			else if (this.Contains(shortcut.Setting) == false &&
				this.parent.CanAddToSlot(shortcut) == true)
			{
				shortcut.Quantity = 1;
				addedQuantity = 1;
				this.AddNew(shortcut, markNewContent);
				changed = true;
			}

			if (changed == true)
			{
				this.FireAdded(shortcut, addedQuantity, showNotification, showConsole, markNewContent);

				this.AddNotification(shortcut, addedQuantity, showNotification, showConsole);
			}
			return changed;
		}

		/// <summary>
		/// Overrides base method for merging. Merging is only allowed when consume is activated.
		/// </summary>
		/// <param name="originalShortcut">The original shortcut.</param>
		/// <param name="otherShortcut">The other shortcut.</param>
		/// <returns>Returns true if the shortcuts were merged.</returns>
		public override bool Merge(CraftingRecipeShortcut originalShortcut, CraftingRecipeShortcut otherShortcut)
		{
			if (originalShortcut.Setting.consume == true)
			{
				return base.Merge(originalShortcut, otherShortcut);
			}
			return false;
		}

		/// <summary>
		/// Remove all crafting recipes of the given crafting type from the inventory.
		/// </summary>
		/// <param name="craftingType">The crafting type to remove recipes for.</param>
		/// <param name="checkParent">Check for parent types.</param>
		/// <param name="quantity">The quantity of each recipe to remove.</param>
		/// <param name="showNotification">Remove with notification?</param>
		/// <param name="showConsole">Remove with console display?</param>
		public virtual void RemoveCraftingType(CraftingType craftingType, bool checkParent, int quantity, bool showNotification, bool showConsole)
		{
			// RemoveAccess may shrink itemList while this loop runs, so the loop walks from the
			// end and no entry is skipped.
			for (int i = this.itemList.Count - 1; i >= 0; i--)
			{
				if (this.itemList[i].Setting.IsType(craftingType, checkParent) == true)
				{
					this.parent.RemoveAccess(this.itemList[i], quantity, showNotification, showConsole);
				}
			}
		}
		/// <summary>
		/// Overrides base method for removing.
		/// </summary>
		/// <param name="shortcut">The shortcut to remove.</param>
		/// <param name="quantity">The quantity to remove, -1 removes all.</param>
		/// <param name="showNotification">Remove with notification?</param>
		/// <param name="showConsole">Remove with console display?</param>
		public override void Remove(CraftingRecipeShortcut shortcut, int quantity, bool showNotification, bool showConsole)
		{
			if (shortcut != null)
			{
				// -1 means remove the whole held quantity.
				if (quantity == -1)
				{
					quantity = shortcut.Quantity;
				}
				for (int i = 0; i < this.itemList.Count; i++)
				{
					if (this.itemList[i].ID == shortcut.ID)
					{
						CraftingRecipeShortcut removeShortcut = this.itemList[i];
						// Asking for more than is held removes the entry and clamps the reported
						// quantity to what was held. For example, removing 10 from 4 reports 4.
						if (this.itemList[i].Quantity <= quantity)
						{
							quantity = this.itemList[i].Quantity;
							this.RemoveFromItemList(this.itemList[i], false);
						}
						else
						{
							this.itemList[i].Quantity -= quantity;
						}
						this.RemoveNotification(removeShortcut, quantity, showNotification, showConsole);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Adds an item to the owner's crafting list instead of the inventory.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <param name="showNotification">Add with notification?</param>
		/// <param name="showConsole">Add with console display?</param>
		/// <param name="markNewContent">Mark as new content?</param>
		/// <returns>Always returns true.</returns>
		public bool AddCraftingItemDelegate(IShortcut item, bool showNotification, bool showConsole, bool markNewContent)
		{
			// Sends the item to the owner's crafting queue through the global access handler
			// instead of adding it here. It reports success whatever happens there.
			ORK.Access.Inventory.AddToCraftingList(this.parent.GetOwner(), item);
			return true;
		}

		/// <summary>
		/// Adds an item to the crafting list.
		/// </summary>
		/// <param name="item">The item to add to the crafting list.</param>
		/// <param name="removeFromInventory">Remove from inventory?</param>
		public void AddToCraftingList(IShortcut item, bool removeFromInventory)
		{
			// When removeFromInventory is set, the full quantity of the item is taken out of the
			// inventory with a notification and console output, so the item is never held in both
			// the queue and the inventory.
			ShortcutHelper.Add(this.craftingItemList, item, false);
			if (removeFromInventory == true)
			{
				this.parent.RemoveAccess(item, item.Quantity, true, true);
			}
			this.FireCraftingListChanged();
		}
		/// <summary>
		/// Removes an item from the crafting list.
		/// </summary>
		/// <param name="item">The item to remove from the crafting list.</param>
		/// <param name="addToInventory">Add to inventory?</param>
		public void RemoveFromCraftingList(IShortcut item, bool addToInventory)
		{
			if (this.craftingItemList.Contains(item) == true)
			{
				this.craftingItemList.Remove(item);
				if (addToInventory == true)
				{
					// Returned silently, without notifications or new-content marking.
					this.parent.AddAccess(item, false, false, false);
				}
				this.FireCraftingListChanged();
			}
		}
		/// <summary>
		/// Gets the collected items in the crafting list.
		/// </summary>
		/// <returns>Returns a list of collected items.</returns>
		public List<IShortcut> GetCraftingItemList()
		{
			// Returns a copy so callers cannot change the queue without going through the change
			// events.
			return new List<IShortcut>(this.craftingItemList);
		}
		/// <summary>
		/// Gets a shortcut from the item list for the given guid.
		/// </summary>
		/// <param name="guid">The guid of the shortcut to search.</param>
		/// <returns>Returns a shortcut with the given guid.</returns>
		public IShortcut GetFromCraftingItemList(string guid)
		{
			for (int i = 0; i < this.craftingItemList.Count; i++)
			{
				// Every entry in the queue is assumed to implement IGUID. Any other entry makes
				// this cast throw.
				if (((IGUID)this.craftingItemList[i]).GUID == guid)
				{
					return this.craftingItemList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Clears the crafting queue.
		/// </summary>
		/// <param name="addToInventory">Add to inventory?</param>
		public void ClearCraftingList(bool addToInventory)
		{
			if (addToInventory == true)
			{
				this.parent.Add(this.craftingItemList, false, false);
			}
			this.craftingItemList.Clear();
			this.FireCraftingListChanged();
		}

		/// <summary>
		/// Creates the item or equipment from the crafting list.
		/// May only create items where the requirements are satisfied.
		/// The creation is executed async until all items have been created,
		/// if there are required items in the list.
		/// </summary>
		/// <param name="combatant">Use this combatant for requirement checks.</param>
		/// <param name="creationType">The creation method used for items.</param>
		/// <param name="consumeUnused">Consume the unused items in the crafting list?</param>
		/// <param name="onlyKnownRecipes">Only use known crafting recipes to create items?</param>
		/// <param name="finished">End event.</param>
		public void CreateFromCraftingList(Combatant combatant, CraftingListCreationType creationType, bool consumeUnused, bool onlyKnownRecipes, Makinom.Notify finished)
		{
			Makinom.NotifyBool crafted = null;
			if (onlyKnownRecipes == true	)
			{
				CraftingRecipeShortcut recShortcut = this.GetFirstCraftableShortcut(combatant, creationType);
				if (recShortcut != null)
				{
					// The callback runs after the async creation finishes. In Multi mode it calls
					// this method again, so crafting repeats against whatever is left in the queue
					// until no recipe fits. In single mode it ends the run at once.
					crafted = (bool result) =>
					{
						if (result == true)
						{
							// The counter lives on the instance so it survives the recursive Multi
							// calls. It must be reset to 0 wherever a run ends, otherwise the next
							// run would skip its failure notice.
							this.craftingListCreated++;
						}
						if (CraftingListCreationType.Multi == creationType)
						{
							this.CreateFromCraftingList(combatant, creationType, consumeUnused, onlyKnownRecipes, finished);
						}
						else
						{
							if (this.craftingListCreated == 0)
							{
								ORK.CraftingSettings.notifications.craftingListFailed.ShowCraftingListFailed(combatant);
							}
							this.craftingListCreated = 0;
							// When consumeUnused is false, the leftover ingredients go back to the
							// inventory. Otherwise they are dropped together with the queue.
							this.ClearCraftingList(!consumeUnused);
						}
					};
					recShortcut.Setting.CreateItem(combatant, this.craftingItemList, creationType, crafted);
				}
			}
			else
			{
				CraftingRecipe recSetting = this.GetFirstCraftableSetting(combatant, creationType);
				if (recSetting != null)
				{
					// Captured before crafting, so the recipe is learned only when it was unknown
					// and the creation succeeded.
					bool hasRecipe = this.Contains(recSetting);
					CraftingRecipeShortcut newShortcut = new CraftingRecipeShortcut(recSetting, 1);
					crafted = (bool result) =>
					{
						if (result == true)
						{
							this.craftingListCreated++;
						}
						// A non-short-circuit '&' is used, but both operands are plain bools, so
						// the result is the same as '&&'.
						if (hasRecipe == false & result == true)
						{
							this.parent.AddAccess(newShortcut, true, true, true);
						}
						if (CraftingListCreationType.Multi == creationType)
						{
							this.CreateFromCraftingList(combatant, creationType, consumeUnused, onlyKnownRecipes, finished);
						}
						else
						{
							if (this.craftingListCreated == 0)
							{
								ORK.CraftingSettings.notifications.craftingListFailed.ShowCraftingListFailed(combatant);
							}
							this.craftingListCreated = 0;
							this.ClearCraftingList(!consumeUnused);
						}
					};
					recSetting.CreateItem(combatant, this.craftingItemList, creationType, crafted);
				}
			}
			if (crafted == null)
			{
				if (this.craftingListCreated == 0)
				{
					ORK.CraftingSettings.notifications.craftingListFailed.ShowCraftingListFailed(combatant);
				}
				this.craftingListCreated = 0;
				this.ClearCraftingList(!consumeUnused);
			}
		}

		public void FireCraftingListChanged()
		{
			if (this.craftingListChangedHandler != null)
			{
				this.craftingListChangedHandler();
			}
		}

		/// <summary>
		/// Gets the first recipe that can be created for the items in the crafting queue.
		/// </summary>
		/// <param name="combatant">Use this combatant's stats for requirement checks.</param>
		/// <param name="creationType">The creation method used for requirement checks.</param>
		/// <returns>Returns the first shortcut that can be created.</returns>
		protected CraftingRecipeShortcut GetFirstCraftableShortcut(Combatant combatant, CraftingListCreationType creationType)
		{
			// Checked in inventory order, so when several learned recipes fit, the earliest added
			// one wins.
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting.CanCreate(combatant, this.craftingItemList, creationType))
				{
					return this.itemList[i];
				}
			}
			return null;
		}
		/// <summary>
		/// Gets the first recipe that can be created for the items in the crafting queue.
		/// </summary>
		/// <param name="combatant">Use this combatant's stats for requirement checks.</param>
		/// <param name="creationType">The creation method used for requirement checks.</param>
		/// <returns>Returns the first setting that can be created.</returns>
		protected CraftingRecipe GetFirstCraftableSetting(Combatant combatant, CraftingListCreationType creationType)
		{
			for (int i = 0; i < ORK.CraftingRecipes.Count; i++)
			{
				CraftingRecipe recSetting = ORK.CraftingRecipes.Get(i);
				// Recipes that are not consumed count as usable even when not learned. Consumed
				// recipes must already be held, since creating from them uses up a quantity.
				if ((this.Contains(recSetting) == true || recSetting.consume == false) &&
					recSetting.CanCreate(combatant, this.craftingItemList, creationType) == true)
				{
					return recSetting;
				}
			}
			return null;
		}

		/// <summary>
		/// Displays the add notification and console output for the given added quantity.
		/// </summary>
		/// <param name="shortcut">The shortcut for which the notification is displayed.</param>
		/// <param name="addedQuantity">The total amount added.</param>
		/// <param name="showNotification">Display the notification?</param>
		/// <param name="showConsole">Displays console output?</param>
		public override void AddNotification(CraftingRecipeShortcut shortcut, int addedQuantity, bool showNotification, bool showConsole)
		{
			// Notification settings are chosen in this order: the recipe's own, then its crafting
			// type's, then the global crafting settings. The console output below follows the same
			// order.
			if (this.parent.showNotifications == true && showNotification == true)
			{
				if (shortcut.Setting.ownNotifications == true)
				{
					shortcut.Setting.notifications.recipeLearned.Show(this.parent.GetOwner(), shortcut.Setting, addedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.ownNotifications == true)
				{
					shortcut.Setting.TypeData.notifications.recipeLearned.Show(this.parent.GetOwner(), shortcut.Setting, addedQuantity);
				}
				else
				{
					ORK.CraftingSettings.notifications.recipeLearned.Show(this.parent.GetOwner(), shortcut.Setting, addedQuantity);
				}
			}
			if (showConsole == true && ORK.ConsoleSettings.displayInventory == true && this.parent.IsPlayerOwned() == true)
			{
				if (shortcut.Setting.ownConsoleLearning == true)
				{
					shortcut.Setting.consoleLearning.PrintLearnRange(this.parent.GetOwner(), shortcut, shortcut.FormatQuantity(addedQuantity));
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.ownConsoleLearning == true)
				{
					shortcut.Setting.TypeData.consoleLearning.PrintLearnRange(this.parent.GetOwner(), shortcut, shortcut.FormatQuantity(addedQuantity));
				}
				else
				{
					ORK.ConsoleSettings.learnCraftingRecipe.PrintLearnRange(this.parent.GetOwner(), shortcut, shortcut.FormatQuantity(addedQuantity));
				}
			}

			// Marks the type filters as stale, so the next UpdateLists rebuilds them.
			this.dataChanged = true;
			this.parent.FireChanged(addedQuantity, shortcut, showNotification, showConsole);
		}
		/// <summary>
		/// Displays the remove notification and console output for the given removed quantity.
		/// </summary>
		/// <param name="shortcut">The shortcut for which the notification is displayed.</param>
		/// <param name="removedQuantity">The total amount removed.</param>
		/// <param name="showNotification">Display the notification?</param>
		/// <param name="showConsole">Displays console output?</param>
		public override void RemoveNotification(CraftingRecipeShortcut shortcut, int removedQuantity, bool showNotification, bool showConsole)
		{
			if (this.parent.showNotifications == true && showNotification == true)
			{
				if (shortcut.Setting.ownNotifications == true)
				{
					shortcut.Setting.notifications.recipeForgotten.Show(this.parent.GetOwner(), shortcut.Setting, removedQuantity);
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.ownNotifications == true)
				{
					shortcut.Setting.TypeData.notifications.recipeForgotten.Show(this.parent.GetOwner(), shortcut.Setting, removedQuantity);
				}
				else
				{
					ORK.CraftingSettings.notifications.recipeForgotten.Show(this.parent.GetOwner(), shortcut.Setting, removedQuantity);
				}
			}
			if (showConsole == true && ORK.ConsoleSettings.displayInventory == true && this.parent.IsPlayerOwned() == true)
			{
				if (shortcut.Setting.ownConsoleForgetting == true)
				{
					shortcut.Setting.consoleForgetting.PrintForgetRange(this.parent.GetOwner(), shortcut, shortcut.FormatQuantity(removedQuantity));
				}
				else if (shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.ownConsoleForgetting == true)
				{
					shortcut.Setting.TypeData.consoleForgetting.PrintForgetRange(this.parent.GetOwner(), shortcut, shortcut.FormatQuantity(removedQuantity));
				}
				else
				{
					ORK.ConsoleSettings.forgetCraftingRecipe.PrintForgetRange(this.parent.GetOwner(), shortcut, shortcut.FormatQuantity(removedQuantity));
				}
			}

			this.dataChanged = true;
			// The quantity is negated so that change listeners can tell a removal from an
			// addition.
			this.parent.FireChanged(-removedQuantity, shortcut, showNotification, showConsole);
		}
	}
}
