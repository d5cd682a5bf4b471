namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;

	/// <summary>
	/// Bestiary learn setting class.
	/// </summary>
	public class BestiaryLearnSetting : BaseData
	{
		/// <summary>
		/// The combatant of the bestiary entry.
		/// </summary>
		[EditorHelp("Combatant", "Select the combatant used for the bestiary entry.", "")]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();
		/// <summary>
		/// The faction of the bestiary entry.
		/// </summary>
		[EditorHelp("Faction", "Select the faction of the bestiary entry.", "")]
		[EditorCondition("FactionSeparation", true), EditorEndCondition]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		/// <summary>
		/// The class of the bestiary entry.
		/// </summary>
		[EditorHelp("Class", "Select the class of the bestiary entry.\nRefers to the single-class of the combatant.", "")]
		[EditorCondition("ClassSeparation", true), EditorEndCondition]
		public AssetSelection<ClassAsset> useClass = new AssetSelection<ClassAsset>();
		/// <summary>
		/// The level of the bestiary entry.
		/// </summary>
		[EditorHelp("Level", "Set the level of the bestiary entry.", "")]
		[EditorLimit(1), EditorCondition("LevelSeparation", true), EditorEndCondition]
		public int level = 1;
		/// <summary>
		/// The class level of the bestiary entry.
		/// </summary>
		[EditorHelp("Class Level", "Set the level of the bestiary entry.", "")]
		[EditorLimit(1), EditorCondition("ClassLevelSeparation", true), EditorEndCondition]
		public int classLevel = 1;
		
		/// <summary>
		/// Each of these four flags drives an editor condition above, so faction, class, level and
		/// class level are only editable when the game's bestiary settings separate entries by that
		/// value.
		/// </summary>
		public bool FactionSeparation
		{
			get { return ORK.GameSettings.bestiary.factionSeparation; }
		}
		
		public bool ClassSeparation
		{
			get { return ORK.GameSettings.bestiary.classSeparation; }
		}
		
		public bool LevelSeparation
		{
			get { return ORK.GameSettings.bestiary.levelSeparation; }
		}
		
		public bool ClassLevelSeparation
		{
			get { return ORK.GameSettings.bestiary.classLevelSeparation; }
		}
		
		public FactionSetting GetFaction()
		{
			// With no faction asset selected this yields null; there is no default faction.
			return this.faction.StoredAsset != null ? this.faction.StoredAsset.Settings : null;
		}
		
		public Class GetClass()
		{
			// Unlike the faction, a missing class falls back to the first class (index 0), so
			// lookups always get a class.
			return this.useClass.StoredAsset != null ? this.useClass.StoredAsset.Settings : ORK.Classes.Get(0);
		}
		
		/// <summary>
		/// Get the bestiary entry.
		/// </summary>
		public BestiaryEntry Get()
		{
			// Faction, class, level and class level are always passed, even when the matching
			// separation is off. Without a combatant asset the result is null.
			return this.combatant.StoredAsset != null ? 
				ORK.Game.Bestiary.GetEntry(this.combatant.StoredAsset.Settings, 
				                           this.GetFaction(), this.GetClass(),
				                           this.level, this.classLevel) : 
				null;
		}
		
		/// <summary>
		/// Add a non complete or complete bestiary entry on the specified areas.
		/// </summary>
		/// <param name="complete">If set to <c>true</c>, add complete, otherwise add without any knowledge.</param>
		public void Add(bool complete, List<Area> areas, 
			bool ignoreNotScanable, bool ignoreNoEntry)
		{
			// With no combatant selected nothing is added.
			if (this.combatant.StoredAsset != null)
			{
				if (complete)
				{
					ORK.Game.Bestiary.SetComplete(this.combatant.StoredAsset.Settings,
					                              this.GetFaction(), this.GetClass(),
					                              this.level, this.classLevel, areas,
					                              ignoreNotScanable, ignoreNoEntry);
				}
				else
				{
					// Blank entries take no ignoreNotScanable flag; only the complete variant uses
					// it.
					ORK.Game.Bestiary.AddBlank(this.combatant.StoredAsset.Settings,
					                           this.GetFaction(), this.GetClass(),
					                           this.level, this.classLevel, areas,
					                           ignoreNoEntry);
				}
			}
		}
		
		/// <summary>
		/// Remove a bestiary entry.
		/// </summary>
		public void Remove()
		{
			if (this.combatant.StoredAsset != null)
			{
				ORK.Game.Bestiary.Remove(this.combatant.StoredAsset.Settings,
				                         this.GetFaction(), this.GetClass(),
				                         this.level, this.classLevel);
			}
		}
		
		/// <summary>
		/// Returns <c>true</c> if there is a bestiary entry, <c>false</c> otherwise.
		/// </summary>
		public bool IsKnown()
		{
			// Both queries report false when no combatant asset is selected.
			return this.combatant.StoredAsset != null ? 
				ORK.Game.Bestiary.IsKnown(this.combatant.StoredAsset.Settings, 
				                          this.GetFaction(), this.GetClass(),
				                          this.level, this.classLevel) : false;
		}
		
		/// <summary>
		/// Returns <c>true</c> if the bestiary entry is complete, <c>false</c> otherwise.
		/// </summary>
		public bool IsComplete()
		{
			return this.combatant.StoredAsset != null ? 
				ORK.Game.Bestiary.IsComplete(this.combatant.StoredAsset.Settings, 
				                             this.GetFaction(), this.GetClass(),
				                             this.level, this.classLevel) : false;
		}
	}
}
