using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework{
	/// <summary>
	/// Holds a list of items.
	/// </summary>
	public class ItemInventory : InventoryCollection<ItemShortcut, Item>{
		/// <summary>
		/// Creates a new instance of <see cref="VeldaRia.ORKFramework.ItemInventory"/>.
		/// </summary>
		/// <param name="parent">The parent inventory.</param>
		/// <param name="addToList">Called, after adding an object into the list.</param>
		/// <param name="removeFromList">Called, before removing an object from the list.</param>
		public ItemInventory(Inventory parent, ItemListChange addToList, ItemListChange removeFromList) : base(parent, addToList, removeFromList){
		}
		
		/// <summary>
		/// Gets the settings instance by an guid.
		/// <para>Used for dynamic lists.</para>
		/// </summary>
		/// <returns>The setting instance.</returns>
		/// <param name="guid">The guid of the setting instance.</param>
		protected override Item GetSetting(string guid){
			return ORK.Items.Get(guid);
		}

		/// <summary>
		/// Appends to the given list without clearing it, so the caller's existing entries stay
		/// ahead of the new ones.
		/// </summary>
		public override void GetByItemTypeWithUnadded(ItemType type, bool checkParent, ref List<IInventoryShortcut> list){
			// Refreshes the item list before it is read, so the result matches the current
			// contents.
			this.UpdateLists();
			
			// Tracks every item setting already added, so each setting appears only once in the
			// result, whether held or not.
			HashSet<Item> existing = new HashSet<Item>();
			for(int i = 0; i < this.itemList.Count; ++i){
				// A null type matches every item. Held items are all added, even when several
				// stacks share one setting.
				if(type == null || this.itemList[i].IsItemType(type, checkParent)){
					list.Add(this.itemList[i]);
					if(!existing.Contains(this.itemList[i].Setting)){
						existing.Add(this.itemList[i].Setting);
					}
				}
			}
			// Then adds every defined item setting that is not held, as a shortcut with quantity
			// 0, so a list can show items the inventory lacks.
			for(int i = 0; i < ORK.Items.Count; ++i){
				Item setting = ORK.Items.Get(i);
				// A setting already held is skipped. Adding it to the set here also keeps a
				// setting from being listed twice.
				if(!existing.Contains(setting) && (type == null || setting.IsType(type, checkParent))){
					existing.Add(setting);
					list.Add(new ItemShortcut(setting, 0));
				}
			}
		}
		
		/// <summary>
		/// Called in order to reset use counts.
		/// </summary>
		/// <param name="resetType">The type of the reset.</param>
		public void ResetUseCounts(UseCountResetType resetType){
			// The owner is looked up once and passed to every item's reset, instead of being
			// looked up again per item.
			Combatant owner = this.parent.GetOwner();
			for(int i = 0; i < this.itemList.Count; ++i){
				this.itemList[i].ResetUseCount(owner, resetType);
			}
		}
		
		/// <summary>
		/// Called in order to change the use count of some items.
		/// </summary>
		/// <param name="change">The count change.</param>
		/// <param name="floatOperator">How to apply the count change.</param>
		public void ChangeUseCounts(int change, FloatOperator floatOperator){
			// Changes every held item's use count by the same amount, combined with the given
			// operator; no type filter is applied.
			for(int i = 0; i < this.itemList.Count; ++i){
				this.itemList[i].ChangeUseCount(change, floatOperator);
			}
		}

		/// <summary>
		/// Gets a list of useable items.
		/// </summary>
		/// <returns>A list with all useable items.</returns>
		/// <param name="useIn">Where the items are used in.</param>
		public List<ItemShortcut> GetUseableItems(UseableIn useIn){
			// Refreshes the item list before filtering, so the result matches the current
			// contents.
			this.UpdateLists();
			// Always returns a new list, which is empty when no item is usable.
			List<ItemShortcut> list = new List<ItemShortcut>();
			for(int i = 0; i < this.itemList.Count; ++i){
				if(this.itemList[i].IsUseable(useIn)){
					list.Add(this.itemList[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets of useable items of an item type.
		/// </summary>
		/// <returns>A list with all useable items of an item type.</returns>
		/// <param name="type">The item type.</param>
		/// <param name="useIn">Where the item is used in.</param>
		/// <param name="checkParent">Check the parent item types too?</param>
		public List<ItemShortcut> GetUseableItemsByType(ItemType type, UseableIn useIn, bool checkParent){
			this.UpdateLists();
			// A null type means no type filter, so all usable items are returned.
			if(type == null){
				return this.GetUseableItems(useIn);
			}
			List<ItemShortcut> list = new List<ItemShortcut>();
			for(int i = 0; i < this.itemList.Count; ++i){
				if(this.itemList[i].IsUseable(useIn) && this.itemList[i].IsItemType(type, checkParent)){
					list.Add(this.itemList[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Check if the inventory contains items of an item type.
		/// </summary>
		/// <returns><c>true</c>, if the inventory contains items of the item type, <c>false</c> otherwise.</returns>
		/// <param name="owner">The combatant instance.</param>
		/// <param name="type">The item type.</param>
		/// <param name="useIn">Where the items are used in.</param>
		/// <param name="checkParent">Check parent item types too.</param>
		/// <param name="checkItem">Custom check function. Set null if not needed.</param>
		public virtual bool HasUseableItemsByType(Combatant owner, ItemType type, UseableIn useIn, bool checkParent, CheckCombatantItemShortcut checkItem){
			this.UpdateLists();
			// With a null type, only usability and the optional custom check decide. The loop
			// stops at the first match.
			if(type == null){
				for(int i = 0; i < this.itemList.Count; ++i){
					if(this.itemList[i].IsUseable(useIn) && (checkItem == null || checkItem(owner, this.itemList[i]))){
						return true;
					}
				}
			}else{
				for(int i = 0; i < this.itemList.Count; ++i){
					// Usability and type are checked before the custom check, so the custom check
					// only runs for items that pass both.
					if(this.itemList[i].IsUseable(useIn) && this.itemList[i].IsItemType(type, checkParent) && (checkItem == null || checkItem(owner, this.itemList[i]))){
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Called after an item has been added to the inventory to show notifications.
		/// </summary>
		/// <param name="shortcut">The item that has been added.</param>
		/// <param name="addedQuantity">The quantity that has been added.</param>
		/// <param name="showNotification">Show notifications?</param>
		/// <param name="showConsole">Show console?</param>
		public override void AddNotification(ItemShortcut shortcut, int addedQuantity, bool showNotification, bool showConsole){
			// The notification needs both the inventory's own switch and the caller's flag. Item
			// settings win over item type settings, which win over the global inventory settings.
			if(this.parent.showNotifications && showNotification){
				if(shortcut.Setting.ownNotifications){
					shortcut.Setting.addedNotification.Show(this.parent.GetOwner(), shortcut, addedQuantity);
				}else if(shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.itemOwnNotifications){
					shortcut.Setting.TypeData.itemAddedNotification.Show(this.parent.GetOwner(), shortcut, addedQuantity);
				}else{
					ORK.InventorySettings.notifications.itemAdded.Show(this.parent.GetOwner(), shortcut, addedQuantity);
				}
			}
			// The console entry is written only for player-owned inventories. It prints for the
			// owning combatant when there is one, else for the group's members.
			if(showConsole && ORK.ConsoleSettings.displayInventory && this.parent.IsPlayerOwned()){
				if(shortcut.Setting.ownConsoleAdd){
					if(this.parent.Owner != null){
						shortcut.Setting.consoleAdd.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(addedQuantity));
					}else if(this.parent.Group != null){
						shortcut.Setting.consoleAdd.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(addedQuantity));
					}
				}else if(shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.itemOwnConsoleAdd){
					if(this.parent.Owner != null){
						shortcut.Setting.TypeData.itemConsoleAdd.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(addedQuantity));
					}else if(this.parent.Group != null){
						shortcut.Setting.TypeData.itemConsoleAdd.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(addedQuantity));
					}
				}else{
					if(this.parent.Owner != null){
						ORK.ConsoleSettings.inventoryAddItem.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(addedQuantity));
					}else if(this.parent.Group != null){
						ORK.ConsoleSettings.inventoryAddItem.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(addedQuantity));
					}
				}
			}
			// The change event fires even when no notification or console entry was shown. The
			// added quantity is passed as a positive change.
			this.parent.FireChanged(addedQuantity, shortcut, showNotification, showConsole);
		}

		/// <summary>
		/// Called after an item has been removed from the inventory to show notifications.
		/// </summary>
		/// <param name="shortcut">The item that has been removed.</param>
		/// <param name="removedQuantity">The quantity that has been removed.</param>
		/// <param name="showNotification">Show notifications?</param>
		/// <param name="showConsole">Show console?</param>
		public override void RemoveNotification(ItemShortcut shortcut, int removedQuantity, bool showNotification, bool showConsole){
			if(this.parent.showNotifications && showNotification){
				if(shortcut.Setting.ownNotifications){
					shortcut.Setting.removedNotification.Show(this.parent.GetOwner(), shortcut, removedQuantity);
				}else if(shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.itemOwnNotifications){
					shortcut.Setting.TypeData.itemRemovedNotification.Show(this.parent.GetOwner(), shortcut, removedQuantity);
				}else{
					ORK.InventorySettings.notifications.itemRemoved.Show(this.parent.GetOwner(), shortcut, removedQuantity);
				}
			}
			// Unlike adding, nothing is printed for a zero or negative quantity. Printing also
			// requires the owner's group, or the group itself, to be the active group.
			if(showConsole && removedQuantity > 0 && ORK.ConsoleSettings.displayInventory && ((this.parent.Owner != null && this.parent.Owner.Group == ORK.Game.ActiveGroup) || (this.parent.Group != null && this.parent.Group == ORK.Game.ActiveGroup))){
				if(shortcut.Setting.ownConsoleRemove){
					if(this.parent.Owner != null){
						shortcut.Setting.consoleRemove.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(removedQuantity));
					}else if(this.parent.Group != null){
						shortcut.Setting.consoleRemove.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(removedQuantity));
					}
				}else if(shortcut.Setting.TypeData != null && shortcut.Setting.TypeData.itemOwnConsoleRemove){
					if(this.parent.Owner != null){
						shortcut.Setting.TypeData.itemConsoleRemove.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(removedQuantity));
					}else if(this.parent.Group != null){
						shortcut.Setting.TypeData.itemConsoleRemove.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(removedQuantity));
					}
				}else{
					if(this.parent.Owner != null){
						ORK.ConsoleSettings.inventoryRemoveItem.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(removedQuantity));
					}else if(this.parent.Group != null){
						ORK.ConsoleSettings.inventoryRemoveItem.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(removedQuantity));
					}
				}
			}
			// The removed quantity is negated, so listeners get a negative change for removals.
			this.parent.FireChanged(-removedQuantity, shortcut, showNotification, showConsole);
		}
	}
}
