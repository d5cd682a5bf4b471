/*
 * Stores LogText data as an asset typed by its LogAsset, labelled "Log Text".
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Asset

	public class LogTextAsset : MakinomGenericAssetWithType<LogText, LogAsset> 
	{
		public LogTextAsset()
		{
		}

		public override string DataName { get { return "Log Text"; } }
	}

	#endregion
}
