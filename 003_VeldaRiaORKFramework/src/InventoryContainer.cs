using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Slot-limited container inside an inventory. Each slot holds at most one shortcut, and null
	/// means empty. freeSlots caches the null count and must be kept in sync by every mutator.
	/// </summary>
	public class InventoryContainer : ISaveData
	{
		protected Inventory parent;

		protected InventoryContainerSetting settings;

		protected IInventoryShortcut[] slot;

		/// <summary>
		/// Only created when the settings enable remembering lost items. Null otherwise, and every
		/// use checks for null.
		/// </summary>
		protected List<IInventoryShortcut> remember;

		protected int freeSlots = 0;

		/// <summary>
		/// Creates a new instance of <see cref="InventoryContainer"/>.
		/// </summary>
		/// <param name="inventory">Inventory.</param>
		/// <param name="settings">Settings.</param>
		public InventoryContainer(Inventory inventory, InventoryContainerSetting settings)
		{
			this.parent = inventory;
			this.settings = settings;
			this.slot = new IInventoryShortcut[0];
			this.freeSlots = 0;
			if (this.settings != null && this.settings.rememberLost)
			{
				this.remember = new List<IInventoryShortcut>();
			}
		}
		
		/// <summary>
		/// Gets the settings.
		/// </summary>
		/// <value>The settings.</value>
		public virtual InventoryContainerSetting Settings
		{
			get
			{
				return this.settings;
			}
		}
		
		/// <summary>
		/// Clears all data.
		/// </summary>
		public virtual void Clear()
		{
			this.slot = new IInventoryShortcut[0];
			if (this.remember != null)
			{
				this.remember.Clear();
			}
		}
		/// <summary>
		/// Updates the slot count of the container according to the settings.
		/// Checks if additional slots are available and if slots have become unavailable.
		/// If all slots are available, the <see cref="FreeSlots"/> and <see cref="OccupiedSlots"/> will be updated too.
		/// Unavailable slots will automatically be removed from the inventory.
		/// </summary>
		public virtual void UpdateSlots()
		{
			// Stays 0 when there is no owner, no group and no item box collector, which leaves the
			// container with zero slots.
			float slots = 0f;
			if (this.parent.Owner != null)
			{
				slots = this.parent.Owner.GetInventorySlots(this.settings);
			}
			else if (this.parent.Group != null)
			{
				List<Combatant> members = this.parent.Group.GetGroup();
				if (this.settings.onlyLeader)
				{
					if (this.parent.Group.Leader != null)
					{
						slots = this.parent.Group.Leader.GetInventorySlots(this.settings);
					}
				}
				else
				{
					for (int i = 0; i < members.Count; i++)
					{
						if (members[i] != null)
						{
							slots += members[i].GetInventorySlots(this.settings);
						}
					}
				}
			}
			else if (this.parent is ItemBoxInventory)
			{
				ItemBoxInventory inventory = (ItemBoxInventory)this.parent;
				if (inventory.ItemBox != null && inventory.ItemBox.Collector != null && inventory.ItemBox.Collector.settings.useContainerSlots)
				{
					slots = inventory.ItemBox.Collector.settings.containerSlots;
				}
			}
			// The float sum is truncated, not rounded. Example: 2.5 + 3.7 = 6.2 gives 6 slots.
			this.SetSlotCount((int)slots);
		}
		/// <summary>
		/// Sets the slot count of the container.
		/// Checks if additional slots are available and if slots have become unavailable.
		/// If all slots are available, the <see cref="FreeSlots"/> and <see cref="OccupiedSlots"/> will be updated too.
		/// Unavailable slots will automatically be removed from the inventory.
		/// </summary>
		/// <param name="count">Count.</param>
		public virtual void SetSlotCount(int count)
		{
			if (this.slot.Length != count)
			{
				IInventoryShortcut[] storedItems = this.slot;
				// Negative counts are clamped to 0, so the array is never created with a negative
				// length.
				this.slot = new IInventoryShortcut[count > 0 ? count : 0];
				List<IInventoryShortcut> lost = new List<IInventoryShortcut>();
				for (int i = 0; i < storedItems.Length; i++)
				{
					if (storedItems[i] != null)
					{
						// Items keep their slot index when it still fits. Only items beyond the
						// new length go to the lost list.
						if (i < this.slot.Length)
						{
							this.slot[i] = storedItems[i];
						}
						else
						{
							lost.Add(storedItems[i]);
						}
					}
				}
				// correct free slot count.
				this.CountFreeSlots();
				// Before any item is dropped, lost items are moved into empty slots below the new
				// length. Example: 5 slots shrink to 3 with slot 1 empty and an item in slot 4, so
				// that item moves to slot 1 and nothing is lost.
				if (this.freeSlots > 0)
				{
					if (lost.Count > 0)
					{
						for (int i = 0; i < this.slot.Length; i++)
						{
							if (this.slot[i] == null)
							{
								this.slot[i] = lost[0];
								this.freeSlots--;
								lost.RemoveAt(0);
								this.ShowFreeSlotNotification();
								if (lost.Count == 0)
								{
									break;
								}
							}
						}
					}
				}
				// lost items.
				for (int i = 0; i < lost.Count; i++)
				{
					// Lost items are remembered first and then removed from the inventory, using
					// the container's lost-item notification and console flags.
					if (this.remember != null)
					{
						this.remember.Add(lost[i]);
					}
					this.parent.RemoveAccess(lost[i], lost[i].Quantity, (this.parent.showNotifications && this.settings != null && this.settings.lostShowNotification), (this.parent.showNotifications && this.settings != null && this.settings.lostShowConsole));
				}
				// Runs after the removals in case remembered items can now be re-added into freed
				// slots.
				this.CheckRememberedItems();
				
				this.parent.MarkFireChanged();
			}
		}
		/// <summary>
		/// Gets the total slot count.
		/// </summary>
		/// <value>The number of slots available.</value>
		public virtual int TotalSlots
		{
			get
			{
				return this.slot.Length;
			}
		}
		/// <summary>
		/// Gets the free slot count.
		/// </summary>
		/// <value>The number of free slots.</value>
		public virtual int FreeSlots
		{
			get
			{
				return this.freeSlots;
			}
		}
		/// <summary>
		/// Gets the occupied slot count.
		/// </summary>
		/// <value>The number of occupied slots.</value>
		public virtual int OccupiedSlots
		{
			get
			{
				// Correct only while freeSlots matches the number of null slots.
				return this.slot.Length - this.freeSlots;
			}
		}
		/// <summary>
		/// Indicates if the given shortcut is of an allowed type and can be added to the contianer.
		/// </summary>
		/// <returns><c>true</c> if this instance can add the specified shortcut; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool CanAdd(IInventoryShortcut shortcut)
		{
			// A container with no settings accepts every kind of shortcut, but still needs a free
			// slot.
			return (this.settings == null || this.settings.IsAllowed(shortcut)) && this.freeSlots > 0;
		}
		/// <summary>
		/// Counts the free slots and checks the remembered items afterwards.
		/// </summary>
		public virtual void CountFreeSlots()
		{
			this.freeSlots = 0;
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] == null)
				{
					this.freeSlots++;
				}
			}
			// Every recount retries remembered items, so freeing slots through any recount path
			// restores them.
			this.CheckRememberedItems();
		}
		/// <summary>
		/// Checks if items have been removed from the container when the slot count has been reduced.
		/// These items will automatically occupy an empty slot when it becomes available.
		/// It's called automatically.
		/// </summary>
		public virtual void CheckRememberedItems()
		{
			// Remembered items are re-added through the parent inventory, not placed directly into
			// a slot. Each one that succeeds is removed from the list.
			if (this.remember != null && this.remember.Count > 0 && this.freeSlots > 0)
			{
				for (int i = 0; i < this.remember.Count; i++)
				{
					if (this.parent.AddAccess(this.remember[i], (this.parent.showNotifications && this.settings != null && this.settings.lostShowNotification), (this.parent.showNotifications && this.settings != null && this.settings.lostShowConsole), false))
					{
						// The post-decrement keeps the index on the next element after RemoveAt
						// shifts the list.
						this.remember.RemoveAt(i--);
					}
				}
			}
		}
		/// <summary>
		/// Indicates if the the container contains a specific shortcut-<paramref name="shortcut"/>.
		/// </summary>
		/// <returns><c>true</c> if found; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool Contains(IInventoryShortcut shortcut)
		{
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] == shortcut)
				{
					return true;;
				}
			}
			return false;
		}
		/// <summary>
		/// Indicates if the container contains an equal shortcut to the given <see cref="IInventoryShortcut"/>.
		/// </summary>
		/// <returns><c>true</c> if the shortcut was found; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool ContainsEqual(IInventoryShortcut shortcut)
		{
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] == shortcut || (this.slot[i] != null && this.slot[i].IsEqual(shortcut)))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Sorts the container with the given advanced content sorter.
		/// </summary>
		/// <param name="sorter">Sorter.</param>
		public virtual void Sort(AdvancedContentSorter sorter)
		{
			if (sorter != null)
			{
				Combatant owner = this.parent.GetOwner();
				if (owner == null)
				{
					// Without an owner, sorting uses the active group's leader.
					owner = ORK.Game.ActiveGroup.Leader;
				}
				List<IInventoryShortcut> sorted = new List<IInventoryShortcut>();
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i] != null)
					{
						sorted.Add(this.slot[i]);
						// Slots are emptied while collecting, so after the loop the sorted items
						// fill from index 0 and all gaps move to the end.
						this.slot[i] = null;
					}
				}
				sorter.Sort<IInventoryShortcut>(owner, ref sorted);
				for (int i = 0; i < sorted.Count; i++)
				{
					this.slot[i] = sorted[i];
				}
				this.CountFreeSlots();
				this.parent.MarkFireChanged();
			}
		}
		/// <summary>
		/// Shows the free slot notification.
		/// </summary>
		public virtual void ShowFreeSlotNotification()
		{
			if (this.parent.showNotifications && this.settings != null)
			{
				if (this.settings.ownNotifications)
				{
					this.settings.notifications.ShowFreeSlots(this.parent.GetOwner(), this);
				}
				else
				{
					ORK.InventoryContainers.notifications.ShowFreeSlots(this.parent.GetOwner(), this);
				}
			}
		}
		
		/// <summary>
		/// Gets all shortcuts from the container.
		/// </summary>
		/// <param name="addCurrency">Indicates if currencies look be included.</param>
		/// <param name="addEmptyCurrency">Indicates if an empty currency item can be added.</param>
		/// <param name="addItems">Indicates if items should included.</param>
		/// <param name="addEquipment">Indicates if equipment should included.</param>
		/// <param name="equipmentLevelCheck">Level of the equipment to include.</param>
		/// <param name="addAIBehaviours">Indicates if AI behaviours should included.</param>
		/// <param name="addAIRulesets">Indicates if AI rulesets should included.</param>
		/// <param name="addCraftingRecipes">Indicates if crafting recipes should included.</param>
		/// <param name="itemType">Item type to select.</param>
		/// <param name="checkParent">Indicates if the sub-types of the given item type can be included.</param>
		/// <param name="list">List.</param>
		public void GetAll(bool addCurrency, bool addEmptyCurrency, bool addItems, bool addEquipment, LevelValueCheck equipmentLevelCheck, bool addAIBehaviours, bool addAIRulesets, bool addCraftingRecipes, ItemType itemType, bool checkParent, ref List<IShortcut> list)
		{
			// Two loops avoid testing the level check per slot when none is given. With no check,
			// every equipment level matches.
			if (equipmentLevelCheck != null)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i] != null && ((addCurrency && this.slot[i] is CurrencyShortcut) || (addItems && this.slot[i] is ItemShortcut) || (addEquipment && this.slot[i] is EquipShortcut && equipmentLevelCheck.Check(((EquipShortcut)this.slot[i]).Level)) || (addAIBehaviours && this.slot[i] is AIBehaviourShortcut) || (addAIRulesets && this.slot[i] is AIRulesetShortcut) || (addCraftingRecipes && this.slot[i] is CraftingRecipeShortcut)))
					{
						if (itemType == null || this.slot[i].IsItemType(itemType, checkParent))
						{
							list.Add(this.slot[i]);
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i] != null && ((addCurrency && this.slot[i] is CurrencyShortcut) || (addItems && this.slot[i] is ItemShortcut) || (addEquipment && this.slot[i] is EquipShortcut) || (addAIBehaviours && this.slot[i] is AIBehaviourShortcut) || (addAIRulesets && this.slot[i] is AIRulesetShortcut) || (addCraftingRecipes && this.slot[i] is CraftingRecipeShortcut)))
					{
						if (itemType == null || this.slot[i].IsItemType(itemType, checkParent))
						{
							list.Add(this.slot[i]);
						}
					}
				}
			}
		}
		/// <summary>
		/// Gets the specified AI behaviours from the container.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity required.</param>
		/// <param name="list">List.</param>
		public virtual void Get(AI.AIBehaviour item, int quantity, ref List<IShortcut> list)
		{
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] is AIBehaviourShortcut && ((AIBehaviourShortcut)this.slot[i]).Setting == item)
				{
					// Returns the stored shortcut itself when it has no more than the request, and
					// a copy of the requested amount when it has more. Only the first matching
					// slot is used.
					if (this.slot[i].Quantity <= quantity)
					{
						list.Add(this.slot[i]);
					}
					else if (this.slot[i].Quantity > quantity)
					{
						list.Add(this.slot[i].GetCopy(quantity));
					}
					return;
				}
			}
		}
		/// <summary>
		/// Gets the specified AI ruleset from the container.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity required.</param>
		/// <param name="list">List.</param>
		public virtual void Get(AI.AIRuleset item, int quantity, ref List<IShortcut> list)
		{
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] is AIRulesetShortcut && ((AIRulesetShortcut)this.slot[i]).Setting == item)
				{
					if (this.slot[i].Quantity <= quantity)
					{
						list.Add(this.slot[i]);
					}
					else if (this.slot[i].Quantity > quantity)
					{
						list.Add(this.slot[i].GetCopy(quantity));
					}
					return;
				}
			}
		}
		/// <summary>
		/// Gets the specified crafting recipe from the container.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity required.</param>
		/// <param name="list">List.</param>
		public virtual void Get(CraftingRecipe item, int quantity, ref List<IShortcut> list)
		{
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] is CraftingRecipeShortcut && ((CraftingRecipeShortcut)this.slot[i]).Setting == item)
				{
					if (this.slot[i].Quantity <= quantity)
					{
						list.Add(this.slot[i]);
					}
					else if (this.slot[i].Quantity > quantity)
					{
						list.Add(this.slot[i].GetCopy(quantity));
					}
					return;
				}
			}
		}
		/// <summary>
		/// Gets the specified currency from the container.
		/// Multiple shortcuts can be returned if multiple slots are necessary to accomondate the required quantity of this currency.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="list">List.</param>
		public virtual void Get(Currency item, int quantity, ref List<IShortcut> list)
		{
			// Collects across several slots until the requested quantity is covered. Full slots
			// are added by reference and only the last, partial slot is copied. Example: slots of
			// 30 and 50, request 60, gives slot 1 (30) plus a copy of 30 from slot 2.
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] is CurrencyShortcut && ((CurrencyShortcut)this.slot[i]).Setting == item)
				{
					if (this.slot[i].Quantity == quantity)
					{
						list.Add(this.slot[i]);
						return;
					}
					else if (this.slot[i].Quantity > quantity)
					{
						list.Add(this.slot[i].GetCopy(quantity));
						return;
					}
					else if (this.slot[i].Quantity < quantity)
					{
						list.Add(this.slot[i]);
						quantity -= this.slot[i].Quantity;
						if (quantity <= 0)
						{
							return;
						}
					}
				}
			}
		}
		/// <summary>
		/// Gets the specified equipment from the container.
		/// Multiple shortcuts can be returned if multiple slots are necessary to accomondate the required quantity of this equipment.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="level">Level.</param>
		/// <param name="list">List.</param>
		public virtual void Get(Equipment item, int quantity, int level, ref List<IShortcut> list)
		{
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] is EquipShortcut && ((EquipShortcut)this.slot[i]).Setting == item)
				{
					EquipShortcut shortcut = (EquipShortcut)this.slot[i];
					// Only stacks at exactly the requested level count toward the quantity.
					if (shortcut.Setting == item && shortcut.Level == level)
					{
						if (this.slot[i].Quantity == quantity)
						{
							list.Add(this.slot[i]);
							return;
						}
						else if (this.slot[i].Quantity > quantity)
						{
							list.Add(this.slot[i].GetCopy(quantity));
							return;
						}
						else if (this.slot[i].Quantity < quantity)
						{
							list.Add(this.slot[i]);
							quantity -= this.slot[i].Quantity;
							if (quantity <= 0)
							{
								return;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Gets the specified item from the container.
		/// Multiple shortcuts can be returned if multiple slots are necessary to accomondate the required quantity of this item.
		/// </summary>
		/// <param name="item">Item.</param>
		/// <param name="quantity">Quantity.</param>
		/// <param name="list">List.</param>
		public virtual void Get(Item item, int quantity, ref List<IShortcut> list)
		{
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] is ItemShortcut && ((ItemShortcut)this.slot[i]).Setting == item)
				{
					if (this.slot[i].Quantity == quantity)
					{
						list.Add(this.slot[i]);
						return;
					}
					else if (this.slot[i].Quantity > quantity)
					{
						list.Add(this.slot[i].GetCopy(quantity));
						return;
					}
					else if (this.slot[i].Quantity < quantity)
					{
						list.Add(this.slot[i]);
						quantity -= this.slot[i].Quantity;
						if (quantity <= 0)
						{
							return;
						}
					}
				}
			}
		}
		/// <summary>
		/// Gets the shortcut at the given slot index.
		/// </summary>
		/// <returns>The <see cref="IInventoryShortcut"/> at the slot index.</returns>
		/// <param name="index">Slot index to check.</param>
		public virtual IInventoryShortcut GetAtSlot(int index)
		{
			if (index >= 0 && index < this.slot.Length)
			{
				return this.slot[index];
			}
			return null;
		}
		/// <summary>
		/// Indicates if the shortcut is assigned to the given slot.
		/// </summary>
		/// <returns><c>true</c> if the shortcut is assigned to the given slot; otherwise, <c>false</c>.</returns>
		/// <param name="index">Slot index.</param>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool SlotContains(int index, IInventoryShortcut shortcut)
		{
			if (index >= 0 && index < this.slot.Length)
			{
				return this.slot[index] == shortcut;
			}
			return false;
		}
		/// <summary>
		/// Indicates if the given shortcut is assigned to the specific slot.
		/// The shortcut-<paramref name="shortcut"/> is compared to the one found instead of just the reference.
		/// </summary>
		/// <returns><c>true</c> if the given shortcut is assigned to the specific slot; otherwise, <c>false</c>.</returns>
		/// <param name="index">Slot index.</param>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool SlotContainsEqual(int index, IInventoryShortcut shortcut)
		{
			if (index >= 0 && index < this.slot.Length)
			{
				return (this.slot[index] == shortcut || (this.slot[index] != null && this.slot[index].IsEqual(shortcut)));
			}
			return false;
		}
		/// <summary>
		/// Adds the specified shortcut to an empty slot of the inventory container.
		/// </summary>
		/// <returns><c>true</c> if the shortcut was added; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool Add(IInventoryShortcut shortcut)
		{
			// Takes the first empty slot, so items fill the container in ascending index order.
			if (this.freeSlots > 0)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i] == null)
					{
						this.slot[i] = shortcut;
						this.freeSlots--;
						this.ShowFreeSlotNotification();
						this.parent.MarkFireChanged();
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Removes the specific shortcut from the container.
		/// </summary>
		/// <returns><c>true</c> if the shortcut was removed; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		public virtual bool Remove(IInventoryShortcut shortcut)
		{
			if (this.OccupiedSlots > 0)
			{
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i] == shortcut)
					{
						this.slot[i] = null;
						this.freeSlots++;
						// A freed slot is immediately offered to remembered lost items.
						this.CheckRememberedItems();
						this.parent.MarkFireChanged();
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Sets the shortcut in the given slot.
		/// A shortcut already in the slot will be replaced.
		/// </summary>
		/// <returns><c>true</c> if the shortcut was assigned to the slot; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="index">Index of the slot.</param>
		public virtual bool Set(IInventoryShortcut shortcut, int index)
		{
			if (index >= 0 && index < this.slot.Length)
			{
				// freeSlots drops only when an empty slot is filled. Replacing an occupied slot
				// keeps the count, and setting null does not raise it.
				if (this.slot[index] == null)
				{
					this.freeSlots--;
					this.ShowFreeSlotNotification();
				}
				this.slot[index] = shortcut;
				this.parent.MarkFireChanged();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Swap the specified shortcut with the other shortcut within the container.
		/// Both shortcuts must already be in the container.
		/// </summary>
		/// <returns><c>true</c> if successful; otherwise, <c>false</c>.</returns>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="otherShortcut">Other shortcut.</param>
		public virtual bool Swap(IInventoryShortcut shortcut, IInventoryShortcut otherShortcut)
		{
			// A swap needs at least two occupied slots, and both references must be found.
			if (this.OccupiedSlots > 1)
			{
				int index = -1;
				int otherIndex = -1;
				for (int i = 0; i < this.slot.Length; i++)
				{
					if (this.slot[i] == shortcut)
					{
						index = i;
					}
					else if (this.slot[i] == otherShortcut)
					{
						otherIndex = i;
					}
				}
				if (index >= 0 && otherIndex >= 0)
				{
					this.slot[index] = otherShortcut;
					this.slot[otherIndex] = shortcut;
					this.parent.MarkFireChanged();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Swaps the shortcuts at the specific slots with each other.
		/// Both shortcuts must already be in the container.
		/// </summary>
		/// <returns><c>true</c> if successful; otherwise, <c>false</c>.</returns>
		/// <param name="index">Slot index.</param>
		/// <param name="otherIndex">Slot index.</param>
		public virtual bool Swap(int index, int otherIndex)
		{
			// Works on indexes alone, so an empty slot can be swapped too.
			if (index >= 0 && index < this.TotalSlots && otherIndex >= 0 && otherIndex < this.TotalSlots)
			{
				IInventoryShortcut swap = this.slot[index];
				this.slot[index] = this.slot[otherIndex];
				this.slot[otherIndex] = swap;
				this.parent.MarkFireChanged();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Swap the specified shortcut with the other shortcut in another container.
		/// Both shortcuts must already be in their container. The other shortcut must not be null.
		/// </summary>
		/// <returns><c>true</c> if successful; otherwise, <c>false</c>.</returns>
		/// <param name="index">Slot index.</param>
		/// <param name="otherContainer">Other container.</param>
		/// <param name="otherIndex">Other container slot index.</param>
		public virtual bool Swap(int index, InventoryContainer otherContainer, int otherIndex)
		{
			if (otherContainer == this)
			{
				return this.Swap(otherIndex, index);
			}
			else
			{
				// Between different inventories the item is removed from one and re-added to the
				// other. It is then looked up again by GUID, because the re-added shortcut may be
				// another instance, and pulled out of whatever slot it landed in before being
				// placed at the target index.
				if (this.parent != otherContainer.parent)
				{
					IInventoryShortcut otherShortcut = otherContainer.GetAtSlot(otherIndex);
					otherContainer.parent.RemoveAccess(otherShortcut, -1, true, true);
					this.parent.AddAccess(otherShortcut, true, true, true);
					otherShortcut = this.parent.Get<IInventoryShortcut>(otherShortcut.GUID);
					if (otherShortcut != null)
					{
						this.parent.RemoveFromSlot(otherShortcut);
						// An index of -1 means any free slot in this container.
						if (index == -1)
						{
							return this.Add(otherShortcut);
						}
						else
						{
							IInventoryShortcut shortcut = this.GetAtSlot(index);
							if (shortcut == null)
							{
								return this.Set(otherShortcut, index);
							}
							else if (otherContainer.Settings == null || otherContainer.Settings.IsAllowed(shortcut))
							{
								this.Set(otherShortcut, index);
								this.parent.RemoveAccess(shortcut, -1, true, true);
								otherContainer.parent.AddAccess(shortcut, true, true, true);
								shortcut = otherContainer.parent.Get<IInventoryShortcut>(shortcut.GUID);
								if (shortcut != null)
								{
									otherContainer.parent.RemoveFromSlot(shortcut);
									otherContainer.Set(shortcut, otherIndex);
								}
								return true;
							}
						}
					}
				}
				else
				{
					// In the same inventory the shortcuts move between containers directly, with
					// no add or remove notifications.
					IInventoryShortcut otherShortcut = otherContainer.GetAtSlot(otherIndex);
					if (index == -1)
					{
						if (this.Add(otherShortcut))
						{
							otherContainer.Remove(otherShortcut);
							return true;
						}
					}
					else
					{
						IInventoryShortcut shortcut = this.GetAtSlot(index);
						if (shortcut == null)
						{
							if (this.Set(otherShortcut, index))
							{
								otherContainer.Remove(otherShortcut);
								return true;
							}
						}
						else if (otherContainer.Settings == null || otherContainer.Settings.IsAllowed(shortcut))
						{
							if (this.Set(otherShortcut, index))
							{
								otherContainer.Set(shortcut, otherIndex);
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Saves the data of this instance.
		/// </summary>
		public DataObject SaveGame()
		{
			var data = new DataObject();
			// Only the length and the occupied slots' index and GUID are saved. Contents are
			// resolved from the inventory again on load.
			data.Set("slotCount", this.slot.Length);
			List<DataObject> list = new List<DataObject>();
			for (int i = 0; i < this.slot.Length; i++)
			{
				if (this.slot[i] != null)
				{
					var item = new DataObject();
					item.Set("index", i);
					item.Set("GUID", this.slot[i].GUID);
					list.Add(item);
				}
			}
			data.Set("slots", list.ToArray());
			return data;
		}
		/// <summary>
		/// Loads the data of this instance.
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
			// Clear empties slots and remembered items, so loaded data replaces the previous state
			// instead of merging with it.
			this.Clear();
			if (data != null)
			{
				int count = 0;
				data.Get("slotCount", ref count);
				if (count > 0)
				{
					this.slot = new IInventoryShortcut[count];
					DataObject[] arr = data.GetFileArray("slots");
					if (arr != null)
					{
						for (int i = 0; i < arr.Length; i++)
						{
							int index = -1;
							arr[i].Get("index", ref index);
							// Entries with an index outside the saved slot count are skipped.
							if (index >= 0 && index < this.slot.Length)
							{
								string GUID = "";
								arr[i].Get("GUID", ref GUID);
								this.slot[index] = this.parent.Get<IInventoryShortcut>(GUID);
							}
						}
					}
				}
				// Recounting also retries remembered items, which Clear has emptied.
				this.CountFreeSlots();
			}
		}
	}
}
