/*
 * Keeps the set of known logs and their learned texts, prints notifications and console output
 * when they are learned or forgotten, and persists both to save data. Changes set a dirty flag
 * instead of rebuilding at once: the log-type lists are rebuilt lazily by UpdateLists the next
 * time a reader needs them, and the Changed event fires only when FireChanged is called while a
 * change is pending. A separate list remembers every log ever added, even after it is forgotten,
 * so that a log added a second time is marked as a repeat add rather than a first add.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	public class LogHandler : ISaveData
	{
		public event Notify Changed;
		
		/// <summary>
		/// Filled from the entries by UpdateLists; passed CheckUpdateLists so the handler can ask
		/// for a rebuild, which happens only while data is dirty.
		/// </summary>
		private SubTypeHandler<LogTypeAsset, LogType> logTypes;
		
		private Dictionary<Log, LogEntry> entries = new Dictionary<Log, LogEntry>();
		/// <summary>
		/// Never shrinks when a log or text is forgotten; only Clear and LoadGame reset it.
		/// </summary>
		private List<Log> addedLogs = new List<Log>();
		
		/// <summary>
		/// dataChanged means the type lists are stale; markFireChanged means Changed is still owed
		/// to listeners.
		/// </summary>
		private bool dataChanged = false;
		private bool markFireChanged = false;
		
		public LogHandler()
		{
			this.logTypes = new SubTypeHandler<LogTypeAsset, LogType>(this.CheckUpdateLists);
		}
		
		public void Clear()
		{
			this.entries.Clear();
			this.logTypes.Clear();
			this.addedLogs.Clear();
			
			// Clear also empties addedLogs, so the next add of any log counts as a first add
			// again.
			this.MarkDataChanged(true);
		}
		
		/// <summary>
		/// Resets the flag before invoking, so each batch of changes raises Changed at most once.
		/// </summary>
		public void FireChanged()
		{
			if(this.markFireChanged == true)
			{
				this.markFireChanged = false;
				if(this.Changed != null)
				{
					this.Changed();
				}
			}
		}
		
		public void MarkDataChanged(bool fireChanged)
		{
			this.dataChanged = true;
			// Passing false here also cancels a Changed notification that was still pending.
			this.markFireChanged = fireChanged;
		}
		
		/// <summary>
		/// Re-arms the Changed notification while the lists are still stale.
		/// </summary>
		public void CheckDataChanged()
		{
			if(this.dataChanged == true)
			{
				this.markFireChanged = true;
			}
		}
		
		private void CheckUpdateLists()
		{
			if(this.dataChanged == true)
			{
				this.UpdateLists();
			}
		}
		
		private void UpdateLists()
		{
			this.logTypes.Clear();
			foreach(var pair in this.entries)
			{
				// Types are collected from scratch for each entry; NewTypes only gets the types of
				// entries still showing new content.
				pair.Value.Settings.GetType(LogTypes.Types);
				if(pair.Value.IsNewContent == true)
				{
					pair.Value.Settings.GetType(LogTypes.NewTypes);
				}
			}
			this.dataChanged = false;
		}
		
		public SubTypeHandler<LogTypeAsset, LogType> LogTypes
		{
			get
			{
				return this.logTypes;
			}
		}
		
		public bool IsEmpty
		{
			get
			{
				if(this.dataChanged == true)
				{
					this.UpdateLists();
				}
				return entries.Count == 0;
			}
		}
		
		/// <summary>
		/// Returns true only when the entry had to be created; entry is set in both cases.
		/// </summary>
		private bool CheckAddEntry(Log log, out LogEntry entry)
		{
			if(this.entries.TryGetValue(log, out entry) == false)
			{
				entry = new LogEntry(log);
				this.entries.Add(log, entry);
				
				if(this.addedLogs.Contains(log) == true)
				{
					MarkNewContent.Logs.MarkEachAdd(entry);
				}
				else
				{
					this.addedLogs.Add(log);
					MarkNewContent.Logs.MarkFirstAdd(entry);
				}
				return true;
			}
			return false;
		}
		
		public void Learn(Log log, bool showNotification, bool showConsole)
		{
			var add = this.CheckAddEntry(log, out LogEntry entry);
			// LearnAllTexts returning true marks the entry as having changed content.
			if(entry.LearnAllTexts() == true)
			{
				MarkNewContent.Logs.MarkEachChange(entry);
			}
			
			// Notification settings fall back from the log, to its type, to the global log
			// settings; a new entry shows logAdded and an existing one logUpdated.
			if(showNotification == true)
			{
				if(add == true)
				{
					if(log.ownNotifications == true)
					{
						log.notifications.logAdded.Show(log);
					}
					else if(log.TypeData != null && log.TypeData.ownNotifications == true)
					{
						log.TypeData.notifications.logAdded.Show(log);
					}
					else
					{
						ORK.LogSettings.notifications.logAdded.Show(log);
					}
				}
				else
				{
					if(log.ownNotifications == true)
					{
						log.notifications.logUpdated.Show(log);
					}
					else if(log.TypeData != null && log.TypeData.ownNotifications == true)
					{
						log.TypeData.notifications.logUpdated.Show(log);
					}
					else
					{
						ORK.LogSettings.notifications.logUpdated.Show(log);
					}
				}
			}
			
			if(showConsole == true && ORK.ConsoleSettings.displayLearning == true)
			{
				if(log.ownConsoleLearning == true)
				{
					log.consoleLearning.PrintLearnRange(ORK.Game.ActiveGroup.Leader, log);
				}
				else if(log.TypeData != null && log.TypeData.ownConsoleLearning == true)
				{
					log.TypeData.consoleLearning.PrintLearnRange(ORK.Game.ActiveGroup.Leader, log);
				}
				else
				{
					ORK.ConsoleSettings.learnLog.PrintLearnRange(ORK.Game.ActiveGroup.Leader, log);
				}
			}
			// Marks a change even when the log was already fully known.
			this.MarkDataChanged(true);
		}
		
		public void Forget(Log log, bool showConsole)
		{
			if(this.entries.ContainsKey(log) == true)
			{
				this.entries.Remove(log);
				
				if(showConsole == true && ORK.ConsoleSettings.displayForgetting == true)
				{
					if(log.ownConsoleForgetting == true)
					{
						log.consoleForgetting.PrintForgetRange(ORK.Game.ActiveGroup.Leader, log);
					}
					else if(log.TypeData != null && log.TypeData.ownConsoleForgetting == true)
					{
						log.TypeData.consoleForgetting.PrintForgetRange(ORK.Game.ActiveGroup.Leader, log);
					}
					else
					{
						ORK.ConsoleSettings.forgetLog.PrintForgetRange(ORK.Game.ActiveGroup.Leader, log);
					}
				}
				this.MarkDataChanged(true);
			}
		}
		
		public bool Knows(Log log, bool complete)
		{
			if(this.entries.TryGetValue(log, out LogEntry entry) == true)
			{
				// With complete false any entry counts, otherwise the entry must report itself
				// complete.
				return complete == false ? true : entry.Complete;
			}
			return false;
		}
		
		public bool HasLogs()
		{
			return this.entries.Count > 0;
		}
		
		/// <summary>
		/// Appends to the caller's list without clearing it, skipping entries it already holds; a
		/// null type matches every entry.
		/// </summary>
		public void GetLogsByType(bool checkParent, LogType type, ref List<LogEntry> list)
		{
			if(this.dataChanged == true)
			{
				this.UpdateLists();
			}
			foreach(var pair in this.entries)
			{
				if(list.Contains(pair.Value) == false)
				{
					if(type == null || pair.Value.Settings.IsType(type, checkParent) == true)
					{
						list.Add(pair.Value);
					}
				}
			}
		}
		
		public string GetLogTitle(Log log)
		{
			if(this.dataChanged == true)
			{
				this.UpdateLists();
			}
			
			// Starts from the base name, and each text may rewrite it in turn, so the order of the
			// texts decides which has the last say.
			var result = log.GetBaseName();
			LogEntry entry;
			if(this.entries.TryGetValue(log, out entry) == true)
			{
				if(entry.Settings.invertTextOrder == true)
				{
					for(int i = entry.texts.Count - 1; i >= 0; i--)
					{
						entry.texts[i].GetTitle(ref result);
					}
				}
				else
				{
					for(int i = 0; i < entry.texts.Count; i++)
					{
						entry.texts[i].GetTitle(ref result);
					}
				}
			}
			return result;
		}
		
		public void GetLogContent(Log log, ref UIText title, ref UIContent content)
		{
			if(this.dataChanged == true)
			{
				this.UpdateLists();
			}
			LogEntry entry;
			if(this.entries.TryGetValue(log, out entry) == true)
			{
				title = entry.Settings.GetBaseName();
				if(entry.Settings.invertTextOrder == true)
				{
					for(int i = entry.texts.Count - 1; i >= 0; i--)
					{
						entry.texts[i].GetContent(ref title, ref content);
					}
				}
				else
				{
					for(int i = 0; i < entry.texts.Count; i++)
					{
						entry.texts[i].GetContent(ref title, ref content);
					}
				}
			}
		}
		
		public IPortrait GetLogPortrait(Log log, PortraitTypeAsset portraitType)
		{
			if(this.dataChanged == true)
			{
				this.UpdateLists();
			}
			
			// The last non-null text portrait in iteration order wins; with texts A and B both
			// having one, normal order returns B and inverted order returns A.
			IPortrait portrait = null;
			LogEntry entry;
			if(this.entries.TryGetValue(log, out entry) == true)
			{
				portrait = entry.Settings.GetPortrait(portraitType);
				if(entry.Settings.invertTextOrder == true)
				{
					for(int i = entry.texts.Count - 1; i >= 0; i--)
					{
						var ip = entry.texts[i].GetPortrait(portraitType);
						if(ip != null)
						{
							portrait = ip;
						}
					}
				}
				else
				{
					for(int i = 0; i < entry.texts.Count; i++)
					{
						var ip = entry.texts[i].GetPortrait(portraitType);
						if(ip != null)
						{
							portrait = ip;
						}
					}
				}
			}
			return portrait;
		}
		
		public void LearnText(LogText logText, bool showNotification, bool showConsole)
		{
			var log = logText.TypeData;
			if(log != null)
			{
				var add = this.CheckAddEntry(log, out LogEntry entry);
				// A text that is already known leaves everything unchanged, including the dirty
				// flag.
				if(entry.texts.Contains(logText) == false)
				{
					entry.AddText(logText);
					if(showNotification == true)
					{
						if(add)
						{
							if(log.ownNotifications == true)
							{
								log.notifications.logAdded.Show(log);
							}
							else if(log.TypeData != null && log.TypeData.ownNotifications == true)
							{
								log.TypeData.notifications.logAdded.Show(log);
							}
							else
							{
								ORK.LogSettings.notifications.logAdded.Show(log);
							}
						}
						else
						{
							if(log.ownNotifications == true)
							{
								log.notifications.logUpdated.Show(log);
							}
							else if(log.TypeData != null && log.TypeData.ownNotifications == true)
							{
								log.TypeData.notifications.logUpdated.Show(log);
							}
							else
							{
								ORK.LogSettings.notifications.logUpdated.Show(log);
							}
						}
					}
					
					// Console output uses the text's own setting or the global update setting,
					// with no fallback to the log or its type.
					if(showConsole == true && ORK.ConsoleSettings.displayLearning == true)
					{
						if(logText.ownConsoleLearning == true)
						{
							logText.consoleLearning.PrintLearnRange(ORK.Game.ActiveGroup.Leader, log);
						}
						else
						{
							ORK.ConsoleSettings.learnLogUpdate.PrintLearnRange(ORK.Game.ActiveGroup.Leader, log);
						}
					}
					this.MarkDataChanged(true);
				}
			}
		}
		
		public void ForgetText(LogText logText, bool showConsole)
		{
			var log = logText.TypeData;
			LogEntry entry;
			if(log != null && this.entries.TryGetValue(log, out entry) == true
			   && entry.texts.Contains(logText) == true)
			{
				entry.texts.Remove(logText);
				// Removing the last text removes the whole entry, so Knows then returns false,
				// while addedLogs still lists it.
				if(entry.texts.Count == 0)
				{
					this.entries.Remove(log);
				}
				
				if(showConsole == true && ORK.ConsoleSettings.displayForgetting == true)
				{
					if(logText.ownConsoleForgetting == true)
					{
						logText.consoleForgetting.PrintForgetRange(ORK.Game.ActiveGroup.Leader, log);
					}
					else
					{
						ORK.ConsoleSettings.forgetLogUpdate.PrintForgetRange(ORK.Game.ActiveGroup.Leader, log);
					}
				}
				this.MarkDataChanged(true);
			}
		}
		
		public void ForgetAllTexts()
		{
			// Same as Clear, so it also resets the first-add tracking.
			this.Clear();
		}
		
		public bool KnowsText(LogText logText)
		{
			var log = logText.TypeData;
			LogEntry entry;
			if(log != null && this.entries.TryGetValue(log, out entry) == true)
			{
				return entry.texts.Contains(logText);
			}
			return false;
		}
		
		#region ISaveData implementation
		public DataObject SaveGame()
		{		
			var obj = new DataObject();
			// Saves addedLogs as GUIDs, and each entry's own save data keyed by its log GUID.
			var arr = new string[this.addedLogs.Count];
			for(int i = 0; i < this.addedLogs.Count; i++)
			{
				arr[i] = this.addedLogs[i].GUID;
			}
			obj.Set("addedLogs", arr);
			var objDic = new Dictionary<string, DataObject>();
			foreach(var item in this.entries)
			{
				objDic.Add(item.Key.GUID, item.Value.SaveGame());
			}
			obj.SetData(objDic, typeof(DataObject));
			return obj;
		}
		
		public void LoadGame(DataObject data)
		{
			// Starts from empty; logs whose GUID no longer resolves are skipped.
			this.Clear();
			if(data != null)
			{
				string[] arr = null;
				data.Get("addedLogs", out arr);
				if(arr != null && arr.Length > 0)
				{
					for(int i = 0; i < arr.Length; i++)
					{
						var log = ORK.Logs.Get(arr[i]);
						if(log != null)
						{
							this.addedLogs.Add(log);
						}
					}
				}
				var objDic = data.GetData<DataObject>(typeof(DataObject));
				if(objDic != null && objDic.Count > 0)
				{
					foreach(var item in objDic)
					{
						var log = ORK.Logs.Get(item.Key);
						if(log != null)
						{
							this.entries.Add(log, new LogEntry(log, item.Value));
							// Every restored entry is treated as having been added before, even if
							// the saved list omitted it.
							if(this.addedLogs.Contains(log) == false)
							{
								this.addedLogs.Add(log);
							}
						}
					}
				}
				this.MarkDataChanged(true);
			}
		}
		#endregion
	}
}
