using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Currency store for an inventory. Incoming amounts are capped against the per-currency
	/// quantity limit before they reach the base collection.
	/// </summary>
	public class CurrencyInventory : InventoryCollection<CurrencyShortcut, Currency>
	{
		/// <summary>
		/// Creates a new instance of <see cref="CurrencyInventory"/>.
		/// </summary>
		/// <param name="parent">The <see cref="Inventory"/> that contains this <see cref="CurrencyInventory"/>.</param>
		/// <param name="addToList">List changed event passed to editor lists that are added to the inventory.</param>
		/// <param name="removeFromList">List changed event passed to editor lists that are removed to the inventory.</param>
		public CurrencyInventory(Inventory parent, ItemListChange addToList, ItemListChange removeFromList) : base(parent, addToList, removeFromList)
		{
		}
		/// <summary>
		/// Returns the setting with the specific GUID.
		/// </summary>
		/// <param name="guid">GUID of the data.</param>
		protected override Currency GetSetting(string guid)
		{
			return ORK.Currencies.Get(guid);
		}
		/// <summary>
		/// Adds a shortcut to the inventory.
		/// </summary>
		/// <returns><c>true</c> adding to the inventory was successful.</returns>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="showNotification">Indicates if adding should show a notification if enabled.</param>
		/// <param name="showConsole">Indicates if adding should show a console text message if enabled.</param>
		/// <param name="markNewContent">Indicates if the added content should be marked as new content.</param>
		public override bool Add(CurrencyShortcut shortcut, bool showNotification, bool showConsole, bool markNewContent)
		{
			// A negative limit means no cap, so the clamp below is skipped entirely.
			int limit = shortcut.Setting.quantityLimit.GetQuantityLimit(this.parent.GetOwner());
			if (limit >= 0)
			{
				int have = this.GetCount(shortcut.Setting);
				// Overflow-safe addition keeps a huge incoming quantity from wrapping to a
				// negative sum and slipping under the limit. Example: limit 999, have 950, adding
				// 100 gives 1050 > 999, so only 49 is added.
				if (ValueHelper.AdditionOverflowSafe(have, shortcut.Quantity) > limit)
				{
					// The caller's shortcut is replaced rather than modified, so the quantity they
					// passed stays unchanged. If the stored amount already exceeds the limit, this
					// quantity is negative.
					shortcut = new CurrencyShortcut(shortcut.Setting, limit - have);
				}
			}
			return base.Add(shortcut, showNotification, showConsole, markNewContent);
		}
		/// <summary>
		/// Indicates if the inventory contains an item of the given item type or sub-type (parent).
		/// </summary>
		/// <returns><c>true</c> if inventory contains an item of the type; otherwise, <c>false</c>.</returns>
		/// <param name="checkParent">Indicates if the sub-type should be checked too.</param>
		/// <param name="parentType">Item type to check.</param>
		public virtual bool HadItemType(bool checkParent, ItemType parentType)
		{
			// Caches types already tested against the parent, so repeated entries of one type walk
			// the sub-type chain only once.
			HashSet<ItemType> checkedTypes = new HashSet<ItemType>();
			for (int i = 0; i < this.addedItems.Count; i++)
			{
				if (this.addedItems[i] != null)
				{
					ItemType checkType = this.addedItems[i].TypeData;
					// A null parentType matches the first non-null entry, so the result is simply
					// whether any entry exists.
					if (parentType == null || checkType == parentType)
					{
						return true;
					}
					if (checkParent)
					{
						if (!checkedTypes.Contains(checkType))
						{
							if (checkType.IsSubTypeOf(parentType))
							{
								return true;
							}
							checkedTypes.Add(checkType);
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Gets the shortcuts of the inventory of an item type including the items from stats.
		/// </summary>
		/// <param name="type">type to check.</param>
		/// <param name="checkParent">Indicates if the sub-types/parent type should also be selected.</param>
		/// <param name="list">List.</param>
		public override void GetByItemTypeWithUnadded(ItemType type, bool checkParent, ref List<IInventoryShortcut> list)
		{
			// Refreshes itemList before reading it so the result reflects current contents.
			this.UpdateLists();
			// Records which currencies were already listed so the second pass adds each missing
			// currency only once.
			HashSet<Currency> added = new HashSet<Currency>();
			for (int i = 0; i < this.itemList.Count; i++)
			{
				if (type == null || this.itemList[i].IsItemType(type, checkParent))
				{
					list.Add(this.itemList[i]);
					if (!added.Contains(this.itemList[i].Setting))
					{
						added.Add(this.itemList[i].Setting);
					}
				}
			}
			// Every defined currency the inventory does not hold is appended as a zero-quantity
			// entry. This lets lists show currencies the owner has none of.
			for (int i = 0; i < ORK.Currencies.Count; i++)
			{
				var current = ORK.Currencies.Get(i);
				if (!added.Contains(current) && (type == null || current.IsType(type, checkParent)))
				{
					added.Add(current);
					list.Add(new CurrencyShortcut(current, 0));
				}
			}
		}
		
		public override void AddNotification(CurrencyShortcut shortcut, int addedQuantity, bool showNotification, bool showConsole)
		{
			// Non-short-circuit '&' on two bools. Both must be true for the notification to show.
			if (this.parent.showNotifications & showNotification)
			{
				if (shortcut.Setting.ownNotifications)
				{
					shortcut.Setting.addedNotification.Show(this.parent.GetOwner(), shortcut, addedQuantity);
				}
				else
				{
					ORK.InventorySettings.notifications.currencyAdded.Show(this.parent.GetOwner(), shortcut, addedQuantity);
				}
			}
			// Console text is printed only for player-owned inventories. An individual owner takes
			// precedence over a group.
			if (showConsole && ORK.ConsoleSettings.displayInventory && this.parent.IsPlayerOwned())
			{
				if (shortcut.Setting.ownConsoleAdd)
				{
					if (this.parent.Owner != null)
					{
						shortcut.Setting.consoleAdd.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(addedQuantity));
					}
					else if (this.parent.Group != null)
					{
						shortcut.Setting.consoleAdd.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(addedQuantity));
					}
				}
				else
				{
					if (this.parent.Owner != null)
					{
						ORK.ConsoleSettings.inventoryAddCurrency.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(addedQuantity));
					}
					else if (this.parent.Group != null)
					{
						ORK.ConsoleSettings.inventoryAddCurrency.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(addedQuantity));
					}
				}
			}
			// The change event fires even when notifications and console output are suppressed.
			this.parent.FireChanged(addedQuantity, shortcut, showNotification, showConsole);
		}
		public override void RemoveNotification(CurrencyShortcut shortcut, int removedQuantity, bool showNotification, bool showConsole)
		{
			if (this.parent.showNotifications & showNotification)
			{
				if (shortcut.Setting.ownNotifications)
				{
					shortcut.Setting.removedNotification.Show(this.parent.GetOwner(), shortcut, removedQuantity);
				}
				else
				{
					ORK.InventorySettings.notifications.currencyRemoved.Show(this.parent.GetOwner(), shortcut, removedQuantity);
				}
			}
			// Unlike the add path, console text here needs a positive removed amount and an owner
			// or group that is the active group.
			if (showConsole && removedQuantity > 0 && ORK.ConsoleSettings.displayInventory && ((this.parent.Owner != null && this.parent.Owner.Group == ORK.Game.ActiveGroup) || (this.parent.Group != null && this.parent.Group == ORK.Game.ActiveGroup)))
			{
				if (shortcut.Setting.ownConsoleRemove)
				{
					if (this.parent.Owner != null)
					{
						shortcut.Setting.consoleRemove.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(removedQuantity));
					}
					else if (this.parent.Group != null)
					{
						shortcut.Setting.consoleRemove.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(removedQuantity));
					}
				}
				else
				{
					if (this.parent.Owner != null)
					{
						ORK.ConsoleSettings.inventoryRemoveCurrency.Print(this.parent.Owner, shortcut, shortcut.FormatQuantity(removedQuantity));
					}
					else if (this.parent.Group != null)
					{
						ORK.ConsoleSettings.inventoryRemoveCurrency.Print(this.parent.Group.GetGroup(), shortcut, shortcut.FormatQuantity(removedQuantity));
					}
				}
			}
			// Removal is reported to listeners as a negative change.
			this.parent.FireChanged(-removedQuantity, shortcut, showNotification, showConsole);
		}
	}
}
