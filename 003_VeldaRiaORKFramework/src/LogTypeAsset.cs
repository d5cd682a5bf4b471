/*
 * Stores LogType data as an asset, labelled "Log Type" through DataName.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	#region Asset

	public class LogTypeAsset : MakinomGenericAsset<LogType> 
	{		
		public LogTypeAsset()
		{
		}
		
		public override string DataName { get { return "Log Type"; } }
	}

	#endregion
}
