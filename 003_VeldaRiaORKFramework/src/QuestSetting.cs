/*
 * Holds the editable data for one quest: its primary and secondary quest types, buy price, learned
 * log texts, availability conditions, text, rewards, portraits and optional overrides of status
 * icons, layout, notifications and console texts. Type checks combine the base class's check with
 * the secondary type list. The icon getters swap in the "unavailable" icon when the active group
 * leader fails the availability conditions. They pick that icon through StatusIcons, which
 * resolves overrides from the quest, then its type, then the global quest settings. SetData also
 * turns older stored layouts into the current fields after the base data is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Quest settings.
	/// </summary>
	[TextCode(typeof(QuestAsset), "Quest", "<quest.",
		new[]
		{
			"<quest.name=",
			"<quest.shortname=",
			"<quest.description=",
			"<quest.icon=",
			"<quest.custom guid=\"",
			"<quest.type.name=",
			"<quest.type.shortname=",
			"<quest.type.description=",
			"<quest.type.icon=",
			"<quest.type.custom guid=\"",
			"<quest.text="
		},
		new[]
		{
			"Name",
			"Short Name",
			"Description",
			"Icon",
			"Custom Content",
			"Type Name",
			"Type Short Name",
			"Type Description",
			"Type Icon",
			"Type Custom Content",
			"Text"
		})]
	[Serializable]
	[EditorLanguageExport("Quest")]
	public class QuestSetting : BaseLanguageDataWithSubType<QuestTypeAsset, QuestType>, IPortraitContent, ITextCode
	{
		#region ----Inspector----

		// Primary type; TypeAsset returns its stored asset, and ItemType reads the item type from
		// it, so leaving it unset makes ItemType null.
		[EditorHelp("Quest Type", "Select the primary type of this quest.\n" +
			"This is the quest type the quest will belong to and that's used for the quest's type text codes.\n" +
			"Add secondary quest types to list the quest under multiple quest types in menus or other type checks.", "")]
		[EditorFoldout("Quest Settings", "Base settings and requirements of this quest.")]
		public AssetSelection<QuestTypeAsset> questType = new AssetSelection<QuestTypeAsset>();
		// Extra types checked by IsType and collected by GetType after the primary one; entries
		// whose StoredAsset is null are skipped in both places.
		[EditorHelp("Quest Type", "Select the quest type that'll be used as a secondary quest type.\n" +
			"Secondary quest types are used to list quests under multiple quest types in menus or other type checks.", "")]
		[EditorArray("Add Secondary Quest Type", "Adds a secondary quest type.\n" +
			"Secondary quest types are used to list quests under multiple quest types in menus or other type checks.", "",
			"Remove", "Removes the secondary quest type.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new[]
			{
				"Secondary Quest Type",
				"Select the quest type that will be used as a secondary quest type.\n" +
				"Secondary quest types are used to list quests under multiple quest types in menus or other type checks.",
				""
			})]
		public AssetSelection<QuestTypeAsset>[] secondaryQuestType = new AssetSelection<QuestTypeAsset>[0];

		[EditorHelp("Repeatable", "This quest is repeatable.\n" +
			"The quest can be added again when it's already finished.\n" +
			"It'll also be listed as available when the quest is finished.\n" +
			"Repeating the quest will replace the previous finished quest with a new " +
			"instance of the quest, so it'll no longer register as finished.")]
		[EditorSeparator]
		public bool repeatable = false;

		// Can also be filled from older stored keys: SetData calls UpgradeOldData when a
		// "buyPriceValue" object is present.
		[EditorFoldout("Buy Price Settings", "Set the price for buying this quest.", ""),
		EditorEndFoldout]
		public BuyPriceSettings buyPrice = new BuyPriceSettings();

		// The add, finish and fail log text arrays are kept as separate lists so each quest state
		// change can teach its own set of log texts.
		[EditorHelp("Learn Log Text (Add)", "Select the log text that will be learned when this quest is added to the player's quest list.", ""),
		EditorFoldout("Learn Log Texts", "Adding, finishing or failing a quest can automatically teach new log texts to the player.", ""),
		EditorTitleLabel("Add Quest Log Texts"),
		EditorArray("Add Log Text (Add)", "Adds a log text that will be learned when the quest is added.", "",
			"Remove", "Removes this log text.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new[]
			{
				"Log Text",
				"Select the log text that will be used.",
				""
			})]
		public AssetSelection<LogTextAsset>[] addLogText = new AssetSelection<LogTextAsset>[0];
		[EditorHelp("Learn Log Text (Finish)", "Select the log text that will be learned when this quest is finished.", ""),
		EditorSeparator,
		EditorTitleLabel("Finish Quest Log Texts"),
		EditorArray("Add Log Text (Finish)", "Adds a log text that will be learned when the quest is finished.", "",
			"Remove", "Removes this log text.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new[]
			{
				"Log Text",
				"Select the log text that will be used.",
				""
			})]
		public AssetSelection<LogTextAsset>[] finishLogText = new AssetSelection<LogTextAsset>[0];
		[EditorHelp("Learn Log Text (Fail)", "Select the log text that will be learned when this quest failed.", ""),
		EditorEndFoldout,
		EditorSeparator,
		EditorTitleLabel("Fail Quest Log Texts"),
		EditorArray("Add Log Text (Fail)", "Adds a log text that will be learned when the quest failed.", "",
			"Remove", "Removes this log text.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new[]
			{
				"Log Text",
				"Select the log text that will be used.",
				""
			})]
		public AssetSelection<LogTextAsset>[] failLogText = new AssetSelection<LogTextAsset>[0];

		// Evaluated through CheckConditions; the icon getters run it against the active group's
		// leader to decide whether to show the unavailable icon.
		[EditorFoldout("Availability Conditions", "Optionally use conditions to determine if this quest is available, " +
			"e.g. use combatant status or variable conditions.\n" +
			"Uses the player combatant (i.e. the leader of the player group) for the checks.", ""),
		EditorEndFoldout()]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();

		// GetTextCode reads the current language entry of this field for text code index 10, the
		// "<quest.text=" code in the TextCode attribute.
		[EditorFoldout("Quest Text", "The text explaining the quest.\n" +
			"This text can be displayed in menu screens and dialogues.", ""),
		EditorEndFoldout(2),
		EditorLanguageExport("QuestText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		[EditorFoldout("Rewards", "Define the rewards the player receives when finishing this quest.", ""),
		EditorEndFoldout()]
		public QuestReward reward = new QuestReward();

		// Handed as a whole to PortraitWithType.GetPortrait, which picks the entry matching a
		// requested portrait type.
		[EditorFoldout("UI Settings", "Define UI related settings for this quest.", "",
			new[] { "Portraits", "The quest can display a portrait in menus when it's selected.", "" }),
		EditorEndFoldout(),
		EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", isMove = true,
			isCopy = true, foldout = true, foldoutText = new[] { "Portrait", "Define the portrait that will be used.", "" })]
		public PortraitWithType[] portrait = new PortraitWithType[0];

		// When true, StatusIcons returns this quest's questStatusIcons ahead of any type or global
		// settings; SetData can also switch it on when upgrading old data.
		[EditorHelp("Own Quest Status Icons", "Override the default quest status icons defined in the quest general settings."),
		EditorFoldout("Information Overrides", "Optionally override notifications or console texts for this quest.", "",
			new[]
			{
				"Quest Status Icons", "You can optionally override the quest's icon for different states.\n" +
				"These icons (except the unavailable icon) will only be used if the quest has been added to the player's quests, otherwise the quest doesn't have a status.\n" +
				"The unavailable icon is only used when the quest isn't yet added to the player's quest list and the quest's requirements failed.", ""
			},
			initialState = false)]
		public bool ownQuestStatusIcons = false;
		// Only shown in the editor while ownQuestStatusIcons is true; StatusIcons ignores it when
		// the flag is false, even if it holds data.
		[EditorCondition("ownQuestStatusIcons", true),
		EditorSeparator,
		EditorEndFoldout,
		EditorEndCondition(),
		EditorAutoInit]
		public QuestStatusIconSettings questStatusIcons;

		[EditorHelp("Own Task Status Icons", "Override the default task status icons defined in the quest general settings.")]
		[EditorFoldout("Task Status Icons", "You can optionally override the task's icon for different states.\n" +
			"These icons will only be used if the quest has been added to the player's quests, otherwise the task doesn't have a status.", "")]
		public bool ownTaskStatusIcons = false;
		// Shown in the editor only while ownTaskStatusIcons is set; the same flag-plus-settings
		// pattern repeats for layout, notifications and each console text below.
		[EditorCondition("ownTaskStatusIcons", true),
		EditorSeparator,
		EditorEndFoldout,
		EditorEndCondition(),
		EditorAutoInit]
		public QuestTaskStatusIconSettings taskStatusIcons;

		[EditorHelp("Own Layout", "This quest overrides the default quest layout (found in the game settings).\n" +
			"The quest layout is used in menus and dialogues to display quest information (e.g. rewards, tasks).", "")]
		[EditorFoldout("Quest Layout", "A quest can override the default quest layout (found in the general settings).", "")]
		public bool ownLayout = false;
		[EditorCondition("ownLayout", true),
		EditorSeparator,
		EditorEndFoldout,
		EditorEndCondition(),
		EditorAutoInit]
		public QuestLayout layout;

		[EditorHelp("Own Notifications", "This quest overrides the default quest and task notification settings.", "")]
		[EditorFoldout("Notification Settings", "A quest can override the default quest and task notification settings (found in the general settings).", "")]
		public bool ownNotifications = false;
		[EditorCondition("ownNotifications", true),
		EditorEndFoldout,
		EditorEndCondition(),
		EditorAutoInit]
		public QuestNotificationSettings notifications;

		// Each console text override is a bool flag followed by a ConsoleTextLearning object that
		// the editor reveals only while the flag is true.
		[EditorHelp("Own Add Text", "This quest overrides the default console add quest text.", "")]
		[EditorFoldout("Console Texts", "A quest can override the default console texts.", "")]
		public bool ownConsoleAdd = false;
		[EditorCondition("ownConsoleAdd", true),
		EditorFoldout("Add Quest Text", "The text displayed for adding a new quest.", ""), EditorEndFoldout,
		EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning addQuest;

		[EditorHelp("Own Remove Text", "This quest overrides the default console remove quest text.", "")]
		[EditorSeparator]
		public bool ownConsoleRemove = false;
		[EditorCondition("ownConsoleRemove", true),
		EditorFoldout("Remove Quest Text", "The text displayed for removing a quest.", ""), EditorEndFoldout,
		EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning removeQuest;

		[EditorHelp("Own Inactivate Text", "This quest overrides the default console inactivate quest text.", "")]
		[EditorSeparator]
		public bool ownConsoleInactivate = false;
		[EditorCondition("ownConsoleInactivate", true),
		EditorFoldout("Inactivate Quest Text", "The text displayed for inactivating a quest.", ""), EditorEndFoldout,
		EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning inactivateQuest;

		[EditorHelp("Own Activate Text", "This quest overrides the default console activate quest text.", "")]
		[EditorSeparator]
		public bool ownConsoleActivate = false;
		[EditorCondition("ownConsoleActivate", true),
		EditorFoldout("Activate Quest Text", "The text displayed for activating a quest.", ""), EditorEndFoldout,
		EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning activateQuest;

		[EditorHelp("Own Finish Text", "This quest overrides the default console finish quest text.", "")]
		[EditorSeparator]
		public bool ownConsoleFinish = false;
		[EditorCondition("ownConsoleFinish", true),
		EditorFoldout("Finish Quest Text", "The text displayed for finishing a quest.", ""), EditorEndFoldout,
		EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning finishQuest;

		[EditorHelp("Own Fail Text", "This quest overrides the default console fail quest text.", "")]
		[EditorSeparator]
		public bool ownConsoleFail = false;
		[EditorCondition("ownConsoleFail", true),
		EditorFoldout("Fail Quest Text", "The text displayed for failing a quest.", ""), EditorEndFoldout(4),
		EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning failQuest;
		#endregion

		#region ----Constructors----
		/// <summary>
		/// Initializes a new instance of the <see cref="QuestSetting"/> class.
		/// </summary>

		public QuestSetting()
			: base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="QuestSetting"/> class.
		/// </summary>
		/// <param name="name">Name of quest.</param>

		public QuestSetting(string name)
			: base(name)
		{
		}
		#endregion

		#region ----Methods----

		#region Data

		/// <summary>
		/// Sets save data.
		/// </summary>
		/// <param name="data">Data.</param>

		public override void SetData(DataObject data)
		{
			// Base data is loaded first so the upgrade checks below can fill or override fields on
			// top of it.
			base.SetData(data);

			/* v3.0 upgrade old quest status icon data storage */
			if (!data.Contains<bool>("ownQuestStatusIcons"))
			{
				// The key "ownQuestStatusIcons" is missing, so the data is in the older layout.
				// The icon settings are read straight from the quest's own data object instead of
				// a nested one.
				var old = new QuestStatusIconSettings();
				old.SetData(data);

				// The override is only turned on if at least one icon was used. For example, old
				// data with all five use flags false leaves ownQuestStatusIcons false, so the type
				// or global icons still apply.
				if (old.useActiveIcon || old.useFailedIcon || old.useFinishedIcon || old.useInactiveIcon ||
					old.useUnavailableIcon)
				{
					ownQuestStatusIcons = true;
					// Replaces whatever questStatusIcons held with the settings read from the old
					// layout.
					questStatusIcons = old;
				}
			}
			/* v3.0 upgrade old buy price data storage */
			if (data.Contains<DataObject>("buyPriceValue"))
			{
				// The presence of the old "buyPriceValue" object is the marker that the price is
				// still stored in the older format.
				buyPrice.UpgradeOldData(data);
			}
		}

		#endregion

		#region Abilities

		/// <summary>
		/// Checks the conditions.
		/// </summary>
		/// <returns><cc>true</cc>, if conditions are fullfilled, <cc>false</cc> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>

		public bool CheckConditions(Combatant combatant)
		{
			// A thin wrapper so callers and the icon getters share one availability check on the
			// given combatant.
			return this.conditions.Check(combatant);
		}
		#endregion

		#region Types

		public override QuestTypeAsset TypeAsset
		{
			get
			{
				// Returns the primary type's asset only; secondary types never affect TypeAsset.
				return this.questType.StoredAsset;
			}
		}

		/// <summary>
		/// Returns <cc>true</cc> if it has the <cc>type</cc>.
		/// </summary>
		/// <returns><cc>true</cc>, if asset has type, <cc>false</cc> otherwise.</returns>
		/// <param name="type">quest type.</param>
		/// <param name="checkParent">check parent.</param>

		public override bool IsType(QuestType type, bool checkParent)
		{
			/* check primary type */
			if (base.IsType(type, checkParent))
			{
				// A match from the base check short-circuits, so the secondary list is only
				// searched when it fails.
				return true;
			}
			/* check secondary types */
			for (int i = 0; i < this.secondaryQuestType.Length; i++)
			{
				// The null check skips unset slots. Each set slot is asked to match through its
				// own type settings, passing checkParent along.
				if (this.secondaryQuestType[i].StoredAsset != null &&
					this.secondaryQuestType[i].StoredAsset.Settings.IsType(type, checkParent))
				{
					return true;
				}
			}
			// Reached when neither the base check nor any secondary type matched, including when
			// the secondary array is empty.
			return false;
		}

		/// <summary>
		/// Gets primary and secondary types.
		/// </summary>
		/// <param name="addToList">list to add types to.</param>

		public override void GetType(List<QuestType> addToList)
		{
			/* primary type */
			base.GetType(addToList);
			/* secondary types */
			for (int i = 0; i < this.secondaryQuestType.Length; i++)
			{
				// Skips unset slots and types already in the list, including anything the base
				// call added. A secondary type equal to one already collected is therefore not
				// added twice.
				if (this.secondaryQuestType[i].StoredAsset != null &&
					!addToList.Contains(this.secondaryQuestType[i].StoredAsset.Settings))
				{
					addToList.Add(this.secondaryQuestType[i].StoredAsset.Settings);
				}
			}
		}

		public virtual ItemType ItemType
		{
			get
			{
				// Uses the primary type only and returns null when no primary type asset is set.
				return this.questType.StoredAsset != null ? this.questType.StoredAsset.Settings.ItemType : null;
			}
		}

		/// <summary>
		/// Returns <cc>true</cc> if it has the item <cc>type</cc>.
		/// </summary>
		/// <returns><cc>true</cc>, if asset has the item type, <cc>false</cc> otherwise.</returns>
		/// <param name="type">item type.</param>
		/// <param name="checkParent">check parent.</param>

		public virtual bool IsItemType(ItemType type, bool checkParent)
		{
			// Delegates to TypeData and returns false when TypeData is null.
			return this.TypeData != null && this.TypeData.IsItemType(type, checkParent);
		}

		/// <summary>
		/// Fills a given list with all item types.
		/// </summary>
		/// <param name="addToList">list to add item types to.</param>

		public virtual void GetItemType(List<ItemType> addToList)
		{
			// With no TypeData the list is left unchanged.
			if (this.TypeData != null)
			{
				this.TypeData.GetItemType(addToList);
			}
		}
		#endregion

		#region Text Code

		/// <summary>
		/// Gets the text code for the given index.
		/// </summary>
		/// <returns>The text code.</returns>
		/// <param name="index">Index.</param>

		public virtual string GetTextCode(int index)
		{
			// This class answers only index 10, the last code in the TextCode attribute's list.
			switch (index)
			{
				case 10:    // quest text
					// Casts the current language's TextContent to string to produce the code's
					// replacement.
					return (string)this.text.Current;
			}

			// Every index other than 10 yields an empty string here.
			return "";
		}
		#endregion

		#region Portrait

		/// <summary>
		/// Gets the portrait for the type.
		/// </summary>
		/// <returns>The portrait.</returns>
		/// <param name="portraitType">portrait type.</param>

		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			// Leaves the selection to PortraitWithType.GetPortrait, given the requested type and
			// this quest's portrait array.
			return PortraitWithType.GetPortrait(portraitType, this.portrait);
		}
		#endregion

		#region Icon

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>

		public override string GetIconTextCode()
		{
			// The status icons are resolved through StatusIcons, so the unavailable icon can come
			// from the quest, its type or the global settings. Both the flag and a failed check
			// against the active group leader are needed. Otherwise the base icon is used.
			if (this.StatusIcons.useUnavailableIcon &&
				!this.CheckConditions(ORK.Game.ActiveGroup.Leader))
			{
				// Returns the text code of the unavailable icon in the current language.
				return this.StatusIcons.unavailableIcon.Current.textCode;
			}
			return base.GetIconTextCode();
		}

		// Same unavailable-icon rule as GetIconTextCode, returning the texture of the unavailable
		// icon's image.
		public override Texture GetIconTexture()
		{
			// Each call resolves StatusIcons and re-runs the condition check, so the result
			// follows the current leader and game state.
			if (this.StatusIcons.useUnavailableIcon &&
				!this.CheckConditions(ORK.Game.ActiveGroup.Leader))
			{
				return this.StatusIcons.unavailableIcon.Current.image.texture;
			}
			return base.GetIconTexture();
		}

		// Same unavailable-icon rule as GetIconTextCode, returning the sprite of the unavailable
		// icon's image.
		public override Sprite GetIconSprite()
		{
			if (this.StatusIcons.useUnavailableIcon &&
				!this.CheckConditions(ORK.Game.ActiveGroup.Leader))
			{
				return this.StatusIcons.unavailableIcon.Current.image.sprite;
			}
			return base.GetIconSprite();
		}
		#endregion

		#region Help

		// Resolves which status icon settings apply, in order of precedence. For example, with
		// ownQuestStatusIcons false and the type's ownQuestStatusIcons true, the type's icons are
		// returned.
		public virtual QuestStatusIconSettings StatusIcons
		{
			get
			{
				if (this.ownQuestStatusIcons)
				{
					// The quest's own override wins regardless of the type's settings.
					return this.questStatusIcons;
				}
				else if (this.TypeData != null && this.TypeData.ownQuestStatusIcons)
				{
					// Used only when the quest has no override and TypeData exists with its own
					// override enabled.
					return this.TypeData.questStatusIcons;
				}
				// Falls back to the global quest settings when neither the quest nor its type
				// overrides the icons.
				return ORK.QuestSettings.questStatusIcons;
			}
		}
		#endregion

		#endregion
	}
}
