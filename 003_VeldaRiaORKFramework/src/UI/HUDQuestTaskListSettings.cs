/*
 * Selects which tasks of a quest a HUD list shows, with one flag per task state passed on to the
 * quest's task lookup; a quest that hides its tasks from the HUD yields an empty list.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD quest task list settings.
	/// </summary>
	public class HUDQuestTaskListSettings : BaseData
	{
		[EditorHelp("Add Inactive", "Inactive tasks will be added to the list.", "")]
		public bool addInactive = false;

		[EditorHelp("Add Active", "Active tasks will be added to the list.", "")]
		public bool addActive = true;

		[EditorHelp("Add Finished", "Finished tasks will be added to the list.", "")]
		public bool addFinished = false;

		[EditorHelp("Add Failed", "Failed tasks will be added to the list.", "")]
		public bool addFailed = false;


		/// <summary>
		/// Gets the HUDQuestTasks.
		/// </summary>
		/// <returns>The quest tasks.</returns>
		/// <param name="quest">Quest.</param>
		public virtual List<QuestTask> GetQuestTasks(Quest quest)
		{
			if (quest.AreTasksHiddenHUD)
			{
				// A new empty list rather than null, so this path never returns null.
				return new List<QuestTask>();
			}
			return quest.GetTasks(this.addInactive, this.addActive, this.addFinished, this.addFailed);
		}
	}
}
