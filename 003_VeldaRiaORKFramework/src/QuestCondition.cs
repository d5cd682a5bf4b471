/*
 * Combines three lists of status checks (quest types, quests and tasks) into one condition. Each
 * list has its own All/One setting. Check passes only when all three groups pass, and an empty or
 * null group counts as passed. So a condition with no entries always passes, and Has can be used
 * to tell whether anything is configured.
 */
using System;
using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class QuestCondition : BaseData
	{
		#region Fields

		[EditorTitleLabel("Quest Type Status Conditions")]
		[EditorHelp("Needed (Quest Types)", "Either all or just one of the quest type conditions needs to be valid.", "")]
		public Needed neededQuestTypes = Needed.All;

		/// <summary>
		/// removeCheckField points to the field of each entry that the editor's remove logic looks
		/// at.
		/// </summary>
		[EditorArray("Add Quest Type Condition", "Adds a new quest type status condition.", "",
			"Remove", "Removes the quest type status condition.", "",
			isMove=true, isCopy=true, removeCheckField="questType",
			foldout=true, foldoutText=new string[] {"Quest Type Status Condition", "Define the quest type status condition that must be valid.", ""})]
		public CheckQuestTypeStatus[] questTypeStatus = new CheckQuestTypeStatus[0];

		[EditorSeparator]
		[EditorTitleLabel("Quest Status Conditions")]
		[EditorHelp("Needed (Quests)", "Either all or just one of the quest conditions needs to be valid.", "")]
		public Needed neededQuests = Needed.All;

		[EditorArray("Add Quest Condition", "Adds a new quest status condition.", "",
			"Remove", "Removes the quest status condition.", "",
			isMove=true, isCopy=true, removeCheckField="quest",
			foldout=true, foldoutText=new string[] {"Quest Status Condition", "Define the quest status condition that must be valid.", ""})]
		public CheckQuestStatus[] questStatus = new CheckQuestStatus[0];

		[EditorSeparator]
		[EditorTitleLabel("Task Status Conditions")]
		[EditorHelp("Needed (Tasks)", "Either all or just one of the task conditions needs to be valid.", "")]
		public Needed neededTasks = Needed.All;

		[EditorArray("Add Task Condition", "Adds a new task status condition.", "",
			"Remove", "Removes the task status condition.", "",
			isMove=true, isCopy=true, removeCheckField="task",
			foldout=true, foldoutText=new string[] {"Task Status Condition", "Define the task status condition that must be valid.", ""})]
		public CheckQuestTaskStatus[] taskStatus = new CheckQuestTaskStatus[0];

		#endregion
		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance has any type of quest/task condition.
		/// </summary>
		/// <value><c>true</c> if this instance has; otherwise, <c>false</c>.</value>
		public bool Has { get { return (questTypeStatus != null && questTypeStatus.Length > 0 || questStatus != null && questStatus.Length > 0 || taskStatus != null && taskStatus.Length > 0); } }

		#endregion
		#region Functions

		/// <summary>
		/// Check this instance.
		/// </summary>
		public bool Check()
		{
			// The && operators stop at the first group that fails, so later groups are not
			// evaluated. For example, a failing quest-type group means no quest or task is looked
			// up.
			return (CheckQuestTypes() && CheckQuests() && CheckTasks());
		}

		/// <summary>
		/// Check the quest types.
		/// </summary>
		public bool CheckQuestTypes()
		{
			// Treating an empty list as passed lets a condition that uses only tasks ignore the
			// other lists.
			if (questTypeStatus == null || questTypeStatus.Length == 0)
				return true;

			// With All, the loop stops at the first failing entry. With One, it stops at the first
			// passing entry.
			for (int i = 0; i < questTypeStatus.Length; i++)
			{
				if (questTypeStatus[i].Check())
				{
					if (Needed.One == neededQuestTypes)
						return true;
				}
				else if (Needed.All == neededQuestTypes)
					return false;
			}

			// The loop finished without stopping early. Under All every entry passed. Under One
			// none did, so, for example, One with results false and false returns false.
			if (Needed.All == neededQuestTypes)
				return true;

			return false;
		}

		/// <summary>
		/// Check the quests.
		/// </summary>
		public bool CheckQuests()
		{
			// Same pattern as CheckQuestTypes, applied to the quest status entries.
			if (questStatus == null || questStatus.Length == 0)
				return true;

			for (int i = 0; i < questStatus.Length; i++)
			{
				if (questStatus[i].Check())
				{
					if (Needed.One == neededQuests)
						return true;
				}
				else if (Needed.All == neededQuests)
					return false;
			}

			// All is true because no entry failed. One is false because no entry passed.
			if (Needed.All == neededQuests)
				return true;

			return false;
		}

		/// <summary>
		/// Check the tasks.
		/// </summary>
		public bool CheckTasks()
		{
			// Same pattern as the other groups, applied to the task status entries.
			if (taskStatus == null || taskStatus.Length == 0)
				return true;

			for (int i = 0; i < taskStatus.Length; i++)
			{
				if (taskStatus[i].Check())
				{
					if (Needed.One == neededTasks)
						return true;
				}
				else if (Needed.All == neededTasks)
					return false;
			}

			// All is true because no entry failed. One is false because no entry passed.
			if (Needed.All == neededTasks)
				return true;

			return false;
		}

		#endregion
	}
}
