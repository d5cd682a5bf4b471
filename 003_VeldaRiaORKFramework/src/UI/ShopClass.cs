/*
 * A shop entry that sells a class at a configured level. When the shop builds its list, the entry
 * adds itself as a wrapped shortcut carrying the class settings, level, quantity and override
 * price. AddShortcut skips the entry unless CanSell allows it and a class asset is stored. The
 * foldout text combines the class selection with its level.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// An item to sell a class.
	/// </summary>
	public class ShopClass : ShopBaseItem, IFoldoutInfo
	{
		/// <summary>
		/// The class asset.
		/// </summary>
		[EditorHelp("Class", "Select the class that will be sold.\n" +
			"The class is added to the shop's user (or whole group when it's a group class).", "")]
		public AssetSelection<ClassAsset> addClass = new VeldaRia.Makinom.AssetSelection<ClassAsset>();
		/// <summary>
		/// The level of the class when it's added.
		/// </summary>
		[EditorHelp("Class Level", "Define the level of the class that will be sold.")]
		[EditorLimit(1.0f)]
		[EditorCondition("addClass.HasAsset", true)]
		[EditorEndCondition]
		public int level = 1;

		public virtual string GetFoldoutInfo()
		{
			// For example, level 3 gives the class selection's text followed by ", Level 3".
			return (this.addClass).ToString() + ", Level " + this.level;
		}
		public override void AddShortcut(ref List<ShopWrapperShortcut> list)
		{
			if (this.CanSell() && this.addClass.StoredAsset != null)
			{
				// With limitQuantity set, the quantity comes from quantityValue evaluated with the
				// active group leader's call, truncated to int; otherwise -1 is passed.
				list.Add(new ShopWrapperShortcut(
					new ShopClassShortcut(this.addClass.StoredAsset.Settings, this.level,
					limitQuantity ? (int)this.quantityValue.GetValue(ORK.Game.ActiveGroup.Leader.Call) : -1),
					this.GetOverridePrice()));
			}
		}
	}
}
