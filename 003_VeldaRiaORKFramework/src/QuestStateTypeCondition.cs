/*
 * Tests whether the player's quests meet a status and type condition. Check passes at once when
 * hasQuest is off. Otherwise it asks the game's quest handler about each listed quest type or,
 * when no types are listed, about any quest, passing the four status flags along.
 */
using System;

using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class QuestStateTypeCondition : BaseData
	{
		[EditorHelp("Has Quest", "The player needs to have at least one quest (with status/type limitations).")]
		public bool hasQuest = true;

		[EditorHelp("Has Inactive", "The player has at least one inactive quest.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Quest Status Settings")]
		[EditorCondition("hasQuest", true)]
		public bool hasInactive = false;
		[EditorHelp("Has Active", "The player has at least one active quest.")]
		public bool hasActive = true;
		[EditorHelp("Has Finished", "The player has at least one finished quest.")]
		public bool hasFinished = false;
		[EditorHelp("Has Failed", "The player has at least one failed quest.")]
		public bool hasFailed = false;
		
		[EditorHelp("Use Sub-Types", "The sub-types of the defined quest types will also be checked.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Quest Type Settings")]
		[EditorLabel("Add quest types to limit which quests will be checked.\nAdding no quest type will check all types.")]
		public bool useSubTypes = true;

		[EditorHelp("Quest Type", "Select the quest type that will be checked for.")]
		[EditorArray("Add Quest Type", "Adds a quest type that will be checked for.", "",
				"Remove", "Removes this quest type.", "", isCopy = true, isMove = true,
				foldout = true, foldoutText = new string[] { "Quest Type", "Select the quest type that will be used.", ""})]
		[EditorEndCondition]
		public AssetSelection<QuestTypeAsset>[] questType = new AssetSelection<QuestTypeAsset>[0];

		public QuestStateTypeCondition()
		{
		}

		/// <summary>
		/// Sets only hasQuest; every other field keeps its initializer, so the status defaults are
		/// active only and the type list is empty.
		/// </summary>
		public QuestStateTypeCondition(bool hasQuest)
		{
			this.hasQuest = hasQuest;
		}

		public virtual bool Check()
		{
			if (this.hasQuest == true)
			{
				// A non-empty type list replaces the any-quest check: if no listed type matches,
				// the result is false without falling back to HasAnyQuest.
				if (this.questType.Length > 0)
				{
					for (int i = 0; i < this.questType.Length; i++)
					{
						// Entries whose asset is unassigned are skipped, and the first matching
						// type returns true; with entries [unassigned, A], only A is queried.
						if (this.questType[i].StoredAsset != null &&
								ORK.Game.Quests.HasType(this.useSubTypes, this.questType[i].StoredAsset.Settings,
										this.hasInactive, this.hasActive, this.hasFinished, this.hasFailed) == true)
						{
							return true;
						}
					}
				}
				else if (ORK.Game.Quests.HasAnyQuest(this.hasInactive, this.hasActive, this.hasFinished, this.hasFailed) == true)
				{
					return true;
				}

				return false;
			}

			return true;
		}
	}
}
