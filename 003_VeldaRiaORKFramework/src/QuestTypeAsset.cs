using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Asset file holding data for global quest types.
	/// </summary>
	public class QuestTypeAsset : MakinomGenericAsset<QuestType>
	{
		public QuestTypeAsset()
		{
		}
		
		/// <summary>
		/// Fixed label for the data this asset holds, the same for every instance.
		/// </summary>
		public override string DataName
		{
			get
			{
				return "Quest Type";
			}
		}
    }
}
