/*
 * Lists the research type assets of a project; the constructor loads the project's data first and
 * only then calls CreateGUIDLookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for research types.
	/// </summary>
	public class ResearchTypesSettings : GenericAssetListSettings<ResearchTypeAsset, ResearchType>
	{
		public override string Filename
		{
			get { return "Research Types"; }
		}

		public ResearchTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
