using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Holds the bestiary information of all combatants.
	/// </summary>
	public class BestiaryHandler : ISaveData
	{
		/// <summary>
		/// Copied from ORK.GameSettings by SetSettings, and refreshed on every Clear and LoadGame.
		/// </summary>
		private BestiarySettings settings;
		private SubTypeHandler<AreaTypeAsset, AreaType> areaTypes;
		private SubTypeHandler<CombatantTypeAsset, CombatantType> combatantTypes;
		
		/// <summary>
		/// The delegate is combined and removed by hand so FireChanged can call it directly and
		/// skip the call when no handler is attached.
		/// </summary>
		private Makinom.Notify changedHandler;
		/// <summary>
		/// Event that gets fired when data has been changed.
		/// </summary>
		public event Makinom.Notify Changed
		{
			add
			{
				this.changedHandler = (Makinom.Notify)System.Delegate.Combine(this.changedHandler, value);
			}
			remove
			{
				this.changedHandler = (Makinom.Notify)System.Delegate.Remove(this.changedHandler, value);
			}
		}
		
		/// <summary>
		/// These are the recorded entries, keyed by CreateKey. Only these are counted, listed,
		/// saved and reported as known.
		/// </summary>
		private Dictionary<string, BestiaryEntry> information;
		/// <summary>
		/// These are pending entries that FindEntry handed out before the combatant was recorded.
		/// AddNew moves one into information, so data set on it before that point is kept.
		/// </summary>
		private Dictionary<string, BestiaryEntry> notAddedInformation;
		
		/// <summary>
		/// When set, the area and type lists are stale. They get rebuilt lazily on the next query,
		/// or when a type handler calls CheckUpdateLists.
		/// </summary>
		private bool dataChanged;
		/// <summary>
		/// This flag is separate from dataChanged so that many changes in one frame raise the
		/// Changed event only once, in FireChanged.
		/// </summary>
		private bool markFireChanged;
		private List<Area> areas;
		private List<Area> newAreas;
		
		/// <summary>
		/// Creates a new instance of the BestiaryHandler class.
		/// </summary>
		public BestiaryHandler()
		{
			this.information = new Dictionary<string, BestiaryEntry>();
			this.notAddedInformation = new Dictionary<string, BestiaryEntry>();
			this.areas = new List<Area>();
			
			this.areaTypes = new SubTypeHandler<AreaTypeAsset, AreaType>(this.CheckUpdateLists);
			this.combatantTypes = new SubTypeHandler<CombatantTypeAsset, CombatantType>(this.CheckUpdateLists);
			
			this.newAreas = new List<Area>();
			
			// SetSettings runs inside Clear. Settings are therefore loaded before any key is
			// built.
			this.Clear();
		}
		
		/// <summary>
		/// Clears the bestiary.
		/// </summary>
		public void Clear()
		{
			// The settings are re-read first, because the separation options in them decide how
			// keys are built.
			this.SetSettings();
			
			this.information.Clear();
			this.notAddedInformation.Clear();
			
			this.areas.Clear();
			
			this.areaTypes.Clear();
			this.combatantTypes.Clear();
			
			this.newAreas.Clear();
			// Passing true makes listeners redraw the emptied bestiary on the next FireChanged.
			this.MarkDataChanged(true);
		}
		
		/// <summary>
		/// Sets the settings from ORK.GameSettings.
		/// </summary>
		public void SetSettings()
		{
			this.settings = ORK.GameSettings.bestiary;
		}
		
		/// <summary>
		/// The bestiary settings.
		/// </summary>
		public BestiarySettings Settings
		{
			get
			{
				return this.settings;
			}
		}
		
		/// <summary>
		/// True if use in battle AI; otherwise False.
		/// </summary>
		public bool UseInBattleAI
		{
			get
			{
				// Both switches must be on. A disabled bestiary is never used by the AI, even if
				// useInBattleAI is set.
				return this.settings.useBestiary && this.settings.useInBattleAI;
			}
		}
		
		/// <summary>
		/// Returns the area types.
		/// </summary>
		public SubTypeHandler<AreaTypeAsset, AreaType> AreaTypes
		{
			get
			{
				return this.areaTypes;
			}
		}
		
		/// <summary>
		/// Returns the combatant types.
		/// </summary>
		public SubTypeHandler<CombatantTypeAsset, CombatantType> CombatantTypes
		{
			get
			{
				return this.combatantTypes;
			}
		}
		
		/// <summary>
		/// True, if there are no bestiary entries.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return this.information.Count == 0;
			}
		}
		
		/// <summary>
		/// The number of bestiary entries.
		/// </summary>
		public int Count
		{
			get
			{
				return this.information.Count;
			}
		}
		
		/// <summary>
		/// Fires the changed event, if needed.
		/// </summary>
		public void FireChanged()
		{
			// The event is raised at most once per mark, and the flag is reset before the handlers
			// run.
			if (this.markFireChanged)
			{
				this.markFireChanged = false;
				if (this.changedHandler != null)
				{
					this.changedHandler();
				}
			}
		}
		
		/// <summary>
		/// Marks the data as changed.
		/// </summary>
		/// <param name="fireChanged">True, to fire changed event, False otherwise.</param>
		public void MarkDataChanged(bool fireChanged)
		{
			this.dataChanged = true;
			// This assigns rather than ORs. A later call with false cancels an event still pending
			// from an earlier call with true.
			this.markFireChanged = fireChanged;
		}
		
		/// <summary>
		/// Checks, if data has been changed.
		/// </summary>
		public void CheckDataChanged()
		{
			// This re-arms the Changed event for data that is still marked stale, including
			// changes marked without firing.
			if (this.dataChanged)
			{
				this.markFireChanged = true;
			}
		}
		
		/// <summary>
		/// Builds the entry key from the combatant's GUID plus one part for each separation option
		/// that is on, always in the order faction, class, level, class level. For example, with
		/// only level and class level separation on, a level 5 combatant at class level 2 gets
		/// "&lt;combatant GUID&gt;;5;2". Keys built under other separation settings will not match,
		/// so changing those options hides existing entries.
		/// </summary>
		private string CreateKey(CombatantSetting combatant, FactionSetting faction, Class useClass, int level, int classLevel)
		{
			string key = combatant.GUID;
			// When no faction is given, the bestiary's default faction setting is used instead.
			if (this.settings.factionSeparation)
			{
				if (faction != null)
				{
					key += ";" + faction.GUID;
				}
				else if (this.settings.faction.StoredAsset != null)
				{
					key += ";" + this.settings.faction.StoredAsset.Settings.GUID;
				}
				else
				{
					key += ";" + ORK.Factions.Get(0).GUID;
				}
			}
			if (this.settings.classSeparation)
			{
				key += ";" + useClass.GUID;
			}
			if (this.settings.levelSeparation)
			{
				key += ";" + level;
			}
			if (this.settings.classLevelSeparation)
			{
				key += ";" + classLevel;
			}
			return key;
		}
		/// <summary>
		/// This must produce the same key as the setting-based overload for the same combatant, or
		/// lookups from either side will miss. An empty class part is used when the combatant has
		/// no current class.
		/// </summary>
		private string CreateKey(Combatant combatant)
		{
			string key = combatant.Setting.GUID;
			if (this.settings.factionSeparation)
			{
				if (combatant.Group.Faction != null)
				{
					key += ";" + combatant.Group.Faction.GUID;
				}
				else if (this.settings.faction.StoredAsset != null)
				{
					key += ";" + this.settings.faction.StoredAsset.Settings.GUID;
				}
				else
				{
					key += ";" + ORK.Factions.Get(0).GUID;
				}
			}
			if (this.settings.classSeparation)
			{
				key += ";" + (combatant.Class.Current != null ? combatant.Class.Current.Settings.GUID : "");
			}
			if (this.settings.levelSeparation)
			{
				key += ";" + combatant.Status.Level;
			}
			if (this.settings.classLevelSeparation)
			{
				key += ";" + combatant.Class.Level;
			}
			return key;
		}
		
		/// <summary>
		/// Passed to both type handlers in the constructor, so they can request a rebuild before
		/// their lists are read.
		/// </summary>
		private void CheckUpdateLists()
		{
			if (this.dataChanged)
			{
				this.UpdateLists();
			}
		}
		/// <summary>
		/// Rebuilds the cached areas, area types and combatant types from every recorded entry.
		/// Pending entries in notAddedInformation are left out.
		/// </summary>
		private void UpdateLists()
		{
			this.areas.Clear();
			
			this.areaTypes.Clear();
			this.combatantTypes.Clear();
			
			this.newAreas.Clear();
			foreach (KeyValuePair<string, BestiaryEntry> kvp in this.information)
			{
				// Each entry's combatant types are collected into the type handler's list.
				kvp.Value.Setting.GetType(this.combatantTypes.Types);
				// A type is listed as new only when its entry holds new content and its status
				// changed.
				if (kvp.Value.IsNewContent && kvp.Value.statusChanged)
				{
					kvp.Value.Setting.GetType(this.combatantTypes.NewTypes);
				}
				
				for (int i = 0; i < kvp.Value.areas.Count; i++)
				{
					// Contains keeps each area listed once, even when several entries share it.
					if (!this.areas.Contains(kvp.Value.areas[i]))
					{
						this.areas.Add(kvp.Value.areas[i]);
						if (kvp.Value.areas[i].HasType)
						{
							this.areaTypes.Add(kvp.Value.areas[i].TypeData);
						}
					}
				}
				
				for (int i = 0; i < kvp.Value.newAreas.Count; i++)
				{
					// Only entries still holding new content add their new areas' types to the
					// new-type list.
					if (kvp.Value.IsNewContent && !this.newAreas.Contains(kvp.Value.newAreas[i]))
					{
						this.newAreas.Add(kvp.Value.newAreas[i]);
						if (kvp.Value.newAreas[i].HasType)
						{
							this.areaTypes.AddNew(kvp.Value.newAreas[i].TypeData);
						}
					}
				}
			}
			
			// This is reset only after a full rebuild, so a rebuild that throws is retried on the
			// next query.
			this.dataChanged = false;
		}
		
		/// <summary>
		/// Returns the bestiary entry for the combatant settings.
		/// </summary>
		/// <returns>The entry, if it exists; otherwise Null.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="faction">The faction.</param>
		/// <param name="useClass">The class.</param>
		/// <param name="level">The level.</param>
		/// <param name="classLevel">The class level.</param>
		public BestiaryEntry GetEntry(CombatantSetting combatant, FactionSetting faction, Class useClass, int level, int classLevel)
		{
			return this.GetEntry(this.CreateKey(combatant, faction, useClass, level, classLevel));
		}
		/// <summary>
		/// Returns the bestiary entry for the combatant.
		/// </summary>
		/// <returns>The entry, if it exists; otherwise Null.</returns>
		/// <param name="combatant">The combatant.</param>
		public BestiaryEntry GetEntry(Combatant combatant)
		{
			return this.GetEntry(this.CreateKey(combatant));
		}
		/// <summary>
		/// Returns the bestiary entry for the combatant.
		/// </summary>
		/// <returns>The entry.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual BestiaryEntry FindEntry(Combatant combatant)
		{
			// Unlike GetEntry, this never returns null. An unknown combatant gets a pending entry
			// that stays out of the bestiary until AddNew records it.
			string key = this.CreateKey(combatant);
			BestiaryEntry entry = null;
			if (this.information.TryGetValue(key, out entry))
			{
				return entry;
			}
			if (this.notAddedInformation.TryGetValue(key, out entry))
			{
				return entry;
			}
			// The pending entry is stored, so repeated calls return the same object.
			entry = new BestiaryEntry(key);
			this.notAddedInformation.Add(key, entry);
			return entry;
		}
		/// <summary>
		/// Returns the bestiary entry for the key.
		/// </summary>
		/// <returns>The entry, if it exists; otherwise Null.</returns>
		/// <param name="key">The key.</param>
		private BestiaryEntry GetEntry(string key)
		{
			BestiaryEntry entry = null;
			if (this.information.TryGetValue(key, out entry))
			{
				return entry;
			}
			return null;
		}
		
		/// <summary>
		/// Returns all entries for the area.
		/// </summary>
		/// <returns>A list of found entries.</returns>
		/// <param name="area">The area; Null for all.</param>
		public List<BestiaryEntry> GetEntriesByArea(Area area)
		{
			List<BestiaryEntry> result = new List<BestiaryEntry>();
			this.GetEntriesByArea(area, ref result);
			return result;
		}
		/// <summary>
		/// Add the entries for the area into a list.
		/// </summary>
		/// <param name="area">The area; Null for all.</param>
		/// <param name="list">The list where the entries get added.</param>
		public void GetEntriesByArea(Area area, ref List<BestiaryEntry> list)
		{
			if (this.dataChanged)
			{
				this.UpdateLists();
			}
			// This is a shortcut. An area missing from the rebuilt area list cannot belong to any
			// entry.
			if (area == null || this.areas.Contains(area))
			{
				foreach (KeyValuePair<string, BestiaryEntry> kvp in this.information)
				{
					// A null area matches every entry, so all entries get listed.
					if (area == null || kvp.Value.areas.Contains(area))
					{
						list.Add(kvp.Value);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns all entries for the combatant type.
		/// </summary>
		/// <returns>A list of found entries.</returns>
		/// <param name="checkParent">True, to check sub types, False otherwise.</param>
		/// <param name="combatantType">The combatant type; Null for all.</param>
		public List<BestiaryEntry> GetEntriesByType(bool checkParent, CombatantType combatantType)
		{
			List<BestiaryEntry> result = new List<BestiaryEntry>();
			this.GetEntriesByType(checkParent, combatantType, ref result);
			return result;
		}
		/// <summary>
		/// Add the entries for the combatant type into a list.
		/// </summary>
		/// <param name="checkParent">True, to check sub types, False otherwise.</param>
		/// <param name="combatantType">The combatant type; Null for all.</param>
		/// <param name="list">The list where the entries get added.</param>
		public void GetEntriesByType(bool checkParent, CombatantType combatantType, ref List<BestiaryEntry> list)
		{
			if (this.dataChanged)
			{
				this.UpdateLists();
			}
			foreach (KeyValuePair<string, BestiaryEntry> kvp in this.information)
			{
				// Type checks use the combatant setting, so entries split by faction, class or
				// level are each listed.
				if (combatantType == null ||
					kvp.Value.Setting.IsType(combatantType, checkParent))
				{
					list.Add(kvp.Value);
				}
			}
		}
		
		/// <summary>
		/// Adds the given area to the specified entry.
		/// </summary>
		/// <param name="key">The entry key.</param>
		/// <param name="area">The area.</param>
		private void AddArea(string key, Area area)
		{
			// Areas are added only to recorded entries. A null area or an unknown key leaves the
			// entry unchanged.
			if (area != null && this.information.ContainsKey(key))
			{
				if (this.information[key].areas.Contains(area) == false)
				{
					this.information[key].areas.Add(area);
					this.information[key].newAreas.Add(area);
					// New content is marked only when the area was actually added.
					MarkNewContent.Bestiary.MarkEachAdd(this.information[key]);
				}
			}
			// The lists are marked stale even when nothing was added.
			this.MarkDataChanged(true);
		}
		
		/// <summary>
		/// Returns the found areas.
		/// </summary>
		/// <returns>The areas.</returns>
		/// <param name="checkParent">True, to check sub types, False otherwise.</param>
		/// <param name="type">The type.</param>
		public List<Area> GetAreasByType(bool checkParent, AreaType type)
		{
			List<Area> result = new List<Area>();
			this.GetAreasByType(checkParent, type, ref result);
			return result;
		}
		
		/// <summary>
		/// Adds the found areas into a list.
		/// </summary>
		/// <param name="checkParent">True, to check sub types, False otherwise.</param>
		/// <param name="type">The type; Null for all.</param>
		/// <param name="list">The list where the results get added.</param>
		public void GetAreasByType(bool checkParent, AreaType type, ref List<Area> list)
		{
			if (this.dataChanged)
			{
				this.UpdateLists();
			}
			// The shortcut through areaTypes is skipped when checkParent is set, because an area
			// whose type is a sub type of the given type may match while the given type itself was
			// never listed.
			if (type == null || checkParent || this.areaTypes.Contains(type))
			{
				for (int i = 0; i < this.areas.Count; i++)
				{
					if ((type == null || this.areas[i].TypeData == type) ||
						(checkParent && this.areas[i].HasType && this.areas[i].TypeData.IsSubTypeOf(type)))
					{
						list.Add(this.areas[i]);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns if the area is a new area.
		/// </summary>
		/// <returns>True if the area is a new area; False otherwise.</returns>
		/// <param name="area">The area.</param>
		public bool HasNewArea(Area area)
		{
			// This reads the cached newAreas list as it stands, without triggering a rebuild.
			for (int i = 0; i < this.newAreas.Count; i++)
			{
				if (this.newAreas[i] == area)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Returns if the combatant has an entry.
		/// </summary>
		/// <returns>True, if known; False otherwise.</returns>
		/// <param name="combatant">The combatant settings.</param>
		/// <param name="faction">The faction.</param>
		/// <param name="useClass">The class.</param>
		/// <param name="level">The level.</param>
		/// <param name="classLevel">The class level.</param>
		public bool IsKnown(CombatantSetting combatant, FactionSetting faction, Class useClass, int level, int classLevel)
		{
			return this.IsKnown(this.CreateKey(combatant, faction, useClass, level, classLevel));
		}
		/// <summary>
		/// Returns if the combatant has an entry.
		/// </summary>
		/// <returns>True, if known; False otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		public bool IsKnown(Combatant combatant)
		{
			return this.IsKnown(this.CreateKey(combatant));
		}
		/// <summary>
		/// Returns if the bestiary entry exists.
		/// </summary>
		/// <returns>True, if known; False otherwise.</returns>
		/// <param name="key">The key.</param>
		private bool IsKnown(string key)
		{
			return this.information.ContainsKey(key);
		}
		
		/// <summary>
		/// Returns if the combatant has a complete entry.
		/// </summary>
		/// <returns>True, if known; False otherwise.</returns>
		/// <param name="combatant">The combatant settings.</param>
		/// <param name="faction">The faction.</param>
		/// <param name="useClass">The class.</param>
		/// <param name="level">The level.</param>
		/// <param name="classLevel">The class level.</param>
		public bool IsComplete(CombatantSetting combatant, FactionSetting faction, Class useClass, int level, int classLevel)
		{
			return this.IsComplete(this.CreateKey(combatant, faction, useClass, level, classLevel));
		}
		/// <summary>
		/// Returns if the combatant has a complete entry.
		/// </summary>
		/// <returns>True, if known; False otherwise.</returns>
		/// <param name="combatant">The combatant.</param>
		public bool IsComplete(Combatant combatant)
		{
			return this.IsComplete(this.CreateKey(combatant));
		}
		/// <summary>
		/// Returns if the bestiary entry is complete.
		/// </summary>
		/// <returns>True, if known; False otherwise.</returns>
		/// <param name="key">The key.</param>
		private bool IsComplete(string key)
		{
			// An unknown key counts as not complete.
			return this.information.ContainsKey(key) &&
				this.information[key].IsComplete;
		}
		
		/// <summary>
		/// Sets the bestiary entry for the combatant to complete.
		/// </summary>
		/// <param name="combatant">The combatant settings.</param>
		/// <param name="faction">The faction.</param>
		/// <param name="useClass">The class.</param>
		/// <param name="level">The level.</param>
		/// <param name="classLevel">The class level.</param>
		/// <param name="areas">The found areas.</param>
		/// <param name="ignoreNotScanable">True to ignore not scanable option; False otherwise.</param>
		/// <param name="ignoreNoEntry">True to ignore no bestiary entry option; False otherwise.</param>
		public void SetComplete(CombatantSetting combatant, FactionSetting faction, Class useClass, int level, int classLevel, List<Area> areas, bool ignoreNotScanable, bool ignoreNoEntry)
		{
			// A combatant that is not scanable gets at most a blank entry, unless
			// ignoreNotScanable is set. The noBestiaryEntry check is then left to AddBlank.
			if (ignoreNotScanable == false && combatant.notScanable)
			{
				this.AddBlank(combatant, faction, useClass, level, classLevel, areas, ignoreNoEntry);
			}
			else if (ignoreNoEntry || combatant.noBestiaryEntry == false)
			{
				this.SetComplete(this.CreateKey(combatant, faction, useClass, level, classLevel), areas);
			}
		}
		/// <summary>
		/// Sets the bestiary entry for the combatant to complete.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="areas">The found areas.</param>
		/// <param name="ignoreNotScanable">True to ignore not scanable option; False otherwise.</param>
		/// <param name="ignoreNoEntry">True to ignore no bestiary entry option; False otherwise.</param>
		public void SetComplete(Combatant combatant, List<Area> areas, bool ignoreNotScanable, bool ignoreNoEntry)
		{
			if (ignoreNotScanable == false && combatant.Setting.notScanable)
			{
				this.AddBlank(combatant, areas, ignoreNoEntry);
			}
			else if (ignoreNoEntry || combatant.Setting.noBestiaryEntry == false)
			{
				this.SetComplete(this.CreateKey(combatant), areas);
			}
		}
		/// <summary>
		/// This does nothing while the bestiary is off. Otherwise the entry is created if needed,
		/// the areas are merged in without duplicates, and the entry is marked complete.
		/// </summary>
		private void SetComplete(string key, List<Area> areas)
		{
			if (this.settings.useBestiary)
			{
				this.AddNew(key);
				for (int i = 0; i < areas.Count; i++)
				{
					if (this.information[key].areas.Contains(areas[i]) == false)
					{
						this.information[key].areas.Add(areas[i]);
						this.information[key].newAreas.Add(areas[i]);
					}
				}
				// The flag is set directly, without CheckComplete, and without the completed
				// notification that the learn methods show.
				this.information[key].IsComplete = true;
				this.MarkDataChanged(true);
			}
		}
		
		/// <summary>
		/// Adds a blank entry, if not already added.
		/// </summary>
		/// <param name="combatant">The combatant settings.</param>
		/// <param name="faction">The faction.</param>
		/// <param name="useClass">The class.</param>
		/// <param name="level">The level.</param>
		/// <param name="classLevel">The class level.</param>
		/// <param name="areas">The found areas.</param>
		/// <param name="ignoreNoEntry">True to ignore no bestiary entry option; False otherwise.</param>
		public void AddBlank(CombatantSetting combatant, FactionSetting faction, Class useClass, int level, int classLevel, List<Area> areas, bool ignoreNoEntry)
		{
			if (ignoreNoEntry || combatant.noBestiaryEntry == false)
			{
				this.AddBlank(this.CreateKey(combatant, faction, useClass, level, classLevel), areas);
			}
		}
		/// <summary>
		/// Add a blank entry, if not already added.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="areas">The found areas.</param>
		/// <param name="ignoreNoEntry">True to ignore no bestiary entry option; False otherwise.</param>
		public void AddBlank(Combatant combatant, List<Area> areas, bool ignoreNoEntry)
		{
			if (ignoreNoEntry || combatant.Setting.noBestiaryEntry == false)
			{
				this.AddBlank(this.CreateKey(combatant), areas);
			}
		}
		/// <summary>
		/// A blank entry is only added for an unknown key. For an entry that already exists, the
		/// given areas are not merged in.
		/// </summary>
		private void AddBlank(string key, List<Area> areas)
		{
			if (this.settings.useBestiary &&
				this.IsKnown(key) == false)
			{
				this.AddNew(key);
				this.information[key].areas.AddRange(areas);
				this.information[key].newAreas.AddRange(areas);
				this.MarkDataChanged(true);
			}
		}
		
		/// <summary>
		/// Returns the recorded entry for the key and creates it if needed. The first add marks new
		/// content and shows the entry added notification, once per key.
		/// </summary>
		private BestiaryEntry AddNew(string key)
		{
			if (this.IsKnown(key) == false)
			{
				BestiaryEntry entry = null;
				// Any pending entry from FindEntry is reused, so what it learned is kept.
				if (this.notAddedInformation.TryGetValue(key, out entry))
				{
					this.notAddedInformation.Remove(key);
				}
				else
				{
					entry = new BestiaryEntry(key);
				}
				this.information.Add(key, entry);
				
				entry.statusChanged = true;
				MarkNewContent.Bestiary.MarkFirstAdd(entry);
				
				// This notification is shown before the caller goes on to learn any status. An
				// update or completion notification can follow in the same call.
				this.settings.notifications.entryAddedNotification.Show(entry.GetCombatant());
				
				return entry;
			}
			return this.information[key];
		}
		
		/// <summary>
		/// Called when a combatant got encountered.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void Encounter(Combatant combatant)
		{
			// Only enemies of the active group's leader are recorded. Allies and combatants marked
			// with no bestiary entry are ignored.
			if (this.settings.useBestiary &&
				combatant.Setting.noBestiaryEntry == false &&
				combatant.IsEnemy(ORK.Game.ActiveGroup.Leader))
			{
				string key = this.CreateKey(combatant);
				// Learning stops once an entry is complete. The area is still added below.
				if (this.IsComplete(key) == false)
				{
					bool changed = false;
					// With autoAddEntry off, an entry is created only when one of the learn
					// options below is set to Encounter. Encountering a combatant then leaves no
					// entry at all.
					BestiaryEntry entry = this.settings.autoAddEntry ? this.AddNew(key) : null;
					if (combatant.Setting.notScanable == false)
					{
						if (BestiaryLearnType.Encounter == this.settings.statusValue.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							if (entry.status.statusValues == false)
							{
								entry.status.statusValues = true;
								changed = true;
							}
						}
						if (BestiaryLearnType.Encounter == this.settings.equipment.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							if (entry.status.equipment == false)
							{
								entry.status.equipment = true;
								changed = true;
							}
						}
						if (BestiaryLearnType.Encounter == this.settings.attackModifier.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							// SetAll sets changed only when at least one attribute was not known
							// yet.
							entry.status.SetAllAttackModifiers(true, ref changed);
						}
						if (BestiaryLearnType.Encounter == this.settings.defenceModifier.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							entry.status.SetAllDefenceModifiers(true, ref changed);
						}
						if (BestiaryLearnType.Encounter == this.settings.defenceModifierID.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							entry.status.SetAllDefenceModifierIDs(true, ref changed);
						}
						// The entry is flagged as changed once for all the parts learned in this
						// call, not once per part.
						if (changed && entry != null)
						{
							entry.statusChanged = true;
							MarkNewContent.Bestiary.MarkEachChange(entry);
						}
					}
					if (entry != null)
					{
						// Completion is recomputed from the status. A complete entry shows only
						// the completed notification, not the updated one as well.
						entry.CheckComplete();
						if (entry.IsComplete)
						{
							this.settings.notifications.entryCompletedNotification.Show(entry.GetCombatant());
						}
						else if (changed)
						{
							this.settings.notifications.entryUpdatedNotification.Show(entry.GetCombatant());
						}
					}
				}
				
				// This runs even for complete entries, so areas keep being recorded after the
				// stats are fully known.
				this.AddArea(key, ORK.Game.Area);
			}
		}
		/// <summary>
		/// Called when a combatant was attacked.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void Attack(Combatant combatant)
		{
			if (this.settings.useBestiary &&
				combatant.Setting.noBestiaryEntry == false &&
				combatant.IsEnemy(ORK.Game.ActiveGroup.Leader))
			{
				string key = this.CreateKey(combatant);
				if (this.IsComplete(key) == false)
				{
					bool changed = false;
					// Attack modifiers are not learned here. On Attack they are learned one
					// attribute at a time through SetAttackModifier.
					BestiaryEntry entry = this.settings.autoAddEntry ? this.AddNew(key) : null;
					if (combatant.Setting.notScanable == false)
					{
						if (BestiaryLearnType.Attack == this.settings.statusValue.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							if (entry.status.statusValues == false)
							{
								entry.status.statusValues = true;
								changed = true;
							}
						}
						if (BestiaryLearnType.Attack == this.settings.equipment.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							if (entry.status.equipment == false)
							{
								entry.status.equipment = true;
								changed = true;
							}
						}
						if (BestiaryLearnType.Attack == this.settings.defenceModifier.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							entry.status.SetAllDefenceModifiers(true, ref changed);
						}
						if (BestiaryLearnType.Attack == this.settings.defenceModifierID.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							entry.status.SetAllDefenceModifierIDs(true, ref changed);
						}
						if (changed && entry != null)
						{
							entry.statusChanged = true;
							MarkNewContent.Bestiary.MarkEachChange(entry);
						}
					}
					if (entry != null)
					{
						entry.CheckComplete();
						// The data is marked changed even when nothing was learned, so listeners
						// refresh after every attack on a tracked enemy.
						this.MarkDataChanged(true);
						if (entry.IsComplete)
						{
							this.settings.notifications.entryCompletedNotification.Show(entry.GetCombatant());
						}
						else if (changed)
						{
							this.settings.notifications.entryUpdatedNotification.Show(entry.GetCombatant());
						}
					}
				}
			}
		}
		/// <summary>
		/// Sets the attack modifier for the combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="modifierID">The modifier ID.</param>
		/// <param name="attributeID">The attribute ID.</param>
		public void SetAttackModifier(Combatant combatant, int modifierID, int attributeID)
		{
			// Applies only when attack modifiers are learned on Attack. Other learn types are
			// handled by the bulk SetAll calls in the event methods.
			if (this.settings.useBestiary &&
				combatant.Setting.noBestiaryEntry == false &&
				combatant.IsEnemy(ORK.Game.ActiveGroup.Leader) &&
			    BestiaryLearnType.Attack == this.settings.attackModifier.learnOn)
			{
				string key = this.CreateKey(combatant);
				if (this.IsComplete(key) == false)
				{
					bool changed = false;
					// The entry is always created here, even when the combatant is not scanable,
					// so it becomes known without any status learned.
					this.AddNew(key);
					if (combatant.Setting.notScanable == false)
					{
						// SetAttackModifier returns true only when the attribute was newly
						// learned. Only then are new content and the update notification raised.
						if (this.information[key].status.SetAttackModifier(modifierID, attributeID, true))
						{
							changed = true;
							this.information[key].statusChanged = true;
							MarkNewContent.Bestiary.MarkEachChange(this.information[key]);
						}
					}
					this.information[key].CheckComplete();
					this.MarkDataChanged(true);
					if (this.information[key].IsComplete)
					{
						this.settings.notifications.entryCompletedNotification.Show(this.information[key].GetCombatant());
					}
					else if (changed)
					{
						this.settings.notifications.entryUpdatedNotification.Show(this.information[key].GetCombatant());
					}
				}
			}
		}
		/// <summary>
		/// Called when a combatant is attacking.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void AttackedBy(Combatant combatant)
		{
			if (this.settings.useBestiary &&
				combatant.Setting.noBestiaryEntry == false &&
				combatant.IsEnemy(ORK.Game.ActiveGroup.Leader))
			{
				string key = this.CreateKey(combatant);
				if (this.IsComplete(key) == false)
				{
					bool changed = false;
					// Defence modifiers are not learned here. On AttackedBy they are learned per
					// attribute through SetDefenceModifier.
					BestiaryEntry entry = this.settings.autoAddEntry ? this.AddNew(key) : null;
					if (combatant.Setting.notScanable == false)
					{
						if (BestiaryLearnType.AttackedBy == this.settings.statusValue.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							if (entry.status.statusValues == false)
							{
								entry.status.statusValues = true;
								changed = true;
							}
						}
						if (BestiaryLearnType.AttackedBy == this.settings.equipment.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							if (entry.status.equipment == false)
							{
								entry.status.equipment = true;
								changed = true;
							}
						}
						if (BestiaryLearnType.AttackedBy == this.settings.attackModifier.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							entry.status.SetAllAttackModifiers(true, ref changed);
						}
						if (BestiaryLearnType.AttackedBy == this.settings.defenceModifierID.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							entry.status.SetAllDefenceModifierIDs(true, ref changed);
						}
						if (changed && entry != null)
						{
							entry.statusChanged = true;
							MarkNewContent.Bestiary.MarkEachChange(entry);
						}
					}
					if (entry != null)
					{
						entry.CheckComplete();
						this.MarkDataChanged(true);
						if (entry.IsComplete)
						{
							this.settings.notifications.entryCompletedNotification.Show(entry.GetCombatant());
						}
						else if (changed)
						{
							this.settings.notifications.entryUpdatedNotification.Show(entry.GetCombatant());
						}
					}
				}
			}
		}
		/// <summary>
		/// Sets the defence modifier for the combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="modifierID">The modifier ID.</param>
		/// <param name="attributeID">The attribute ID.</param>
		public void SetDefenceModifier(Combatant combatant, int modifierID, int attributeID)
		{
			// This mirrors SetAttackModifier, but applies only when defence modifiers are learned
			// on AttackedBy.
			if (this.settings.useBestiary &&
				combatant.Setting.noBestiaryEntry == false &&
				combatant.IsEnemy(ORK.Game.ActiveGroup.Leader) &&
				BestiaryLearnType.AttackedBy == this.settings.defenceModifier.learnOn)
			{
				string key = this.CreateKey(combatant);
				if (this.IsComplete(key) == false)
				{
					bool changed = false;
					this.AddNew(key);
					if (combatant.Setting.notScanable == false)
					{
						if (this.information[key].status.SetDefenceModifier(modifierID, attributeID, true))
						{
							changed = true;
							this.information[key].statusChanged = true;
							MarkNewContent.Bestiary.MarkEachChange(this.information[key]);
						}
					}
					this.information[key].CheckComplete();
					this.MarkDataChanged(true);
					if (this.information[key].IsComplete)
					{
						this.settings.notifications.entryCompletedNotification.Show(this.information[key].GetCombatant());
					}
					else if (changed)
					{
						this.settings.notifications.entryUpdatedNotification.Show(this.information[key].GetCombatant());
					}
				}
			}
		}
		/// <summary>
		/// Called when a combatant got killed.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void Killed(Combatant combatant)
		{
			if (this.settings.useBestiary &&
				combatant.Setting.noBestiaryEntry == false &&
				combatant.IsEnemy(ORK.Game.ActiveGroup.Leader))
			{
				string key = this.CreateKey(combatant);
				if (this.IsComplete(key) == false)
				{
					bool changed = false;
					BestiaryEntry entry = this.settings.autoAddEntry ? this.AddNew(key) : null;
					if (combatant.Setting.notScanable == false)
					{
						if (BestiaryLearnType.Death == this.settings.statusValue.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							if (entry.status.statusValues == false)
							{
								entry.status.statusValues = true;
								changed = true;
							}
						}
						if (BestiaryLearnType.Death == this.settings.equipment.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							if (entry.status.equipment == false)
							{
								entry.status.equipment = true;
								changed = true;
							}
						}
						if (BestiaryLearnType.Death == this.settings.attackModifier.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							entry.status.SetAllAttackModifiers(true, ref changed);
						}
						if (BestiaryLearnType.Death == this.settings.defenceModifier.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							entry.status.SetAllDefenceModifiers(true, ref changed);
						}
						if (BestiaryLearnType.Death == this.settings.defenceModifierID.learnOn)
						{
							if (entry == null)
							{
								entry = this.AddNew(key);
							}
							entry.status.SetAllDefenceModifierIDs(true, ref changed);
						}
						if (changed && entry != null)
						{
							entry.statusChanged = true;
							MarkNewContent.Bestiary.MarkEachChange(entry);
						}
					}
					if (entry != null)
					{
						entry.CheckComplete();
						this.MarkDataChanged(true);
						if (entry.IsComplete)
						{
							this.settings.notifications.entryCompletedNotification.Show(entry.GetCombatant());
						}
						else if (changed)
						{
							this.settings.notifications.entryUpdatedNotification.Show(entry.GetCombatant());
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Removes the bestiary information of the combatant.
		/// </summary>
		/// <param name="combatant">The combatant settings.</param>
		/// <param name="faction">The faction.</param>
		/// <param name="useClass">The class.</param>
		/// <param name="level">The level.</param>
		/// <param name="classLevel">The class level.</param>
		public void Remove(CombatantSetting combatant, FactionSetting faction, Class useClass, int level, int classLevel)
		{
			this.Remove(this.CreateKey(combatant, faction, useClass, level, classLevel));
		}
		/// <summary>
		/// Removes the bestiary information of the combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public void Remove(Combatant combatant)
		{
			this.Remove(this.CreateKey(combatant));
		}
		/// <summary>
		/// Only recorded entries are removed. A pending entry for the same key stays in
		/// notAddedInformation and is reused by a later AddNew.
		/// </summary>
		private void Remove(string key)
		{
			if (this.settings.useBestiary)
			{
				if (this.information.ContainsKey(key))
				{
					BestiaryEntry entry = this.information[key];
					this.information.Remove(key);
					// The notification gets the removed entry's combatant, which is why the entry
					// is fetched before removal.
					this.MarkDataChanged(true);
					this.settings.notifications.entryRemovedNotification.Show(entry.GetCombatant());
				}
			}
		}
		
		/// <summary>
		/// Saves the game.
		/// </summary>
		public DataObject SaveGame()
		{
			// Only recorded entries are saved, keyed by their entry key. Pending entries are lost
			// on save.
			DataObject data = new DataObject();
			Dictionary<string, DataObject> infos = new Dictionary<string, DataObject>();
			foreach (KeyValuePair<string, BestiaryEntry> kvp in this.information)
			{
				infos.Add(kvp.Key, kvp.Value.SaveGame());
			}
			data.SetData<DataObject>(infos, typeof(DataObject));
			return data;
		}
		
		/// <summary>
		/// Loads the game.
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
			// Clear runs first, so loading null or empty data leaves an empty bestiary rather than
			// the previous one.
			this.Clear();
			if (data != null)
			{
				Dictionary<string, DataObject> infos = data.GetData<DataObject>(typeof(DataObject));
				if (infos != null && infos.Count > 0)
				{
					foreach (KeyValuePair<string, DataObject>kvp in infos)
					{
						BestiaryEntry entry = new BestiaryEntry(kvp.Key, kvp.Value);
						// Entries whose combatant or class cannot be resolved are dropped. Areas
						// and types are rebuilt later, because Clear marked the data as changed.
						if (entry.Setting != null && entry.Class != null)
						{
							this.information.Add(kvp.Key, entry);
						}
					}
				}
			}
		}
	}
}
