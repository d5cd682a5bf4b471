/*
 * Holds the log text list as a generic asset list. The constructor loads the given project and
 * then creates the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for log texts.
	/// </summary>
	public class LogTextsSettings : GenericAssetListSettings<LogTextAsset, LogText>
	{
		public override string Filename
		{
			get { return "Log Texts"; }
		}

		public LogTextsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
