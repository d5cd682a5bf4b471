/*
 * Connects a single item asset selection to the shared item-selection contract. Most overrides
 * take the selected item's settings and pass them on to the item, the inventory or an inventory
 * container. When no asset is stored, they return a neutral result: null, false or 0. The
 * exceptions are ToString and FormatQuantity, which still produce text.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Item", "An item is used.")]
	/// <summary>
	/// Selection for items.
	/// </summary>
	public class ItemItemSelection : BaseItemSelection
	{
		[EditorHelp("Item", "Select the item that will be used.")]
		/// <summary>
		/// The item.
		/// </summary>
		public AssetSelection<ItemAsset> item = new AssetSelection<ItemAsset>();
		
		/// <summary>
		/// This is not guarded by the stored-asset check, so the selection's own text is used even
		/// when no item is selected.
		/// </summary>
		public override string ToString()
		{
	        return item.ToString();
		}
		
		public override BaseLanguageData GetSettings()
		{
	        if (item.StoredAsset != null)
	        {
	            return item.StoredAsset.Settings;
	        }
	        return null;
		}
		
		public override IContent GetTypeContent()
		{
	        if (this.item.StoredAsset != null)
	        {
	            return this.item.StoredAsset.Settings.GetTypeContent();
	        }
	        return null;
		}
		
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
	        if (this.item.StoredAsset != null)
	        {
	            return this.item.StoredAsset.Settings.GetPortrait(portraitType);
	        }
	        return null;
		}
		
		/// <summary>
		/// Without a selected item, the quantity is still formatted, but with the game-wide item
		/// quantity format instead of the item's own.
		/// </summary>
		public override string FormatQuantity(int quantity)
		{
	        if (this.item.StoredAsset != null)
	        {
	            return this.item.StoredAsset.Settings.FormatQuantity(quantity);
	        }
	        return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}
		
		public override IShortcut CreateShortcut(int quantity)
		{
	        if (this.item.StoredAsset != null)
	        {
	            return new ItemShortcut(this.item.StoredAsset.Settings, quantity);
	        }
	        return null;
		}
		
		/// <summary>
		/// Only item shortcuts can match, and the comparison is between the shortcut's item setting
		/// and the selection, not the shortcut instance itself.
		/// </summary>
		public override bool IsShortcut(IShortcut shortcut)
		{
	        if (shortcut is ItemShortcut && this.item.StoredAsset != null)
	        {
	            return this.item.Is(((ItemShortcut)shortcut).Setting);
	        }
	        return false;
		}
		
		/// <summary>
		/// An empty selection reports false regardless of the requested quantity.
		/// </summary>
		public override bool HasInInventory(Inventory inventory, int quantity)
		{
	        if (this.item.StoredAsset != null)
	        {
	            return inventory.Items.Contains(this.item.StoredAsset.Settings, quantity);
	        }
	        return false;
		}
		
		public override IShortcut GetFromInventory(Inventory inventory)
		{
	        if (this.item.StoredAsset != null)
	        {
	            return inventory.Items.Get(this.item.StoredAsset.Settings);
	        }
	        return null;
		}
		
		/// <summary>
		/// With no selected item, the caller's list is left as it was; the same holds for the
		/// container variant below.
		/// </summary>
		public override void GetFromInventory(Inventory inventory, int quantity, ref List<IShortcut> list)
		{
	        if (this.item.StoredAsset != null)
	        {
	            inventory.Items.Get(this.item.StoredAsset.Settings, quantity, ref list);
	        }
		}
		
		public override void GetFromInventoryContainer(InventoryContainer container, int quantity, ref List<IShortcut> list)
		{
	        if (this.item.StoredAsset != null)
	        {
	            container.Get(this.item.StoredAsset.Settings, quantity, ref list);
	        }
		}
		
		/// <summary>
		/// Returns 0 when no item is selected.
		/// </summary>
		public override int GetInventoryCount(Inventory inventory)
		{
	        if (this.item.StoredAsset != null)
	        {
	            return inventory.Items.GetCount(this.item.StoredAsset.Settings);
	        }
	        return 0;
		}
	}
}
