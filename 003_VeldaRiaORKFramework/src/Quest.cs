using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Runtime instance of a quest, based on QuestSetting.
	/// </summary>
	public class Quest : ISaveData, IContent, ITypeContent, IMarkNewContent
	{
		/// <summary>
		/// A quests's settings.
		/// </summary>
		private QuestSetting setting;

		/// <summary>
		/// The quest's tasks.
		/// </summary>
		private Dictionary<QuestTaskSetting, QuestTask> tasks;

		/// <summary>
		/// The quest's status.
		/// </summary>
		private QuestStatusType status = QuestStatusType.Inactive;

		/// <summary>
		/// Is this data new content.
		/// </summary>
		private bool isNewContent = false;

		/// <summary>
		/// Is this quest hidden on the HUD.
		/// </summary>
		private bool isHiddenHUD = false;

		/// <summary>
		/// Are this quest's tasks hidden on the HUD.
		/// </summary>
		private bool areTasksHiddenHUD = false;

		/// <summary>
		/// Is this quest non schematic compatible.
		/// </summary>
		private bool noSchematics = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Quest"/> class.
		/// </summary>
		/// <param name="quest">The quest's settings.</param>
		public Quest(QuestSetting quest, bool register, bool initialChecks, bool showNotification, bool showConsole)
		               : this(quest, register, initialChecks, showNotification, showConsole, false)
		{
		
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Quest"/> class.
		/// </summary>
		/// <param name="quest">The quest's settings.</param>
		/// <param name="noSchematics">Is this quest schematic incompatible.</param>
		public Quest(QuestSetting quest, bool register, bool initialChecks, bool showNotification, bool showConsole, bool noSchematics)
		{
			// The setting must be assigned before InitTasks, which looks up the task list for this
			// quest.
			this.setting = quest;
			this.noSchematics = noSchematics;
			// Tasks are always created, even when the initial checks are skipped, so task lookups
			// and saving work right after construction.
			this.InitTasks(register);
			if(initialChecks)
			{
				// The initial notifications and console texts are also gated by the general
				// "displayInitialTasks" settings, so passing true here does not force them to
				// show.
				this.InitialChecks(showNotification, showConsole);
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.Quest"/> class.
		/// </summary>
		/// <param name="quest">The quest's settings.</param>
		/// <param name="data">The data to restore/load.</param>
		public Quest(QuestSetting quest, DataObject data)
		{
			this.setting = quest;
			// Loading rebuilds the task list itself, so no other initialisation is needed; the
			// no-schematics flag is left at false for loaded quests.
			this.LoadGame(data);
		}

		/// <summary>
		/// Initialize the tasks.
		/// </summary>
		public void InitTasks(bool register)
		{
			// The dictionary is replaced, not cleared, so calling this again drops the old task
			// objects and their state.
			this.tasks = new Dictionary<QuestTaskSetting, QuestTask>();
			List<QuestTaskSetting> taskList = ORK.QuestTasks.GetQuestTasks(this.setting);
			for(int i = 0; i < taskList.Count; i++)
			{
				// Adding the same task setting twice would throw, so the task list is expected to
				// hold each task once.
				this.tasks.Add(taskList[i], new QuestTask(this, taskList[i], register));
			}
		}
		
		/// <summary>
		/// Perform the initial status checks.
		/// </summary>
		public void InitialChecks(bool showNotification, bool showConsole)
		{
			foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
			{
				// Both the caller's flag and the matching general setting must be true for a task
				// to show anything during the initial checks.
				keyValue.Value.InitialChecks(showNotification && ORK.QuestSettings.displayInitialTasks, showConsole && ORK.ConsoleSettings.displayInitialTasks);
			}
		}

		/// <summary>
		/// Is this instance non schematic compatible.
		/// </summary>
		public virtual bool NoSchematics
		{
			get
			{
				return this.noSchematics;
			}
		}

		/// <summary>
		/// Is this quest hidden on the HUD.
		/// </summary>
		public virtual bool IsHiddenHUD
		{
			get
			{
				return this.isHiddenHUD;
			}
			set
			{
				if(this.isHiddenHUD != value)
				{
					this.isHiddenHUD = value;
					// Visibility counts as a data change only when the value really changes, so
					// assigning the current value triggers no update.
					ORK.Game.Quests.MarkDataChanged(true);	
				}
			}
		}

		/// <summary>
		/// Toggles the visibility of the quest on the HUD.
		/// </summary>
		/// <param name="toggle">The toggle type(Toggle = switch on and off ; Show = turn on ; Hide = turn off).</param>
		public virtual void ToggleVisibilityHUD(ToggleType toggle)
		{
			if(toggle == ToggleType.Toggle)
			{
				// Toggle reads the field and writes through the property, so the change
				// notification still fires.
				this.IsHiddenHUD = !this.isHiddenHUD;
			}
			else if(ToggleType.Show == toggle)
			{
				this.IsHiddenHUD = false;	
			}
			else if(ToggleType.Hide == toggle)
			{
				this.IsHiddenHUD = true;	
			}
		}

		/// <summary>
		/// Are this quest's tasks hidden on the HUD.
		/// </summary>
		public virtual bool AreTasksHiddenHUD
		{
			get
			{
				return this.areTasksHiddenHUD;
			}
			set
			{
				if(this.areTasksHiddenHUD != value)
				{
					this.areTasksHiddenHUD = value;
					ORK.Game.Quests.MarkDataChanged(true);	
				}
			}
		}

		/// <summary>
		/// Toggles the visibility of tasks for the quest on the HUD.
		/// </summary>
		/// <param name="toggle">The toggle type(Toggle = switch on and off ; Show = turn on ; Hide = turn off).</param>
		public virtual void ToggleTasksVisibilityHUD(ToggleType toggle)
		{
			if(toggle == ToggleType.Toggle)
			{
				this.AreTasksHiddenHUD = !this.areTasksHiddenHUD;
			}
			else if(ToggleType.Show == toggle)
			{
				this.AreTasksHiddenHUD = false;	
			}
			else if(ToggleType.Hide == toggle)
			{
				this.AreTasksHiddenHUD = true;	
			}
		}

		/// <summary>
		/// Part of the new content interface, not used by quests.
		/// </summary>
		public void UnmarkNewContent(object value)
		{
			
		}
		
		/// <summary>
		/// Is this data new content.
		/// </summary>
		public bool IsNewContent
		{
			get
			{
				return this.isNewContent;
			}
			set
			{
				if(this.isNewContent != value)
				{
					this.isNewContent = value;
					// Unlike the HUD flags, the new content flag passes false to MarkDataChanged.
					ORK.Game.Quests.MarkDataChanged(false);
				}
			}
		}
		
		/// <summary>
		/// Gets the quest's settings.
		/// </summary>
		/// <value>The setting.</value>
		public QuestSetting Setting
		{
			get
			{
				return this.setting;
			}
		}
		
		/// <summary>
		/// Determines whether the quest has the specified status.
		/// </summary>
		public bool IsStatus(QuestStatusType taskStatus)
		{
			return this.status == taskStatus;
		}
		
		/// <summary>
		/// Determines whether the quest is inactive.
		/// </summary>
		/// <returns><c>true</c> if the quest is inactive; otherwise, <c>false</c>.</returns>
		public bool IsInactive()
		{
			return this.status == QuestStatusType.Inactive;
		}
		
		/// <summary>
		/// Determines whether the quest is active.
		/// </summary>
		/// <returns><c>true</c> if the quest is active; otherwise, <c>false</c>.</returns>
		public bool IsActive()
		{
			return QuestStatusType.Active == this.status;
		}
		
		/// <summary>
		/// Determines whether the quest is finished.
		/// </summary>
		/// <returns><c>true</c> if the quest is finished; otherwise, <c>false</c>.</returns>
		public bool IsFinished()
		{
			return QuestStatusType.Finished == this.status;
		}

		/// <summary>
		/// Determines whether the quest is failed.
		/// </summary>
		/// <returns><c>true</c> if the quest is failed; otherwise, <c>false</c>.</returns>
		public bool IsFailed()
		{
			return QuestStatusType.Failed == this.status;
		}
		
		/// <summary>
		/// Returns the notification settings.
		/// </summary>
		/// <returns>The notification settings.</returns>
		public QuestNotificationSettings Notifications
		{
			get
			{
				// Notifications come from the quest's own settings, then its type's, then the
				// general quest settings.
				if(this.setting.ownNotifications)
				{
					return this.setting.notifications;
				}
				else if(this.setting.TypeData != null && this.setting.TypeData.ownNotifications)
				{
					return this.setting.TypeData.notifications;
				}
				return ORK.QuestSettings.notifications;
			}
		}

		/// <summary>
		/// Returns the given task object.
		/// </summary>
		/// <returns>The task object.</returns>
		/// <param name="task">The task setting.</param>
		public QuestTask GetTask(QuestTaskSetting task)
		{
			QuestTask obj;
			if(this.tasks.TryGetValue(task, out obj))
			{
				return obj;
			}
			return null;
		}

		/// <summary>
		/// Gets the quest's current navigation markers.
		/// </summary>
		/// <returns>The navigation markers.</returns>
		public List<NavigationMarker> GetNavigationMarkers()
		{
			List<NavigationMarker> markers = new List<NavigationMarker>();
			foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
			{
				// A task only adds markers while it is active and its markers are shown; finished,
				// failed or inactive tasks add none.
				if(keyValue.Value.IsActive() && keyValue.Value.showMarker && keyValue.Value.Setting.navigationMarker.Length > 0)
				{
					markers.AddRange(keyValue.Value.Setting.navigationMarker);
				}
			}
			return markers;
		}
		
		/// <summary>
		/// Inactivates the quest if it is active.
		/// </summary>
		/// <param name="showNotification">Display the notification.</param>
		/// <param name="showConsole">Display the console.</param>
		public void SetInactive(Combatant combatant, bool showNotification, bool showConsole)
		{
			// Only an active quest can be set inactive; any other status leaves the call with no
			// effect, so repeated calls do nothing.
			if(this.IsActive())
			{
				this.status = QuestStatusType.Inactive;
				// The status is set before the tasks unregister and before the notifications run,
				// so anything they read already sees the new status.
				MarkNewContent.Quests.MarkEachChange(this);
				this.Unregister(combatant);
				if(showNotification)
				{
					this.Notifications.questInactive.Show(this);
				}
				if(ORK.ConsoleSettings.displayQuests && showConsole)
				{
					// The console text uses the same fallback as the icons: the quest's own text,
					// then its type's, then the general console text.
					if(this.setting.ownConsoleInactivate)
					{
						this.setting.inactivateQuest.PrintNoRange(combatant, this);
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownConsoleInactivate)
					{
						this.setting.TypeData.inactivateQuest.PrintNoRange(combatant, this);
					}
					else
					{
						ORK.ConsoleSettings.inactivateQuest.PrintNoRange(combatant, this);
					}
				}
				ORK.Game.Quests.QuestInactivated(this);
			}
		}
		
		/// <summary>
		/// Activates the quest if it is inactive.
		/// </summary>
		/// <param name="showNotification">Display the notification.</param>
		/// <param name="showConsole">Display the console.</param>
		public void SetActive(Combatant combatant, bool showNotification, bool showConsole)
		{
			// Only an inactive quest can be activated; finished and failed quests stay as they
			// are.
			if(this.IsInactive())
			{
				this.status = QuestStatusType.Active;
				MarkNewContent.Quests.MarkEachChange(this);
				// Registering the tasks for the combatant lets them track their requirements while
				// the quest is active.
				this.Register(combatant);
				if(showNotification)
				{
					this.Notifications.questActive.Show(this);
				}
				if(ORK.ConsoleSettings.displayQuests && showConsole)
				{
					if(this.setting.ownConsoleActivate)
					{
						this.setting.activateQuest.PrintNoRange(combatant, this);
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownConsoleActivate)
					{
						this.setting.TypeData.activateQuest.PrintNoRange(combatant, this);
					}
					else
					{
						ORK.ConsoleSettings.activateQuest.PrintNoRange(combatant, this);
					}
				}
				ORK.Game.Quests.QuestActivated(this, showNotification, showConsole);
			}
		}

		/// <summary>
		/// Check if all tasks are finished.
		/// </summary>
		/// <returns><c>true</c> if finished; otherwise, <c>false</c>.</returns>
		public bool CheckAllTasksFinished()
		{
			foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
			{
				if(!keyValue.Value.IsFinished())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Finishes the quest if it is active or inactive.
		/// </summary>
		/// <param name="showNotification">Display the notification.</param>
		/// <param name="showConsole">Display the console.</param>
		/// <param name="getRewards">Determines if the rewards should be given to the player.</param>
		/// <param name="finishAllTasks">Determines if all other non finished tasks should be finished as well.</param>
		/// <param name="getTaskRewards">Get task rewards.</param> 
		public void SetFinished(Combatant combatant, bool showNotification, bool showConsole, bool getRewards, bool finishAllTasks, bool getTaskRewards)
		{
			// The previous status is stored before it is overwritten, because the end of this
			// method tells the quest list differently about a quest that was active.
			bool wasActive = this.IsActive();
			if(wasActive || this.IsInactive())
			{
				this.status = QuestStatusType.Finished;
				MarkNewContent.Quests.MarkEachChange(this);
				this.Unregister(combatant);
				if(showNotification)
				{
					this.Notifications.questFinished.Show(this);
				}
				if(ORK.ConsoleSettings.displayQuests && showConsole)
				{
					if(this.setting.ownConsoleFinish)
					{
						this.setting.finishQuest.PrintNoRange(combatant, this);
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownConsoleFinish)
					{
						this.setting.TypeData.finishQuest.PrintNoRange(combatant, this);
					}
					else
					{
						ORK.ConsoleSettings.finishQuest.PrintNoRange(combatant, this);
					}
				}
				
				// Tasks are finished with their own reward flag and pass false as the last
				// argument, so the quest is not finished again from inside this loop.
				if(finishAllTasks)
				{
					foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
					{
						keyValue.Value.SetFinished(combatant, showNotification, showConsole, getTaskRewards, false);
					}
				}
				
				// Quest rewards are granted after all tasks are finished, so task rewards come
				// first.
				if(getRewards)
				{
					this.setting.reward.GetRewards(combatant);
				}

				// An active quest leaving the active state is reported as inactivated; an inactive
				// one only marks the quest data as changed.
				if(wasActive)
				{
					ORK.Game.Quests.QuestInactivated(this);
				}
				else
				{
					ORK.Game.Quests.MarkDataChanged(true);	
				}

				// Log text entries without an asset are skipped.
				for(int i = 0; i < this.setting.finishLogText.Length; i++)
				{
					if(this.setting.finishLogText[i].StoredAsset != null)
					{
						ORK.Game.Logs.LearnText(this.setting.finishLogText[i].StoredAsset.Settings, showNotification, showConsole);
					}
				}
			}
		}

		/// <summary>
		/// Fails the quest if it is active or inactive.
		/// </summary>
		/// <param name="showNotification">Display the notification.</param>
		/// <param name="showConsole">Display the console.</param>
		public void SetFailed(Combatant combatant, bool showNotification, bool showConsole)
		{
			// Failing follows the same status rule as finishing: only active or inactive quests
			// change, and finished or failed quests stay as they are.
			bool wasActive = this.IsActive();
			if(wasActive || this.IsInactive())
			{
				this.status = QuestStatusType.Failed;
				MarkNewContent.Quests.MarkEachChange(this);
				this.Unregister(combatant);
				if(showNotification)
				{
					this.Notifications.questFailed.Show(this);
				}
				if(ORK.ConsoleSettings.displayQuests && showConsole)
				{
					if(this.setting.ownConsoleFail)
					{
						this.setting.failQuest.PrintNoRange(combatant, this);
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownConsoleFail)
					{
						this.setting.TypeData.failQuest.PrintNoRange(combatant, this);
					}
					else
					{
						ORK.ConsoleSettings.failQuest.PrintNoRange(combatant, this);
					}
				}

				// Failing does not touch the tasks or grant rewards; only the quest status
				// changes.
				if(wasActive)
				{
					ORK.Game.Quests.QuestInactivated(this);
				}
				else
				{
					ORK.Game.Quests.MarkDataChanged(true);
				}

				for(int i = 0; i < this.setting.failLogText.Length; i++)
				{
					if(this.setting.failLogText[i].StoredAsset != null)
					{
						ORK.Game.Logs.LearnText(this.setting.failLogText[i].StoredAsset.Settings, showNotification, showConsole);
					}
				}
			}
		}

		/// <summary>
		/// Gets all tasks.
		/// </summary>
		/// <returns>The tasks.</returns>
		public List<QuestTask> GetTasks()
		{
			// A new list is returned, so callers can change it without affecting the quest's
			// tasks.
			return new List<QuestTask>(this.tasks.Values);
		}

		/// <summary>
		/// Gets all tasks with the specified status.
		/// </summary>
		/// <returns>The tasks.</returns>
		/// <param name="taskStatus">The task status.</param>
		public List<QuestTask> GetTasks(QuestStatusType taskStatus)
		{
			List<QuestTask> list = new List<QuestTask>();
			foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
			{
				if(keyValue.Value.IsStatus(taskStatus))
				{
					list.Add(keyValue.Value);
				}
			}
            return list;
		}

		/// <summary>
		/// Gets a list of all tasks of the specified status and adds it to the given list.
		/// </summary>
		/// <returns>The tasks.</returns>
		/// <param name="addInactive">Add inactive tasks to the list.</param>
		/// <param name="addActive">Add active tasks to the list.</param>
		/// <param name="addFinished">Add finished tasks to the list.</param>
		/// <param name="addFailed">Add failed tasks to thelist.</param>
		public List<QuestTask> GetTasks(bool addInactive, bool addActive, bool addFinished, bool addFailed)
		{
			List<QuestTask> list = new List<QuestTask>();
			// The list is passed by reference, and this overload fills it, so tasks are added to
			// whatever the list already holds.
			this.GetTasks(ref list, addInactive, addActive, addFinished, addFailed);
			return list;
		}

		/// <summary>
		/// Gets a list of all tasks of the specified status and adds it to the given list.
		/// </summary>
		/// <param name="list">The list to add the tasks to.</param>
		/// <param name="addInactive">Add inactive tasks to the list.</param>
		/// <param name="addActive">Add active tasks to the list.</param>
		/// <param name="addFinished">Add finished tasks to the list.</param>
		/// <param name="addFailed">Add failed tasks to thelist.</param>
		public void GetTasks(ref List<QuestTask> list, bool addInactive, bool addActive, bool addFinished, bool addFailed)
		{
			foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
			{
				// A task is added once at most, even if several flags match, because a task has
				// one status at a time.
				if((addInactive && keyValue.Value.IsInactive()) || (addActive && keyValue.Value.IsActive()) || (addFinished && keyValue.Value.IsFinished()) || (addFailed && keyValue.Value.IsFailed()))
				{
					list.Add(keyValue.Value);
				}
			}
		}		

		/// <summary>
		/// Register for the combatant.
		/// </summary>
		public void Register(Combatant combatant)
		{
			foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
			{
				keyValue.Value.Register(combatant);
			}
		}
		
		/// <summary>
		/// Unregister for the combatant.
		/// </summary>
		public void Unregister(Combatant combatant)
		{
			foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
			{
				keyValue.Value.Unregister(combatant);
			}
		}
		
		/// <summary>
		/// Gets the name of the language data object.
		/// </summary>
		public string GetName()
		{
			return this.setting.GetName();
		}
		
		/// <summary>
		/// Gets the short name of the language data object.
		/// </summary>
		public string GetShortName()
		{
			return this.setting.GetShortName();
		}
		
		/// <summary>
		/// Gets the description of the language data object.
		/// </summary>
		public string GetDescription()
		{
			return this.setting.GetDescription();
		}
		
		/// <summary>
		/// Gets the icon TagText code of the language data object.
		/// </summary>
		public string GetIconTextCode()
		{
			return this.setting.StatusIcons.GetIconTextCode(this);
		}
		
		/// <summary>
		/// Gets the icon texture of the language data object.
		/// </summary>
		public Texture GetIconTexture()
		{
			return this.setting.StatusIcons.GetIconTexture(this);
		}
		
		/// <summary>
		/// Gets the icon sprite of the language data object.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return this.setting.StatusIcons.GetIconSprite(this);
		}
		
		/// <summary>
		/// Gets the custom content with the given key.
		/// </summary>
		/// <param name="contentKey">The content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.setting.GetCustomContent(contentKey);
		}
		
		/// <summary>
		/// Gets the setting's ID.
		/// </summary>
		public int ID 
		{ 
			get
			{
				return this.setting.ID;
			}
		}
		
		/// <summary>
		/// Return's the TypeSetting's content data.
		/// </summary>
		public IContent GetTypeContent()
		{
			return this.setting.GetTypeContent();
		}

		/// <summary>
		/// Creates a quest text, using all tasks, ordered by their index.
		/// </summary>
		public string GetText()
		{
			// The text starts with the quest's own text and then goes through the non-inactive
			// tasks in dictionary order; a replacing task drops everything gathered before it.
			string questText = this.setting.text.Current;
			foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
			{
				// Finished and failed tasks still add to the text, because only inactive tasks are
				// skipped.
				if(!keyValue.Value.IsInactive() && keyValue.Value.Setting.updateText)
				{
					if(keyValue.Value.Setting.replaceTexts)
					{
						questText = keyValue.Value.Setting.text.Current;
					}
					else
					{
						// Appended task texts are joined with no separator.
						questText += (string)keyValue.Value.Setting.text.Current;	
					}
				}
			}
			return questText;
		}

		#region Save
		/// <summary>
		/// Saves the game.
		/// </summary>
		/// <returns>The game.</returns>
		public DataObject SaveGame()
		{
			DataObject obj = new DataObject();
			obj.SetEnum<QuestStatusType>("status", this.status);
			obj.Set("isNewContent", this.isNewContent);
			obj.Set("isHiddenHUD", this.isHiddenHUD);
			obj.Set("areTasksHiddenHUD", this.areTasksHiddenHUD);
			
			Dictionary<string, DataObject> tasks = new Dictionary<string, DataObject>();
			foreach(KeyValuePair<QuestTaskSetting, QuestTask> keyValue in this.tasks)
			{
				// Tasks are saved under their GUID, not their index, so a save still matches its
				// tasks after the task list is reordered.
				tasks.Add(keyValue.Key.GUID, keyValue.Value.SaveGame());
			}
			obj.SetData<DataObject>(tasks, typeof(DataObject));

			return obj;
		}
		
		/// <summary>
		/// Loads the game.
		/// </summary>
		/// <param name="data">The data you want to load.</param>
		public void LoadGame(DataObject data)
		{
			// The tasks are rebuilt and registered before their saved data is applied; with null
			// data, the quest keeps the status it already had and fresh tasks.
			this.InitTasks(true);
			if(data != null)
			{
				data.Get<QuestStatusType>("status", ref this.status);
				data.Get("isNewContent", ref this.isNewContent);
				data.Get("isHiddenHUD", ref this.isHiddenHUD);
				data.Get("areTasksHiddenHUD", ref this.areTasksHiddenHUD);

				Dictionary<string, DataObject> tasks = data.GetData<DataObject>(typeof(DataObject));
				if(tasks != null && tasks.Count > 0)
				{
					foreach(KeyValuePair<string, DataObject> keyValue in tasks)
					{
						// Saved tasks whose GUID no longer resolves, or that belong to another
						// quest, are ignored; tasks without saved data keep their fresh state.
						QuestTaskSetting task = ORK.QuestTasks.Get(keyValue.Key);
						QuestTask questTask;
						if(task != null && this.tasks.TryGetValue(task, out questTask))
						{
							questTask.LoadGame(keyValue.Value);
						}
					}
				}
			}
		}
		#endregion
	}
}
