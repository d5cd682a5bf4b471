/*
 * Wraps battle range templates in a generic asset and reports the display name of that data type.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	///
	public class BattleRangeTemplateAsset : MakinomGenericAsset<BattleRangeTemplate>
	{
		///
		public BattleRangeTemplateAsset() : base()
		{
		}

		///
		public override string DataName
		{
			get
			{
				return "Battle Range Template";
			}
		}
	}
}
