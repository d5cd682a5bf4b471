using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
    {
    /// <summary>
    /// A collection of item data.
    /// </summary>
    /// <typeparam name="T">The type of the shortcut.</typeparam>
    /// <typeparam name="V">The type of the item.</typeparam>
    public abstract class InventoryCollection<T, V> : Makinom.ISaveData where T : class, IInventoryShortcut<V>, new() where V : Makinom.BaseLanguageData
        {
        // the inventory owner
        protected Inventory parent;
        // list of items
        protected List<T> itemList = new List<T>();
        // list of added items
        protected List<V> addedItems = new List<V>();
        // handler for a list change
        protected ItemListChange addToList;
        // handler for a list change
        protected ItemListChange removeFromList;
        // the item types
        protected SubTypeHandler<ItemTypeAsset, ItemType> itemTypes;
        // did the data change
        protected bool dataChanged = false;
        /// <summary>
        /// The item was added.
        /// </summary>
        public event InventoryAdded Added
            {
            add
                {
                this.addedHandler += value;
                }
            remove
                {
                this.addedHandler -= value;
                }
            }
        private InventoryAdded addedHandler;
        /// <summary>
        /// Creates the collection.
        /// </summary>
        /// <param name="inventory">The target inventory.</param>
        /// <param name="addToList">Handler to add an item to an inventory list</param>
        /// <param name="removeFromList">Handler to remove an item from an inventory list</param>
        public InventoryCollection(Inventory inventory, ItemListChange addToList, ItemListChange removeFromList)
            {
            this.parent = inventory;
            this.addToList = addToList;
            this.removeFromList = removeFromList;
            // UpdateLists is handed to the type handler, which may call it back to rebuild the
            // lists.
            this.itemTypes = new SubTypeHandler<ItemTypeAsset, ItemType>(this.UpdateLists);
            }
        /// <summary>
        /// Clears the collection.
        /// </summary>
        public virtual void Clear()
            {
            this.itemList.Clear();
            this.addedItems.Clear();
            this.itemTypes.Clear();
            // Marks the data as changed so the cleared type lists are rebuilt on the next query.
            this.dataChanged = true;
            }
        /// <summary>
        /// Gets a list with all item types in the inventory.
        /// </summary>
        public SubTypeHandler<ItemTypeAsset, ItemType> ItemTypes
            {
            get
                {
                return this.itemTypes;
                }
            }
        /// <summary>
        /// Gets the count of items.
        /// </summary>
        public virtual int Count
            {
            get
                {
                return this.itemList.Count;
                }
            }
        /// <summary>
        /// Checks if the collection is empty.
        /// </summary>
        public virtual bool IsEmpty
            {
            get
                {
                return this.itemList.Count == 0;
                }
            }
        /// <summary>
        /// Checks if data of items in the collection has changed.<para />
        /// Updates item type lists and triggers inventory change handler if required.
        /// </summary>
        public virtual void CheckDataChanged()
            {
            if (this.dataChanged)
                {
                this.UpdateLists();
                this.parent.MarkFireChanged();
                }
            }
        /// <summary>
        /// Marks that data of items in the collection have changed.
        /// </summary>
        /// <param name="fireChanged">Call the changed handler?</param>
        public virtual void MarkDataChanged(bool fireChanged)
            {
            this.dataChanged = true;
            if (fireChanged)
                {
                this.parent.MarkFireChanged();
                }
            }
        /// <summary>
        /// Updates the item type lists.
        /// </summary>
        public virtual void UpdateLists()
            {
            if (this.dataChanged)
                {
                this.itemTypes.Clear();
                for (int i = 0; i < this.itemList.Count; i++)
                    {
                    this.itemList[i].GetItemType(this.itemTypes.Types);
                    if (this.itemList[i].IsNewContent)
                        {
                        this.itemList[i].GetItemType(this.itemTypes.NewTypes);
                        }
                    }
                this.dataChanged = false;
                }
            }
        #region List Add/Remove

        /// <summary>
        /// Adds a shortcut to the item list.<para/>
        /// This sets the timestamp, adds it to an inventory slot and invokes the shortcut add method.
        /// </summary>
        /// <param name="item">The shortcut to add.</param>
        /// <param name="isRealAdd">Set the timestamp and add it to an inventory slot?</param>
        protected virtual void AddToItemList(T item, bool isRealAdd)
            {
            if (isRealAdd)
                {
                this.parent.SetTimestamp(item);
                this.parent.AddToSlot(item);
                }
            this.addToList(item);
            this.itemList.Add(item);
            ORK.InventorySettings.inventorySchematics.PlayAdded(this.parent.GetOwner(), item);
            }
        /// <summary>
        /// Removes a shortcut from the item list.<para/>
        /// This removes it from the inventory slot and invokes the shortcut remove method.<para/>
        /// If <paramref name="ignoreKeepZeroQuantity"/> is false and the item keeps a zero quantity, only its quantity is set to zero.
        /// </summary>
        /// <param name="item">The shortcut to remove.</param>
        /// <param name="ignoreKeepZeroQuantity">Remove it even if it has keepZeroQuantity?</param>
        protected virtual void RemoveFromItemList(T item, bool ignoreKeepZeroQuantity)
            {
            // Stacks that keep zero quantity stay listed with quantity 0, and no slot is freed.
            // The removed schematic still plays in both cases.
            if (!ignoreKeepZeroQuantity && item.KeepZeroQuantity)
                {
                item.Quantity = 0;
                }
            else
                {
                this.parent.RemoveFromSlot(item);
                this.removeFromList(item);
                this.itemList.Remove(item);
                }
            ORK.InventorySettings.inventorySchematics.PlayRemoved(this.parent.GetOwner(), item);
            }
        #endregion List Add/Remove

        #region Simple gettors
        /// <summary>
        /// Gets all items in the collection.
        /// </summary>
        public virtual List<T> GetAll()
            {
            // Returns the internal list, so changes by the caller change the collection without
            // setting dataChanged.
            return this.itemList;
            }
        /// <summary>
        /// Sets the item list to the collection.
        /// </summary>
        /// <param name="list">The item shortcut list to add.</param>
        public virtual void Set(List<T> list)
            {
            // The list's entries are copied into the collection, so later changes to the passed
            // list do not affect it. Slots, timestamps and handlers are not touched.
            this.itemTypes.Clear();
            this.itemList.Clear();

            this.itemList.AddRange(list);
            this.dataChanged = true;
            }
        #endregion Simple gettors

        #region Get From Lists
        #region Stealable Items
        /// <summary>
        /// Gets all stealable items in the collection.
        /// </summary>
        /// <param name="list">The shortcut list to add.</param>
        public virtual void GetStealable(ref List<IInventoryShortcut> list)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].Stealable)
                    {
                    list.Add(this.itemList[i]);
                    }
                }
            }
        #endregion Stealable Items
        #region Sellable Items
        /// <summary>
        /// Checks if the collection contains sellable items.
        /// </summary>
        /// <param name="types">The item types (optional).</param>
        public virtual bool HasSellable(List<ItemType> types)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].Sellable)
                    {
                    if (types == null)
                        {
                        return true;
                        }
                    for (int j = 0; j < types.Count; j++)
                        {
                        if (this.itemList[i].IsItemType(types[j], false))
                            {
                            return true;
                            }
                        }
                    }
                }
            return false;
            }
        /// <summary>
        /// Checks if the collection contains sellable items.
        /// </summary>
        /// <param name="type">The item type (optional).</param>
        /// <param name="checkParent">Parent type matches are ok?</param>
        public virtual bool HasSellable(ItemType type, bool checkParent)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].Sellable && (type == null || this.itemList[i].IsItemType(type, checkParent)))
                    {
                    return true;
                    }
                }
            return false;
            }
        /// <summary>
        /// Gets all sellable items in the collection.
        /// </summary>
        /// <param name="list">The shortcut list to add.</param>
        /// <param name="types">The item types (optional).</param>
        public virtual void GetSellable(ref List<ShopWrapperShortcut> list, List<ItemType> types)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].Sellable)
                    {
                    if (types == null)
                        {
                        list.Add(new ShopWrapperShortcut(this.itemList[i], null));
                        }
                    else
                        {
                        for (int j = 0; j < types.Count; j++)
                            {
                            if (this.itemList[i].IsItemType(types[j], false))
                                {
                                list.Add(new ShopWrapperShortcut(this.itemList[i], null));
                                break;
                                }
                            }
                        }
                    }
                }
            }
        #endregion Sellable Items
        #region By Type
        /// <summary>
        /// Gets all items by the specified item type.
        /// </summary>
        /// <param name="type">The item type.</param>
        /// <param name="checkParent">Parent type matches are ok?</param>
        /// <param name="list">The shortcut list to add.</param>
        public virtual void GetByItemType(ItemType type, bool checkParent, ref List<IShortcut> list)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (type == null || this.itemList[i].IsItemType(type, checkParent))
                    {
                    list.Add(this.itemList[i]);
                    }
                }
            }
        /// <summary>
        /// Gets all items by the specified item type.
        /// </summary>
        /// <param name="type">The item type.</param>
        /// <param name="checkParent">Parent type matches are ok?</param>
        /// <param name="list">The shortcut list to add.</param>
        public virtual void GetByItemType(ItemType type, bool checkParent, ref List<IInventoryShortcut> list)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (type == null || this.itemList[i].IsItemType(type, checkParent))
                    {
                    list.Add(this.itemList[i]);
                    }
                }
            }
        /// <summary>
        /// Gets all items by the specified item type.
        /// </summary>
        /// <param name="type">The item type.</param>
        /// <param name="checkParent">Parent type matches are ok?</param>
        /// <param name="list">The item list.</param>
        public virtual void GetByItemType(ItemType type, bool checkParent, ref List<T> list)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (type == null || this.itemList[i].IsItemType(type, checkParent))
                    {
                    list.Add(this.itemList[i]);
                    }
                }
            }
        /// <summary>
        /// Gets all items that match the item type and the ones that have not been added yet.
        /// </summary>
        /// <param name="type">The item type.</param>
        /// <param name="checkParent">Parent type matches are ok?</param>
        /// <param name="list">The shortcut list to add.</param>
        public abstract void GetByItemTypeWithUnadded(ItemType type, bool checkParent,ref List<IInventoryShortcut> list);
        /// <summary>
        /// Removes all items by the specified item type.
        /// </summary>
        /// <param name="type">The item type.</param>
        /// <param name="removeSubTypes">Also remove sub types.</param>
        /// <param name="showNotification">Inform the player about the remove op?</param>
        /// <param name="showConsole">Add a message to the console?</param>
        public virtual void RemoveItemType(ItemType type, bool removeSubTypes, bool showNotification, bool showConsole)
            {
            // Collected first because removing through the parent changes itemList while it is
            // scanned.
            List<T> removeList = new List<T>();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].IsItemType(type, removeSubTypes))
                    {
                    removeList.Add(this.itemList[i]);
                    }
                }
            for (int i = 0; i < removeList.Count; i++)
                {
                // use the inventory remove method to make sure everything is removed correctly
                this.parent.RemoveAccess(removeList[i], removeList[i].Quantity, showNotification, showConsole);
                }
            }
        #endregion By Type
        #region Item Types
        /// <summary>
        /// Gets all found item types in this collection.
        /// <paramref name="list"/>List to add item types.
        /// <paramref name="onlySellable"/>Only return item types of saleable items is true.
        /// </summary>
        public virtual void GetItemTypes(ref List<ItemType> list, bool onlySellable)
            {
            this.UpdateLists();
            if (onlySellable)
                {
                for (int i = 0; i < this.itemTypes.Types.Count; i++)
                    {
                    // HasSellable with parent matching true, so a type counts if a sellable item
                    // of it or a subtype is present.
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
        /// Gets all found item types of a specific type in this collection.
        /// </summary>
        /// <param name="list">List to add item types.</param>
        /// <param name="parentType">Return only sub types of this parent type (including this type).</param>
        /// <param name="onlySellable">Only return item types of saleable items is true.</param>
        public virtual void GetItemTypes(ItemType parentType, ref List<ItemType> list, bool onlySellable)
            {
            this.UpdateLists();
            if (onlySellable)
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
        /// Checks if an item is contained in a given item type.
        /// </summary>
        /// <param name="checkParent">Also check subclasses.</param>
        /// <param name="parentType">The parent type.</param>
        /// <param name="onlySellable">Only item types with sellable items?</param>
        /// <param name="list">The type list.</param>
        protected virtual bool CheckItemType(bool checkParent, ItemType parentType, bool onlySellable, List<ItemType> list)
            {
            // doneTypes keeps IsSubTypeOf from running twice for a type listed more than once.
            HashSet<ItemType> doneTypes = new HashSet<ItemType>();
            for (int i = 0; i < list.Count; i++)
                {
                if (!onlySellable || this.HasSellable(list[i], checkParent))
                    {
                    // A null parentType matches the first type that passes the sellable filter.
                    if (parentType == null || list[i] == parentType)
                        {
                        return true;
                        }
                    else if (checkParent && list[i] != null)
                        {
                        if (!doneTypes.Contains(list[i]))
                            {
                            if (list[i].IsSubTypeOf(parentType))
                                {
                                return true;
                                }
                            doneTypes.Add(list[i]);
                            }
                        }
                    }
                }
            return false;
            }
        /// <summary>
        /// Checks if an item type is contained. Can be used to check for new content.
        /// </summary>
        /// <param name="checkParent">Also check subclasses.</param>
        /// <param name="types">The type list to check.</param>
        /// <param name="onlySellable">Check for sellable items?</param>
        public virtual bool HasNewItemTypes(bool checkParent, List<ItemType> types, bool onlySellable)
            {
            this.UpdateLists();
            // Nothing is new, so the per-type checks are skipped.
            if (this.itemTypes.NewTypes.Count > 0)
                {
                for (int i = 0; i < types.Count; i++)
                    {
                    if (types[i] != null && this.HasItemType(checkParent, types[i], onlySellable, true))
                        {
                        return true;
                        }
                    }
                }
            return false;
            }
        /// <summary>
        /// Checkes if an item is contained in a given item type.
        /// </summary>
        /// <param name="checkParent">Also check subclasses.</param>
        /// <param name="parentType">The parent type.</param>
        /// <param name="onlySellable">Only item types with sellable items?</param>
        /// <param name="checkNewContent">Only check for new content?</param>
        /// <returns>True if an item is found.</returns>
        public virtual bool HasItemType(bool checkParent, ItemType parentType, bool onlySellable, bool checkNewContent)
            {
            this.UpdateLists();
            return this.CheckItemType(checkParent, parentType, onlySellable, checkNewContent ? this.itemTypes.NewTypes : this.itemTypes.Types);
            }
        #endregion Item Types
        #region Shortcuts
        /// <summary>
        /// Check if a shortcut is contained.
        /// </summary>
        /// <param name="shortcut">The item shortcut.</param>
        public virtual bool Contains(T shortcut)
            {
            return this.itemList.Contains(shortcut);
            }
        /// <summary>
        /// Check if a shortcut with the same settings is contained.
        /// </summary>
        /// <param name="item">The item asset.</param>
        public virtual bool Contains(V item)
            {
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].Setting == item)
                    {
                    return true;
                    }
                }
            return false;
            }
        /// <summary>
        /// Check if a shortcut or a shortcut that is equal is contained.
        /// </summary>
        /// <param name="shortcut">The item shortcut.</param>
        public virtual bool ContainsEqual(T shortcut)
            {
            // Checks the reference first and only then compares each entry with IsEqual.
            if (this.itemList.Contains(shortcut))
                {
                return true;
                }
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].IsEqual(shortcut))
                    {
                    return true;
                    }
                }
            return false;
            }
        /// <summary>
        /// Checks if an item amount of an item is contained.
        /// </summary>
        /// <param name="item">The item asset.</param>
        /// <param name="quantity">The amount to check.</param>
        public virtual bool Contains(V item, int quantity)
            {
            // Stops as soon as the total reaches the quantity. A quantity of 0 or less still needs
            // at least one matching entry to return true.
            int q = 0;
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].Setting == item)
                    {
                    q += this.itemList[i].Quantity;
                    if (q >= quantity)
                        {
                        return true;
                        }
                    }
                }
            return false;
            }
        /// <summary>
        /// Gets the current quantity of an item.
        /// </summary>
        /// <param name="item">The item asset.</param>
        public virtual int GetCount(V item)
            {
            int q = 0;
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].Setting == item)
                    {
                    // Overflow-safe sum, so huge stacks cannot wrap the total negative.
                    q = Makinom.ValueHelper.AdditionOverflowSafe(q, this.itemList[i].Quantity);
                    }
                }
            return q;
            }
        /// <summary>
        /// Gets the current quantity of an item type.
        /// </summary>
        /// <param name="type">The item type.</param>
        /// <param name="checkParent">Parent type matches are ok?</param>
        public virtual int GetCount(ItemType type, bool checkParent)
            {
            int q = 0;
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].IsItemType(type, checkParent))
                    {
                    q = Makinom.ValueHelper.AdditionOverflowSafe(q, this.itemList[i].Quantity);
                    }
                }
            return q;
            }
        /// <summary>
        /// Gets the allowed quantity range
        /// </summary>
        public virtual int GetAllowedCount(V item, int quantityLimit)
            {
            // A limit of zero or less means no limit and returns -1; otherwise the room left,
            // never below 0. Example: limit 20 with 15 held gives 5, with 25 held gives 0.
            return quantityLimit <= 0 ? -1 : Mathf.Max(quantityLimit - this.GetCount(item), 0);
            }
        /// <summary>
        /// Get the shortcut of an item.
        /// </summary>
        /// <param name="item">The item asset.</param>
        public virtual T Get(V item)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].Setting == item)
                    {
                    return this.itemList[i];
                    }
                }
            return null;
            }
        /// <summary>
        /// Get all shortcuts of an item to fill the quantity.
        /// </summary>
        /// <param name="item">The item asset.</param>
        /// <param name="quantity">The quantity to refill.</param>
        /// <param name="list">The shortcut list to add.</param>
        public virtual void Get(V item, int quantity, ref List<IShortcut> list)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].Setting == item)
                    {
                    if (this.itemList[i].Quantity == quantity)
                        {
                        list.Add(this.itemList[i]);
                        return;
                        }
                    else if (this.itemList[i].Quantity > quantity)
                        {
                        T r = this.Split(this.itemList[i], quantity);
                        if (r != null)
                            {
                            list.Add(r);
                            return;
                            }
                        }
                    else if (this.itemList[i].Quantity < quantity)
                        {
                        // A smaller stack is added whole and the rest is looked for in later
                        // stacks. If the stacks run out first, the list holds less than asked.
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
        /// Gets a shortcut if it is equal to a shortcut in the item list.
        /// </summary>
        /// <param name="shortcut">The shortcut to search for.</param>
        public virtual IShortcut Get(IShortcut shortcut)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (shortcut.IsEqual(this.itemList[i]))
                    {
                    return this.itemList[i];
                    }
                }
            return null;
            }
        /// <summary>
        /// Gets a shortcut by guid.
        /// </summary>
        /// <param name="guid">The guid.</param>
        public virtual T Get(string guid)
            {
            this.UpdateLists();
            return this.parent.Get<T>(guid);
            }
        #endregion Shortcuts
        #endregion Get From Lists

        #region Shortcut Management
        /// <summary>
        /// Fires the added method.
        /// </summary>
        /// <param name="shortcut">The shortcut.</param>
        /// <param name="quantity">The added quantity.</param>
        /// <param name="showNotification">Inform the player?</param>
        /// <param name="showConsole">Add a message to the console?</param>
        protected virtual void FireAdded(IInventoryShortcut shortcut, int quantity, bool showNotification, bool showConsole, bool markNewContent)
            {
            if (this.addedHandler != null)
                {
                this.addedHandler(this.parent, shortcut, quantity, showNotification, showConsole, markNewContent);
                }
            }
        /// <summary>
        /// Adds all items of another collection to the inventory and clears that collection.
        /// </summary>
        /// <param name="inventory">The source inventory.</param>
        public virtual void Add(InventoryCollection<T, V> inventory)
            {
            if (inventory != null)
                {
                for (int i = 0; i < inventory.itemList.Count; i++)
                    {
                    this.parent.AddAccess(inventory.itemList[i], false, false, false);
                    }
                inventory.Clear();
                }
            }
        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="shortcut">The item shortcut.</param>
        /// <param name="showNotification">Inform the player?</param>
        /// <param name="showConsole">Add a message to the console?</param>
        /// <param name="markNewContent">Is this new content?</param>
        /// <returns>True if added successfully.</returns>
        public virtual bool Add(T shortcut, bool showNotification, bool showConsole, bool markNewContent)
            {
            // The parent may adjust the quantity first, so requestedQuantity holds the amount after that check.
            this.parent.CheckQuantity(shortcut);
            int addedQuantity = 0;
            int requestedQuantity = shortcut.Quantity;
            // A zero quantity only goes through for items that keep zero-quantity entries;
            // negative amounts are never added.
            if (shortcut.Quantity > 0 || (shortcut.Quantity == 0 && shortcut.KeepZeroQuantity))
                {
                bool markFirst = false;
                // Read before adding, because after AddToList the collection would contain the
                // item and no auto shortcut would be made.
                bool autoShortcut = !this.Contains(shortcut.Setting);

                // addedItems records items that were ever received. The first receipt gets the
                // first-add marker, later ones the each-add marker.
                if (this.addedItems.Contains(shortcut.Setting))
                    {
                    if (markNewContent)
                        {
                        shortcut.MarkEachAdd();
                        }
                    }
                else
                    {
                    markFirst = true;
                    if (markNewContent)
                        {
                        shortcut.MarkFirstAdd();
                        }
                    }

                this.AddToList(shortcut, ref addedQuantity, showNotification, showConsole, markNewContent);
                // The item is only listed as received, and the types rebuilt, when some amount was
                // really placed.
                if (addedQuantity > 0)
                    {
                    if (markFirst)
                        {
                        this.addedItems.Add(shortcut.Setting);
                        }
                    if (autoShortcut)
                        {
                        this.parent.AutoAddShortcut(shortcut);
                        }
                    this.dataChanged = true;
                    this.AddNotification(shortcut, addedQuantity, showNotification, showConsole);
                    }
                }
            // Counts the shortfall against requestedQuantity, the quantity before AddToList, because AddToList
            // can lower shortcut.Quantity as it places parts. Example: asking for 12 with room for
            // 8 shows 4 as not added.
            if (requestedQuantity > 0 && addedQuantity < requestedQuantity && this.parent.showNotifications && showNotification)
                {
                ORK.InventorySettings.notifications.full.Show(this.parent.GetOwner(), shortcut, requestedQuantity - addedQuantity);
                }
            return addedQuantity > 0;
            }
        /// <summary>
        /// Add an item add notification.
        /// </summary>
        /// <param name="shortcut"> The item shortcut.</param>
        /// <param name="addedQuantity">Added quantity.</param>
        /// <param name="showNotification">Inform the player?</param>
        /// <param name="showConsole">Add a message to the console?</param>
        public abstract void AddNotification(T shortcut, int addedQuantity, bool showNotification, bool showConsole);
        /// <summary>
        /// Add items to the collection.
        /// </summary>
        /// <param name="shortcut"> The item shortcut.</param>
        /// <param name="addedQuantity">Added quantity.</param>
        /// <param name="showNotification">Inform the player?</param>
        /// <param name="showConsole">Add a message to the console?</param>
        protected virtual void AddToList(T shortcut, ref int addedQuantity, bool showNotification, bool showConsole, bool markNewContent)
            {
            if (shortcut != null)
                {
                int stackLimit = shortcut.StackLimit;
                if (this.parent.UseStackType)
                    {
                    if (InventoryAddType.AutoStack == shortcut.InventoryAddType)
                        {
                        // check if shortcut should be stacked
                        for (int i = 0; i < this.itemList.Count; i++)
                            {
                            if (this.itemList[i].IsEqual(shortcut))
                                {
                                // The whole amount fits into this stack, so nothing else is added
                                // and the method returns, even when the space check fails and
                                // nothing is added.
                                if (stackLimit <= 0 || ValueHelper.AdditionOverflowSafe(this.itemList[i].Quantity, shortcut.Quantity) <= stackLimit)
                                    {
                                    // no space if the item is not allowed to occupy an occupied space (specified in shortcut)
                                    if (shortcut.InventorySpacePerStack || this.parent.CheckSpace(shortcut.GetOccupiedSpace(shortcut.Quantity), true))
                                        {
                                        addedQuantity = ValueHelper.AdditionOverflowSafe(addedQuantity, shortcut.Quantity);
                                        this.itemList[i].Quantity = ValueHelper.AdditionOverflowSafe(this.itemList[i].Quantity, shortcut.Quantity);
                                        if (markNewContent)
                                            {
                                            this.itemList[i].MarkEachChange();
                                            }
                                        this.FireAdded(this.itemList[i], shortcut.Quantity, showNotification, showConsole, markNewContent);
                                        }
                                    return;
                                    }
                                else
                                    {
                                    // Only part fits: fill this stack to its limit, then keep
                                    // scanning with the rest. Example: limit 10, stack holds 7,
                                    // adding 5 moves 3 here and leaves 2 on the shortcut.
                                    int remainingStack = stackLimit - this.itemList[i].Quantity;
                                    // no space if the item is not allowed to occupy an occupied space (specified in shortcut)
                                    if (shortcut.InventorySpacePerStack || this.parent.CheckSpace(shortcut.GetOccupiedSpace(remainingStack), true))
                                        {
                                        addedQuantity = ValueHelper.AdditionOverflowSafe(addedQuantity, remainingStack);
                                        // The shortcut keeps the remaining amount, so later equal
                                        // stacks and the new-entry code below only see what is
                                        // left.
                                        shortcut.Quantity -= remainingStack;
                                        this.itemList[i].Quantity = stackLimit;
                                        if (markNewContent)
                                            {
                                            this.itemList[i].MarkEachChange();
                                            }
                                        this.FireAdded(this.itemList[i], remainingStack, showNotification, showConsole, markNewContent);
                                        }
                                    else
                                        {
                                        // Out of space while topping up: stop here and leave the
                                        // rest unadded, so addedQuantity reports only the part
                                        // that fit.
                                        return;
                                        }
                                    }
                                }
                            }
                        }
                    else if (InventoryAddType.AutoSplit == shortcut.InventoryAddType)
                        {
                        // check if shortcut should be split
                        if (markNewContent)
                            {
                            shortcut.MarkEachChange();
                            }
                        // Each pass adds a single copy of quantity 1 and checks slot and space
                        // again. The first failure stops the loop, so addedQuantity is how many
                        // were placed.
                        for (int i = 0; i < shortcut.Quantity; i++)
                            {
                            // no space if the item is not allowed to occupy an occupied space (specified in shortcut)
                            if (this.parent.CanAddToSlot(shortcut) && this.parent.CheckSpace(shortcut.GetOccupiedSpace(1), true))
                                {
                                addedQuantity = addedQuantity + 1;

                                T t = shortcut.GetCopy(1) as T;
                                if (t != null)
                                    {
                                    this.AddToItemList(t, true);
                                    }
                                // Fires even when the copy is not of type T, so handlers can get a
                                // null shortcut.
                                this.FireAdded(t, 1, showNotification, showConsole, markNewContent);
                                }
                            else
                                {
                                return;
                                }
                            }
                        // Returns so the split items are not added a second time by the
                        // single-entry code below.
                        return;
                        }
                    }
                // Reached for AutoStack when no equal stack took the whole amount, or when stack
                // types are not used; what is left becomes one or more new entries.
                if (markNewContent)
                    {
                    shortcut.MarkEachChange();
                    }
                if (stackLimit <= 0 || shortcut.Quantity <= stackLimit)
                    {
                    // no space if the item is not allowed to occupy an occupied space (specified in shortcut)
                    if (this.parent.CanAddToSlot(shortcut) && this.parent.CheckSpace(shortcut.GetOccupiedSpace(shortcut.Quantity), true))
                        {
                        addedQuantity = ValueHelper.AdditionOverflowSafe(addedQuantity, shortcut.Quantity);
                        this.AddToItemList(shortcut, true);
                        this.FireAdded(shortcut, shortcut.Quantity, showNotification, showConsole, markNewContent);
                        }
                    }
                else
                    {
                    // Cuts off full stacks while more than one stack's worth is left. Example:
                    // limit 10, quantity 25 gives two entries of 10, and the shortcut itself is
                    // added with 5.
                    while (shortcut.Quantity > stackLimit)
                        {
                        // no space if the item is not allowed to occupy an occupied space (specified in shortcut)
                        if (this.parent.CanAddToSlot(shortcut) && this.parent.CheckSpace(shortcut.GetOccupiedSpace(stackLimit), true))
                            {
                            addedQuantity = ValueHelper.AdditionOverflowSafe(addedQuantity, stackLimit);
                            T t = shortcut.GetCopy(stackLimit) as T;
                            if (t != null)
                                {
                                this.AddToItemList(t, true);
                                }
                            // The quantity is reduced even when the copy is not of type T and was
                            // not added, while addedQuantity already counts it.
                            shortcut.Quantity -= stackLimit;
                            this.FireAdded(t, stackLimit, showNotification, showConsole, markNewContent);
                            }
                        else
                            {
                            return;
                            }
                        }
                    // The shortcut itself takes the remainder as the last entry; its quantity is
                    // not greater than stackLimit after the loop.
                    if (shortcut.Quantity > 0 && this.parent.CanAddToSlot(shortcut) && this.parent.CheckSpace(shortcut.GetOccupiedSpace(shortcut.Quantity), true))
                        {
                        addedQuantity = ValueHelper.AdditionOverflowSafe(addedQuantity, shortcut.Quantity);
                        this.AddToItemList(shortcut, true);
                        this.FireAdded(shortcut, shortcut.Quantity, showNotification, showConsole, markNewContent);
                        }
                    }
                }
            }
        /// <summary>
        /// Splits a shortcut.
        /// </summary>
        /// <param name="shortcut">The shortcut.</param>
        /// <param name="newQuantity">The new quantity.</param>
        public virtual T Split(T shortcut, int newQuantity)
            {
            if (newQuantity > 0 && newQuantity < shortcut.Quantity && this.itemList.Contains(shortcut))
                {
                // Works on the parent's instance with this GUID, not the passed reference.
                T os = this.parent.Get<T>(shortcut.GUID);
                float spaceChange = 0f;
                // Without per-stack space the two terms cancel and spaceChange is 0, because the split
                // only divides space already held. With per-stack space the new stack needs its
                // own space for newQuantity.
                if (!os.InventorySpacePerStack)
                    {
                    spaceChange = -os.GetOccupiedSpace(newQuantity);
                    }
                spaceChange += os.GetOccupiedSpace(newQuantity);
                // A container that can take the shortcut holds the new stack directly; otherwise
                // the new stack has to fit a free slot.
                InventoryContainer ic = this.parent.GetContainerFor(os);
                if (ic != null && ic.CanAdd(os) && this.parent.CheckSpace(spaceChange, true))
                    {
                    T s = (T)os.Split(newQuantity);
                    this.parent.SetTimestamp(s);
                    ic.Add(s);
                    // Repeats the steps of AddToItemList without the slot add, because the
                    // container already holds the stack.
                    this.addToList(s);
                    this.itemList.Add(s);
                    this.parent.MarkFireChanged();
                    return s;
                    }
                else if (this.parent.CanAddToSlot(os) && this.parent.CheckSpace(spaceChange, true))
                    {
                    T s = (T)os.Split(newQuantity);
                    this.AddToItemList(s, true);
                    this.parent.MarkFireChanged();
                    return s;
                    }
                }
            return null;
            }
        /// <summary>
        /// Merges two shortcuts. The other shortcut is removed as a result.
        /// </summary>
        /// <param name="originalShortcut">The original shortcut.</param>
        /// <param name="otherShortcut">The other shortcut (gets removed).</param>
        public virtual bool Merge(T originalShortcut, T otherShortcut)
            {
            if (this.itemList.Contains(originalShortcut) && this.itemList.Contains(otherShortcut) && originalShortcut.IsEqual(otherShortcut))
                {
                T s = this.parent.Get<T>(originalShortcut.GUID);
                T s2 = this.parent.Get<T>(otherShortcut.GUID);
                int sl = s.StackLimit;
                if (sl <= 0 || ValueHelper.AdditionOverflowSafe(s.Quantity, s2.Quantity) <= sl)
                    {
                    s.Quantity = ValueHelper.AdditionOverflowSafe(s.Quantity, s2.Quantity);
                    // Removed whatever its keep-zero setting, since the whole amount moved to the
                    // other stack.
                    this.RemoveFromItemList(s2, true);
                    // Only per-stack space frees the removed stack's space; otherwise the quantity
                    // just moved and the total space stays the same.
                    if (s.InventorySpacePerStack)
                        {
                        this.parent.CheckSpace(-s2.GetOccupiedSpace(s2.Quantity), true);
                        }
                    this.parent.MarkFireChanged();
                    return true;
                    }
                else
                    {
                    // Over the limit: fill the original to the limit and leave the rest in the
                    // other. Example: limit 10, 8 and 5 give 10 and 3. If the original is already
                    // full, nothing changes and false is returned.
                    int remainingStack = sl - s.Quantity;
                    if (remainingStack > 0)
                        {
                        s2.Quantity -= remainingStack;
                        s.Quantity = sl;
                        this.parent.MarkFireChanged();
                        return true;
                        }
                    }
                }
            return false;
            }
        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        /// <param name="shortcut">The item shortcut.</param>
        /// <param name="quantity">The quantity to remove.</param>
        /// <param name="showNotification">Inform the player?</param>
        /// <param name="showConsole">Add a message to the console?</param>
        public virtual void Remove(T shortcut, int quantity, bool showNotification, bool showConsole)
            {
            // removedQuantity sums what was really removed over all three passes and feeds the remove
            // notification.
            int removedQuantity = 0;
            if (quantity == -1)
                {
                quantity = shortcut.Quantity;
                }
            if (this.itemList.Contains(shortcut))
                {
                T s = this.parent.Get<T>(shortcut.GUID);
                if (s.Quantity > 0)
                    {
                    if (s.Quantity <= quantity)
                        {
                        quantity -= s.Quantity;
                        removedQuantity = s.Quantity;
                        this.parent.CheckSpace(-s.GetOccupiedSpace(s.Quantity), true);
                        // Stacks that keep zero quantity stay in the list with quantity 0, so the
                        // loops below skip entries whose quantity is 0.
                        this.RemoveFromItemList(s, false);
                        }
                    else
                        {
                        s.Quantity -= quantity;
                        removedQuantity = quantity;
                        // Per-stack space is held by the stack while it exists, so a partial
                        // removal frees no space.
                        if (!s.InventorySpacePerStack)
                            {
                            this.parent.CheckSpace(-s.GetOccupiedSpace(quantity), true);
                            }
                        quantity = 0;
                        }
                    }
                }
            if (quantity > 0)
                {
                for (int i = 0; i < this.itemList.Count; i++)
                    {
                    if (this.itemList[i].IsEqual(shortcut) && this.itemList[i].Quantity > 0)
                        {
                        if (this.itemList[i].Quantity <= quantity)
                            {
                            quantity -= this.itemList[i].Quantity;
                            removedQuantity = ValueHelper.AdditionOverflowSafe(removedQuantity, this.itemList[i].Quantity);
                            this.parent.CheckSpace(-shortcut.GetOccupiedSpace(this.itemList[i].Quantity), true);
                            // Steps the index back because the entry may leave the list, so the
                            // next entry is not skipped. With keep-zero quantity the entry stays
                            // and is passed over by the quantity check.
                            this.RemoveFromItemList(this.itemList[i--], false);
                            if (quantity <= 0)
                                {
                                break;
                                }
                            }
                        else
                            {
                            this.itemList[i].Quantity -= quantity;
                            removedQuantity = ValueHelper.AdditionOverflowSafe(removedQuantity, quantity);
                            if (!shortcut.InventorySpacePerStack)
                                {
                                this.parent.CheckSpace(-shortcut.GetOccupiedSpace(quantity), true);
                                }
                            quantity = 0;
                            break;
                            }
                        }
                    }
                }
            if (quantity > 0)
                {
                for (int i = 0; i < this.itemList.Count; i++)
                    {
                    if (this.itemList[i].Setting == shortcut.Setting && this.itemList[i].Quantity > 0)
                        {
                        if (this.itemList[i].Quantity <= quantity)
                            {
                            quantity -= this.itemList[i].Quantity;
                            removedQuantity = ValueHelper.AdditionOverflowSafe(removedQuantity, this.itemList[i].Quantity);
                            this.parent.CheckSpace(-shortcut.GetOccupiedSpace(this.itemList[i].Quantity), true);
                            this.RemoveFromItemList(this.itemList[i--], false);
                            if (quantity <= 0)
                                {
                                break;
                                }
                            }
                        else
                            {
                            this.itemList[i].Quantity -= quantity;
                            removedQuantity = ValueHelper.AdditionOverflowSafe(removedQuantity, quantity);
                            if (!shortcut.InventorySpacePerStack)
                                {
                                this.parent.CheckSpace(-shortcut.GetOccupiedSpace(quantity), true);
                                }
                            break;
                            }
                        }
                    }
                }
            // Set even when nothing was removed, so the type lists are rebuilt on the next query.
            this.dataChanged = true;
            this.RemoveNotification(shortcut, removedQuantity, showNotification, showConsole);
            }
        /// <summary>
        /// A remove item notification.
        /// </summary>
        /// <param name="shortcut"> The item shortcut.</param>
        /// <param name="removedQuantity">Removed quantity.</param>
        /// <param name="showNotification">Inform the player?</param>
        /// <param name="showConsole">Add a message to the console?</param>
        public abstract void RemoveNotification(T shortcut, int removedQuantity, bool showNotification, bool showConsole);
        #endregion Shortcut Management

        #region Item Use
        /// <summary>
        /// Gets the list of item types where <paramref name="useIn"/> is possible.
        /// </summary>
        /// <param name="useIn">Where is it possibly to use this item?</param>
        /// <param name="parentType">Get sub types of this type.</param>
        public virtual List<ItemType> GetUseableItemTypes(UseableIn useIn, ItemType parentType)
            {
            this.UpdateLists();
            List<ItemType> types = new List<ItemType>();
            List<ItemType> rlist = new List<ItemType>();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].IsUseable(useIn))
                    {
                    types.Clear();
                    this.itemList[i].GetItemType(types);
                    for (int j = 0; j < types.Count; j++)
                        {
                        // Types already in rlist are skipped so AddTypeToList is not repeated for
                        // them.
                        if (!rlist.Contains(types[j]))
                            {
                            types[j].AddTypeToList(parentType, ref rlist);
                            }
                        }
                    }
                }
            return rlist;
            }
        /// <summary>
        /// Checks if there is a useable item that matches <paramref name="useIn"/>.
        /// </summary>
        /// <param name="useIn">Where is it possibly to use this item?</param>
        public virtual bool HasUseableItems(UseableIn useIn)
            {
            this.UpdateLists();
            for (int i = 0; i < this.itemList.Count; i++)
                {
                if (this.itemList[i].IsUseable(useIn))
                    {
                    return true;
                    }
                }
            return false;
            }
        /// <summary>
        /// Checks if there is a useable item that matches <paramref name="useIn"/> and <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The item type. Null ignores type checks.</param>
        /// <param name="useIn">Where is it possibly to use this item?</param>
        /// <param name="checkParent">Check parent type?</param>
        public virtual bool HasUseableItemsByType(ItemType type, UseableIn useIn, bool checkParent)
            {
            this.UpdateLists();
            bool checkType = type != null;
            if (!checkType)
                {
                for (int i = 0; i < this.itemList.Count; i++)
                    {
                    if (this.itemList[i].IsUseable(useIn))
                        {
                        return true;
                        }
                    }
                }
            else
                {
                for (int i = 0; i < this.itemList.Count; i++)
                    {
                    if (this.itemList[i].IsUseable(useIn) && this.itemList[i].IsItemType(type, checkParent))
                        {
                        return true;
                        }
                    }
                }
            return false;
            }
        #endregion Item Use

        #region Save/Load
        /// <summary>
        /// Gets the save data.
        /// </summary>
        public virtual Makinom.DataObject SaveGame()
            {
            Makinom.DataObject data = new Makinom.DataObject();
            // Only the received-item GUIDs are saved; the stacks are not part of this data.
            if (this.addedItems.Count > 0)
                {
                string[] guids = new string[this.addedItems.Count];
                for (int i = 0; i < this.addedItems.Count; i++)
                    {
                    guids[i] = this.addedItems[i].GUID;
                    }
                data.Set("addedItems", guids);
                }
            return data;
            }
        /// <summary>
        /// Loads the save data.
        /// </summary>
        /// <param name="data">The data object.</param>
        public virtual void LoadGame(Makinom.DataObject data)
            {
            // Clears the item list too, so stacks must be added again after loading.
            this.Clear();
            if (data != null)
                {
                string[] guids = null;
                data.Get("addedItems", out guids);
                if (guids != null && guids.Length > 0)
                    {
                    for (int i = 0; i < guids.Length; i++)
                        {
                        // GUIDs with no matching setting are skipped.
                        V item = this.GetSetting(guids[i]);
                        if (item != null)
                            {
                            this.addedItems.Add(item);
                            }
                        }
                    }
                this.dataChanged = true;
                }
            }
        /// <summary>
        /// Gets a setting by GUID.
        /// </summary>
        /// <param name="guid">The guid.</param>
        protected abstract V GetSetting(string guid);
        #endregion Save/Load
        }
    }
