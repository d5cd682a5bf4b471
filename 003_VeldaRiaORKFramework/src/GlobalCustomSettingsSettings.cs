/*
 * Holds global custom settings as a generic asset list; constructing it loads the given project
 * first and builds the GUID lookup afterwards.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for global custom settings.
	/// </summary>
	public class GlobalCustomSettingsSettings : GenericAssetListSettings<GlobalCustomSettingsAsset, GlobalCustomSettings>
	{
		public override string Filename
		{
			get { return "Global Custom Settings"; }
		}

		public GlobalCustomSettingsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
