/*
 * Checks one quest task against one status and returns whether the result matches the expected
 * validity. It works like the quest status check and adds an optional rule that the task's quest
 * must be active. Check reads task state from ORK.Game.Quests. ToString and GetFoldoutInfo build
 * the label shown in the editor foldout.
 */
using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[Serializable]
	public class CheckQuestTaskStatus : BaseData, IFoldoutInfo
	{
		#region Fields

		[EditorSeparator]
		[EditorHelp("Is Valid", "The check must be valid.\nIf disabled, the check must be invalid.", "")]
		public bool isValid = true;

		[EditorHelp("Quest Task", "Select the quest task that will be checked.", "")]
		public AssetSelection<QuestTaskAsset> task = new AssetSelection<QuestTaskAsset>();

		[EditorHelp("Check Status", "Select the status the task will be checked with:\n- Inactive: The task is inactive (i.e. not yet added).\n- Active: The task is active.\n- Finished: The task is finished.\n- Failed: The task failed.\n- Not Added: The task's quest isn't added to the player's quest list.", "")]
		public QuestCheckType type = QuestCheckType.Active;

		[EditorHelp("Quest Active", "The task's quest has to be active.")]
		[EditorCondition("type", QuestCheckType.NotAdded)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool questActive = true;

		#endregion
		#region Functions

		/// <summary>
		/// Check this instance.
		/// </summary>
		public bool Check()
		{
			// With no task selected the check fails, whatever isValid is set to.
			if (task.StoredAsset != null)
			{
				// NotAdded passes the task settings' TypeData to HasQuest, not the task itself.
				// Check returns here before questActive is read, so questActive has no effect for
				// this type.
				if (QuestCheckType.NotAdded == this.type)
					return (ORK.Game.Quests.HasQuest(task.StoredAsset.Settings.TypeData) != this.isValid);

				QuestTask q = ORK.Game.Quests.GetTask(task.StoredAsset.Settings);
				// When questActive is true, a task whose quest is not active is treated like a
				// missing task. That gives !isValid, so checking for Inactive with isValid true
				// fails, even if the task itself is inactive.
				if (q != null && (!questActive || q.Quest.IsActive()) )
				{
					if (this.type == QuestCheckType.Inactive)
						return (q.IsInactive() == this.isValid);
					else if (QuestCheckType.Active == this.type)
						return (q.IsActive() == this.isValid);
					else if (QuestCheckType.Finished == this.type)
						return (q.IsFinished() == this.isValid);
					else if (QuestCheckType.Failed == this.type)
						return (q.IsFailed() == this.isValid);
					// Reached only for a type value that none of the branches above handles.
					return false;
				}
				else
					return !this.isValid;
			}
			return false;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.CheckQuestTaskStatus"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.CheckQuestTaskStatus"/>.</returns>
		public override string ToString()
		{
			// The label has the same form as the quest status label, for example "Active: "
			// followed by the task text.
			return (this.isValid ? "" : "Not ") + this.type.ToString() + ": " + task.ToString();
		}

		/// <summary>
		/// Gets text displayed in the foldout area.
		/// </summary>
		/// <returns>The foldout text.</returns>
		public virtual String GetFoldoutInfo()
		{
			return ToString();
		}

		#endregion
	}
}
