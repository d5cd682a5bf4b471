using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Which quests of the player's quests are listed (by status) and how they're sorted.
	/// </summary>
	public class QuestListSettings : BaseData
	{
		/// <summary>
		/// List inactive quests.
		/// </summary>
		[EditorHelp("Add Inactive", "Inactive quests are listed.", "")]
		public bool addInactive = false;

		/// <summary>
		/// List active quests.
		/// </summary>
		[EditorHelp("Add Active", "Active quests are listed.", "")]
		public bool addActive = true;

		/// <summary>
		/// List finished quests.
		/// </summary>
		[EditorHelp("Add Finished", "Finished quests are listed.", "")]
		public bool addFinished = false;

		/// <summary>
		/// List failed quests.
		/// </summary>
		[EditorHelp("Add Failed", "Failed quests are listed.", "")]
		public bool addFailed = false;

		/// <summary>
		/// The sorting of the quests.
		/// </summary>
		[EditorSeparator]
		public ContentSorter sorter = new ContentSorter();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public QuestListSettings()
		{
		}

		/// <summary>
		/// Gets the quest types of the listed quests.
		/// </summary>
		/// <returns>The quest types.</returns>
		public virtual List<QuestType> GetTypes()
		{
			return ORK.Game.Quests.GetTypes(this.addInactive, this.addActive, this.addFinished, this.addFailed);
		}

		/// <summary>
		/// Checks if quests of a quest type are listed.
		/// </summary>
		/// <param name="checkParent">Also check quests of sub types.</param>
		/// <param name="type">The quest type.</param>
		/// <returns><c>true</c> if there are listed quests of the type.</returns>
		public virtual bool HasType(bool checkParent, QuestType type)
		{
			return ORK.Game.Quests.HasType(checkParent, type, this.addInactive, this.addActive, this.addFinished, this.addFailed);
		}

		/// <summary>
		/// Adds the listed quests of a quest type to a list.
		/// </summary>
		/// <param name="checkParent">Also add quests of sub types.</param>
		/// <param name="type">The quest type.</param>
		/// <param name="list">The list.</param>
		public virtual void GetQuests(bool checkParent, QuestType type, ref List<Quest> list)
		{
			ORK.Game.Quests.GetQuestsByType(checkParent, type, this.addInactive, this.addActive, this.addFinished, this.addFailed, ref list);
		}

		/// <summary>
		/// Sorts quests.
		/// </summary>
		/// <param name="list">The quests.</param>
		public virtual void Sort(ref List<Quest> list)
		{
			this.sorter.Sort(ref list);
		}
	}
}
