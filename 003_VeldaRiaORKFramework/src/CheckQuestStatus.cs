/*
 * Checks one quest against one status and returns whether the result matches the expected
 * validity, for use in lists of quest conditions. Check reads the current quest state from
 * ORK.Game.Quests. When isValid is false, each status test is inverted. ToString and
 * GetFoldoutInfo build the same label, with "Not " in front when isValid is false.
 */
using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[Serializable]
	public class CheckQuestStatus : BaseData, IFoldoutInfo
	{
		#region Fields

		[EditorSeparator]
		[EditorHelp("Is Valid", "The check must be valid.\nIf disabled, the check must be invalid.", "")]
		public bool isValid = true;

		[EditorHelp("Quest", "Select the quest that will be checked.", "")]
		public AssetSelection<QuestAsset> quest = new AssetSelection<QuestAsset>();

		[EditorHelp("Check Status", "Select the status the quest will be checked for:\n- Inactive: The quest is inactive.\n- Active: The quest is active.\n- Finished: The quest is finished.\n- Failed: The quest failed.\n- Not Added: The quest isn't added to the player's quest list.", "")]
		public QuestCheckType type = QuestCheckType.Active;

		#endregion
		#region Functions

		/// <summary>
		/// Check this instance.
		/// </summary>
		public bool Check()
		{
			// With no quest selected the check fails, even when isValid is false.
			if (quest.StoredAsset != null)
			{
				// NotAdded is handled before GetQuest because it only asks whether the quest is
				// held. With isValid true, it passes when the player does not have the quest.
				if (QuestCheckType.NotAdded == this.type)
					return (ORK.Game.Quests.HasQuest(quest.StoredAsset.Settings) != this.isValid);

				Quest q = ORK.Game.Quests.GetQuest(quest.StoredAsset.Settings);
				// A quest that is selected but not held counts as "status not met". It fails when
				// isValid is true and passes when isValid is false.
				if (q != null)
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
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.CheckQuestStatus"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.CheckQuestStatus"/>.</returns>
		public override string ToString()
		{
			// For example, isValid false with type Failed gives "Not Failed: " followed by the
			// quest text.
			return (this.isValid ? "" : "Not ") + this.type.ToString() + ": " + quest.ToString();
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
