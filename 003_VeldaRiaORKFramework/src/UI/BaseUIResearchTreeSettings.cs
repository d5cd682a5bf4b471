/*
 * Base research tree UI settings whose virtual Get returns null unless overridden.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class BaseUIResearchTreeSettings : BaseTypeData
	{
		public BaseUIResearchTreeSettings()
		{}

		public virtual object Get()
		{
			return null;
		}
	}
}
