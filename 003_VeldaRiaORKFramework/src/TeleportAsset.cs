/*
 * Stores Teleport data as an asset typed by AreaTypeAsset, the same type family as areas, labelled
 * "Teleport".
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework
{
	#region Asset

	public class TeleportAsset : MakinomGenericAssetWithType<Teleport, AreaTypeAsset> 
	{		
		public TeleportAsset()
		{
		}

		public override string DataName { get { return "Teleport"; } }
	}

	#endregion
}
