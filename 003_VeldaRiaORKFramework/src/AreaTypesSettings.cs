/*
 * Lists the project's area type assets under the fixed name "Area Types"; the constructor loads
 * the given project, then builds the GUID lookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for area types.
	/// </summary>
	public class AreaTypesSettings : GenericAssetListSettings<AreaTypeAsset, AreaType>
	{
		public override string Filename
		{
			get { return "Area Types"; }
		}

		public AreaTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
