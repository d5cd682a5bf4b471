using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The asset holding an item's settings.
	/// </summary>
	public class ItemAsset : MakinomGenericAssetWithType<Item, ItemTypeAsset>
	{
		public ItemAsset()
		{
		}
		
		/// <summary>
		/// Name identifying the data type of this asset.
		/// </summary>
		public override string DataName
		{
			get
			{
				return "Item";
			}
		}
	}


}
