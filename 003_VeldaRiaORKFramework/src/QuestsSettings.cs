using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Asset class for <c>QuestSetting</c>.
	/// </summary>
	public class QuestAsset : MakinomGenericAssetWithType<QuestSetting, QuestTypeAsset>
	{
		/// <summary>
		/// Data name for quest assets.
		/// </summary>
		public override string DataName
		{
			get { return "Quest"; }
		}
	}

	/// <summary>
	/// Settings class for quests.
	/// </summary>
	public class QuestsSettings : GenericAssetListSettings<QuestAsset, QuestSetting>
	{
		public override string Filename
		{
			get { return "Quests"; }
		}
		
		public QuestsSettings (MakinomProjectAsset project)
		{
			this.LoadProject(project);
			// Lookup is built after loading, so GUID lookups see every loaded quest.
			this.CreateGUIDLookup();
		}
	}
}
