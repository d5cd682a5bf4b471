/*
 * Lists the project's area assets under the fixed name "Areas", loading the given project before
 * building its GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for areas.
	/// </summary>
	public class AreasSettings : GenericAssetListSettings<AreaAsset, Area>
	{
		public override string Filename
		{
			get { return "Areas"; }
		}

		public AreasSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
