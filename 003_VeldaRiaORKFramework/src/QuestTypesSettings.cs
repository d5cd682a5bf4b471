/*
 * Loads the quest type assets from a project into a typed settings list, then builds a GUID lookup
 * over the loaded entries.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for quest types.
	/// </summary>
	public class QuestTypesSettings : GenericAssetListSettings<QuestTypeAsset, QuestType>
	{
		public override string Filename
		{
			get { return "Quest Types"; }
		}
		
		public QuestTypesSettings (MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
