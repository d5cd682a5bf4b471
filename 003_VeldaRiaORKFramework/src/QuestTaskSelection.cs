/*
 * Describes which quest tasks are targeted: one named task, the tasks of one quest, the tasks of
 * quests of one type, or all tasks. The type field decides which asset selection is shown and
 * used. GetSingleTask serves the single-task case and GetTasks the three list cases, each
 * resolving assets through the game's quest handler.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class QuestTaskSelection : BaseData
	{
		[EditorHelp("Quest Task", "Select the quest task that will be used.")]
		[EditorCondition("type", QuestTaskSelectionType.QuestTask)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<QuestTaskAsset> questTask;

		[EditorHelp("Quest", "Select the quest which's quest tasks will be used.\nOnly active and inactive tasks will be used.")]
		[EditorCondition("type", QuestTaskSelectionType.Quest)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<QuestAsset> quest;

		[EditorHelp("Quest Type", "Select the quest type which' quests and quest tasks will be used.\nOnly active and inactive quests and tasks will be used.")]
		[EditorCondition("type", QuestTaskSelectionType.QuestType)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<QuestTypeAsset> questType;

		[EditorHelp("Task Selection", "Select which quest task to use:\n- Quest Task: A defined quest task.\n- Quest: Tasks of a defined quest.\n- Quest Type: Tasks of quests of a defined quest type.\n- All: All active/inactive tasks of active/inactive quests.")]
		public QuestTaskSelectionType type = QuestTaskSelectionType.QuestTask;

		public QuestTaskSelection()
		{
		}

		/// <summary>
		/// Converts data from the older single-task format. It forces the type to QuestTask and
		/// replaces questTask with a fresh selection before loading the file stored under
		/// taskFieldName, since SetData is called on that instance.
		/// </summary>
		public void UpgradeOldSetting(DataObject data, string taskFieldName)
		{
			this.type = QuestTaskSelectionType.QuestTask;
			this.questTask = new AssetSelection<QuestTaskAsset>();

			this.questTask.SetData(data.GetFile(taskFieldName));
		}

		/// <summary>
		/// Gives a label for the current type, returning an empty string when the matching
		/// selection is null or the type is none of the four handled values.
		/// </summary>
		public override string ToString()
		{
			if (this.type == QuestTaskSelectionType.QuestTask)
			{
				return this.questTask != null ? this.questTask.ToString() : "";
			}
			else if (QuestTaskSelectionType.Quest == this.type)
			{
				return this.quest != null ? this.quest.ToString() : "";
			}
			else if (QuestTaskSelectionType.QuestType == this.type)
			{
				return this.questType != null ? this.questType.ToString() : "";
			}
			else if (QuestTaskSelectionType.All == this.type)
			{
				return "All";
			}

			return "";
		}

		/// <summary>
		/// Gets <c>true</c> if this is a single task.
		/// </summary>
		public virtual bool IsSingleTask
		{
			get
			{
				return this.type == QuestTaskSelectionType.QuestTask;
			}
		}

		/// <summary>
		/// Gets a quest task if this is a single task selection.
		/// </summary>
		/// <returns>The task.</returns>
		public virtual QuestTask GetSingleTask()
		{
			// Returns null when the type is not QuestTask or no task asset is assigned; otherwise
			// it returns the game's task for that setting.
			if (this.type == QuestTaskSelectionType.QuestTask &&
				this.questTask.StoredAsset != null)
			{
				return ORK.Game.Quests.GetTask(this.questTask.StoredAsset.Settings);
			}

			return null;
		}

		/// <summary>
		/// Gets a list of quest tasks.
		/// The list might be empty.
		/// </summary>
		/// <returns>The tasks.</returns>
		public virtual List<QuestTask> GetTasks()
		{
			// Builds a new list on each call; for type QuestTask it stays empty, so that case goes
			// through IsSingleTask and GetSingleTask instead.
			List<QuestTask> tasks = new List<QuestTask>();

			if (QuestTaskSelectionType.Quest == this.type)
			{
				if (this.quest.StoredAsset != null)
				{
					Quest quest = ORK.Game.Quests.GetQuest(this.quest.StoredAsset.Settings);
					if (quest != null)
					{
						// The true, true, false, false flags match the help text: only inactive
						// and active tasks are appended to the shared list.
						quest.GetTasks(ref tasks, true, true, false, false);
					}
				}
			}
			else if (QuestTaskSelectionType.QuestType == this.type)
			{
				if (this.questType.StoredAsset != null)
				{
					List<Quest> quests = ORK.Game.Quests.GetQuestsByType(false, this.questType.StoredAsset.Settings,
							true, true, false, false);
					for (int i = 0; i < quests.Count; i++)
					{
						quests[i].GetTasks(ref tasks, true, true, false, false);
					}
				}
			}
			else if (QuestTaskSelectionType.All == this.type)
			{
				// A null quest type asks for quests of every type, with the same status flags as
				// the type case.
				List<Quest> quests = ORK.Game.Quests.GetQuestsByType(false, null, true, true, false, false);
				for (int i = 0; i < quests.Count; i++)
				{
					quests[i].GetTasks(ref tasks, true, true, false, false);
				}
			}

			return tasks;
		}
	}
}
