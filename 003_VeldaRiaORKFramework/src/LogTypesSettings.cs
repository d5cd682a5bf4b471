/*
 * Holds the log type list as a generic asset list. The constructor loads the given project and
 * then creates the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for log types.
	/// </summary>
	public class LogTypesSettings : GenericAssetListSettings<LogTypeAsset, LogType>
	{
		public override string Filename
		{
			get { return "Log Types"; }
		}

		public LogTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
