/*
 * Stores AreaType data as an asset, labelled "Area Type" through DataName.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Asset

	public class AreaTypeAsset : MakinomGenericAsset<AreaType> 
	{		
		public AreaTypeAsset()
		{
		}
		
		public override string DataName { get { return "Area Type"; } }
	}

	#endregion
}
