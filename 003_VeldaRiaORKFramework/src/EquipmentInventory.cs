/*
 * Stores an inventory's equipment stacks (EquipShortcut entries in itemList) and answers queries
 * about them: counts, item types, lists filtered by slot or type, and lookups by setting and
 * level. Most queries call UpdateLists first and then scan itemList. When a LevelValueCheck is
 * given, entries are also filtered by their Level; when it is null, the call goes to the base
 * collection's overload without a level filter. Add and remove notifications pick the
 * per-equipment settings first, then the item type's settings, then the global ones, and always
 * end by firing the parent inventory's change event. Equipped counts come from the equipment slots
 * of the owner or group, not from itemList.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class EquipmentInventory : InventoryCollection<EquipShortcut, Equipment>
	{
		/// <summary>
		/// Passes the parent inventory and both list-change callbacks straight to the base
		/// collection and adds no state of its own.
		/// </summary>
		public EquipmentInventory(Inventory parent,
			ItemListChange addToList,
			ItemListChange removeFromList) :
			base(parent, addToList, removeFromList)
		{

		}

		/// <summary>
		/// Overrides the base lookup so a guid resolves through the equipment registry in
		/// ORK.Equipment.
		/// </summary>
		protected override Equipment GetSetting(string guid)
		{
			return ORK.Equipment.Get(guid);
		}

		public virtual int GetCount(ItemType type, bool checkParent, LevelValueCheck equipmentLevelCheck)
		{
			// With no level check this is the same as the base count, so the base overload is
			// used.
			if(equipmentLevelCheck == null)
			{
				return this.GetCount(type, checkParent);
			}
			int count = 0;
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].IsItemType(type, checkParent) &&
					equipmentLevelCheck.Check(this.itemList[i].Level))
				{
					// Quantities are summed with AdditionOverflowSafe rather than plain addition,
					// as in GetCount(Equipment, int).
					count = ValueHelper.AdditionOverflowSafe(count, this.itemList[i].Quantity);
				}
			}
			return count;
		}

		/// <summary>
		/// Appends to the caller's list and never clears it. With a level check, each entry that
		/// passes adds its types through GetItemType. Without one, the cached itemTypes.Types are
		/// copied, skipping any type already in the list; onlySellable keeps a type only when
		/// HasSellable(type, true) is true.
		/// </summary>
		public virtual void GetItemTypes(ref List<ItemType> list, bool onlySellable, LevelValueCheck equipmentLevelCheck)
		{
			this.UpdateLists();
			if(equipmentLevelCheck != null)
			{
				for (int i = 0; i < this.itemList.Count; i++)
				{
					if ((!onlySellable || this.itemList[i].Sellable) &&
						equipmentLevelCheck.Check(this.itemList[i].Level))
					{
						this.itemList[i].GetItemType(list);
					}
				}
			}
			else if (onlySellable)
			{
				for (int i = 0; i < this.itemTypes.Types.Count; i++)
				{
					if (this.HasSellable(this.itemTypes.Types[i], true) && !list.Contains(this.itemTypes.Types[i]))
					{
						list.Add(this.itemTypes.Types[i]);
					}
				}
			}
			else
			{
				for (int i = 0; i < this.itemTypes.Types.Count; i++)
				{
					if (!list.Contains(this.itemTypes.Types[i]))
					{
						list.Add(this.itemTypes.Types[i]);
					}
				}
			}
		}

		/// <summary>
		/// Same three branches as the overload above, but each found type is handed to
		/// AddTypeToList with parentType, and that call decides what ends up in the list.
		/// </summary>
		public virtual void GetItemTypes(ItemType parentType, ref List<ItemType> list, bool onlySellable, LevelValueCheck equipmentLevelCheck)
		{
			this.UpdateLists();
			if(equipmentLevelCheck != null)
			{
				// Makes sure each type goes to AddTypeToList only once, even when several entries
				// pass the level check with the same type. For example, two stacks of the same
				// type at passing levels lead to a single call.
				HashSet<ItemType> typeExclude = new HashSet<ItemType>();
				List<ItemType> itemtypes;
				for (int i = 0; i < this.itemList.Count; i++)
				{
					if ((!onlySellable || this.itemList[i].Sellable) &&
						equipmentLevelCheck.Check(this.itemList[i].Level))
					{
						// A fresh list is made for each entry because GetItemType appends to the
						// list it is given, so reusing one would feed earlier types back into the
						// loop.
						itemtypes = new List<ItemType>();
						this.itemList[i].GetItemType(itemtypes);
						for (int j = 0; j < itemtypes.Count; j++)
						{
							if(!typeExclude.Contains(itemtypes[j]))
							{
								typeExclude.Add(itemtypes[j]);
								itemtypes[j].AddTypeToList(parentType, ref list);
							}
						}
					}
				}
			}
			else if (onlySellable)
			{
				for (int i = 0; i < this.itemTypes.Types.Count; i++)
				{
					if (this.HasSellable(this.itemTypes.Types[i], true))
					{
						this.itemTypes.Types[i].AddTypeToList(parentType, ref list);
					}
				}
			}
			else
			{
				for (int i = 0; i < this.itemTypes.Types.Count; i++)
				{
					this.itemTypes.Types[i].AddTypeToList(parentType, ref list);
				}
			}
		}

		/// <summary>
		/// Returns false at once when there are no new types, even if a level check is given.
		/// Otherwise it returns true on the first non-null entry of types for which HasItemType,
		/// with checkNewContent set, finds a match. Null entries are skipped.
		/// </summary>
		public virtual bool HasNewItemTypes(bool checkParent, List<ItemType> types, bool onlySellable,
			LevelValueCheck equipmentLevelCheck)
		{
			this.UpdateLists();
			if (this.itemTypes.NewTypes.Count > 0)
			{
				for (int i = 0; i < types.Count; i++)
				{
					if (types[i] != null)
					{
						if (this.HasItemType(checkParent, types[i], onlySellable, true, equipmentLevelCheck))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// With a level check, a single entry has to meet every condition at once: sellable if
		/// required, flagged as new content if checkNewContent is set, passing the level check, and
		/// of the type. Without a check, the cached NewTypes or Types list is tested through
		/// CheckItemType.
		/// </summary>
		public virtual bool HasItemType(bool checkParent, ItemType parentType, bool onlySellable,
			bool checkNewContent, LevelValueCheck equipmentLevelCheck)
		{
			this.UpdateLists();
			if(equipmentLevelCheck != null)
			{
				for (int i = 0; i < this.itemList.Count; i++)
				{
					if ((!onlySellable || this.itemList[i].Sellable) &&
						(!checkNewContent || this.itemList[i].IsNewContent) &&
						equipmentLevelCheck.Check(this.itemList[i].Level) &&
						this.itemList[i].IsItemType(parentType, checkParent))
					{
						return true;
					}
				}
				return false;
			}
			return this.CheckItemType(checkParent, parentType,
				onlySellable, checkNewContent ? this.itemTypes.NewTypes : this.itemTypes.Types);
		}

		/// <summary>
		/// Gets the shortcuts by item type.
		/// </summary>
		/// <param name="type">Item type.</param>
		/// <param name="checkParent">If set to <c>true</c> sub types are checked.</param>
		/// <param name="list">Result list.</param>
		/// <param name="equipmentLevelCheck">Equipment level check.</param>
		public virtual void GetByItemType(ItemType type, bool checkParent, 
			ref List<IShortcut> list, LevelValueCheck equipmentLevelCheck)
		{
			// A null type matches every entry. Results are appended without clearing the list.
			// This overload and the next differ only in the element type of the result list.
			if(equipmentLevelCheck != null)
			{
				this.UpdateLists();
				for (int i = 0; i < this.itemList.Count; i++)
				{
					if((type == null || this.itemList[i].IsItemType(type, checkParent)) &&
						equipmentLevelCheck.Check(this.itemList[i].Level))
					{
						list.Add(this.itemList[i]);
					}
				}
			}
			else
			{
				this.GetByItemType(type, checkParent, ref list);
			}
		}

		/// <summary>
		/// Gets the shortcuts by item type.
		/// </summary>
		/// <param name="type">Item type.</param>
		/// <param name="checkParent">If set to <c>true</c> sub types are checked.</param>
		/// <param name="list">Result list.</param>
		/// <param name="equipmentLevelCheck">Equipment level check.</param>
		public virtual void GetByItemType(ItemType type, bool checkParent, 
			ref List<IInventoryShortcut> list, LevelValueCheck equipmentLevelCheck)
		{
			if(equipmentLevelCheck != null)
			{
				this.UpdateLists();
				for (int i = 0; i < this.itemList.Count; i++)
				{
					if((type == null || this.itemList[i].IsItemType(type, checkParent)) &&
						equipmentLevelCheck.Check(this.itemList[i].Level))
					{
						list.Add(this.itemList[i]);
					}
				}
			}
			else
			{
				this.GetByItemType(type, checkParent, ref list);
			}
		}

		/// <summary>
		/// First adds the owned entries that match the type and records their settings. It then
		/// adds a new EquipShortcut at level 1 for every registered equipment of that type that is
		/// not owned, so each matching setting shows up at least once. An owned setting with
		/// several stacks appears several times, while an unowned one appears once. The new
		/// shortcuts are only added to the result list and never to itemList.
		/// </summary>
		public override void GetByItemTypeWithUnadded(ItemType type, bool checkParent, 
			ref List<IInventoryShortcut> list)
		{
			this.UpdateLists();
			HashSet<Equipment> equipList = new HashSet<Equipment>();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if(type == null || this.itemList[i].IsItemType(type, checkParent))
				{
					list.Add(this.itemList[i]);
					if (!equipList.Contains(this.itemList[i].Setting))
					{
						equipList.Add(this.itemList[i].Setting);
					}
				}
			}
			// Walks the whole equipment registry by index, not only what this inventory holds.
			for (int i = 0; i < ORK.Equipment.Count; i++)
			{
				var equipItem = ORK.Equipment.Get(i);
				if (!equipList.Contains(equipItem) && (type == null || equipItem.IsType(type, checkParent)))
				{
					equipList.Add(equipItem);
					list.Add(new EquipShortcut(equipItem, 1, 0));
				}
			}
		}

		/// <summary>
		/// Like the override above, but owned entries must also pass the level check. An owned
		/// setting whose stacks all fail the check is not recorded, so it is added again as a new
		/// shortcut.
		/// </summary>
		public virtual void GetByItemTypeWithUnadded(ItemType type, bool checkParent, 
			ref List<IInventoryShortcut> list, LevelValueCheck equipmentLevelCheck)
		{
			if(equipmentLevelCheck != null)
			{
				this.UpdateLists();
				HashSet<Equipment> equipList = new HashSet<Equipment>();
				for (int i = 0; i < this.itemList.Count; i++)
				{
					if((type == null || this.itemList[i].IsItemType(type, checkParent)) &&
						equipmentLevelCheck.Check(this.itemList[i].Level))
					{
						list.Add(this.itemList[i]);
						if (!equipList.Contains(this.itemList[i].Setting))
						{
							equipList.Add(this.itemList[i].Setting);
						}
					}
				}
				//add unadded equipment, lowest allowed level
				int level = equipmentLevelCheck.GetMinLevel();
				// New shortcuts take the lowest level the check allows, from GetMinLevel, in place
				// of the fixed level 1 used without a check.
				for (int i = 0; i < ORK.Equipment.Count; i++)
				{
					var equipItem = ORK.Equipment.Get(i);
					if (!equipList.Contains(equipItem) && 
						(type == null || equipItem.IsType(type, checkParent)))
					{
						equipList.Add(equipItem);
						list.Add(new EquipShortcut(equipItem, level, 0));
					}
				}
			}
			else
			{
				this.GetByItemTypeWithUnadded(type, checkParent, ref list);
			}
		}

		/// <summary>
		/// A lvl of -1 matches any level. Quantities of matching stacks are added up, and the
		/// method returns true as soon as the total reaches quantity. For example, stacks of 2 and
		/// 3 and a request for 4 give a running total of 2 and then 5, so it returns true. It
		/// returns false when no matching stack exists, even if quantity is 0 or less.
		/// </summary>
		public virtual bool HasEquip(Equipment item, int lvl, int quantity)
		{
			this.UpdateLists();
			int h = 0;
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting == item)
				{
					if (lvl == -1 || this.itemList[i].Level == lvl)
					{
						h += this.itemList[i].Quantity;
						if (h >= quantity)
						{
							return true;
						}
					}
				}
			}
			return false;
		}


		/// <summary>
		/// Gets the amount of equipment equipped.
		/// </summary>
		/// <returns>The equipped count.</returns>
		/// <param name="equipment">Equipment.</param>
		public virtual int GetEquippedCount(Equipment equipment)
		{
			int c = 0;
			if (this.parent.Owner != null)
			{
				for (int i = 0; i < ORK.EquipmentSlots.Count; i++)
				{
					if (this.parent.Owner.Equipment[i].Equipped &&
						this.parent.Owner.Equipment[i].Equipment.Setting == equipment)
					{
						c += 1;
					}
				}
			}
			else if (this.parent.Group != null)
			{
				var list = this.parent.Group.GetGroup();
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j] != null)
					{
						for (int i = 0; i < ORK.EquipmentSlots.Count; i++)
						{
							if (list[j].Equipment[i].Equipped &&
								list[j].Equipment[i].Equipment.Setting == equipment)
							{
								c += 1;
							}
						}
					}
				}
			}
			return c;
		}

		/// <summary>
		/// A level of -1 counts stacks at every level.
		/// </summary>
		public virtual int GetCount(Equipment item, int level)
		{
			int c = 0;
			this.UpdateLists();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting == item &&
					(level == -1 || this.itemList[i].Level == level))
				{
					c = ValueHelper.AdditionOverflowSafe(c, this.itemList[i].Quantity);
				}
			}
			return c;
		}

		/// <summary>
		/// Returns the first stack with exactly this setting and level, or null if there is none.
		/// -1 is not treated as a wildcard here.
		/// </summary>
		public virtual EquipShortcut Get(Equipment item, int level)
		{
			this.UpdateLists();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting == item && this.itemList[i].Level == level)
				{
					return this.itemList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Collects matching stacks until quantity is covered. A stack of exactly the remaining
		/// amount is added and ends the search. A larger stack is split and the split-off part is
		/// added; if Split returns null, the scan goes on. A smaller stack is added whole and its
		/// quantity is subtracted from what remains. For example, stacks of 2 and 5 and a request
		/// for 4: the 2 is added, leaving 2, and then 2 is split off the 5. If there is not enough,
		/// the list ends with every matching stack.
		/// </summary>
		public virtual void Get(Equipment item, int level, int quantity, ref List<IShortcut> list)
		{
			this.UpdateLists();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting == item && this.itemList[i].Level == level)
				{
					if (this.itemList[i].Quantity == quantity)
					{
						list.Add(this.itemList[i]);
						return;
					}
					else if (this.itemList[i].Quantity > quantity)
					{
						var s = this.Split(this.itemList[i], quantity);
						if (s != null)
						{
							list.Add(s);
							return;
						}
					}
					else if (this.itemList[i].Quantity < quantity)
					{
						list.Add(this.itemList[i]);
						quantity -= this.itemList[i].Quantity;
						if (quantity <= 0)
						{
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the equipment for an equipment slot.
		/// </summary>
		/// <returns>The equipment list.</returns>
		/// <param name="equipmentSlot">Equipment slot, null to get all equipment.</param>
		public virtual List<EquipShortcut> GetByEquipmentSlot(EquipmentSlotSetting equipmentSlot)
		{
			// Returns a new list, filled by the ref overload.
			List<EquipShortcut> l = new List<EquipShortcut>();
			this.GetByEquipmentSlot(equipmentSlot, ref l);
			return l;
		}

		/// <summary>
		/// Gets the equipment for an equipment slot.
		/// </summary>
		/// <param name="equipmentSlot">Equipment slot, null to get all equipment.</param>
		/// <param name="list">List for results.</param>
		public virtual void GetByEquipmentSlot(EquipmentSlotSetting equipmentSlot,
			ref List<EquipShortcut> list)
		{
			// Entries with a null Setting are never returned, even when equipmentSlot is null.
			this.UpdateLists();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting != null && 
					(equipmentSlot == null || this.itemList[i].Setting.IsEquipableOn(equipmentSlot)))
				{
					list.Add(this.itemList[i]);
				}
			}
		}

		/// <summary>
		/// Checks whether the inventory has an equipment for the specified Equipment Slot.
		/// </summary>
		/// <returns><c>true</c>, if equipment for the equipment slot was found, <c>false</c> otherwise.</returns>
		/// <param name="equipmentSlot">Equipment slot, if null, checks for all equipment.</param>
		public virtual bool HasEquipmentForSlot(EquipmentSlotSetting equipmentSlot)
		{
			// Uses the same filter as GetByEquipmentSlot but stops at the first match.
			this.UpdateLists();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting != null && 
					(equipmentSlot == null || this.itemList[i].Setting.IsEquipableOn(equipmentSlot)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Combines the slot filter with the type filter; a null slot or a null type leaves that
		/// filter open.
		/// </summary>
		public virtual void GetByEquipmentSlotAndItemType(EquipmentSlotSetting equipmentSlot,
			ItemType type, bool checkParent, ref List<IShortcut> list)
		{
			this.UpdateLists();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (this.itemList[i].Setting != null && 
					(equipmentSlot == null || this.itemList[i].Setting.IsEquipableOn(equipmentSlot)) && 
					(type == null || this.itemList[i].IsItemType(type, checkParent)))
				{
					list.Add(this.itemList[i]);
				}
			}
		}

		/// <summary>
		/// A notification shows only when both the inventory-wide flag and the caller's flag allow
		/// it. Console output needs showConsole, the console inventory setting, and the owner's
		/// group or this group being the active group. It prints for the owner if there is one,
		/// otherwise for the group's members. FireChanged runs in every case with the positive
		/// added quantity.
		/// </summary>
		public override void AddNotification(EquipShortcut shortcut, int addedQuantity, bool showNotification, bool showConsole)
		{
			if (this.parent.showNotifications && showNotification)
			{
				if (shortcut.Setting.ownNotifications)
				{
					shortcut.Setting.addedNotification.Show(this.parent.GetOwner(), shortcut, addedQuantity);
				}
				else if(shortcut.Setting.TypeData != null && 
					shortcut.Setting.TypeData.equipmentOwnNotifications)
				{
					shortcut.Setting.TypeData.equipmentAddedNotification.Show(this.parent.GetOwner(), 
						shortcut, addedQuantity);
				}
				else
				{
					ORK.InventorySettings.notifications.equipmentAdded.Show(this.parent.GetOwner(), 
						shortcut, addedQuantity);
				}
			}
			if(showConsole && 
				ORK.ConsoleSettings.displayInventory && 
				((this.parent.Owner != null && this.parent.Owner.Group == ORK.Game.ActiveGroup) ||
					(this.parent.Group != null && this.parent.Group == ORK.Game.ActiveGroup)))
			{
				if (shortcut.Setting.ownConsoleAdd)
				{
					if (this.parent.Owner != null)
					{
						shortcut.Setting.consoleAdd.Print(this.parent.Owner,
					    	shortcut, shortcut.FormatQuantity(addedQuantity));
					}
					else if (this.parent.Group != null)
					{
						shortcut.Setting.consoleAdd.Print(this.parent.Group.GetGroup(),
							shortcut, shortcut.FormatQuantity(addedQuantity));
					}
				}
				else if(shortcut.Setting.TypeData != null && 
					shortcut.Setting.TypeData.equipmentOwnConsoleAdd)
				{
					if (this.parent.Owner != null)
					{
						shortcut.Setting.TypeData.equipmentConsoleAdd.Print(this.parent.Owner, 
							shortcut, shortcut.FormatQuantity(addedQuantity));
					}
					else if (this.parent.Group != null)
					{
						shortcut.Setting.TypeData.equipmentConsoleAdd.Print(this.parent.Group.GetGroup(), 
							shortcut, shortcut.FormatQuantity(addedQuantity));
					}
				}
				else
				{
					if (this.parent.Owner != null)
					{
						ORK.ConsoleSettings.inventoryAddEquipment.Print(this.parent.Owner, 
							shortcut, shortcut.FormatQuantity(addedQuantity));
					}
					else if (this.parent.Group != null)
					{
						ORK.ConsoleSettings.inventoryAddEquipment.Print(this.parent.Group.GetGroup(),
						    shortcut, shortcut.FormatQuantity(addedQuantity));
					}
				}
			}
			this.parent.FireChanged(addedQuantity, shortcut, showNotification, showConsole);
		}

		/// <summary>
		/// Mirrors AddNotification, but console output is also skipped when removedQuantity is 0 or
		/// less; the notification is not.
		/// </summary>
		public override void RemoveNotification(EquipShortcut shortcut, int removedQuantity, bool showNotification, bool showConsole)
		{
			if (this.parent.showNotifications && showNotification)
			{
				if (shortcut.Setting.ownNotifications)
				{
					shortcut.Setting.removedNotification.Show(this.parent.GetOwner(), shortcut, removedQuantity);
				}
				else if(shortcut.Setting.TypeData != null && 
					shortcut.Setting.TypeData.equipmentOwnNotifications)
				{
					shortcut.Setting.TypeData.equipmentRemovedNotification.Show(this.parent.GetOwner(), 
						shortcut, removedQuantity);
				}
				else
				{
					ORK.InventorySettings.notifications.equipmentRemoved.Show(this.parent.GetOwner(), 
						shortcut, removedQuantity);
				}
			}
			if(showConsole && removedQuantity > 0 &&
				ORK.ConsoleSettings.displayInventory &&
				((this.parent.Owner != null && this.parent.Owner.Group == ORK.Game.ActiveGroup) ||
					(this.parent.Group != null && this.parent.Group == ORK.Game.ActiveGroup)))
			{
				if (shortcut.Setting.ownConsoleRemove)
				{
					if (this.parent.Owner != null)
					{
						shortcut.Setting.consoleRemove.Print(this.parent.Owner, 
							shortcut, shortcut.FormatQuantity(removedQuantity));
					}
					else if (this.parent.Group != null)
					{
						shortcut.Setting.consoleRemove.Print(this.parent.Group.GetGroup(), 
							shortcut, shortcut.FormatQuantity(removedQuantity));
					}
				}
				else if(shortcut.Setting.TypeData != null && 
					shortcut.Setting.TypeData.equipmentOwnConsoleRemove)
				{
					if (this.parent.Owner != null)
					{
						shortcut.Setting.TypeData.equipmentConsoleRemove.Print(this.parent.Owner, 
							shortcut, shortcut.FormatQuantity(removedQuantity));
					}
					else if (this.parent.Group != null)
					{
						shortcut.Setting.TypeData.equipmentConsoleRemove.Print(this.parent.Group.GetGroup(), 
							shortcut, shortcut.FormatQuantity(removedQuantity));
					}
				}
				else
				{
					if (this.parent.Owner != null)
					{
						ORK.ConsoleSettings.inventoryRemoveEquipment.Print(this.parent.Owner, 
							shortcut, shortcut.FormatQuantity(removedQuantity));
					}
					else if (this.parent.Group != null)
					{
						ORK.ConsoleSettings.inventoryRemoveEquipment.Print(this.parent.Group.GetGroup(), 
							shortcut, shortcut.FormatQuantity(removedQuantity));
					}
				}
			}
			// The quantity is negated so that listeners on the parent see removals as negative
			// changes.
			this.parent.FireChanged(-removedQuantity, shortcut, showNotification, showConsole);
		}
	}
}
