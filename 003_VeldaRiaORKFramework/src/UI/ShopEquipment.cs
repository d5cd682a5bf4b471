/*
 * Shop entry that sells one equipment asset at a set level, using the shared shop-entry checks.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public class ShopEquipment : ShopBaseItem , IFoldoutInfo
	{
		#region Info
		[Makinom.EditorHelpAttribute("Equipment", "Select the equipment that will be sold.", "")]
		public Makinom.AssetSelection<EquipmentAsset> equip = new AssetSelection<EquipmentAsset>();

		[Makinom.EditorHelpAttribute("Level", "Select the level of the equipment.\nIf the level exceeds the maximum level of the equipment, the maximum level is used.", "")]
		[Makinom.EditorLimitAttribute(1, false)]
		public int level = 1;
		#endregion

		public virtual string GetFoldoutInfo()
		{
			// Falls back to the selection's text when no asset is stored; otherwise gives the name
			// at the configured level.
			return (this.equip.StoredAsset == null ? this.equip.ToString() : this.equip.StoredAsset.Settings.GetName(this.level));
		}
		public override void AddShortcut(ref System.Collections.Generic.List<ShopWrapperShortcut> list)
		{
			if (this.equip.StoredAsset != null && this.CanSell() == true)
			{
				// The float quantity is truncated, e.g. 2.7 gives 2; -1 is passed when the
				// quantity isn't limited.
				list.Add(new ShopWrapperShortcut(new EquipShortcut(this.equip.StoredAsset.Settings, this.level, (this.limitQuantity == true ? (int)this.quantityValue.GetValue(ORK.Game.ActiveGroup.Leader.Call) : -1)), this.GetOverridePrice()));
			}
		}
	}
}
