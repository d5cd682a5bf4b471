using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Shop layout asset.
	/// </summary>
	public class ShopLayoutAsset : MakinomGenericAsset<ShopLayout>
	{
		/// <summary>
		/// Initializes a new instance of the ShopLayoutAsset class.
		/// </summary>
		public ShopLayoutAsset()
		{
		}
		
		/// <summary>
		/// Name under which this asset type is listed in the editor.
		/// </summary>
		public override string DataName
		{
			get
			{
				return "Shop Layout";
			}
		}
	}
}
