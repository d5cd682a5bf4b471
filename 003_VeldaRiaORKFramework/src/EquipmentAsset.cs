using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Equipment data.
	/// </summary>
		public class EquipmentAsset 
				: VeldaRia.Makinom.MakinomGenericAssetWithType<VeldaRia.ORKFramework.Equipment,
					VeldaRia.ORKFramework.ItemTypeAsset>
	{
		/// <summary>
		/// The data name.
		/// </summary>
		public override string DataName
		{
			get
			{
				// This string is the data name the asset reports through DataName; changing it
				// changes that name.
				return "Equipment";
			}
		}
	}
}
