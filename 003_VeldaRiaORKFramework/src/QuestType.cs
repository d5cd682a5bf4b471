namespace VeldaRia.ORKFramework {
	using System;
	using System.Collections.Generic;
	using VeldaRia.Makinom;

	[TextCode(typeof(QuestTypeAsset), "Quest Type", "<questtype.", 
		new string[] {"<questtype.name=", "<questtype.shortname=", "<questtype.description=",
				"<questtype.icon=", "<questtype.custom guid=\""},
		new string[] {"Name", "Short Name", "Description", "Icon", "Custom Content"})]
	[EditorLanguageExport("QuestType")]
	/// <summary>
	/// Custom quest type.
	/// </summary>
	public class QuestType : BaseSubTypeData<QuestTypeAsset, QuestType> {
		#region Fields

		// Used only when ownQuestStatusIcons is true, which the editor condition reflects.
		// Otherwise the quest general settings supply the icons.
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("ownQuestStatusIcons", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// Own quest status icons.
		/// </summary>
		public QuestStatusIconSettings questStatusIcons;
			
		// Used only when ownTaskStatusIcons is true. Otherwise the default task status icons
		// apply.
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("ownTaskStatusIcons", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// Own task status icons.
		/// </summary>
		public QuestTaskStatusIconSettings taskStatusIcons;

		// Used only when ownLayout is true. The layout decides how quest information shows in
		// menus and dialogues.
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("ownLayout", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The custom layout.
		/// </summary>
		public QuestLayout layout;

		// Used only when ownNotifications is true.
		[EditorEndFoldout]
		[EditorCondition("ownNotifications", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// Notification settings.
		/// </summary>
		public QuestNotificationSettings notifications;
			
		// Each console text below is used only when the matching ownConsole flag is true.
		[EditorFoldout("Add Quest Text", "The text displayed for adding a new quest.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleAdd", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The add quest console text.
		/// </summary>
		public ConsoleTextLearning addQuest;
			
		[EditorFoldout("Remove Quest Text", "The text displayed for removing a quest.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleRemove", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The remove quest console text.
		/// </summary>
		public ConsoleTextLearning removeQuest;
			
		[EditorFoldout("Inactivate Quest Text", "The text displayed for inactivating a quest.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleInactivate", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The inactivate quest console text.
		/// </summary>
		public ConsoleTextLearning inactivateQuest;
			
		[EditorFoldout("Activate Quest Text", "The text displayed for activating a quest.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleActivate", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The activate quest console text.
		/// </summary>
		public ConsoleTextLearning activateQuest;
			
		[EditorFoldout("Finish Quest Text", "The text displayed for finishing a quest.", "")]
		[EditorEndFoldout]
		[EditorCondition("ownConsoleFinish", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The finish quest console text.
		/// </summary>
		public ConsoleTextLearning finishQuest;
			
		// EditorEndFoldout(3) closes this foldout along with the enclosing Console Texts and UI
		// Settings foldouts.
		[EditorFoldout("Fail Quest Text", "The text displayed for failing a quest.", "")]
		[EditorEndFoldout(3)]
		[EditorCondition("ownConsoleFail", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The fail quest console text.
		/// </summary>
		public ConsoleTextLearning failQuest;
		#endregion
		#region Constructors

		public QuestType() {}

		// The name is passed to the base data for this sub type.
		public QuestType(string name) : base(name) {}

		#endregion
		#region Properties

		/// <summary>
		/// The item type.
		/// </summary>
		[EditorHelp("Item Type", "Select the primary item type of this quest type.\n" +
				"The item type is used when listing quests in shops.\n" + 
				"This is the item type the quests will belong to.\n" +
				"Add secondary item types to list the quests under multiple item types in shops or other type checks.")]
		[EditorFoldout("Quest Type Settings", "Additional settings regarding this quest type.")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		// Null when no item type asset is selected. Callers must check for null before using the
		// result, as IsItemType and GetItemType do.
		public ItemType ItemType {
			get { return this.itemType.StoredAsset != null ? this.itemType.StoredAsset.Settings : null; }
		}

		[EditorHelp("Item Type", "Select the item type that'll be used as a secondary item type.\n" +
				"Secondary item types are used to list quests under multiple item types in shops or other type checks.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Secondary Item Type", 
			"Adds a secondary item type.\n" + 
			"Secondary item types are used to list quests under multiple item types in shops or other type checks.", "", 
			"Remove", 
			"Removes the secondary item type.", "", 
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{"Secondary Item Type", 
			"Select the item type that will be used as a secondary item type.\n" +
			"Secondary item types are used to list quests under multiple item types in shops or other type checks.", ""}
		)]
		/// <summary>
		/// The secondary item types.
		/// </summary>
		public AssetSelection<ItemTypeAsset>[] secondaryItemType = new AssetSelection<ItemTypeAsset>[0];

		// Flags like this switch on the overriding settings fields declared above. The
		// EditorCondition attributes tie each field to its flag by the flag's name, so renaming a
		// flag means updating that string too.
		[EditorHelp("Own Quest Status Icons", "Override the default quest status icons defined in the quest general settings.")]
		[EditorFoldout("UI Settings", "Define UI related settings for this quest type.", "", 
				new string[] {"Quest Status Icons", "You can optionally override a quest's icon for different states.\n" + 
					"These icons (except the unavailable icon) will only be used if the quest has been added to the player's quests, " +
					"otherwise the quest doesn't have a status.\n" +
					"The unavailable icon is only used when the quest isn't yet added to the player's quest list " +
					"and the quest's requirements failed.",
				""})]
		/// <summary>
		/// If true, this type has its own quest status icons.
		/// </summary>
		public bool ownQuestStatusIcons = false;

		[EditorHelp("Own Task Status Icons", "Override the default task status icons defined in the quest general settings.")]
		[EditorFoldout("Task Status Icons", "You can optionally override the task's icon for different states.\n" +
				"These icons will only be used if the quest has been added to the player's quests, otherwise the task doesn't have a status.", "")]
		/// <summary>
		/// If true, this type has its own task status icons.
		/// </summary>
		public bool ownTaskStatusIcons = false;

		[EditorHelp("Own Layout", "This quest type overrides the default quest layout (found in the quest general settings).\n" + 
			"The quest layout is used in menus and dialogues to display quest information (e.g. rewards, tasks).", "")]
		[EditorFoldout("Quest Layout", "A quest type can override the default quest layout (found in the quest general settings).", "")]
		/// <summary>
		/// If true, this type has its own quest layout.
		/// </summary>
		public bool ownLayout = false;

		[EditorHelp("Own Notifications", "This quest type overrides the default quest and task notification settings.", "")]
		[EditorFoldout("Notification Settings", 
			"A quest type can override the default quest and task notification settings (found in the quest general settings).", "")]
		/// <summary>
		/// If true, this type has its own notification settings.
		/// </summary>
		public bool ownNotifications = false;
			
		[EditorHelp("Own Add Text", "This quest type overrides the default console add quest text.", "")]
		[EditorFoldout("Console Texts", "A quest type can override the default console texts.", "")]
		/// <summary>
		/// If true, this type has its own add quest console text.
		/// </summary>
		public bool ownConsoleAdd = false;
			
		[EditorHelp("Own Remove Text", "This quest type overrides the default console remove quest text.", "")]
		[EditorSeparator]
		/// <summary>
		/// If true, this type has its own remove quest console text.
		/// </summary>
		public bool ownConsoleRemove = false;
			
		[EditorHelp("Own Inactivate Text", "This quest type overrides the default console inactivate quest text.", "")]
		[EditorSeparator]
		/// <summary>
		/// If true, this type has its own inactivate quest console text.
		/// </summary>
		public bool ownConsoleInactivate = false;
			
		[EditorHelp("Own Activate Text", "This quest type overrides the default console activate quest text.", "")]
		[EditorSeparator]
		/// <summary>
		/// If true, this type has its own activate quest console text.
		/// </summary>
		public bool ownConsoleActivate = false;
			
		[EditorHelp("Own Finish Text", "This quest type overrides the default console finish quest text.", "")]
		[EditorSeparator]
		/// <summary>
		/// If true, this type has its own finish quest console text.
		/// </summary>
		public bool ownConsoleFinish = false;
			
		[EditorHelp("Own Fail Text", "This quest type overrides the default console fail quest text.", "")]
		[EditorSeparator]
		/// <summary>
		/// If true, this type has its own fail quest console text.
		/// </summary>
		public bool ownConsoleFail = false;

		#endregion

		#region Methods

		// True if the primary item type or any secondary item type matches the given type. The
		// primary type is checked first, and the first match returns. When checkParent is set, the
		// match also counts parent types, as IsType decides.
		public virtual bool IsItemType(ItemType type, bool checkParent) {
			ItemType t = this.ItemType;
			if (t != null && t.IsType(type, checkParent)) {
				return true;
			}

			// Secondary entries with no stored asset are skipped, so an empty slot in the editor
			// array never matches and never throws here.
			for (int i = 0; i < this.secondaryItemType.Length; i++) {
				if (this.secondaryItemType[i].StoredAsset != null && 
						this.secondaryItemType[i].StoredAsset.Settings.IsType(type, checkParent)) {
					return true;
				}
			}

			return false;
		}

		// Appends this quest type's item types to addToList without duplicates: the primary type
		// first, then the secondary types in array order. Entries already in the list, including
		// ones added by the caller, are not added again. The list must not be null.
		public virtual void GetItemType(List<ItemType> addToList) {
			ItemType t = this.ItemType;
			if (t != null && !addToList.Contains(t)) {
				addToList.Add(t);
			}

			// A secondary type equal to the primary type, or repeated in the array, is added only
			// once. For example, primary A with secondaries B, A and B adds just A then B.
			for (int i = 0; i < this.secondaryItemType.Length; i++) {
				if (this.secondaryItemType[i].StoredAsset != null && 
						!addToList.Contains(
							this.secondaryItemType[i].StoredAsset.Settings)) {
					addToList.Add(this.secondaryItemType[i].StoredAsset.Settings);
				}
			}
		}

		// True if at least one registered quest type names this instance as its parent type. The
		// comparison is by reference, so only the instance held in the registry is found.
		public override bool HasSubTypes() {
			// Every quest type is scanned on each call, so the cost grows with the number of quest
			// types.
			for (int i = 0; i < ORK.QuestTypes.Count; i++) {
				var questType = ORK.QuestTypes.Get(i).ParentType;
				if (questType == this) {
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
