/*
 * Shop entry that sells one item asset, using the shared shop-entry checks.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public class ShopItem : ShopBaseItem , Makinom.IFoldoutInfo
	{
		#region Info
		[Makinom.EditorHelpAttribute("Item", "Select the item that will be sold.", "")]
		public Makinom.AssetSelection<ItemAsset> item = new AssetSelection<ItemAsset>();
		#endregion

		public virtual string GetFoldoutInfo()
		{
			return this.item.ToString();
		}
		public override void AddShortcut(ref System.Collections.Generic.List<ShopWrapperShortcut> list)
		{
			// Adds nothing when no asset is stored or the chance or conditions fail; otherwise the
			// quantity is handled as in ShopEquipment.
			if (this.item.StoredAsset != null && this.CanSell() == true)
			{
				list.Add(new ShopWrapperShortcut(new ItemShortcut(this.item.StoredAsset.Settings, (this.limitQuantity == true ? (int)this.quantityValue.GetValue(ORK.Game.ActiveGroup.Leader.Call) : -1)), this.GetOverridePrice()));
			}
		}
	}
}
