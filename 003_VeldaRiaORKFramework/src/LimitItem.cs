using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Limit item.
    /// </summary>
    public class LimitItem : BaseData
    {
        /// <summary>
        /// The item type for the limitation.
        /// </summary>
		[EditorTitleLabel("Item Types")]
        [EditorHelp("Item Type", "Select the item type.", "")]
        [EditorArray("Add Item Type", "Adds an item type.", "",
            "Remove", "Removes the item type.", "", isCopy = true, isMove = true,
            foldout = true, foldoutText = new string[] { "Item Type", "Select the item type that will be used.", "" })]
        public AssetSelection<ItemTypeAsset>[] itemType = new AssetSelection<ItemTypeAsset>[] { };


        /// <summary>
        /// The item for the limitation.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Items")]
        [EditorHelp("Item", "Select the item.", "")]
        [EditorArray("Add Item", "Adds an item.", "",
            "Remove", "Removes the item.", "", isCopy = true, isMove = true,
            foldout = true, foldoutText = new string[] { "Item", "Select the item that will be used.", "" })]
        public AssetSelection<ItemAsset>[] item = new AssetSelection<ItemAsset>[] { };


        /// <summary>
        /// Gets a value indicating whether this <see cref="VeldaRia.ORKFramework.LimitItem"/> contains at least 1 item or item type.
        /// </summary>
        public bool HasAny
        {
            // Empty arrays on both lists mean nothing is limited; a selection without a stored
            // asset still counts here.
            get { return this.itemType.Length != 0 || this.item.Length != 0; }
        }


        /// <summary>
        /// Determines whether this instance contains the specified item.
        /// </summary>
        /// <param name="item">Item.</param>
        public bool Contains(ItemShortcut item)
        {
            // Matching items are checked first, and the type check runs only when no listed item
            // matches.
            if (this.Contains(item.Setting) == true)
            {
                return true;
            }
            if (this.itemType.Length != 0)
            {
                for (int i = 0; i < this.itemType.Length; ++i)
                {
                    // Selections without a stored asset are skipped instead of matching.
                    if (this.itemType[i].StoredAsset != null &&
                        item.Setting.IsType(this.itemType[i].StoredAsset.Settings, true) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether this instance contains the specified item.
        /// </summary>
        /// <param name="item">Item.</param>
        public bool Contains(Item item)
        {
            // An empty item list always returns false.
            for (int i = 0; i < this.item.Length; ++i)
            {
                if (this.item[i].Is(item) == true)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Determines whether this instance contains the type of the specified item.
        /// </summary>
        /// <param name="item">Item.</param>
        public bool ContainsType(ItemShortcut item)
        {
            // Only the item types are checked here; the item list is ignored.
            if (this.itemType.Length != 0)
            {
                for (int i = 0; i < this.itemType.Length; ++i)
                {
                    if (this.itemType[i].StoredAsset != null &&
                        item.IsItemType(this.itemType[i].StoredAsset.Settings, true) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether this instance contains the specified type.
        /// </summary>
        /// <param name="type">Type.</param>
        public bool ContainsType(ItemType type)
        {
            // A null type or an empty type list always returns false.
            if (this.itemType.Length != 0 && type != null)
            {
                for (int i = 0; i < this.itemType.Length; ++i)
                {
                    if (this.itemType[i].StoredAsset != null
                        && type.IsType(this.itemType[i].StoredAsset.Settings, true) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
