using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Asset wrapper that stores an inventory container setting.
	/// </summary>
	public class InventoryContainerAsset : MakinomGenericAsset<InventoryContainerSetting>
	{
		/// <summary>
		/// Gets the name of this asset instance and it's container folder.
		/// </summary>
		/// <value>The name.</value>
		public override string DataName
		{
			get
			{
				return "Inventory Container";
			}
		}
	}
}
