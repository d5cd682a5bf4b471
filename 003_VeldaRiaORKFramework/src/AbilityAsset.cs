using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Ability asset.
	/// </summary>
	public class AbilityAsset : MakinomGenericAssetWithType<Ability, AbilityTypeAsset>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			// A fixed data name used by this asset type.
			get { return "Ability"; }
		}
	}
}
