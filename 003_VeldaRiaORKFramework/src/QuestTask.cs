using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Quest task object.
	/// </summary>
	public class QuestTask : ISaveData, IContent, ITypeContent
	{
		#region Fields

		/// <summary>
		/// Owning quest; may be null, so every use of it in the status changes is guarded.
		/// </summary>
		private Quest quest;
		private QuestTaskSetting setting;
		/// <summary>
		/// Lifecycle: Inactive -&gt; Active -&gt; Finished or Failed, with Active -&gt; Inactive
		/// also possible. Finished and Failed have no way out in this class.
		/// </summary>
		private QuestStatusType status = QuestStatusType.Inactive;
		
		public QuestTask.TaskReq activateRequirements;
		public QuestTask.TaskReq finishRequirements;
		public QuestTask.TaskReq failRequirements;

		public bool showMarker = true;

		/// <summary>
		/// When false, Register and Unregister do nothing, so no requirement listens to events;
		/// counts then change only through the Change* methods.
		/// </summary>
		private bool register = false;
		/// <summary>
		/// Guards against subscribing the same handlers twice or unsubscribing ones never added.
		/// </summary>
		private bool isRegistered = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="QuestTask"/> class.
		/// </summary>
		/// <param name="quest">Quest object.</param>
		/// <param name="task">Quest task setting.</param>
		/// <param name="register">If set to <c>true</c> register all events.</param>
		public QuestTask(Quest quest, QuestTaskSetting task, bool register)
		{
			this.quest = quest;
			setting = task;

			this.register = register;

			this.InitRequirements();
		}

		/// <summary>
		/// Inits the requirements.
		/// </summary>
		public void InitRequirements()
		{
			// Only the finish requirement is flagged as such, so only its counter changes show
			// item, enemy and count notifications.
			this.activateRequirements = new QuestTask.TaskReq(
				this,
				this.setting.activateRequirements,
				this.AutoActivate,
				false);

			this.finishRequirements = new QuestTask.TaskReq(
				this,
				this.setting.finishRequirements,
				this.AutoFinish,
				true);

			this.failRequirements = new QuestTask.TaskReq(
				this,
				this.setting.failRequirements,
				this.AutoFail,
				false);
		}

		/// <summary>
		/// Do all auto checks.
		/// Called by quest loading
		/// </summary>
		/// <param name="showNotification">If set to <c>true</c> show notifications.</param>
		/// <param name="showConsole">If set to <c>true</c> show console messages.</param>
		public void InitialChecks(bool showNotification, bool showConsole)
		{
			// The order matters: an activation here can be followed by a finish check in the same
			// call, and a task finished here is no longer Active, so the fail check is skipped.
			if (this.status == QuestStatusType.Inactive) {
				this.AutoActivate(showNotification, showConsole);
			}

			if (QuestStatusType.Active == this.status) {
				this.AutoFinish(showNotification, showConsole);
			}
			
			if (QuestStatusType.Active == this.status) {
				this.AutoFail(showNotification, showConsole);
			}
		}

		#endregion

		#region Schematics

		/// <summary>
		/// Starts the schematic.
		/// </summary>
		/// <param name="schematicAsset">Schematic.</param>
		private void StartSchematic(MakinomSchematicAsset schematicAsset)
		{
			// Schematics are skipped when the quest suppresses them; a task without a quest
			// plays them.
			if (schematicAsset != null && (this.quest == null || this.quest.NoSchematics == false)) {
				Schematic.Play(schematicAsset, this, null, ORK.Game.ActiveGroup.Leader, ORK.Game.ActiveGroup.Leader);
			}
		}

		#endregion

		#region Status

		/// <summary>
		/// Gets the quest task setting.
		/// </summary>
		/// <value>The quest task setting.</value>
		public QuestTaskSetting Setting
		{
			get
			{
				return this.setting;
			}
		}

		/// <summary>
		/// Gets the quest.
		/// </summary>
		/// <value>The quest.</value>
		public Quest Quest
		{
			get
			{
				return this.quest;
			}
		}

		/// <summary>
		/// Determines whether the task has the given status.
		/// </summary>
		/// <param name="taskStatus">Status.</param>
		public bool IsStatus(QuestStatusType taskStatus)
		{
			return this.status == taskStatus;
		}

		/// <summary>
		/// Determines whether the task hasn't been activated.
		/// </summary>
		public bool IsInactive()
		{
			return this.status == QuestStatusType.Inactive;
		}

		/// <summary>
		/// Determines whether the task is active.
		/// </summary>
		public bool IsActive()
		{
			return QuestStatusType.Active == this.status;
		}

		/// <summary>
		/// Determines whether the task is finished.
		/// </summary>
		public bool IsFinished()
		{
			return QuestStatusType.Finished == this.status;
		}

		/// <summary>
		/// Determines whether the task is failed.
		/// </summary>
		public bool IsFailed()
		{
			return QuestStatusType.Failed == this.status;
		}

		#endregion

		#region Activate

		/// <summary>
		/// Checks the activate requirement.
		/// </summary>
		public bool CheckActivate()
		{
			return this.activateRequirements.Check();
		}

		/// <summary>
		/// Auto activate task.
		/// </summary>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console message.</param>
		public void AutoActivate(bool showNotification, bool showConsole)
		{
			if (this.setting.autoActivate == true
			    && this.activateRequirements.Check() == true) {
				// Auto changes always credit the active group's leader, not whoever triggered the
				// event.
				this.SetActive(ORK.Game.ActiveGroup.Leader, showNotification, showConsole);
			}
		}

		/// <summary>
		/// Activates the task.
		/// </summary>
		/// <param name="combatant">Combatant related to the console message.</param>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console message.</param>
		public void SetActive(Combatant combatant, bool showNotification, bool showConsole)
		{
			// Only an Inactive task can be activated; calls in any other status do nothing.
			if (this.status == QuestStatusType.Inactive) {
				// Unregister runs while the status is still Inactive so the activate requirement's
				// handlers are removed; Register after the change then adds the finish and fail
				// handlers. Swapping these lines would leave the wrong set subscribed.
				this.Unregister(combatant);
				
				this.status = QuestStatusType.Active;

				// Register can call autoCheck right away, so this task may already be Finished or
				// Failed by the time the notification below shows.
				this.Register(combatant);

				if (this.quest != null) {
					MarkNewContent.Quests.MarkEachChange(this.quest);

					if (showNotification == true) {
						this.quest.Notifications.taskActive.Show(this, this.quest);
					}
				}
				if (showConsole == true
				    && ORK.ConsoleSettings.displayQuests == true) {
					if (this.setting.ownConsoleActivate == true) {
						this.setting.activateTask.PrintNoRange(
							combatant,
							this);
					} else {
						ORK.ConsoleSettings.activateTask.PrintNoRange(
							combatant,
							this);
					}
				}
				
				ORK.Game.Quests.MarkDataChanged(true);
				// Log text entries with no stored asset are skipped.
				for (int i = 0; i < this.setting.activateLogText.Length; i++) {
					if (this.setting.activateLogText[i].StoredAsset != null) {
						ORK.Game.Logs.LearnText(this.setting.activateLogText[i].StoredAsset.Settings, showNotification, showConsole);
					}
				}

				this.StartSchematic(this.setting.activateSchematicAsset.StoredAsset);
			}
		}

		/// <summary>
		/// Deactivate the quest task.
		/// </summary>
		/// <param name="combatant">Combatant related to the console output.</param>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console message.</param>
		public void SetInactive(Combatant combatant, bool showNotification, bool showConsole)
		{
			// Only an Active task can be deactivated.
			if (QuestStatusType.Active == this.status) {
				this.Unregister(combatant);
				
				this.status = QuestStatusType.Inactive;

				// Puts the activate requirement back on its events so the task can be activated
				// again.
				this.Register(combatant);

				if (this.quest != null) {
					MarkNewContent.Quests.MarkEachChange(this.quest);

					if (showNotification == true) {
						this.quest.Notifications.taskInactive.Show(this, this.quest);
					}
				}
				if (showConsole == true 
				    && ORK.ConsoleSettings.displayQuests == true) {
					if (this.setting.ownConsoleInactivate == true) {
						this.setting.inactivateTask.PrintNoRange(
							combatant,
							this);
					} else {
						ORK.ConsoleSettings.inactivateTask.PrintNoRange(
							combatant,
							this);
					}
				}
				
				ORK.Game.Quests.MarkDataChanged(true);

				this.StartSchematic(this.setting.inactivateSchematicAsset.StoredAsset);
			}
		}

		#endregion

		#region Finish

		/// <summary>
		/// Checks the finish requirement.
		/// </summary>
		public bool CheckFinish()
		{
			return this.finishRequirements.Check();
		}

		/// <summary>
		/// Auto finish task.
		/// </summary>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console message.</param>
		public void AutoFinish(bool showNotification, bool showConsole)
		{
			if (this.setting.autoFinish == true
			    && this.finishRequirements.Check() == true) {
				this.SetFinished(ORK.Game.ActiveGroup.Leader, showNotification, showConsole, true, true);
			}
		}

		/// <summary>
		/// Set task to finished.
		/// </summary>
		/// <param name="combatant">Combatant related to the console massage.</param>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console message.</param>
		/// <param name="getRewards">If set to <c>true</c> get the task rewards.</param>
		/// <param name="checkQuest">If set to <c>true</c> check the quest to be finished.</param>
		public void SetFinished(Combatant combatant, bool showNotification, bool showConsole, bool getRewards, bool checkQuest)
		{
			// Only an Active task can be finished. Nothing is re-registered afterwards, so a
			// finished task stops reacting to events.
			if (QuestStatusType.Active == this.status) {
				this.Unregister(combatant);
				
				this.status = QuestStatusType.Finished;

				if (this.quest != null) { 
					MarkNewContent.Quests.MarkEachChange(this.quest);

					if (showNotification == true) {
						this.quest.Notifications.taskFinished.Show(this, this.quest);
					}
				}

				if (showConsole == true 
				    && ORK.ConsoleSettings.displayQuests == true) {
					if (this.setting.ownConsoleFinish == true) {
						this.setting.finishTask.PrintNoRange(
							combatant,
							this);
					} else {
						ORK.ConsoleSettings.finishTask.PrintNoRange(
							combatant,
							this);
					}
				}
				
				// Rewards go to the passed combatant, which is the group leader for auto finishes.
				if (getRewards == true) {
					this.setting.reward.GetRewards(combatant);
				}

				// The quest finishes either when every task is done (only if checkQuest is set) or
				// unconditionally when this task is marked to finish the quest. The quest call
				// passes false twice, one presumably to stop it from turning back to its tasks.
				if (this.quest != null && 
				    ((checkQuest == true && this.quest.CheckAllTasksFinished() == true)
				    || this.setting.finishQuest == true)) {
					this.quest.SetFinished(
						combatant,
						showNotification,
						showConsole,
						getRewards,
						false,
						false);
				}

				// Fired after the status change so that listeners asking GetTask(...).IsFinished()
				// see this task as finished; this chains activation in tasks that depend on it.
				ORK.Game.Quests.FireTaskFinished(this.setting);

				ORK.Game.Quests.MarkDataChanged(true);
				
				for (int i = 0; i < this.setting.finishLogText.Length; i++) {
					if (this.setting.finishLogText[i].StoredAsset != null) {
						ORK.Game.Logs.LearnText(this.setting.finishLogText[i].StoredAsset.Settings, showNotification, showConsole);
					}
				}

				this.StartSchematic(this.setting.finishSchematicAsset.StoredAsset);
			}
		}

		#endregion

		#region Fail

		/// <summary>
		/// Checks the fail requirement.
		/// </summary>
		public bool CheckFail()
		{
			return this.failRequirements.Check();
		}

		/// <summary>
		/// Auto fail task.
		/// </summary>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console message.</param>
		public void AutoFail(bool showNotification, bool showConsole)
		{
			if (this.setting.autoFail == true
			    && this.failRequirements.Check() == true) {
				this.SetFailed(ORK.Game.ActiveGroup.Leader, showNotification, showConsole);
			}
		}

		/// <summary>
		/// Set task to failed.
		/// </summary>
		/// <param name="combatant">Combatant related to the console output.</param>
		/// <param name="showNotification">If set to <c>true</c> show notification.</param>
		/// <param name="showConsole">If set to <c>true</c> show console message.</param>
		public void SetFailed(Combatant combatant, bool showNotification, bool showConsole)
		{
			// Only an Active task can fail; after this no requirement stays registered.
			if (QuestStatusType.Active == this.status) {
				this.Unregister(combatant);
				
				this.status = QuestStatusType.Failed;

				if (this.quest != null) {
					MarkNewContent.Quests.MarkEachChange(this.quest);

					if (showNotification == true) {
						this.quest.Notifications.taskFailed.Show(this, this.quest);
					}
				}
				if (showConsole == true 
				    && ORK.ConsoleSettings.displayQuests == true) {
					if (this.setting.ownConsoleFail == true) {
						this.setting.failTask.PrintNoRange(
							combatant,
							this);
					} else {
						ORK.ConsoleSettings.failTask.PrintNoRange(
							combatant,
							this);
					}
				}
				
				// A task marked to fail its quest fails the whole quest as well.
				if (this.setting.failQuest == true
				    && this.quest != null) {
					this.quest.SetFailed(combatant, showNotification, showConsole);
				}
				
				ORK.Game.Quests.MarkDataChanged(true);
				for (int i = 0; i < this.setting.failLogText.Length; i++) {
					if (this.setting.failLogText[i].StoredAsset != null) {
						ORK.Game.Logs.LearnText(this.setting.failLogText[i].StoredAsset.Settings, showNotification, showConsole);
					}
				}

				this.StartSchematic(this.setting.failSchematicAsset.StoredAsset);
			}
		}
		#endregion

		#region Requirements

		/// <summary>
		/// Registers the requirement events of the current status.
		/// </summary>
		/// <param name="combatant">Combatant related to the event.</param>
		public void Register(Combatant combatant)
		{
			// In the Finished or Failed state the flag is still set but nothing is subscribed, so
			// Unregister later does nothing harmful.
			if (this.register == true
			    && this.isRegistered == false) {
				this.isRegistered = true;
				
				if (this.status == QuestStatusType.Inactive) {
					this.activateRequirements.Register(combatant);
				} else if (QuestStatusType.Active == this.status) {
					this.finishRequirements.Register(combatant);
					this.failRequirements.Register(combatant);
				}
			}
		}

		public void Unregister(Combatant combatant)
		{
			if (this.register == true
			    && this.isRegistered == true) {
				this.isRegistered = false;
				
				// Must run before the status changes: it picks which requirements to unsubscribe
				// from the current status.
				if (this.status == QuestStatusType.Inactive) {
					this.activateRequirements.Unregister(combatant);
				} else if (QuestStatusType.Active == this.status) {
					this.finishRequirements.Unregister(combatant);
					this.failRequirements.Unregister(combatant);
				}
			}
		}

		#endregion

		#region Requirement-Changes

		/// <summary>
		/// Change count by tag.
		/// </summary>
		/// <param name="tag">Tag.</param>
		/// <param name="change">Change.</param>
		/// <param name="op">Operator.</param>
		public void ChangeCount(string tag, int change, FloatOperator op)
		{
			// Counter changes go only to the requirements that matter now: activate while
			// Inactive, finish and fail while Active. Finished or Failed tasks ignore them.
			if (this.status == QuestStatusType.Inactive) {
				this.activateRequirements.ChangeCount(tag, change, op);
			} else if (QuestStatusType.Active == this.status) {
				this.finishRequirements.ChangeCount(tag, change, op);
				this.failRequirements.ChangeCount(tag, change, op);
			}
		}

		/// <summary>
		/// Change item count by shortcut.
		/// </summary>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="change">Change.</param>
		/// <param name="op">Operator.</param>
		public void ChangeItemCount(IShortcut shortcut, int change, FloatOperator op)
		{
			if (this.status == QuestStatusType.Inactive) {
				this.activateRequirements.ChangeItemCount(shortcut, change, op);
			} else if (QuestStatusType.Active == this.status) {
				this.finishRequirements.ChangeItemCount(shortcut, change, op);
				this.failRequirements.ChangeItemCount(shortcut, change, op);
			}
		}

		/// <summary>
		/// Change enemy kill count by combatant.
		/// </summary>
		/// <param name="enemy">Enemy.</param>
		/// <param name="change">Change.</param>
		/// <param name="op">Operator.</param>
		public void ChangeEnemyKillCount(CombatantSetting enemy, int change, FloatOperator op)
		{
			if (this.status == QuestStatusType.Inactive) {
				this.activateRequirements.ChangeEnemyKillCount(enemy, change, op);
			} else if (QuestStatusType.Active == this.status) {
				this.finishRequirements.ChangeEnemyKillCount(enemy, change, op);
				this.failRequirements.ChangeEnemyKillCount(enemy, change, op);
			}
		}

		#endregion

		#region Contents

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName()
		{
			return this.setting.GetName();
		}

		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public string GetShortName()
		{
			return this.setting.GetShortName();
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public string GetDescription()
		{
			return this.setting.GetDescription();
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string GetIconTextCode()
		{
			return this.setting.StatusIcons.GetIconTextCode(this);
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public Texture GetIconTexture()
		{
			return this.setting.StatusIcons.GetIconTexture(this);
		}

		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return this.setting.StatusIcons.GetIconSprite(this);
		}

		/// <summary>
		/// Gets the custom content data.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.setting.GetCustomContent(contentKey);
		}


		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public int ID
		{
			get
			{
				return this.setting.ID;
			}
		}

		/// <summary>
		/// Gets the type content.
		/// </summary>
		/// <returns>The type content.</returns>
		public IContent GetTypeContent()
		{
			return this.setting.GetTypeContent();
		}

		#endregion

		#region Savegame

		/// <summary>
		/// Save the quest task to a file.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject file = new DataObject();
			file.SetEnum("status", this.status);
			file.Set("activateRequirements", this.activateRequirements.SaveGame());
			file.Set("finishRequirements", this.finishRequirements.SaveGame());
			file.Set("failRequirements", this.failRequirements.SaveGame());
			return file;
		}

		/// <summary>
		/// Load the quest task from a file
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
			// Rebuilds the requirement arrays from the current settings before reading saved
			// values, so a save from older settings still fits the present array sizes.
			this.InitRequirements();

			if (data != null) {
				// The status is read straight into the field, without calling Register; the caller
				// has to register events for the loaded status.
				data.Get ("status", ref this.status);
				this.activateRequirements.LoadGame(data.GetFile("activateRequirements"));
				this.finishRequirements.LoadGame(data.GetFile("finishRequirements"));
				this.failRequirements.LoadGame(data.GetFile("failRequirements"));
			}
		}

		#endregion

		#region Task ReqSetting

		/// <summary>
		/// Task requirement.
		/// </summary>
		public class TaskReq : ISaveData
		{
			public QuestTask task;
			public QuestTaskRequirements setting;
			public QuestAutoCheck autoCheck;

			/// <summary>
			/// Progress arrays, one slot per entry of the matching settings array with the same
			/// index; Init keeps their lengths in step.
			/// </summary>
			public bool[] finishedTask;
			public int[] item;
			public int[] enemyKill;
			public int[] count;
			
			/// <summary>
			/// True only for the finish requirement; the only effect is to turn on progress
			/// notifications.
			/// </summary>
			public bool isFinishRequirement = false;

			/// <summary>
			/// Handler list filled by the conditions registration; it is handed back to the pool on
			/// Unregister and set to null so it isn't reused.
			/// </summary>
			private List<VeldaRia.Makinom.VariableHandler> unregisterHandlers;
			
			/// <summary>
			/// Initializes a new instance of the <see cref="QuestTask.TaskReq"/> class.
			/// </summary>
			/// <param name="task">Quest task.</param>
			/// <param name="setting">Setting.</param>
			/// <param name="autoCheck">Auto check.</param>
			/// <param name="isFinishRequirement">If set to <c>true</c> is finish requirement.</param>
			public TaskReq(QuestTask task, QuestTaskRequirements setting, 
				QuestAutoCheck autoCheck, bool isFinishRequirement)
			{
				this.task = task;
				this.setting = setting;
				this.autoCheck = autoCheck;
				this.isFinishRequirement = isFinishRequirement;

				this.Init();
			}

			/// <summary>
			/// Init.
			/// </summary>
			private void Init()
			{
				this.finishedTask = new bool[this.setting.finishedTask.Length];
				this.item = new int[this.setting.item.Length];
				this.enemyKill = new int[this.setting.enemyKill.Length];
				this.count = new int[this.setting.count.Length];
			}

			#region Activate
			
			/// <summary>
			/// Checks the requirements.
			/// </summary>
			public bool Check()
			{
				// Each category passes when it has no entries; the conditions are checked against
				// the active group's leader, not the combatant used for registering.
				return this.CheckTasks() && this.CheckItems() && this.CheckEnemyKills() && this.CheckCount()
					&& setting.conditions.Check(ORK.Game.ActiveGroup.Leader);
			}

			/// <summary>
			/// Checks the tasks.
			/// </summary>
			/// <returns><c>true</c>, if tasks was checked, <c>false</c> otherwise.</returns>
			private bool CheckTasks()
			{
				// With Needed.One the first met entry returns true; with Needed.All the first
				// unmet entry returns false. Example with All and entries [true, false]: false at
				// index 1. With One and [false, false]: the loop ends and false is returned.
				if (this.setting.finishedTask.Length != 0) {
					for (int i = 0; i < this.setting.finishedTask.Length; i++) {
						if (this.finishedTask[i]) {
							if (Needed.One == this.setting.finishedTasksNeeded) {
								return true;
							}
						} else {
							if (this.setting.finishedTasksNeeded == Needed.All) {
								return false;
							}
						}
					}

					if (this.setting.finishedTasksNeeded == Needed.All) {
						return true;
					} else {
						return false;
					}
				} else {
					return true;
				}
			}

			/// <summary>
			/// Checks the items.
			/// </summary>
			/// <returns><c>true</c>, if items was checked, <c>false</c> otherwise.</returns>
			private bool CheckItems()
			{
				if (this.setting.item.Length != 0) {
					for (int i = 0; i < this.setting.item.Length; i++) {
						// Met when the count reaches the quantity; with quantity 3, counts 3 and 4
						// both pass.
						if (this.item[i] >= this.setting.item[i].quantity) {
							if (Needed.One == this.setting.itemsNeeded) {
								return true;
							}
						} else {
							if (this.setting.itemsNeeded == Needed.All) {
								return false;
							}
						}
					}

					if (this.setting.itemsNeeded == Needed.All) {
						return true;
					} else {
						return false;
					}
				} else {
					return true;
				}
			}

			/// <summary>
			/// Checks the enemy kills.
			/// </summary>
			/// <returns><c>true</c>, if enemy kills was checked, <c>false</c> otherwise.</returns>
			private bool CheckEnemyKills()
			{
				if (this.setting.enemyKill.Length != 0) {
					for (int i = 0; i < this.setting.enemyKill.Length; i++) {
						if (this.enemyKill[i] >= this.setting.enemyKill[i].quantity) {
							if (Needed.One == this.setting.enemyKillsNeeded) {
								return true;
							}
						} else {
							if (this.setting.enemyKillsNeeded == Needed.All) {
								return false;
							}
						}
					}

					if (this.setting.enemyKillsNeeded == Needed.All) {
						return true;
					} else {
						return false;
					}
				} else {
					return true;
				}
			}

			/// <summary>
			/// Checks the count.
			/// </summary>
			/// <returns><c>true</c>, if count was checked, <c>false</c> otherwise.</returns>
			private bool CheckCount()
			{
				if (this.setting.count.Length != 0) {
					for (int i = 0; i < this.setting.count.Length; i++) {
						// Same One/All rule as the other checks, compared against targetCount.
						if (this.count[i] >= this.setting.count[i].targetCount) {
							if (Needed.One == this.setting.countsNeeded) {
								return true;
							}
						} else {
							if (this.setting.countsNeeded == Needed.All) {
								return false;
							}
						}
					}

					if (this.setting.countsNeeded == Needed.All) {
						return true;
					} else {
						return false;
					}
				} else {
					return true;
				}
			}

			#endregion

			#region Activate

			/// <summary>
			/// Activation registration.
			/// </summary>
			/// <param name="combatant">Combatant related to the event.</param>
			public void Register(Combatant combatant)
			{
				bool check = false;
				
				// Tasks that already finished before registering would never raise TaskFinished
				// again, so their state is read now.
				if (this.setting.finishedTask.Length != 0) {
					ORK.Game.Quests.TaskFinished += this.TaskFinished;
					for (int i = 0; i < this.setting.finishedTask.Length; i++) {
						if (this.setting.finishedTask[i].StoredAsset != null) {
							QuestTask task = ORK.Game.Quests.GetTask(
								this.setting.finishedTask[i].StoredAsset.Settings);
							if (task != null && task.IsFinished()) {
								check = true;
								this.finishedTask[i] = true;
							}
						}
					}
				}
				// Item tracking needs a combatant; with a null combatant item events are never
				// subscribed, and the counts stay as they are.
				if (this.setting.item.Length != 0 && combatant != null) {
					combatant.Inventory.ContentChanged += this.InventoryChanged;
					for (int i = 0; i < this.setting.item.Length; i++) {
						// Items that need not be collected take the current inventory count;
						// collect items keep counting from their stored value.
						if (this.setting.item[i].collect == false) {
							check = true;
							this.item[i] = this.setting.item[i].item.GetInventoryCount(combatant.Inventory);
						}
					}
				}
				if (this.setting.enemyKill.Length != 0) {
					ORK.Battle.EnemyKilled += this.EnemyKilled;
				}
				if (this.setting.conditions.Has) {
					this.setting.conditions.conditions.Register(ORK.Game.ActiveGroup.Leader.Call,
						this.ConditionsChanged, ref this.unregisterHandlers);
				}

				// Requirements already met on registering are acted on at once, which can change
				// the task status inside Register.
				if (check) {
					this.autoCheck(true, true);
				}
			}

			public void Unregister(Combatant combatant)
			{
				if (this.setting.finishedTask.Length != 0) {
					ORK.Game.Quests.TaskFinished -= this.TaskFinished;
				}
				if (this.setting.item.Length != 0 && combatant != null) {
					combatant.Inventory.ContentChanged -= this.InventoryChanged;
				}
				if (this.setting.enemyKill.Length != 0) {
					ORK.Battle.EnemyKilled -= this.EnemyKilled;
				}
				if (this.setting.conditions.Has) {
					this.setting.conditions.conditions.Unregister(ORK.Game.ActiveGroup.Leader.Call,
						this.ConditionsChanged, unregisterHandlers);
					// Runs after Unregister has used the list, so the list is not pooled while
					// still in use.
					if (this.unregisterHandlers != null) {
						Maki.Pooling.VariableHandlerLists.Add(this.unregisterHandlers);
						this.unregisterHandlers = null;
					}
				}
			}
			#endregion

			#region Events and Changes

			/// <summary>
			/// Events when a quest task is set to finished.
			/// </summary>
			/// <param name="task">Quest task setting.</param>
			public void TaskFinished(QuestTaskSetting task)
			{
				bool check = false;
				for (int i = 0; i < this.setting.finishedTask.Length; i++) {
					// All entries that match count, so a task listed twice fills both slots.
					if (this.setting.finishedTask[i].Is(task)) {
						this.finishedTask[i] = true;
						check = true;
					}
				}
				if (check) {
					this.autoCheck(true, true);
				}
			}
			
			/// <summary>
			/// Check for a changed inventory.
			/// </summary>
			/// <param name="inventory">Inventory.</param>
			/// <param name="quantity">Quantity.</param>
			/// <param name="shortcut">Shortcut.</param>
			/// <param name="showNotification">If set to <c>true</c> show notification.</param>
			/// <param name="showConsole">If set to <c>true</c> show console message.</param>
			public void InventoryChanged(Inventory inventory, int quantity, 
				IInventoryShortcut shortcut, bool showNotification, bool showConsole)
			{
				bool check = false;
				for (int i = 0; i < this.setting.item.Length; i++) {
					// Check lets in only gains unless removing is allowed, so the count never
					// drops for plain collect entries.
					if (this.setting.item[i].Check(shortcut, quantity)) {
						int lastItem = this.item[i];
						this.item[i] += quantity;
						// Floored at 0 when removals go past what was counted. Example: count 2,
						// quantity -5 gives 0. Without overcount it is capped at the quantity:
						// required 5, count 4 + 3 gives 5.
						if (this.item[i] < 0) {
							this.item[i] = 0;
						} else if (this.setting.item[i].allowOvercount == false 
						           && this.item[i] > this.setting.item[i].quantity) {
							this.item[i] = this.setting.item[i].quantity;
						}
						if (this.isFinishRequirement) {
							// Only real changes are shown; an increase already at the cap makes no
							// notification.
							if (lastItem != this.item[i]) {
								this.task.quest.Notifications.itemRequirement.Show(this.setting.item[i].item,
									this.item[i], this.setting.item[i].quantity,
									this.task, this.task.quest);
							}
						}
						// Set even when the clamped value did not move, so autoCheck and the save
						// flag still run.
						check = true;
					}
				}
				if (check) {
					this.autoCheck(true, true);
					ORK.Game.Quests.MarkDataChanged(true);
				}
			}

			/// <summary>
			/// Change item counts by shortcut.
			/// </summary>
			/// <param name="shortcut">Shortcut.</param>
			/// <param name="change">Change.</param>
			/// <param name="op">Operator.</param>
			public void ChangeItemCount(IShortcut shortcut, int change, FloatOperator op)
			{
				bool check = false;
				for (int i = 0; i < setting.item.Length; i++) {
					// A null shortcut changes every item entry.
					if (shortcut == null || setting.item[i].item.IsShortcut(shortcut)) {
						int last = this.item[i];
						op.Use(ref this.item[i], change);
						// Only the upper cap applies here; unlike InventoryChanged the operator
						// result is not floored at 0, so it can go negative.
						if (this.setting.item[i].allowOvercount == false 
						           && this.item[i] > this.setting.item[i].quantity) {
							this.item[i] = this.setting.item[i].quantity;
						}
						if (this.isFinishRequirement) {
							if (last != this.item[i]) {
								this.task.quest.Notifications.itemRequirement.Show(this.setting.item[i].item,
									this.item[i], this.setting.item[i].quantity,
									this.task, this.task.quest);
							}
						}
						check = true;
					}
				}
				if (check) {
					this.autoCheck(true, true);
					ORK.Game.Quests.MarkDataChanged(true);
				}
			}

			/// <summary>
			/// Events when killed.
			/// </summary>
			/// <param name="enemy">Enemy.</param>
			public void EnemyKilled(Combatant enemy)
			{
				bool check = false;
				for (int i = 0; i < this.setting.enemyKill.Length; i++) {
					// Without overcount a kill past the quantity is ignored entirely, so no
					// notification or check is triggered for it.
					if (this.setting.enemyKill[i].Check(enemy)
						&& (this.setting.enemyKill[i].allowOvercount
						    || this.enemyKill[i] < this.setting.enemyKill[i].quantity)) {
						int last = this.enemyKill[i];
						this.enemyKill[i]++;
						if (this.isFinishRequirement) {
							if (last != this.enemyKill[i]) {
								IContent content = null;
								// The notification shows the combatant type or the single
								// combatant; it can be null when neither is set.
								if (this.setting.enemyKill[i].useCombatantType) {
									content = this.setting.enemyKill[i].CombatantType;
								} else if (this.setting.enemyKill[i].combatant.StoredAsset != null) {
									content = this.setting.enemyKill[i].combatant.StoredAsset.Settings;
								}
								this.task.quest.Notifications.enemyRequirement.Show(content,
									this.enemyKill[i], this.setting.enemyKill[i].quantity,
									this.task, this.task.quest);
							}
						}
						check = true;
					}
				}
				if (check) {
					this.autoCheck(true, true);
					ORK.Game.Quests.MarkDataChanged(true);
				}
			}

			/// <summary>
			/// Change enemy kill count by combatant.
			/// </summary>
			/// <param name="enemy">Enemy.</param>
			/// <param name="change">Change.</param>
			/// <param name="op">Operator.</param>
			public void ChangeEnemyKillCount(CombatantSetting enemy, int change, FloatOperator op)
			{
				bool check = false;
				for (int i = 0; i < this.setting.enemyKill.Length; i++) {
					// A null enemy changes every kill entry.
					if (enemy == null || this.setting.enemyKill[i].Check(enemy)) {
						int last = this.enemyKill[i];
						op.Use(ref this.enemyKill[i], change);
						if (this.setting.enemyKill[i].allowOvercount == false 
						           && this.enemyKill[i] > this.setting.enemyKill[i].quantity) {
							this.enemyKill[i] = this.setting.enemyKill[i].quantity;
						}
						if (this.isFinishRequirement) {
							if (last != this.enemyKill[i]) {
								IContent content = null;
								if (this.setting.enemyKill[i].useCombatantType) {
									content = this.setting.enemyKill[i].CombatantType;
								} else if (this.setting.enemyKill[i].combatant.StoredAsset != null) {
									content = this.setting.enemyKill[i].combatant.StoredAsset.Settings;
								}
								this.task.quest.Notifications.enemyRequirement.Show(content,
									this.enemyKill[i], this.setting.enemyKill[i].quantity,
									this.task, this.task.quest);
							}
						}
						check = true;
					}
				}
				if (check) {
					this.autoCheck(true, true);
					ORK.Game.Quests.MarkDataChanged(true);
				}
			}

			/// <summary>
			/// Change count by tag.
			/// </summary>
			/// <param name="tag">Tag.</param>
			/// <param name="change">Change.</param>
			/// <param name="op">Operator.</param>
			public void ChangeCount(string tag, int change, FloatOperator op)
			{
				bool check = false;
				for (int i = 0; i < this.setting.count.Length; i++) {
					// A null tag changes every count entry; otherwise the tag must match exactly
					// (case-sensitive).
					if (tag == null || this.setting.count[i].tag == tag) {
						int last = this.count[i];
						op.Use(ref this.count[i], change);
						// Set before clamping, so a change that the cap undoes still triggers
						// autoCheck.
						check = true;
						if (this.setting.count[i].allowOvercount == false 
						           && this.count[i] > this.setting.count[i].targetCount) {
							this.count[i] = this.setting.count[i].targetCount;
						}
						if (this.isFinishRequirement) {
							if (last != this.count[i]) {
								this.task.quest.Notifications.countRequirement.Show((this.setting.count[i].sceneObject.StoredAsset != null
									? this.setting.count[i].sceneObject.StoredAsset.Settings : null),
									this.count[i], this.setting.count[i].targetCount,
									this.task, this.task.quest);
							}
						}
					}
				}
				if (check) {
					this.autoCheck(true, true);
					ORK.Game.Quests.MarkDataChanged(true);
				}
			}

			/// <summary>
			/// Called when the conditions changed.
			/// </summary>
			public void ConditionsChanged()
			{
				// Conditions carry no stored progress; any change of a watched variable just
				// re-runs the full check.
				this.autoCheck(true, true);
			}
			#endregion

			#region Savegame

			/// <summary>
			/// Save part of quest task check to a file.
			/// </summary>
			public DataObject SaveGame()
			{
				DataObject file = new DataObject();
				file.Set("finishedTask", this.finishedTask);
				file.Set("item", this.item);
				file.Set("enemyKill", this.enemyKill);
				file.Set("count", this.count);
				return file;
			}

			/// <summary>
			/// Load part of quest task check from a file
			/// </summary>
			/// <param name="data">Data.</param>
			public void LoadGame(DataObject data)
			{
				// Resets all progress to zero first, so missing data or short saved arrays leave
				// zeros in the slots without a saved value.
				this.Init();

				if (data != null) {
					bool[] savedFinished = null;
					data.Get("finishedTask", out savedFinished);
					// Same length: the loaded array is used as it is. Otherwise the overlap is
					// copied: saved [1,2,3] into a length-2 array gives [1,2], and saved [1] into
					// length 3 gives [1,0,0].
					if (savedFinished.Length == this.finishedTask.Length) {
						this.finishedTask = savedFinished;
					} else {
						Array.Copy(savedFinished, this.finishedTask, Mathf.Min(savedFinished.Length, this.finishedTask.Length));
					}

					int[] savedCounts = null;
					data.Get("item", out savedCounts);
					if (savedCounts.Length == this.item.Length) {
						this.item = savedCounts;
					} else {
						Array.Copy(savedCounts, this.item, Mathf.Min(savedCounts.Length, this.item.Length));
					}

					// Cleared for reuse with the next key.
					savedCounts = null;
					data.Get("enemyKill", out savedCounts);
					if (savedCounts.Length == this.enemyKill.Length) {
						this.enemyKill = savedCounts;
					} else {
						Array.Copy(savedCounts, this.enemyKill, Mathf.Min(savedCounts.Length, this.enemyKill.Length));
					}

					savedCounts = null;
					data.Get("count", out savedCounts);
					if (savedCounts.Length == this.count.Length) {
						this.count = savedCounts;
					} else {
						Array.Copy(savedCounts, this.count, Mathf.Min(savedCounts.Length, this.count.Length));
					}
				}
			}

			#endregion
		}
		#endregion
	}
}
