using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Quantity selection asset.
	/// </summary>
	public class QuantitySelectionAsset : MakinomGenericAsset<QuantitySelection>
	{
		/// <summary>
		/// Initializes a new instance of the QuantitySelectionAsset class.
		/// </summary>
		public QuantitySelectionAsset()
		{
		}
		
		/// <summary>
		/// Name under which this asset type is listed in the editor.
		/// </summary>
		public override string DataName
		{
			get
			{
				return "Quantity Selection";
			}
		}
	}
}
