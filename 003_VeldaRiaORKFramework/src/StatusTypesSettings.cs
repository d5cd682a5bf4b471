/*
 * Holds the project's status type assets as a settings list named "Status Types", loaded from the
 * given project and then indexed by GUID.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for status types.
	/// </summary>
	public class StatusTypesSettings : GenericAssetListSettings<StatusTypeAsset, StatusType>
	{
		public override string Filename
		{
			get { return "Status Types"; }
		}

		public StatusTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
