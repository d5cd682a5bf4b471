/*
 * Stores Area data as an asset typed by AreaTypeAsset, labelled "Area" through DataName.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Asset

	public class AreaAsset : MakinomGenericAssetWithType<Area, AreaTypeAsset> 
	{
		public AreaAsset()
		{
		}
		
		public override string DataName { get { return "Area"; } }
	}

	#endregion
}
