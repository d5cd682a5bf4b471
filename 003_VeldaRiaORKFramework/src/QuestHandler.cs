using VeldaRia.Makinom;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class for handling quests.
	/// </summary>
	public class QuestHandler : ISaveData
	{
		/// <summary>
		/// Event called when the quests are changed.
		/// </summary>
		public event Notify Changed
		{
			add { this.changedHandler = (Notify)System.Delegate.Combine(this.changedHandler, value); }
			remove { this.changedHandler = (Notify)System.Delegate.Remove(this.changedHandler, value); }
		}
		/// <summary>
		/// Event called when a quest task was finished.
		/// </summary>
		public event QuestTaskFinished TaskFinished
		{
			add { this.taskFinishedHandler += value; }
			remove { this.taskFinishedHandler -= value; }
		}

		private Notify changedHandler = null;
		private QuestTaskFinished taskFinishedHandler = null;

		private Dictionary<QuestSetting, Quest> quests = new Dictionary<QuestSetting, Quest>();

		private HashSet<Quest> activeQuests = new HashSet<Quest>();

		private List<QuestSetting> addedQuests = new List<QuestSetting>();

		private List<QuestType> newQuestTypes = new List<QuestType>();

		private bool dataChanged = false;
		private bool markFireChanged = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.QuestHandler"/> class.
		/// </summary>
		public QuestHandler()
		{
			// Clear marks the data changed with firing, so a fresh handler reports one change on
			// the next FireChanged.
			this.Clear();
			
			// The handler stays subscribed to player changes for its whole life; nothing shown
			// removes this subscription.
			ORK.Game.PlayerHandler.Changed += this.PlayerChanged;
		}
		
		/// <summary>
		/// Clears all quests.
		/// </summary>
		public void Clear()
		{
			this.activeQuests.Clear();
			this.quests.Clear();
			
			this.addedQuests.Clear();
			this.newQuestTypes.Clear();
			this.MarkDataChanged(true);
		}
		
		/// <summary>
		/// Fires the quests changed event.
		/// </summary>
		public void FireChanged()
		{
			// Only fires when something set markFireChanged, so calling this every frame costs
			// nothing while quests are unchanged; the flag is reset before the handlers run, so a
			// change made inside a handler is kept for the next call.
			if (this.markFireChanged)
			{
				this.markFireChanged = false;
				
				if (this.changedHandler != null)
				{
					this.changedHandler();
				}

				// Markers are rebuilt after listeners run, from the quests that are active at that
				// moment.
				this.ResetNavigationMarkers();
				
				List<Combatant> group = ORK.Game.ActiveGroup.GetGroup();
				for(int n = 0; n < group.Count; n++)
				{
					// Combatants whose research is not yet initialized are skipped, since their
					// Research would not be ready for the finished check.
					if (group[n] != null && group[n].ResearchInitialized)
					{
						group[n].Research.InitialFinishedCheck();
					}
				}
			}
		}
		
		/// <summary>
		/// Marks the data changed.
		/// </summary>
		/// <param name="fireChanged">If set to <c>true</c> fire changed after next item or quest changed check.</param>
		public void MarkDataChanged(bool fireChanged)
		{
			// dataChanged stays set until UpdateLists rebuilds the new-type list, so later
			// CheckDataChanged calls keep requesting a fire until then.
			this.dataChanged = true;
			if (fireChanged)
			{
				this.markFireChanged = true;
			}
		}
		
		/// <summary>
		/// Checks if data changed.
		/// </summary>
		public void CheckDataChanged()
		{
			// Turns a pending data change into a pending fire without clearing dataChanged.
			if (this.dataChanged)
			{
				this.markFireChanged = true;
			}
		}
		
		/// <summary>
		/// Fires the task finished.
		/// </summary>
		/// <param name="task">Task.</param>
		public void FireTaskFinished(QuestTaskSetting task)
		{
			if (this.taskFinishedHandler != null)
			{
				this.taskFinishedHandler(task);
			}
			// A finished task always also counts as a quest change for the next FireChanged.
			this.MarkDataChanged(true);
		}
		
		// --------------------------------------------------
		// quest handling
		// --------------------------------------------------
		
		/// <summary>
		/// Method called when the player character changes.
		/// </summary>
		/// <param name="newPlayer">New player.</param>
		/// <param name="oldPlayer">Old player.</param>
		public void PlayerChanged(Combatant newPlayer, Combatant oldPlayer)
		{
			foreach (var quest in this.quests)
			{
				// Unregister from the old player before registering the new one, so a quest never
				// stays bound to both.
				quest.Value.Unregister(oldPlayer);
				quest.Value.Register(newPlayer);
			}
		}
		
		/// <summary>
		/// Initial register method called after loading to add player depenedency to quests.
		/// </summary>
		/// <param name="player">Player to register.</param>
		public void RegisterAfterLoad(Combatant player)
		{
			foreach (var quest in this.quests)
			{
				quest.Value.Register(player);
			}
		}

		// --------------------------------------------------
		// quest listings
		// --------------------------------------------------
		
		private void UpdateLists()
		{
			// Rebuilt from scratch: only quests still flagged as new content contribute their
			// types.
			this.newQuestTypes.Clear();
			
			foreach(var entry in this.quests)
			{
				if (entry.Value.IsNewContent)
				{
					entry.Value.Setting.GetType(this.newQuestTypes);
				}
			}
			// Cleared here, not in FireChanged, so the new-type list is rebuilt lazily on the next
			// query after any change.
			this.dataChanged = false;
		}
		
		// --------------------------------------------------
		// quest list
		// --------------------------------------------------
		
		/// <summary>
		/// Determines if has specific quest.
		/// </summary>
		/// <returns><c>true</c> if has quest the specified quest; otherwise, <c>false</c>.</returns>
		/// <param name="quest">Quest.</param>
		public bool HasQuest(QuestSetting quest)
		{
			return this.quests.ContainsKey(quest);
		}
		
		/// <summary>
		/// Determines if has any quests.
		/// </summary>
		/// <returns><c>true</c> if has any quests; otherwise, <c>false</c>.</returns>
		public bool HasQuests()
		{
			return (this.quests.Count > 0);
		}
		
		/// <summary>
		/// Determines if has any quests of a specific status.
		/// </summary>
		/// <returns><c>true</c> if there are any quests; otherwise, <c>false</c>.</returns>
		/// <param name="status">Quest status.</param>
		public bool HasQuests(QuestStatusType status)
		{
			foreach (var quest in this.quests)
			{
				if (quest.Value.IsStatus(status))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines if has any quest.
		/// </summary>
		/// <returns><c>true</c> if has any quest; otherwise, <c>false</c>.</returns>
		/// <param name="addInactive">If set to <c>true</c> also count inactive quests.</param>
		/// <param name="addActive">If set to <c>true</c> also count active quests.</param>
		/// <param name="addFinished">If set to <c>true</c> also count finished quests.</param>
		/// <param name="addFailed">If set to <c>true</c> also count failed quests.</param>
		public bool HasAnyQuest(bool addInactive, bool addActive, bool addFinished, bool addFailed)
		{
			foreach (var quest in this.quests)
			{
				if ((quest.Value.IsInactive() && addInactive) ||
				    (quest.Value.IsActive() && addActive) ||
				    (quest.Value.IsFinished() && addFinished) ||
				    (quest.Value.IsFailed() && addFailed))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines if has any not ended quests.
		/// </summary>
		/// <returns><c>true</c> if has any not ended quests; otherwise, <c>false</c>.</returns>
		public bool HasNotEndedQuests()
		{
			foreach (var quest in this.quests)
			{
				if (quest.Value.IsInactive() ||
				    quest.Value.IsActive())
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines if has any ended quests.
		/// </summary>
		/// <returns><c>true</c> if has any ended quests; otherwise, <c>false</c>.</returns>
		public bool HasEndedQuests()
		{
			foreach (var quest in this.quests)
			{
				if (quest.Value.IsFinished() ||
				    quest.Value.IsFailed())
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether can add specific quest.
		/// </summary>
		/// <returns><c>true</c> if can add quest; otherwise, <c>false</c>.</returns>
		/// <param name="quest">Quest.</param>
		public bool CanAddQuest(QuestSetting quest)
		{
			Quest playerQuest = null;
			if (this.quests.TryGetValue(quest, out playerQuest))
			{
				// An existing quest can only be added again when its setting is repeatable and it
				// is finished; a failed or active one blocks re-adding.
				return (playerQuest.Setting.repeatable && playerQuest.IsFinished());
			}
			return true;
		}
		
		/// <summary>
		/// Gets a specific quest.
		/// </summary>
		/// <returns>The quest or <c>null</c> if the quest does not exist.</returns>
		/// <param name="quest">Quest.</param>
		public Quest GetQuest(QuestSetting quest)
		{
			// A null setting returns null instead of reaching the dictionary, which would throw on
			// a null key.
			if (quest != null)
			{
				Quest playerQuest = null;
				if (this.quests.TryGetValue(quest, out playerQuest))
				{
					return playerQuest;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the quest task progress.
		/// </summary>
		/// <returns>The task.</returns>
		/// <param name="task">Task.</param>
		public QuestTask GetTask(QuestTaskSetting task)
		{
			// A task's TypeData is its owning quest, so the task is found through that quest's
			// progress.
			var quest = this.GetQuest(task.TypeData);
			if (quest != null)
			{
				return quest.GetTask(task);
			}
			return null;
		}
			
		/// <summary>
		/// Adds a quest.
		/// </summary>
		/// <returns><c>true</c>, if quest was added, <c>false</c> otherwise.</returns>
		/// <param name="quest">Quest.</param>
		/// <param name="ignoreRequirements">If set to <c>true</c> ignore quest requirements.</param>
		/// <param name="showNotification">Show Notification.</param>
		/// <param name="showConsole">Show console log text.</param>
		public bool AddQuest(QuestSetting quest, bool ignoreRequirements, bool showNotification, bool showConsole)
		{
			var leader = ORK.Game.ActiveGroup.Leader;
			
			if (this.CanAddQuest(quest) &&
			    (ignoreRequirements ||
			    quest.CheckConditions(leader)))
			{
				var newQuest = new Quest(quest, true, false, false, false);
				
				// addedQuests remembers every quest ever added, so a repeat add gets the each-add
				// new-content mark and only the first add gets the first-add mark.
				if (this.addedQuests.Contains(quest))
				{
					MarkNewContent.Quests.MarkEachAdd(newQuest);
				}
				else
				{
					this.addedQuests.Add(quest);
					MarkNewContent.Quests.MarkFirstAdd(newQuest);
				}
				
				// Indexer assignment replaces the finished instance of a repeatable quest rather
				// than throwing on the duplicate key.
				this.quests[quest] = newQuest;
				
				if (showNotification)
				{
					newQuest.Notifications.questAdded.Show(newQuest);
				}
				if (showConsole && ORK.ConsoleSettings.displayQuests)
				{
					// Console text falls back from the quest's own text, to its type's text, to
					// the global text.
					if (newQuest.Setting.ownConsoleAdd)
					{
						newQuest.Setting.addQuest.PrintNoRange(leader, newQuest);
					}
					else if (newQuest.Setting.TypeData != null && newQuest.Setting.TypeData.ownConsoleAdd)
					{
						newQuest.Setting.TypeData.addQuest.PrintNoRange(leader, newQuest);
					}
					else
					{
						ORK.ConsoleSettings.addQuest.PrintNoRange(leader, newQuest);
					}
				}
				
				// Initial checks run before SetActive so the quest starts from its checked state
				// when it becomes active.
				newQuest.InitialChecks(true, true);
				newQuest.SetActive(leader, showNotification, showConsole);
				
				for(int n = 0; n < newQuest.Setting.addLogText.Length; n++)
				{
					if (newQuest.Setting.addLogText[n].StoredAsset != null)
					{
						ORK.Game.Logs.LearnText(newQuest.Setting.addLogText[n].StoredAsset.Settings, showNotification, showConsole);
					}
				}
				
				this.MarkDataChanged(true);
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Removes the quest.
		/// </summary>
		/// <param name="quest">Quest.</param>
		/// <param name="showConsole">Show console log text.</param>
		public void RemoveQuest(QuestSetting quest, bool showConsole)
		{
			Quest playerQuest = null;
			if (this.quests.TryGetValue(quest, out playerQuest))
			{
				var leader = ORK.Game.ActiveGroup.Leader;
				// Removed from the dictionary before QuestInactivated, so the active-list update
				// and marker rebuild no longer see it.
				this.quests.Remove(quest);
				playerQuest.Unregister(leader);
				
				if (showConsole && ORK.ConsoleSettings.displayQuests)
				{
					if (playerQuest.Setting.ownConsoleRemove)
					{
						playerQuest.Setting.removeQuest.PrintNoRange(leader, playerQuest);
					}
					else if (playerQuest.Setting.TypeData != null && playerQuest.Setting.TypeData.ownConsoleRemove)
					{
						playerQuest.Setting.TypeData.removeQuest.PrintNoRange(leader, playerQuest);
					}
					else
					{
						ORK.ConsoleSettings.removeQuest.PrintNoRange(leader, playerQuest);
					}
				}
				
				// QuestInactivated already marks the data changed, so the else branch only covers
				// quests that were not active.
				if (playerQuest.IsActive())
				{
					this.QuestInactivated(playerQuest);
				}
				else
				{
					this.MarkDataChanged(true);
				}
			}
		}
		
		/// <summary>
		/// Removes the quests of specific type.
		/// </summary>
		/// <param name="checkParent">If set to <c>true</c> remove the quests of given type and any child types, otherwise only remove the quests of given type.</param>
		/// <param name="questType">Quest type.</param>
		/// <param name="showConsole">Show console log text.</param>
		public void RemoveQuestType(bool checkParent, QuestType questType, bool showConsole)
		{
			// All four states are requested, so every quest of the type is removed whatever its
			// status.
			var list = this.GetQuestsByType(checkParent, questType, true, true, true, true);
			if (list.Count > 0)
			{
				var leader = ORK.Game.ActiveGroup.Leader;
				
				for(int n = 0; n < list.Count; n++)
				{
					if (list[n] != null)
					{
						// The quests come from a separate list, so removing them from the
						// dictionary here does not break the iteration.
						this.quests.Remove(list[n].Setting);
						list[n].Unregister(leader);
						
						if (showConsole && ORK.ConsoleSettings.displayQuests)
						{
							if (list[n].Setting.ownConsoleRemove)
							{
								list[n].Setting.removeQuest.PrintNoRange(leader, list[n]);
							}
							else if (list[n].Setting.TypeData != null && list[n].Setting.TypeData.ownConsoleRemove)
							{
								list[n].Setting.TypeData.removeQuest.PrintNoRange(leader, list[n]);
							}
							else
							{
								ORK.ConsoleSettings.removeQuest.PrintNoRange(leader, list[n]);
							}
						}
						if (list[n].IsActive())
						{
							this.QuestInactivated(list[n]);
						}
					}
				}
				this.MarkDataChanged(true);
			}
		}
		
		/// <summary>
		/// Removes all quests and clear the list.
		/// </summary>
		/// <param name="showConsole">Show console log text.</param>
		public void RemoveAllQuests(bool showConsole)
		{
			if (this.quests.Count > 0)
			{
				var leader = ORK.Game.ActiveGroup.Leader;
				
				// The dictionary is only cleared after the loop, since removing entries while
				// enumerating it would throw.
				foreach (var quest in this.quests)
				{
					quest.Value.Unregister(leader);
					
					if (showConsole && ORK.ConsoleSettings.displayQuests)
					{
						if (quest.Value.Setting.ownConsoleRemove)
						{
							quest.Value.Setting.removeQuest.PrintNoRange(leader, quest.Value);
						}
						else if (quest.Value.Setting.TypeData != null && quest.Value.Setting.TypeData.ownConsoleRemove)
						{
							quest.Value.Setting.TypeData.removeQuest.PrintNoRange(leader, quest.Value);
						}
						else
						{
							ORK.ConsoleSettings.removeQuest.PrintNoRange(leader, quest.Value);
						}
					}
					if (quest.Value.IsActive())
					{
						this.QuestInactivated(quest.Value);
					}
				}
				
				this.quests.Clear();
				this.MarkDataChanged(true);
			}
		}
		
		/// <summary>
		/// Quest calls in to change to active state.
		/// </summary>
		/// <param name="quest">Active quest.</param>
		/// <param name="showNotification">Show Notifications.</param>
		/// <param name="showConsole">Show console log text.</param>
		public void QuestActivated(Quest quest, bool showNotification, bool showConsole)
		{
			// The new quest joins the set first, so the count below already includes it.
			this.activeQuests.Add(quest);
			
			// remove old quest if needed
			if (this.activeQuests.Count > ORK.QuestSettings.activeQuests)
			{
				var leader = ORK.Game.ActiveGroup.Leader;
				foreach(var item in this.quests)
				{
					if (item.Value != quest &&
					    item.Value.IsActive())
					{
						item.Value.SetInactive(leader, showNotification, showConsole);
						break;
					}
				}
			}
			
			this.MarkDataChanged(true);
		}
		
		/// <summary>
		/// Quest calls to remove active state.
		/// </summary>
		/// <param name="quest">Quest.</param>
		public void QuestInactivated(Quest quest)
		{
			// HashSet.Remove would also accept a missing quest; the change is marked either way.
			if (this.activeQuests.Contains(quest))
			{
				this.activeQuests.Remove(quest);
			}

			this.MarkDataChanged(true);
		}
		
		/// <summary>
		/// Updates the active quest count.
		/// </summary>
		public void UpdateActiveQuestCount()
		{
			// Rebuilds the active set from quest states, e.g. after loading when no activation
			// calls were made.
			this.activeQuests.Clear();
			foreach(var item in this.quests)
			{
				if (item.Value.IsActive())
				{
					this.activeQuests.Add(item.Value);
				}
			}
		}
		
		/// <summary>
		/// Toggles the visibility of all quests in the HUD (for showing/hiding).
		/// </summary>
		/// <param name="toggle">Toggle.</param>
		public void UnhideAllQuestsHUD(ToggleType toggle)
		{
			foreach(var quest in this.quests)
			{
				quest.Value.ToggleVisibilityHUD(toggle);
			}
		}
		
		/// <summary>
		/// Toggles the tasks visibility of all quests in the HUD (for showing/hiding).
		/// </summary>
		/// <param name="toggle">Toggle.</param>
		public void UnhideAllQuestsTasksHUD(ToggleType toggle)
		{
			foreach(var quest in this.quests)
			{
				quest.Value.ToggleTasksVisibilityHUD(toggle);
			}
		}

		// --------------------------------------------------
		// quest type listing
		// --------------------------------------------------
		
		/// <summary>
		/// Checks if has a new item of one of those types.
		/// </summary>
		/// <returns><c>true</c> if has new types the specified types; otherwise, <c>false</c>.</returns>
		/// <param name="checkParent">If set to <c>true</c> check parent and child types; otherwise, check exact type.</param>
		/// <param name="types">Types.</param>
		public bool HasNewTypes(bool checkParent, List<QuestType> types)
		{
			// Brings the new-type list up to date before it is read.
			if (this.dataChanged)
			{
				this.UpdateLists();
			}
			
			// With no new types at all, the per-type checks are skipped.
			if (this.newQuestTypes.Count > 0)
			{
				for(int n = 0; n < types.Count; n++)
				{
					if (types[n] != null &&
					    this.HasNewQuests(checkParent, types[n]))
					{
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Checks if has a new quest of given type.
		/// </summary>
		/// <returns><c>true</c> if has new quests the specified type; otherwise, <c>false</c>.</returns>
		/// <param name="checkParent">If set to <c>true</c> check parent and child types; otherwise, check exact type.</param>
		/// <param name="type">Type.</param>
		public bool HasNewQuests(bool checkParent, QuestType type)
		{
			if (this.dataChanged)
			{
				this.UpdateLists();
			}
			
			for(int n = 0; n < this.newQuestTypes.Count; n++)
			{
				if (this.newQuestTypes[n].IsType(type, checkParent))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets the types of all quests.
		/// </summary>
		/// <returns>The types.</returns>
		/// <param name="addInactive">If set to <c>true</c> also count inactive quests.</param>
		/// <param name="addActive">If set to <c>true</c> also count active quests.</param>
		/// <param name="addFinished">If set to <c>true</c> also count finished quests.</param>
		/// <param name="addFailed">If set to <c>true</c> also count failed quests.</param>
		public List<QuestType> GetTypes(bool addInactive, bool addActive, bool addFinished, bool addFailed)
		{
			var list = new List<QuestType>();

			foreach(var quest in this.quests)
			{
				if ((quest.Value.IsInactive() && addInactive) ||
				    (quest.Value.IsActive() && addActive) ||
				    (quest.Value.IsFinished() && addFinished) ||
				    (quest.Value.IsFailed() && addFailed))
				{
					quest.Value.Setting.GetType(list);
				}
			}
			
			return list;
		}
		
		/// <summary>
		/// Gets the child types.
		/// </summary>
		/// <returns>The types.</returns>
		/// <param name="questType">Quest type.</param>
		/// <param name="addInactive">If set to <c>true</c> also count inactive quests.</param>
		/// <param name="addActive">If set to <c>true</c> also count active quests.</param>
		/// <param name="addFinished">If set to <c>true</c> also count finished quests.</param>
		/// <param name="addFailed">If set to <c>true</c> also count failed quests.</param>
		public List<QuestType> GetTypes(QuestType questType, bool addInactive, bool addActive, bool addFinished, bool addFailed)
		{
			var list = new List<QuestType>();
			var temp = new List<QuestType>();

			foreach(var quest in this.quests)
			{
				if ((quest.Value.IsInactive() && addInactive) ||
				    (quest.Value.IsActive() && addActive) ||
				    (quest.Value.IsFinished() && addFinished) ||
				    (quest.Value.IsFailed() && addFailed))
				{
					temp.Clear();
					quest.Value.Setting.GetType(temp);
					
					for(int n = 0; n < temp.Count; n++)
					{
						// Types already collected are not added again for later quests.
						if (!list.Contains(temp[n]))
						{
							temp[n].AddTypeToList(questType, ref list);
						}
					}
				}
			}
			
			return list;
		}
		
		/// <summary>
		/// Determines if has quests of a specific type.
		/// </summary>
		/// <returns><c>true</c> if has quests with the specified type; otherwise, <c>false</c>.</returns>
		/// <param name="checkParent">If set to <c>true</c> check parent and child types; otherwise, check exact type.</param>
		/// <param name="questType">Quest type.</param>
		/// <param name="addInactive">If set to <c>true</c> also count inactive quests.</param>
		/// <param name="addActive">If set to <c>true</c> also count active quests.</param>
		/// <param name="addFinished">If set to <c>true</c> also count finished quests.</param>
		/// <param name="addFailed">If set to <c>true</c> also count failed quests.</param>
		public bool HasType(bool checkParent, QuestType questType, bool addInactive, bool addActive, bool addFinished, bool addFailed)
		{
			foreach(var quest in this.quests)
			{
				if (quest.Value.Setting.IsType(questType, checkParent) &&
				    ((quest.Value.IsInactive() && addInactive) ||
				    (quest.Value.IsActive() && addActive) ||
				    (quest.Value.IsFinished() && addFinished) ||
				    (quest.Value.IsFailed() && addFailed)))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gets quests of a specific type.
		/// </summary>
		/// <returns>Quests with the requested type.</returns>
		/// <param name="checkParent">If set to <c>true</c> check parent and child types; otherwise, check exact type.</param>
		/// <param name="questType">Quest type.</param>
		/// <param name="addInactive">If set to <c>true</c> also count inactive quests.</param>
		/// <param name="addActive">If set to <c>true</c> also count active quests.</param>
		/// <param name="addFinished">If set to <c>true</c> also count finished quests.</param>
		/// <param name="addFailed">If set to <c>true</c> also count failed quests.</param>
		public List<Quest> GetQuestsByType(bool checkParent, QuestType questType, bool addInactive, bool addActive, bool addFinished, bool addFailed)
		{
			var list = new List<Quest>();
			this.GetQuestsByType(checkParent, questType, addInactive, addActive, addFinished, addFailed, ref list);
			return list;
		}
		
		/// <summary>
		/// Gets quests of a specific type.
		/// </summary>
		/// <param name="checkParent">If set to <c>true</c> check parent and child types; otherwise, check exact type.</param>
		/// <param name="questType">Quest type.</param>
		/// <param name="addInactive">If set to <c>true</c> also count inactive quests.</param>
		/// <param name="addActive">If set to <c>true</c> also count active quests.</param>
		/// <param name="addFinished">If set to <c>true</c> also count finished quests.</param>
		/// <param name="addFailed">If set to <c>true</c> also count failed quests.</param>
		/// <param name="list">Will be filled with quests of request type.</param>
		public void GetQuestsByType(bool checkParent, QuestType questType, bool addInactive, bool addActive, bool addFinished, bool addFailed, ref List<Quest> list)
		{
			foreach(var quest in this.quests)
			{
				// A null questType matches every quest; the Contains check keeps a list passed in
				// from getting duplicates.
				if ((questType == null || quest.Value.Setting.IsType(questType, checkParent)) &&
				    (
				    (quest.Value.IsInactive() && addInactive) ||
				    (quest.Value.IsActive() && addActive) ||
				    (quest.Value.IsFinished() && addFinished) ||
				    (quest.Value.IsFailed() && addFailed)
				    ) &&
				    !list.Contains(quest.Value))
				{
					list.Add(quest.Value);
				}
			}
		}
		
		
		/// <summary>
		/// Gets the available quests of a specific type.
		/// </summary>
		/// <returns>Quests with the requested type.</returns>
		/// <param name="checkParent">If set to <c>true</c> check parent and child types; otherwise, check exact type.</param>
		/// <param name="questType">Quest type.</param>
		/// <param name="ignoreConditions">If set to <c>true</c> ignore the quests conditions.</param>
		public List<QuestSetting> GetAvailableQuests(bool checkParent, QuestType questType, bool ignoreConditions)
		{
			var list = new List<QuestSetting>();
			this.GetAvailableQuests(checkParent, questType, ignoreConditions, ref list);
			return list;
		}
		
		/// <summary>
		/// Gets the available quests of a specific type.
		/// </summary>
		/// <returns>Quests with the requested type.</returns>
		/// <param name="checkParent">If set to <c>true</c> check parent and child types; otherwise, check exact type.</param>
		/// <param name="questType">Quest type.</param>
		/// <param name="ignoreConditions">If set to <c>true</c> ignore the quests conditions.</param>
		/// <param name="list">Will be filled with quests of the requested type.</param>
		public void GetAvailableQuests(bool checkParent, QuestType questType, bool ignoreConditions, ref List<QuestSetting> list)
		{
			var leader = ORK.Game.ActiveGroup.Leader;
			
			// Goes through all configured quests, not just the player's, listing those that could
			// be added now.
			for(int n = 0; n < ORK.Quests.Count; n++)
			{
				var quest = ORK.Quests.Get(n);
				if (this.CanAddQuest(quest))
				{
					if ((questType == null || 
					    quest.IsType(questType, checkParent)) &&
					    (ignoreConditions ||
					    quest.CheckConditions(leader)))
					{
						list.Add(quest);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets the texture icon of a given quest.
		/// </summary>
		/// <returns>The quest icon.</returns>
		/// <param name="quest">Quest.</param>
		public Texture GetQuestIcon(QuestSetting quest)
		{
			Quest playerQuest;
			// The player's quest icon is used when present, otherwise the setting's own icon.
			if (this.quests.TryGetValue(quest, out playerQuest))
			{
				return playerQuest.GetIconTexture();
			}
			return quest.GetIconTexture();
		}
		
		/// <summary>
		/// Gets the texture icon of a given task.
		/// </summary>
		/// <returns>The task icon.</returns>
		/// <param name="task">Task.</param>
		public Texture GetTaskIcon(QuestTaskSetting task)
		{
			var playerTask = this.GetTask(task);
			if (playerTask != null)
			{
				return playerTask.GetIconTexture();
			}
			return task.GetIconTexture();
		}
		
		// --------------------------------------------------
		// update
		// --------------------------------------------------
		
		/// <summary>
		/// Resets the navigation markers.
		/// </summary>
		public void ResetNavigationMarkers()
		{
			// Scene markers are only touched in play mode.
			if (Application.isPlaying)
			{
				ORK.Game.Scene.ClearQuestMarkers();
				
				foreach(var quest in this.quests)
				{
					if (quest.Value.IsActive())
					{
						var list = quest.Value.GetNavigationMarkers();
						if (list.Count > 0)
						{
							// Only active quests with at least one marker are set.
							ORK.Game.Scene.SetQuestMarkers(quest.Key, list);
						}
					}
				}
			}
		}
		
		// --------------------------------------------------
		// save / load
		// --------------------------------------------------
		
		/// <summary>
		/// Collects data for savegame and returns it's class object.
		/// </summary>
		/// <returns>Savegame class object (DataObject).</returns>
		public DataObject SaveGame()
		{
			var data = new DataObject();
			
			var questData = new Dictionary<string, DataObject>();
			foreach (var quest in this.quests)
			{
				// Quests are keyed by setting GUID; Add would throw if two settings shared a GUID.
				questData.Add(quest.Key.GUID, quest.Value.SaveGame());
			}
			data.SetData(questData, typeof(DataObject));
			
			// The key is only written when there are entries; LoadGame accepts a missing key.
			if (this.addedQuests.Count > 0)
			{
				var guids = new string[this.addedQuests.Count];
				for(int n = 0; n < this.addedQuests.Count; n++)
				{
					guids[n] = this.addedQuests[n].GUID;
				}
				data.Set("addedQuests", guids);
			}
			
			return data;
		}
		
		/// <summary>
		/// Loads class data from given savegame class object.
		/// </summary>
		/// <param name="data">Savegame class object (DataObject).</param>
		public void LoadGame(DataObject data)
		{
			// Loading always starts from an empty log, even when data is null.
			this.Clear();
			
			if (data != null)
			{
				string[] guids = null;
				data.Get("addedQuests", out guids);
				if (guids != null && guids.Length != 0)
				{
					for(int n = 0; n < guids.Length; n++)
					{
						var quest = ORK.Quests.Get(guids[n]);
						// GUIDs no longer found in the settings are dropped silently.
						if (quest != null)
						{
							this.addedQuests.Add(quest);
						}
					}
				}
				
				var questData = data.GetData<DataObject>(typeof(DataObject));
				if (questData != null && questData.Count > 0)
				{
					foreach(var entry in questData)
					{
						var quest = ORK.Quests.Get(entry.Key);
						if (quest != null)
						{
							this.quests.Add(quest, new Quest(quest, entry.Value));
							// backup for missing added quests
							if (!this.addedQuests.Contains(quest))
							{
								this.addedQuests.Add(quest);
							}
						}
					}
				}
			}
			
			// Loaded quests do not call QuestActivated, so the active set is rebuilt from their
			// states.
			this.UpdateActiveQuestCount();
			this.MarkDataChanged(true);
		}
	}
}
