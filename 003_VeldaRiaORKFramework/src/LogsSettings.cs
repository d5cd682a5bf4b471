/*
 * Holds the log list as a generic asset list. The constructor loads the given project and then
 * creates the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for logs.
	/// </summary>
	public class LogsSettings : GenericAssetListSettings<LogAsset, Log>
	{
		public override string Filename
		{
			get { return "Logs"; }
		}

		public LogsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
