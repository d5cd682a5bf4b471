/*
 * Generic asset list of AI type assets whose constructor loads the given project and then creates
 * its GUID lookup; its file name is fixed as "AI Types".
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for AI types.
	/// </summary>
	public class AITypesSettings : GenericAssetListSettings<AITypeAsset, AIType>
	{
		public override string Filename
		{
			get { return "AI Types"; }
		}

		public AITypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
