/*
 * Stores Log data as an asset typed by LogTypeAsset, labelled "Log".
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Asset

	public class LogAsset : MakinomGenericAssetWithType<Log, LogTypeAsset> 
	{
		public LogAsset()
		{
		}
		
		public override string DataName { get { return "Log"; } }
	}

	#endregion
}
