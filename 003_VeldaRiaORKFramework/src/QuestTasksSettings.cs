using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for quest tasks.
	/// </summary>
	public class QuestTasksSettings : GenericAssetListSettings<QuestTaskAsset, QuestTaskSetting>
	{
		public override string Filename
		{
			get { return "Quest Tasks"; }
		}
		
		public QuestTasksSettings (MakinomProjectAsset project)
		{
			this.LoadProject(project);
			// Lookup is built after the project is loaded so all tasks are found by GUID.
			this.CreateGUIDLookup();
		}
		
		/// <summary>
		/// Gets the quest tasks owned by a specific quest.
		/// </summary>
		/// <returns>The quest tasks.</returns>
		/// <param name="quest">Quest.</param>
		public List<QuestTaskSetting> GetQuestTasks(QuestSetting quest)
		{
			// Always returns a new list, empty when the quest owns no tasks.
			var list = new List<QuestTaskSetting>();
			for(int n = 0; n < this.assets.Count; n++)
			{
				// A task's TypeData is compared by reference to the quest that owns it.
				if (this.assets[n].Settings.TypeData == quest)
				{
					list.Add(this.assets[n].Settings);
				}
			}
			
			return list;
		}
	}
}
