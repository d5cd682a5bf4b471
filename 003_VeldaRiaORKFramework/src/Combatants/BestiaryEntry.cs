using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A bestiary entry: what is known about a combatant (of a faction, class, level and class level,
	/// as the bestiary separates them) and in which areas it was encountered.
	/// The key is the combatant's GUID, followed by the faction, class, level and class level the
	/// bestiary separates by, each after a ';'.
	/// </summary>
	public class BestiaryEntry : IMarkNewContent, ISaveData, IContent, IPortraitContent
	{
		/// <summary>
		/// The key of the entry.
		/// </summary>
		protected string key = "";

		/// <summary>
		/// The combatant setting.
		/// </summary>
		protected CombatantSetting setting;

		/// <summary>
		/// The faction (with faction separation).
		/// </summary>
		protected FactionSetting faction;

		/// <summary>
		/// The class (with class separation, else the combatant's start class).
		/// </summary>
		protected Class useClass;

		/// <summary>
		/// The level.
		/// </summary>
		protected int level = 1;

		/// <summary>
		/// The class level.
		/// </summary>
		protected int classLevel = 1;

		/// <summary>
		/// The combatant shown for the entry, created on first use.
		/// </summary>
		protected Combatant combatant;

		/// <summary>
		/// True if the entry is complete.
		/// </summary>
		protected bool isComplete = false;

		/// <summary>
		/// True if the entry is new content.
		/// </summary>
		protected bool isNewContent = false;

		/// <summary>
		/// What is known about the combatant's status.
		/// </summary>
		public BestiaryStatus status = new BestiaryStatus();

		/// <summary>
		/// True if the known status changed since the entry was viewed.
		/// </summary>
		public bool statusChanged = false;

		/// <summary>
		/// The areas the combatant was encountered in.
		/// </summary>
		public List<Area> areas = new List<Area>();

		/// <summary>
		/// The areas the combatant was encountered in since the entry was viewed.
		/// </summary>
		public List<Area> newAreas = new List<Area>();

		/// <summary>
		/// Creates an entry of the key.
		/// </summary>
		/// <param name="key">The key.</param>
		public BestiaryEntry(string key)
		{
			this.SetKey(key);
			if (ORK.Game.Area != null)
			{
				this.areas.Add(ORK.Game.Area);
				this.newAreas.Add(ORK.Game.Area);
			}
		}

		/// <summary>
		/// Creates an entry of the key from saved data.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="data">The saved data.</param>
		public BestiaryEntry(string key, DataObject data)
		{
			this.SetKey(key);
			this.LoadGame(data);
		}

		/// <summary>
		/// Reads the combatant, faction, class, level and class level from the key.
		/// </summary>
		/// <param name="key">The key.</param>
		protected virtual void SetKey(string key)
		{
			this.key = key;
			string[] part = key.Split(';');
			int index = 0;
			BestiarySettings settings = ORK.GameSettings.bestiary;
			this.setting = ORK.Combatants.Get(part[index++]);
			if (settings.factionSeparation && index < part.Length)
			{
				this.faction = ORK.Factions.Get(part[index++]);
			}
			if (settings.classSeparation && index < part.Length)
			{
				this.useClass = ORK.Classes.Get(part[index++]);
			}
			else if (this.setting != null)
			{
				this.useClass = this.setting.GetStartClass();
			}
			if (settings.levelSeparation && index < part.Length)
			{
				int.TryParse(part[index++], out this.level);
			}
			else if (this.setting != null)
			{
				this.level = this.setting.startLevel;
			}
			if (settings.classLevelSeparation && index < part.Length)
			{
				int.TryParse(part[index++], out this.classLevel);
			}
			else if (this.setting != null)
			{
				this.classLevel = this.setting.startClassLevel;
			}
		}

		/// <summary>
		/// Gets the combatant setting, null if the key's combatant isn't found.
		/// </summary>
		public virtual CombatantSetting Setting
		{
			get { return this.setting; }
		}

		/// <summary>
		/// Gets the class, null if not found.
		/// </summary>
		public virtual Class Class
		{
			get { return this.useClass; }
		}

		/// <summary>
		/// Gets or sets if the entry is complete (setting it marks the entry complete without checking what is known).
		/// </summary>
		public virtual bool IsComplete
		{
			get { return this.isComplete; }
			set { this.isComplete = value; }
		}

		/// <summary>
		/// Checks if everything about the combatant is known.
		/// </summary>
		public virtual void CheckComplete()
		{
			this.isComplete = this.status.IsComplete();
		}

		/// <summary>
		/// Gets the combatant shown for the entry (created with the entry's faction, class and levels).
		/// </summary>
		public virtual Combatant GetCombatant()
		{
			if (this.combatant == null && this.setting != null)
			{
				this.combatant = new Combatant(this.setting, new Group(this.faction), false, false);
				this.combatant.Init(this.level, this.classLevel, this.useClass, false, true, false, true, false, false);
				this.combatant.Bestiary = this;
			}
			return this.combatant;
		}

		#region Content
		/// <summary>
		/// Gets the ID of the entry's combatant setting, -1 if the setting doesn't exist.
		/// </summary>
		public virtual int ID
		{
			get { return this.setting != null ? this.setting.ID : -1; }
		}

		/// <summary>
		/// Gets the name of the entry's combatant.
		/// </summary>
		public virtual string GetName()
		{
			Combatant shown = this.GetCombatant();
			return shown != null ? shown.GetName() : "";
		}

		/// <summary>
		/// Gets the short name of the entry's combatant.
		/// </summary>
		public virtual string GetShortName()
		{
			Combatant shown = this.GetCombatant();
			return shown != null ? shown.GetShortName() : "";
		}

		/// <summary>
		/// Gets the description of the entry's combatant.
		/// </summary>
		public virtual string GetDescription()
		{
			Combatant shown = this.GetCombatant();
			return shown != null ? shown.GetDescription() : "";
		}

		/// <summary>
		/// Gets the icon sprite of the entry's combatant.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			Combatant shown = this.GetCombatant();
			return shown != null ? shown.GetIconSprite() : null;
		}

		/// <summary>
		/// Gets the icon texture of the entry's combatant.
		/// </summary>
		public virtual Texture GetIconTexture()
		{
			Combatant shown = this.GetCombatant();
			return shown != null ? shown.GetIconTexture() : null;
		}

		/// <summary>
		/// Gets the icon text code of the entry's combatant.
		/// </summary>
		public virtual string GetIconTextCode()
		{
			Combatant shown = this.GetCombatant();
			return shown != null ? shown.GetIconTextCode() : "";
		}

		/// <summary>
		/// Gets the custom content of the entry's combatant.
		/// </summary>
		/// <param name="contentKey">The content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			Combatant shown = this.GetCombatant();
			return shown != null ? shown.GetCustomContent(contentKey) : "";
		}

		/// <summary>
		/// Gets the portrait of the entry's combatant, null if none.
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			Combatant shown = this.GetCombatant();
			return shown != null ? shown.GetPortrait(portraitType) : null;
		}
		#endregion

		/// <summary>
		/// Adds the area the combatant was encountered in.
		/// </summary>
		/// <param name="area">The area.</param>
		public virtual void AddArea(Area area)
		{
			if (area != null && !this.areas.Contains(area))
			{
				this.areas.Add(area);
				this.newAreas.Add(area);
			}
		}

		#region New content
		/// <summary>
		/// Gets or sets if the entry is new content.
		/// </summary>
		public virtual bool IsNewContent
		{
			get { return this.isNewContent; }
			set
			{
				this.isNewContent = value;
				if (!value)
				{
					this.statusChanged = false;
					this.newAreas.Clear();
				}
			}
		}

		/// <summary>
		/// Unmarks the new content.
		/// </summary>
		/// <param name="value">The unmarking origin.</param>
		public virtual void UnmarkNewContent(object value)
		{
			this.IsNewContent = false;
		}

		/// <summary>
		/// Marks the entry as new content when added the first time.
		/// </summary>
		public virtual bool MarkFirstAdd()
		{
			return MarkNewContent.Bestiary.MarkFirstAdd(this);
		}

		/// <summary>
		/// Marks the entry as new content when added.
		/// </summary>
		public virtual bool MarkEachAdd()
		{
			return MarkNewContent.Bestiary.MarkEachAdd(this);
		}

		/// <summary>
		/// Marks the entry as new content when changed.
		/// </summary>
		public virtual bool MarkEachChange()
		{
			this.statusChanged = true;
			return MarkNewContent.Bestiary.MarkEachChange(this);
		}

		/// <summary>
		/// Unmarks the new content when viewed.
		/// </summary>
		/// <param name="owner">The viewing combatant.</param>
		/// <param name="value">The viewing origin.</param>
		public virtual bool UnmarkView(Combatant owner, object value)
		{
			return MarkNewContent.Bestiary.UnmarkView(this, value);
		}

		/// <summary>
		/// Unmarks the new content when selected.
		/// </summary>
		/// <param name="owner">The selecting combatant.</param>
		/// <param name="value">The selection origin.</param>
		public virtual bool UnmarkSelection(Combatant owner, object value)
		{
			return MarkNewContent.Bestiary.UnmarkSelection(this, value);
		}
		#endregion

		#region Save game
		/// <summary>
		/// Saves the entry.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("status", this.status.SaveGame());
			data.Set("complete", this.isComplete);
			data.Set("newContent", this.isNewContent);
			data.Set("statusChanged", this.statusChanged);
			string[] areaGUIDs = new string[this.areas.Count];
			for (int i = 0; i < areaGUIDs.Length; i++)
			{
				areaGUIDs[i] = this.areas[i].GUID;
			}
			data.Set("areas", areaGUIDs);
			return data;
		}

		/// <summary>
		/// Loads the entry.
		/// </summary>
		/// <param name="data">The saved data.</param>
		public virtual void LoadGame(DataObject data)
		{
			if (data == null)
			{
				return;
			}
			if (data.Contains<DataObject>("status"))
			{
				this.status = new BestiaryStatus(data.GetFile("status"));
			}
			data.Get("complete", ref this.isComplete);
			data.Get("newContent", ref this.isNewContent);
			data.Get("statusChanged", ref this.statusChanged);
			string[] areaGUIDs = null;
			if (data.Get("areas", ref areaGUIDs) && areaGUIDs != null)
			{
				this.areas.Clear();
				for (int i = 0; i < areaGUIDs.Length; i++)
				{
					Area area = ORK.Areas.Get(areaGUIDs[i]);
					if (area != null)
					{
						this.areas.Add(area);
					}
				}
			}
		}
		#endregion
	}
}
