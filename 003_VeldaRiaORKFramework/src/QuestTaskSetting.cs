using System;
using System.Linq;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings of a quest task.
	/// </summary>
	[TextCode(typeof(QuestTaskAsset), "Quest Task", "<questtask.", new string[]{"<questtask.name=", "<questtask.shortname=", "<questtask.description=", "<questtask.icon=", "<questtask.custom guid=\"", "<questtask.type.name=", "<questtask.type.shortname=", "<questtask.type.description=", "<questtask.type.icon=", "<questtask.type.custom guid=\""}, new string[]{"Name", "Short Name", "Description", "Icon", "Custom Content", "Quest Name", "Quest Short Name", "Quest Description", "Quest Icon", "Quest Custom Content"})]
	[EditorLanguageExport("QuestTask")]
	public class QuestTaskSetting : BaseLanguageDataWithType<QuestAsset, QuestSetting>
	{
		/// <summary>
		/// The quest task's text.
		/// </summary>
		[EditorEndFoldout(2), EditorEndCondition, EditorAutoInit, EditorLanguageExport("QuestText")]
		public LanguageData<TextContent> text;

		/// <summary>
		/// The task's own status icon settings.
		/// </summary>
		[EditorSeparator, EditorEndFoldout, EditorCondition("ownTaskStatusIcons", true), EditorEndCondition, EditorAutoInit]
		public QuestTaskStatusIconSettings taskStatusIcons;
		
		/// <summary>
		/// The text displayed when the task is inactivated.
		/// </summary>
		[EditorFoldout("Inactivate Task Text", "The text displayed for inactivating a task."), EditorEndFoldout, EditorCondition("ownConsoleInactivate", true), EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning inactivateTask;

		/// <summary>
		/// The text displayed when the task is activated.
		/// </summary>
		[EditorFoldout("Activate Task Text", "The text displayed for activating a task."), EditorEndFoldout, EditorCondition("ownConsoleActivate", true), EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning activateTask;
		
		/// <summary>
		/// The text displayed when the task is finished.
		/// </summary>
		[EditorFoldout("Finish Task Text", "The text displayed for finishing a task."), EditorEndFoldout, EditorCondition("ownConsoleFinish", true), EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning finishTask;
		
		/// <summary>
		/// The text displayed when the task is failed.
		/// </summary>
		[EditorFoldout("Fail Task Text", "The text displayed for failing a task."), EditorEndFoldout(3), EditorCondition("ownConsoleFail", true), EditorEndCondition, EditorAutoInit]
		public ConsoleTextLearning failTask;
		
		
		/// <summary>
		/// The quest the task belongs to.
		/// </summary>
		[EditorHelp("Quest", "Select the quest this task belongs to.", ""), EditorFoldout("Quest Task Settings", "Set the base settings of this quest task.")]
		public AssetSelection<QuestAsset> quest = new AssetSelection<QuestAsset>();
		
		/// <summary>
		/// The quest task's navigation markers.
		/// </summary>
		[EditorFoldout("Navigation Markers", "Optionally add navigation markers while this quest task is active.\nNavigation markers are used by 'Navigation' type HUDs to display important positions in the game."), EditorEndFoldout, EditorArray("Add Navigation Marker", "Adds a navigation marker to this task.\nNavigation markers are used by 'Navigation' type HUDs to display important positions in the game.", "", "Remove", "Removes this navigation marker.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Navigation Marker", "Define the type, position or object used by the navigation marker.\nNavigation markers are used by 'Navigation' type HUDs to display important positions in the game.", "" })]
		public NavigationMarker[] navigationMarker = new NavigationMarker[0];

		/// <summary>
		/// Can this task update the quest's text.
		/// </summary>
		[EditorHelp("Update Quest Text", "The quest's text will be updated by this task.\nThe text is only updated when this task is active, finished or failed.", ""), EditorFoldout("Quest Text", "The text explaining the quest can be updated or replaced by a task.\nUpdating the quest's text will use all active, finished or failed tasks - in order of their ID/index.", "")]
		public bool updateText = false;
		
		/// <summary>
		/// Determines if this task replaces and/or includes the quest's text and previous tasks' texts.
		/// </summary>
		[EditorHelp("Replace Text", "This task's text replaces previous quest/task texts (i.e. the quest's text and texts from tasks with a lower index than this one).\nIf disabled, the task's text will be displayed after the quest's text and previous task texts.", ""), EditorCondition("updateText", true)]
		public bool replaceTexts = false;

		/// <summary>
		/// The reward the player gets when finishing this task.
		/// </summary>
		[EditorFoldout("Rewards", "Define the rewards the player receives when finishing this task."), EditorEndFoldout]
		public QuestReward reward = new QuestReward();
		
		/// <summary>
		/// Auto activate this task.
		/// </summary>
		[EditorHelp("Auto Activate", "The quest task will automatically activate when this requirements are valid.\nIf disabled, the task can only be activated using schematics.\nIf you want a task to be automatically active when a quest starts, enable this setting and don't add any requirements.", ""), EditorFoldout("Activate Requirements", "Define the requirements that must be met for this task to be active/available.\nE.g. the task can be made available once a different task has been finished.\nIf no requirements have been added, the task will be available once its quest has been learned.")]
		public bool autoActivate = false;
		
		/// <summary>
		/// The schematic that is started when the task activates.
		/// </summary>
		[EditorHelp("Activate Schematic", "Select a schematic asset that will be started when the quest task is activated.\nUses the player as starting object.", ""), EditorSeparator]
		public AssetSource<MakinomSchematicAsset> activateSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The schematic that is started when the task inactivates.
		/// </summary>
		[EditorHelp("Inactivate Schematic", "Select a schematic asset that will be started when the quest task is inactivated.\nUses the player as starting object.", "")]
		public AssetSource<MakinomSchematicAsset> inactivateSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Learn log texts when the task activates.
		/// </summary>
		[EditorHelp("Learn Log Text", "Select the log text that will be learned when this quest task is activated.", ""), EditorSeparator, EditorTitleLabel("Learn Log Texts"), EditorArray("Add Log Text", "Adds a log text that will be learned when the quest task is activated.", "", "Remove", "Removes this log text.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Log Text", "Select the log text that will be used.", "" })]
		public AssetSelection<LogTextAsset>[] activateLogText = new AssetSelection<LogTextAsset>[0];
		
		/// <summary>
		/// Activate requirements.
		/// </summary>
		[EditorEndFoldout]
		public QuestTaskRequirements activateRequirements = new QuestTaskRequirements();
		
		/// <summary>
		/// Auto finish this task.
		/// </summary>
		[EditorHelp("Auto Finish", "The quest task will automatically finish when this requirements are valid.\nIf disabled, the task can only be finished using schematics.", ""), EditorFoldout("Finish Requirements", "Define the requirements that must be met for this task to be finished.\nE.g. the task can be finished once a defined quantity of enemies has been killed.")]
		public bool autoFinish = false;
		
		/// <summary>
		/// Auto finish the quest when this task finishes.
		/// </summary>
		[EditorHelp("Finish Quest", "The quest will automatically finish if this task is finished.", "")]
		public bool finishQuest = false;
		
		/// <summary>
		/// The schematic that is started when the task is finished.
		/// </summary>
		[EditorHelp("Finish Schematic", "Select a schematic asset that will be started when the quest task is finished.\nUses the player as starting object.", ""), EditorSeparator]
		public AssetSource<MakinomSchematicAsset> finishSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Learn log texts when the task finishes.
		/// </summary>
		[EditorHelp("Learn Log Text", "Select the log text that will be learned when this quest task is finished.", ""), EditorSeparator, EditorTitleLabel("Learn Log Texts"), EditorArray("Add Log Text", "Adds a log text that will be learned when the quest task is finished.", "", "Remove", "Removes this log text.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Log Text", "Select the log text that will be used.", "" })]
		public AssetSelection<LogTextAsset>[] finishLogText = new AssetSelection<LogTextAsset>[0];
		
		/// <summary>
		/// Finish requirements.
		/// </summary>
		[EditorEndFoldout]
		public QuestTaskRequirements finishRequirements = new QuestTaskRequirements();
		
		/// <summary>
		/// Auto fail this task.
		/// </summary>
		[EditorHelp("Auto Fail", "The quest task will automatically fail when this requirements are valid.\nIf disabled, the task only fail using schematics.", ""), EditorFoldout("Fail Requirements", "Define the requirements that must be met for this task to fail.\nE.g. the task can fail once another task is finished.")]
		public bool autoFail = false;
		
		/// <summary>
		/// Fail the quest when this task fails.
		/// </summary>
		[EditorHelp("Fail Quest", "The quest will automatically fail if this task fails.\nIf disabled, the quest can still be finished.", "")]
		public bool failQuest = false;
		
		/// <summary>
		/// The schematic asset that is started when the task failes.
		/// </summary>
		[EditorHelp("Fail Schematic", "Select a schematic asset that will be started when the quest task failed.\nUses the player as starting object.", ""), EditorSeparator]
		public AssetSource<MakinomSchematicAsset> failSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// Learn log texts when the task fails.
		/// </summary>
		[EditorHelp("Learn Log Text", "Select the log text that will be learned when this quest task failed.", ""), EditorSeparator, EditorTitleLabel("Learn Log Texts"), EditorArray("Add Log Text", "Adds a log text that will be learned when the quest task failed.", "", "Remove", "Removes this log text.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Log Text", "Select the log text that will be used.", "" })]
		public AssetSelection<LogTextAsset>[] failLogText = new AssetSelection<LogTextAsset>[0];
		
		/// <summary>
		/// Fail requirements.
		/// </summary>
		[EditorEndFoldout]
		public QuestTaskRequirements failRequirements = new QuestTaskRequirements();
		
		/// <summary>
		/// Own task status icons.
		/// </summary>
		[EditorHelp("Own Task Status Icons", "Override the default task status icons defined in the quest general settings."), EditorFoldout("UI Settings", "Define UI related settings for this quest task.", "", new string[] { "Task Status Icons", "You can optionally override the task's icon for different states.\nThese icons will only be used if the quest has been added to the player's quests, otherwise the task doesn't have a status.", "" })]
		public bool ownTaskStatusIcons = false;
		
		/// <summary>
		/// Own console inactivate text.
		/// </summary>
		[EditorHelp("Own Inactivate Text", "This log text overrides the default console inactivate task text."), EditorFoldout("Console Texts", "A log text can override the default console texts.", "")]
		public bool ownConsoleInactivate = false;
		
		/// <summary>
		/// Own console activate text.
		/// </summary>
		[EditorHelp("Own Activate Text", "This log text overrides the default console activate task text."), EditorSeparator]
		public bool ownConsoleActivate = false;

		/// <summary>
		/// Own console finish text.
		/// </summary>
		[EditorHelp("Own Finish Text", "This log overrides the default console finish task text."), EditorSeparator]
		public bool ownConsoleFinish = false;
		
		/// <summary>
		/// Own console fail text.
		/// </summary>
		[EditorHelp("Own Fail Text", "This log overrides the default console fail task text."), EditorSeparator]
		public bool ownConsoleFail = false;
		
		/// <summary>
		/// Creates a new language data object.
		/// </summary>
		public QuestTaskSetting()
		{
		}
		
		/// <summary>
		/// Creates a new language data object with a name.
		/// </summary>
		/// <param name="name">The name of this language data object.</param>
		public QuestTaskSetting(string name) : base(name)
		{

		}

		/// <summary>
		/// Set the given data to the corresponding member variable.
		/// This method is used to set saved data of a previous version to the current version.
		/// </summary>
		/// <param name="data">The data to set.</param>
		public override void SetData(DataObject data)
		{
			// The base data is restored first so that the status icon migration below works on a
			// fully loaded object and only adds to it.
			base.SetData(data);
			// Task status icons
			if(!data.Contains<bool>("ownTaskStatusIcons"))
			{
				// Data saved before the "ownTaskStatusIcons" flag existed held the icon fields
				// directly on the task, so they are read into a fresh icon settings object from
				// the same data.
				var icons = new QuestTaskStatusIconSettings();
				icons.SetData(data);
				// Add own settings
				if(icons.useActiveIcon || icons.useFailedIcon || icons.useFinishedIcon || icons.useInactiveIcon)
				{
					// Own icons are only switched on if the old data used at least one icon;
					// otherwise the task keeps falling back to the quest, quest type or general
					// settings.
					this.ownTaskStatusIcons = true;
					this.taskStatusIcons = icons;
				}
			}		
		}	
		
		/// <summary>
		/// Returns the data's TypeAsset.
		/// </summary>
		public override QuestAsset TypeAsset
		{
			// The type asset is the selected quest, so the base class resolves TypeData to that
			// quest's settings; it is null while no quest is selected.
			get
			{
				return this.quest.StoredAsset;
			}
		}

		/// <summary>
		/// The active settings for the task's status icons.
		/// </summary>
		public virtual QuestTaskStatusIconSettings StatusIcons
		{
			get
			{
				// The lookup runs from the most specific to the most general: the task's own
				// icons, then the quest's, then the quest type's, then the general quest settings.
				// The first level with its own flag set wins, even if its icons are all disabled.
				if(this.ownTaskStatusIcons)
				{
					return this.taskStatusIcons;
				}
				else if(this.TypeData != null && this.TypeData.ownTaskStatusIcons)
				{
					// TypeData is checked for null at each level because a task without a selected
					// quest, or a quest without a type, has nothing to inherit from.
					return this.TypeData.taskStatusIcons;
				}
				else if(this.TypeData != null && this.TypeData.TypeData != null && this.TypeData.TypeData.ownTaskStatusIcons)
				{
					return this.TypeData.TypeData.taskStatusIcons;
				}
				
				// Default settings from general settings.
				return ORK.QuestSettings.taskStatusIcons;
			}
		}
	}
}
