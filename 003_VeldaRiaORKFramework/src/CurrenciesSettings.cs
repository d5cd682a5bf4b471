/*
 * Holds the project's currency assets, loaded from a Makinom project asset, with "Currencies" as
 * their file name.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for currencies.
	/// </summary>
	public class CurrenciesSettings : GenericAssetListSettings<CurrencyAsset, Currency>
	{
		public override string Filename
		{
			get { return "Currencies"; }
		}

		/// <summary>
		/// CreateGUIDLookup runs after LoadProject, so the lookup is made from the loaded
		/// currencies.
		/// </summary>
		public CurrenciesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
