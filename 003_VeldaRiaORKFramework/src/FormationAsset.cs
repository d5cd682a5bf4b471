/*
 * Asset type that holds a Formation and reports its data name as "Formation".
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class FormationAsset : MakinomGenericAsset<Formation>
	{
		public FormationAsset() : base()
		{
		}

		public override string DataName
		{
			get
			{
				return "Formation";
			}
		}
	}
}
