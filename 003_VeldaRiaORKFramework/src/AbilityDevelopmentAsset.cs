using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Ability development asset.
	/// </summary>
	public class AbilityDevelopmentAsset : MakinomGenericAsset<AbilityDevelopment>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				// Fixed label shown for this asset type.
				return "Ability Development";
			}
		}
	}
}
