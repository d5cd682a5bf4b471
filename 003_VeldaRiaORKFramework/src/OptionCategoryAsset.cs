/*
 * Asset type holding option category settings, under the data name "OptionCategory".
 */
namespace VeldaRia.ORKFramework
{
	using Makinom;
	using Makinom.UI;
	
	
	public class OptionCategoryAsset : MakinomGenericAsset<OptionCategorySetting>
	{
		public override string DataName
		{
			get
			{
				return "OptionCategory";
			}
		}
	}
}
