/*
 * Lists the research tree assets of a project; the constructor loads the project's data first and
 * only then calls CreateGUIDLookup.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for research trees.
	/// </summary>
	public class ResearchTreesSettings : GenericAssetListSettings<ResearchTreeAsset, ResearchTreeSetting>
	{
		public override string Filename
		{
			get { return "Research Trees"; }
		}

		public ResearchTreesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
