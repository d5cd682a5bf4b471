/*
 * Builds the list of quests a HUD shows. GetQuestTypeList picks the quest types: either every
 * non-hidden type from questListSettings, or the selected assets that questListSettings accepts.
 * The list is then sorted by typeSorter. GetQuests collects the quests of those types into one
 * list through questListSettings and removes the hidden ones. It then sorts the list and, when a
 * limit is enabled, cuts it down to questCount. SetData passes the loaded data on to
 * questListSettings only when that data holds a bool "addInactive".
 */
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Settings for a list of quests.
	/// </summary>
	public class HUDQuestListSettings : BaseData
	{
		// ===============================================
		// public variables with GUI for editors
		// ===============================================
		
		[EditorHelp("Quest Type", "Select the quest type that will be displayed.", ""),
		EditorArray("Add Quest Type", "Adds a quest type that will be displayed.", "", 
					"Remove", "Removes this quest type.", "", 
		            isCopy = true, isMove = true, noRemoveCount = 1, foldout = true,
		            foldoutText = new []{"Quest Type", "Select the quest type that will be used.", ""}),
		EditorEndCondition, EditorAutoInit(1)]
		public AssetSelection<QuestTypeAsset>[] availableType;
		
		/// <summary>
		/// When true, GetQuestTypeList ignores availableType, and GetQuests never asks for sub-type
		/// quests, whatever useSubTypes says.
		/// </summary>
		[EditorHelp("All Quest Types", "All quest types will be displayed.\nIf disabled, you have to select the quest types that will be displayed.", "")]
		public bool allTypes = true;
		
		public TypeSorter typeSorter = new TypeSorter();
		
		[EditorHelp("Use Sub-Types", "The sub-types of the defined quest types will also be used.", ""),
		EditorSeparator, EditorCondition("allTypes", false)]
		public bool useSubTypes = false;

		// ---------------------------------

		[EditorSeparator, EditorTitleLabel("Quest Status Settings")]
		public QuestListSettings questListSettings = new QuestListSettings();

		// ---------------------------------
		[EditorHelp("Limit Quest Count", "Limit the number of displayed quests to a defined amount."),
		EditorSeparator]
		public bool limitQuestCount = false;

		[EditorHelp("Max Quest Count", "The maximum number of quests that will be displayed."),
		EditorLimit(1), EditorCondition("limitQuestCount", true), EditorEndCondition]
		public int questCount = 1;

		/// <summary>
		/// Loads the fields through the base class. The same data object is also handed to
		/// questListSettings, but only when it contains a bool "addInactive"; otherwise
		/// questListSettings keeps whatever base.SetData gave it.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<bool>("addInactive"))
			{
				this.questListSettings.SetData(data);
			}
		}

		/// <summary>
		/// Returns the list of valid quest types.
		/// </summary>
		/// <returns>The quest type list.</returns>
		protected virtual List<QuestType> GetQuestTypeList()
		{
			List<QuestType> types = null;
			if(this.allTypes)
			{
				types = this.questListSettings.GetTypes();
				// Drops hidden types only in the all-types case; explicitly selected types stay in
				// the list even when hidden.
				for(int i = 0; i < types.Count; i++)
				{
					if(types[i].hidden)
					{
						// RemoveAt(i--) keeps the index on the element that moved down: for [A,
						// hiddenB, C], B is removed at i=1, i drops to 0 and the loop's ++ checks
						// C at 1.
						types.RemoveAt(i--);
					}
				}
			}
			else
			{
				types = new List<QuestType>();
				for(int i = 0; i < this.availableType.Length; i++)
				{
					// Empty asset slots and types that questListSettings.HasType rejects for the
					// current useSubTypes setting are skipped.
					if(this.availableType[i].StoredAsset != null && 
					   this.questListSettings.HasType(this.useSubTypes, this.availableType[i].StoredAsset.Settings))
					{
						types.Add(this.availableType[i].StoredAsset.Settings);
					}
				}
			}

			this.typeSorter.Sort(ref types);

			return types;
		}
		
		/// <summary>
		/// Returns the list with all defined quests.
		/// </summary>
		/// <returns>The quests.</returns>
		public virtual List<Quest> GetQuests()
		{
			// Sub-type quests are requested only for an explicit type selection with useSubTypes
			// on.
			bool addsubItems = !this.allTypes && this.useSubTypes;

			List<Quest> quests = new List<Quest>();
			List<QuestType> types = this.GetQuestTypeList();
			for(int i = 0; i < types.Count; i++)
			{
				// Each call appends to the same list through ref, so quests of all types end up in
				// one list before sorting.
				this.questListSettings.GetQuests(addsubItems, types[i], ref quests);
			}

			for(int i = 0; i < quests.Count; i++)
			{
				// Removes quests hidden from the HUD. With an explicit selection it also removes
				// quests whose own type is hidden and not in the type list, such as a hidden
				// sub-type's quest pulled in through useSubTypes.
				if(quests[i].IsHiddenHUD || (!this.allTypes && quests[i].Setting.TypeData != null && quests[i].Setting.TypeData.hidden && !types.Contains(quests[i].Setting.TypeData)))
				{
					quests.RemoveAt(i--);
				}
			}

			// Sorting happens before the limit, so the kept quests are the first ones in sort
			// order.
			this.questListSettings.Sort(ref quests);

			if(this.limitQuestCount && quests.Count > this.questCount)
			{
				// With 7 quests and questCount 5, RemoveRange(5, 2) drops the last two.
				quests.RemoveRange(this.questCount, quests.Count-this.questCount);
			}

			return quests;
		}
	}
}
