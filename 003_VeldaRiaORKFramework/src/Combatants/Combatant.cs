using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A combatant, created from a combatant setting.
	/// Holds the combatant's parts (status, abilities, equipment, battle, actions, AI, animations,
	/// object, shortcuts, UI and events) and hands them on to the code that uses them.
	/// </summary>
	public class Combatant : IGUID, IContent, IPortraitContent, IStatusBonus, ICustomTextCodes, ICustomSettings
	{
		/// <summary>
		/// The combatant's setting.
		/// </summary>
		protected CombatantSetting setting;

		/// <summary>
		/// The GUID of the combatant.
		/// </summary>
		protected string guid = "";

		/// <summary>
		/// The group of the combatant.
		/// </summary>
		protected Group group;

		/// <summary>
		/// The combatant's own inventory (only used with individual inventories).
		/// </summary>
		protected Inventory inventory;

		/// <summary>
		/// The class handler.
		/// </summary>
		protected CombatantClass classHandler;

		/// <summary>
		/// The status handler.
		/// </summary>
		protected CombatantStatus status;

		/// <summary>
		/// The ability handler.
		/// </summary>
		protected CombatantAbilities abilities;

		/// <summary>
		/// The equipment handler.
		/// </summary>
		protected CombatantEquipment equipment;

		/// <summary>
		/// The battle handler.
		/// </summary>
		protected CombatantBattle battle;

		/// <summary>
		/// The action handler.
		/// </summary>
		protected CombatantActions actions;

		/// <summary>
		/// The AI handler.
		/// </summary>
		protected CombatantAI ai;

		/// <summary>
		/// The animation handler.
		/// </summary>
		protected CombatantAnimations animations;

		/// <summary>
		/// The game object handler.
		/// </summary>
		protected CombatantObject objectHandler;

		/// <summary>
		/// The shortcut handler.
		/// </summary>
		protected CombatantShortcuts shortcuts;

		/// <summary>
		/// The UI handler.
		/// </summary>
		protected CombatantUI ui;

		/// <summary>
		/// The event handler.
		/// </summary>
		protected CombatantEventHandler eventHandler;

		/// <summary>
		/// The grid handler, created on first use.
		/// </summary>
		protected CombatantGrid grid;

		/// <summary>
		/// The combatant's own console (only with combatant consoles).
		/// </summary>
		protected ConsoleHandler console;

		/// <summary>
		/// The combatant's research, created on first use.
		/// </summary>
		protected CombatantResearch research;

		/// <summary>
		/// The combatant's object variables (only with object variables).
		/// </summary>
		protected VariableHandler variableHandler;

		/// <summary>
		/// The combatant's selected data, created on first use.
		/// </summary>
		protected SelectedDataHandler selectedData;

		/// <summary>
		/// The data call using this combatant, created on first use.
		/// </summary>
		protected CombatantDataCall call;

		/// <summary>
		/// The combatant's body parts.
		/// </summary>
		protected List<CombatantBodyPart> bodyParts;

		/// <summary>
		/// The bestiary entry of the combatant.
		/// </summary>
		protected BestiaryEntry bestiary;

		/// <summary>
		/// True once Init has been done.
		/// </summary>
		protected bool isInitialized = false;

		/// <summary>
		/// The counter added to the name (e.g. 'A', 'B' for multiple enemies of the same kind).
		/// </summary>
		protected string nameCount = "";

		/// <summary>
		/// The name given by the player, replaces the setting's name if set.
		/// </summary>
		protected string renameableName = "";

		/// <summary>
		/// True if the combatant is only temporary (e.g. removed after battle).
		/// </summary>
		protected bool isTemporary = false;

		/// <summary>
		/// True if the combatant is passive (doesn't take part in battle actions).
		/// </summary>
		protected bool isPassive = false;

		/// <summary>
		/// True if a passive combatant must still be defeated to end the battle.
		/// </summary>
		protected bool passiveMustDefeat = false;

		/// <summary>
		/// True if the combatant is aggressive.
		/// </summary>
		protected bool isAggressive = false;

		/// <summary>
		/// The combatant's own input ID, -1 to use the group's input ID.
		/// </summary>
		protected int inputID = -1;

		/// <summary>
		/// The instances of the setting's custom settings (by GUID and name), null if the setting has none.
		/// </summary>
		protected Dictionary<string, ICustomSettingsInstance> customSettings;

		/// <summary>
		/// Creates an empty combatant, initialized by BaseInit and Init (e.g. by a body part).
		/// </summary>
		public Combatant()
		{
		}

		/// <summary>
		/// Creates a new combatant from its setting in the group.
		/// Call Init afterwards to set its level, class, status values, abilities, inventory and equipment.
		/// </summary>
		/// <param name="setting">The combatant's setting.</param>
		/// <param name="group">The group the combatant belongs to.</param>
		/// <param name="showNotification">True, if notifications should be shown.</param>
		/// <param name="showConsole">True, if console logs should be shown.</param>
		public Combatant(CombatantSetting setting, Group group, bool showNotification, bool showConsole)
		{
			this.BaseInit(setting, group, showNotification, showConsole, false);
		}

		/// <summary>
		/// Creates a combatant from saved data.
		/// </summary>
		/// <param name="data">The combatant's saved data.</param>
		/// <param name="loadPosition">True, if the stored position is loaded.</param>
		/// <param name="group">The group the combatant belongs to.</param>
		public Combatant(DataObject data, bool loadPosition, Group group)
		{
			string settingGUID = "";
			int level = 1;
			int classLevel = 1;
			data.Get("guid", ref settingGUID);
			data.Get("level", ref level);
			data.Get("classLevel", ref classLevel);
			this.BaseInit(ORK.Combatants.Get(settingGUID), group, false, false, true);
			this.Init(level, classLevel, null, true, false, false, false, false, true);
			this.LoadGame(data);
			if (loadPosition)
			{
				this.objectHandler.LoadPosition(data);
			}
		}

		/// <summary>
		/// Creates the combatant's parts from its setting and sets its group.
		/// </summary>
		/// <param name="cs">The combatant's setting.</param>
		/// <param name="group">The combatant's group.</param>
		/// <param name="showNotification">True, if notifications should be shown.</param>
		/// <param name="showConsole">True, if console logs should be shown.</param>
		/// <param name="loadGame">True, if loading game.</param>
		public virtual void BaseInit(CombatantSetting cs, Group group, bool showNotification, bool showConsole, bool loadGame)
		{
			this.setting = cs;
			this.guid = ORK.Game.Combatants.CreateGUID();
			this.classHandler = new CombatantClass(this);
			this.status = new CombatantStatus(this);
			this.status.InitMinMax();
			this.abilities = new CombatantAbilities(this);
			this.equipment = new CombatantEquipment(this);
			this.battle = new CombatantBattle(this);
			this.actions = new CombatantActions(this);
			this.ai = new CombatantAI(this);
			this.animations = new CombatantAnimations(this);
			this.objectHandler = new CombatantObject(this);
			this.shortcuts = new CombatantShortcuts(this);
			this.ui = new CombatantUI(this);
			this.eventHandler = new CombatantEventHandler(this);
			if (ORK.ConsoleSettings.useCombatantConsoles)
			{
				this.console = new ConsoleHandler(true);
			}
			if (ORK.InventorySettings.IsIndividual())
			{
				this.inventory = new Inventory(this);
			}

			if (loadGame == false)
			{
				this.abilities.InitAttacks();
				this.ai.Init();
				this.customSettings = this.setting.customSettings.CreateInstances(this);
			}
			this.group = group;
			if (this.group != null)
			{
				this.group.Abilities.Changed += this.abilities.GroupAbilitiesChanged;
			}
			this.battle.InitBattleMenu();
			if (this.setting.AI.aggressionType == AggressionType.Always)
			{
				this.ChangeAggressionState(null, true, false, false);
			}
			this.setting.PrefabRegisterStatusChanges(this, this.objectHandler);
			if (!this.setting.useRandomPortraitSet)
			{
				this.ui.CheckUsedPortraitSet();
				this.setting.PortraitRegisterStatusChanges(this, this.ui);
			}
			this.setting.ReactionPortraits.Register(this);
		}

		/// <summary>
		/// Initializes the combatant: class, status values, abilities, equipment, inventory and status effects.
		/// </summary>
		/// <param name="level">The level of this combatant.</param>
		/// <param name="classLevel">The class level of this combatant.</param>
		/// <param name="startClass">The start class of this combatant.</param>
		/// <param name="isLoading">True, if loading.</param>
		/// <param name="learnAbilities">True, if should learn abilities.</param>
		/// <param name="useStartInventory">True, if start inventory should be used.</param>
		/// <param name="useStartEquipment">True, if start equipment should be used.</param>
		/// <param name="useInitSchematic">True, if init schematic should be used.</param>
		/// <param name="useStatusEffects">True, if status effects should be used.</param>
		public virtual void Init(int level, int classLevel, Class startClass, bool isLoading, bool learnAbilities, bool useStartInventory,
			bool useStartEquipment, bool useInitSchematic, bool useStatusEffects)
		{
			if (isLoading)
			{
				this.shortcuts.Init(this.classHandler.CurrentSettings, false);
			}
			else
			{
				this.classHandler.Init(startClass, classLevel, isLoading);
			}
			if (learnAbilities)
			{
				this.abilities.UpdateSingleClassAbilities();
			}
			this.equipment.CheckAvailableSlots(false);
			this.status.Init(level);
			if (learnAbilities)
			{
				this.setting.abilityDevelopment.Init(this, false);
				this.classHandler.InitAbilities();
			}
			this.status.ResetStatus(false);
			this.status.SetConsumableStartValues();
			if (useStartEquipment)
			{
				for (int i = 0; i < this.setting.startEquipment.Length; i++)
				{
					if (this.setting.startEquipment[i].EquipOn(this))
					{
						break;
					}
				}
			}
			this.status.ResetStatus(false);
			this.equipment.CheckAvailableSlots(true);
			this.status.SetConsumableStartValues();
			if (isLoading == false)
			{
				this.status.CheckDeath();
			}
			if (useStatusEffects)
			{
				ORK.StatusEffects.CheckAuto(this);
				if (this.isInitialized)
				{
					ORK.StatusEffects.UnregisterStatusChanges(this);
				}
				ORK.StatusEffects.RegisterStatusChanges(this);
			}
			if (useStartInventory)
			{
				this.setting.startInventory.GetStart(this);
				if (this.setting.replaceDefaultStartInventory == false)
				{
					ORK.Combatants.startInventory.GetStart(this);
				}
			}
			if (this.setting.bodyPart.Length > 0)
			{
				this.AddBodyParts(this.setting.bodyPart);
			}
			this.shortcuts.RegisterChanges();
			this.actions.InitActionCombos();
			this.isInitialized = true;
			if (useStatusEffects)
			{
				this.status.Effects.SetStartEffects();
			}
			if (this.variableHandler == null && this.setting.ObjectVariables.useObjectVariables)
			{
				this.variableHandler = this.setting.ObjectVariables.objectVariables.GetHandler();
				this.variableHandler.Changed += this.eventHandler.FireVariablesChanged;
			}
			if (useInitSchematic)
			{
				this.setting.schematicSettings.InitSchematics.StartSchematic(this, null);
			}
			this.FireGroupChanged();
		}

		#region Parts
		/// <summary>
		/// Gets the combatant's setting.
		/// </summary>
		public virtual CombatantSetting Setting
		{
			get { return this.setting; }
		}

		/// <summary>
		/// Gets the class handler.
		/// </summary>
		public virtual CombatantClass Class
		{
			get { return this.classHandler; }
		}

		/// <summary>
		/// Gets the status handler (status values, level, effects, modifiers).
		/// </summary>
		public virtual CombatantStatus Status
		{
			get { return this.status; }
		}

		/// <summary>
		/// Gets the ability handler.
		/// </summary>
		public virtual CombatantAbilities Abilities
		{
			get { return this.abilities; }
		}

		/// <summary>
		/// Gets the equipment handler.
		/// </summary>
		public virtual CombatantEquipment Equipment
		{
			get { return this.equipment; }
		}

		/// <summary>
		/// Gets the battle handler.
		/// </summary>
		public virtual CombatantBattle Battle
		{
			get { return this.battle; }
		}

		/// <summary>
		/// Gets the action handler.
		/// </summary>
		public virtual CombatantActions Actions
		{
			get { return this.actions; }
		}

		/// <summary>
		/// Gets the AI handler.
		/// </summary>
		public virtual CombatantAI AI
		{
			get { return this.ai; }
		}

		/// <summary>
		/// Gets the animation handler.
		/// </summary>
		public virtual CombatantAnimations Animations
		{
			get { return this.animations; }
		}

		/// <summary>
		/// Gets the game object handler.
		/// </summary>
		public virtual CombatantObject Object
		{
			get { return this.objectHandler; }
		}

		/// <summary>
		/// Gets the shortcut handler.
		/// </summary>
		public virtual CombatantShortcuts Shortcuts
		{
			get { return this.shortcuts; }
		}

		/// <summary>
		/// Gets the UI handler.
		/// </summary>
		public virtual CombatantUI UI
		{
			get { return this.ui; }
		}

		/// <summary>
		/// Gets the event handler.
		/// </summary>
		public virtual CombatantEventHandler Events
		{
			get { return this.eventHandler; }
		}

		/// <summary>
		/// Gets the grid handler.
		/// </summary>
		public virtual CombatantGrid Grid
		{
			get
			{
				if (this.grid == null)
				{
					this.grid = new CombatantGrid(this);
				}
				return this.grid;
			}
		}

		/// <summary>
		/// Gets the combatant's console, or null if combatant consoles aren't used.
		/// </summary>
		public virtual ConsoleHandler Console
		{
			get { return this.console; }
		}

		/// <summary>
		/// Gets the combatant's research (its research trees).
		/// </summary>
		public virtual CombatantResearch Research
		{
			get
			{
				if (this.research == null)
				{
					this.research = new CombatantResearch(this);
				}
				return this.research;
			}
		}

		/// <summary>
		/// True if the combatant's research was created (it has research trees to check).
		/// </summary>
		public virtual bool ResearchInitialized
		{
			get { return this.research != null; }
		}

		/// <summary>
		/// Gets the inventory: the combatant's own with individual inventories, else the group's.
		/// </summary>
		public virtual Inventory Inventory
		{
			get
			{
				if (this.inventory != null)
				{
					return this.inventory;
				}
				return this.Group.Inventory;
			}
		}

		/// <summary>
		/// Gets or sets the game object of the combatant (null if not spawned); setting it replaces the previous game object.
		/// </summary>
		public virtual GameObject GameObject
		{
			get { return this.objectHandler.GameObject; }
			set { this.objectHandler.GameObject = value; }
		}

		/// <summary>
		/// Gets the data call using this combatant as user and target.
		/// </summary>
		public virtual CombatantDataCall Call
		{
			get
			{
				if (this.call == null)
				{
					this.call = new CombatantDataCall(this);
				}
				return this.call;
			}
		}

		/// <summary>
		/// Gets the selected targets of the combatant.
		/// </summary>
		public virtual SelectedTargets SelectedTargets
		{
			get
			{
				if (this.selectedTargets == null)
				{
					this.selectedTargets = new SelectedTargets(this);
				}
				return this.selectedTargets;
			}
		}

		/// <summary>
		/// The selected targets, created on first use.
		/// </summary>
		protected SelectedTargets selectedTargets;

		/// <summary>
		/// Gets or sets the bestiary entry of the combatant.
		/// </summary>
		public virtual BestiaryEntry Bestiary
		{
			get { return this.bestiary; }
			set { this.bestiary = value; }
		}
		#endregion

		#region Group
		/// <summary>
		/// Gets the group of this combatant, can be changed using SetGroup.
		/// </summary>
		public virtual Group Group
		{
			get { return this.group; }
		}

		/// <summary>
		/// True if the combatant is in a group.
		/// </summary>
		public virtual bool HasGroup
		{
			get { return this.group != null; }
		}

		/// <summary>
		/// Returns true, if this combatant is the leader of the group.
		/// </summary>
		public virtual bool IsLeader
		{
			get { return this.Group != null && this.Group.Leader == this; }
		}

		/// <summary>
		/// Gets the faction of the combatant's group.
		/// </summary>
		public virtual FactionSetting Faction
		{
			get { return this.Group.Faction; }
		}

		/// <summary>
		/// Changes the group of this combatant.
		/// The old group's classes, shortcuts, membership and ability subscription are removed.
		/// </summary>
		/// <param name="g">The group to use.</param>
		public virtual void SetGroup(Group g)
		{
			if (this.group != g)
			{
				if (this.HasGroup)
				{
					if (this.group.HasClasses)
					{
						this.group.Classes.RemoveFromCombatant(this);
					}
					this.shortcuts.UnregisterChanges();
					ORK.Access.Group.Remove(this.group, this, false, false, false, false);
					this.group.Abilities.Changed -= this.abilities.GroupAbilitiesChanged;
				}
				this.group = g;
				if (this.HasGroup)
				{
					if (this.group.HasClasses)
					{
						this.group.Classes.AddToCombatant(this);
					}
					this.group.Abilities.Changed += this.abilities.GroupAbilitiesChanged;
				}
				this.battle.InitBattleMenu();
				this.shortcuts.RegisterChanges();
				this.abilities.GroupAbilitiesChanged(this.group);
				this.FireChanged();
				this.FireGroupChanged();
			}
		}

		/// <summary>
		/// Gets the allied state of the combatant towards the player: 0 player, 1 ally, 2 enemy.
		/// </summary>
		/// <returns>The allied state.</returns>
		public virtual int GetGroup()
		{
			if (this.IsPlayerControlled())
			{
				return 0;
			}
			return this.IsEnemy(ORK.Game.ActiveGroup.Leader) ? 2 : 1;
		}

		/// <summary>
		/// Checks if a combatant is an enemy of this combatant (their factions are enemies).
		/// </summary>
		/// <param name="combatant">The combatant to check.</param>
		/// <returns>True, if the combatant is an enemy.</returns>
		public virtual bool IsEnemy(Combatant combatant)
		{
			if (combatant == null || combatant == this)
			{
				return false;
			}
			return ORK.Game.Faction.IsEnemy(this.Faction, combatant.Faction);
		}

		/// <summary>
		/// True if the combatant is controlled by a player.
		/// </summary>
		public virtual bool IsPlayerControlled()
		{
			return this.Group != null && this.Group.IsPlayerControlled();
		}

		/// <summary>
		/// True if the combatant's actions are chosen by its AI.
		/// </summary>
		public virtual bool IsAIControlled()
		{
			return !this.IsPlayerControlled() ||
				this.status.Effects.ForceAIControlled ||
				this.ai.AIControlled;
		}

		/// <summary>
		/// Gets or sets the input ID of the combatant: its own input ID if set, else its group's.
		/// Setting -1 resets the combatant to its group's input ID.
		/// </summary>
		public virtual int InputID
		{
			get { return this.inputID >= 0 ? this.inputID : this.Group.InputID; }
			set
			{
				if (this.inputID != value)
				{
					this.inputID = value < 0 ? -1 : value;
					this.eventHandler.FireInputIDChanged();
				}
			}
		}

		/// <summary>
		/// True if the combatant or its group has its own input ID.
		/// </summary>
		public virtual bool IsInputIDSet()
		{
			return this.inputID >= 0 || this.Group.IsInputIDSet();
		}
		#endregion

		#region Content
		/// <summary>
		/// Gets the GUID of the combatant.
		/// </summary>
		public virtual string GUID
		{
			get { return this.guid; }
			set
			{
				if (this.guid != value)
				{
					string oldGUID = this.guid;
					this.guid = value;
					ORK.Game.Combatants.GUIDChanged(this, oldGUID);
				}
			}
		}

		/// <summary>
		/// Gets the ID of the combatant's setting.
		/// </summary>
		public virtual int ID
		{
			get { return this.setting.ID; }
		}

		/// <summary>
		/// Gets the combatant type of the combatant's setting.
		/// </summary>
		public virtual CombatantType CombatantType
		{
			get { return this.setting.TypeData; }
		}

		/// <summary>
		/// Gets the level of the combatant.
		/// </summary>
		public virtual int Level
		{
			get { return this.status.Level; }
		}

		/// <summary>
		/// Gets or sets the counter added to the name.
		/// </summary>
		public virtual string NameCount
		{
			get { return this.nameCount; }
			set { this.nameCount = value; }
		}

		/// <summary>
		/// Gets or sets the name given by the player, replacing the setting's name.
		/// </summary>
		public virtual string RenameableName
		{
			get { return this.renameableName; }
			set
			{
				this.renameableName = value;
				this.objectHandler.UpdateGameObjectName();
				this.FireChanged();
			}
		}

		/// <summary>
		/// Gets the name (the renamed name or the setting's name, with the name counter).
		/// </summary>
		public virtual string GetName()
		{
			string name = this.renameableName != "" ? this.renameableName : this.setting.GetName();
			return this.nameCount != "" ? name + " " + this.nameCount : name;
		}

		/// <summary>
		/// Gets the short name, with the name counter.
		/// </summary>
		public virtual string GetShortName()
		{
			string name = this.renameableName != "" ? this.renameableName : this.setting.GetShortName();
			return this.nameCount != "" ? name + " " + this.nameCount : name;
		}

		/// <summary>
		/// Gets the description, with the combatant's bonuses replacing '&lt;bonus&gt;'.
		/// </summary>
		public virtual string GetDescription()
		{
			string desc = this.setting.GetDescription();
			if (desc.Contains("<bonus>"))
			{
				desc = desc.Replace("<bonus>", this.GetBonusText());
			}
			return desc;
		}

		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		public virtual Sprite GetIconSprite()
		{
			return this.setting.GetIconSprite();
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		public virtual Texture GetIconTexture()
		{
			return this.setting.GetIconTexture();
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		public virtual string GetIconTextCode()
		{
			return this.setting.GetIconTextCode();
		}

		/// <summary>
		/// Gets the custom content, with the combatant's bonuses replacing '&lt;bonus&gt;'.
		/// </summary>
		/// <param name="contentKey">The content key.</param>
		public virtual string GetCustomContent(string contentKey)
		{
			string desc = this.setting.GetCustomContent(contentKey);
			if (desc.Contains("<bonus>"))
			{
				desc = desc.Replace("<bonus>", this.GetBonusText());
			}
			return desc;
		}

		/// <summary>
		/// Gets the portrait of the portrait type (from the combatant's portrait set).
		/// </summary>
		/// <param name="portraitType">The portrait type.</param>
		public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.ui.GetPortrait(portraitType);
		}

		/// <summary>
		/// Gets the text of all bonuses the combatant currently has.
		/// </summary>
		public virtual string GetBonusText()
		{
			return ORK.TextDisplaySettings.bonusDisplay.GetText(this.status.GetStatusBonus());
		}

		/// <summary>
		/// Gets all bonuses the combatant currently has.
		/// </summary>
		public virtual StatusPreviewInformation GetStatusBonus()
		{
			return this.status.GetStatusBonus();
		}

		/// <summary>
		/// Adds all bonuses the combatant currently has to the information.
		/// </summary>
		/// <param name="info">The information receiving the bonuses.</param>
		public virtual void GetStatusBonus(ref StatusPreviewInformation info)
		{
			this.status.GetStatusBonus(ref info);
		}

		/// <summary>
		/// Replaces the combatant's text codes in a text: '&lt;level&gt;' (level) and '&lt;classlevel&gt;' (class level).
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="variables">The variables used for variable text codes.</param>
		public virtual void ReplaceCustomTextCodes(ref string text, VariableHandler variables)
		{
			if (text.Contains("<level>"))
			{
				text = text.Replace("<level>", this.status.LevelFormatted);
			}
			if (text.Contains("<classlevel>"))
			{
				text = text.Replace("<classlevel>", this.classHandler.LevelFormatted);
			}
		}
		#endregion

		#region Custom settings
		/// <summary>
		/// Uses the custom settings of a key (GUID or name).
		/// </summary>
		/// <param name="key">The GUID or name of the custom settings.</param>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <param name="info">Information text or null.</param>
		/// <param name="variables">Local variables.</param>
		/// <param name="selectedData">Local selected data.</param>
		public virtual void UseCustomSettings(string key, object user, object target, string info,
			VariableHandler variables, SelectedDataHandler selectedData)
		{
			CustomSettings.Use(this, key, user, target, info, variables, selectedData, this.customSettings);
		}

		/// <summary>
		/// Gets the custom settings instance of a key (GUID or name), null if none.
		/// </summary>
		/// <param name="key">The GUID or name of the custom settings.</param>
		public virtual ICustomSettingsInstance GetCustomSettingsInstance(string key)
		{
			return CustomSettings.GetInstance(key, this.customSettings);
		}
		#endregion

		#region States
		/// <summary>
		/// Gets or sets if the combatant is temporary.
		/// </summary>
		public virtual bool IsTemporary
		{
			get { return this.isTemporary; }
			set { this.isTemporary = value; }
		}

		/// <summary>
		/// True if the combatant is passive.
		/// </summary>
		public virtual bool IsPassive
		{
			get { return this.isPassive; }
		}

		/// <summary>
		/// True if the passive combatant must be defeated to end the battle.
		/// </summary>
		public virtual bool PassiveMustDefeat
		{
			get { return this.passiveMustDefeat; }
		}

		/// <summary>
		/// Sets the passive state.
		/// </summary>
		/// <param name="passive">True, if passive.</param>
		/// <param name="mustDefeat">True, if the passive combatant must still be defeated.</param>
		public virtual void SetPassive(bool passive, bool mustDefeat)
		{
			this.passiveMustDefeat = mustDefeat;
			if (this.isPassive != passive)
			{
				this.isPassive = passive;
				this.eventHandler.FirePassiveStateChanged();
			}
		}

		/// <summary>
		/// True if the combatant is aggressive.
		/// </summary>
		public virtual bool IsAggressive
		{
			get { return this.isAggressive; }
		}

		/// <summary>
		/// Changes the aggression state, optionally notifying the group and faction.
		/// </summary>
		/// <param name="aggressor">The combatant that caused the change (can be null).</param>
		/// <param name="isAggressive">The new aggression state.</param>
		/// <param name="notifyOthers">True, if group and faction are notified.</param>
		/// <param name="reactMoveAI">True, if the notified combatants' move AI reacts.</param>
		public virtual void ChangeAggressionState(Combatant aggressor, bool isAggressive, bool notifyOthers, bool reactMoveAI)
		{
			if (this.isAggressive != isAggressive)
			{
				this.isAggressive = isAggressive;
				this.eventHandler.FireAggressionStateChanged();
			}
			if (notifyOthers && isAggressive)
			{
				if (this.setting.AI.aggressionNotifyGroup && this.Group != null)
				{
					List<Combatant> members = this.Group.GetGroup();
					for (int i = 0; i < members.Count; i++)
					{
						if (members[i] != this && members[i].IsAggressive == false &&
							members[i].Setting.AI.aggressionReactGroup)
						{
							members[i].ChangeAggressionState(aggressor, true, false, reactMoveAI);
						}
					}
				}
				if (this.setting.AI.aggressionNotifyFaction)
				{
					ORK.Game.Combatants.NotifyFactionAggressionStateChange(this, aggressor);
				}
			}
		}

		/// <summary>
		/// Adds the combatant's battle animation schematics of the type to the list (its animation system's).
		/// </summary>
		/// <param name="type">The battle animation type.</param>
		/// <param name="list">The list.</param>
		public virtual void GetBattleAnimation(BattleAnimationType type, ref List<KeyValuePair<BattleAnimation, Schematic>> list)
		{
			this.objectHandler.AnimationSystem.GetBattleAnimation(this, type, ref list);
		}

		/// <summary>
		/// Adds the battle animation of an item from the combatant's equipment to the list (item animations of the
		/// equipment's item types).
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="list">The list.</param>
		/// <returns>True, if an animation was added.</returns>
		public virtual bool GetItemAnimation(ItemShortcut item, ref List<KeyValuePair<BattleAnimation, Schematic>> list)
		{
			int count = list.Count;
			this.objectHandler.AnimationSystem.GetBattleAnimation(this, BattleAnimationType.Item, ref list);
			return list.Count > count;
		}

		/// <summary>
		/// True if the combatant is a body part.
		/// </summary>
		public virtual bool IsBodyPart
		{
			get { return this is CombatantBodyPart; }
		}
		#endregion

		#region Body parts
		/// <summary>
		/// Return true, if this combatant has body parts.
		/// </summary>
		public virtual bool HasBodyParts
		{
			get { return this.bodyParts != null && this.bodyParts.Count > 0; }
		}

		/// <summary>
		/// Gets the combatant's body parts.
		/// </summary>
		public virtual List<CombatantBodyPart> GetBodyParts()
		{
			if (this.bodyParts == null)
			{
				this.bodyParts = new List<CombatantBodyPart>();
			}
			return this.bodyParts;
		}

		/// <summary>
		/// Gets the first body part created from the combatant setting.
		/// </summary>
		/// <param name="setting">The body part's combatant setting.</param>
		public virtual CombatantBodyPart GetBodyPart(CombatantSetting setting)
		{
			if (this.bodyParts != null)
			{
				for (int i = 0; i < this.bodyParts.Count; i++)
				{
					if (this.bodyParts[i].Setting == setting)
					{
						return this.bodyParts[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the defined body parts to this combatant.
		/// </summary>
		/// <param name="bodyPartSetting">The combatant's body parts.</param>
		public virtual void AddBodyParts(CombatantBodyPartSetting[] bodyPartSetting)
		{
			for (int i = 0; i < bodyPartSetting.Length; i++)
			{
				this.GetBodyParts().Add(new CombatantBodyPart(bodyPartSetting[i], this));
			}
			this.FireChanged();
		}

		/// <summary>
		/// Removes a body part from this combatant (and from battle).
		/// </summary>
		/// <param name="bodyPart">The body part.</param>
		public virtual void RemoveBodyPart(CombatantBodyPart bodyPart)
		{
			if (this.bodyParts != null && this.bodyParts.Remove(bodyPart))
			{
				if (bodyPart.Battle.InBattle)
				{
					ORK.Battle.RemoveCombatant(bodyPart, true, true);
				}
				bodyPart.Object.DestroyPrefab();
				this.FireChanged();
			}
		}
		#endregion

		#region Variables and selected data
		/// <summary>
		/// True if the combatant has object variables.
		/// </summary>
		public virtual bool HasVariables
		{
			get { return this.variableHandler != null; }
		}

		/// <summary>
		/// Gets or sets the combatant's object variables (e.g. the variables of the game object's object variables component).
		/// </summary>
		public virtual VariableHandler Variables
		{
			get
			{
				if (this.variableHandler == null)
				{
					this.variableHandler = new VariableHandler();
					this.variableHandler.Changed += this.eventHandler.FireVariablesChanged;
				}
				return this.variableHandler;
			}
			set
			{
				if (this.variableHandler != value)
				{
					if (this.variableHandler != null)
					{
						this.variableHandler.Changed -= this.eventHandler.FireVariablesChanged;
					}
					this.variableHandler = value;
					if (this.variableHandler != null)
					{
						this.variableHandler.Changed += this.eventHandler.FireVariablesChanged;
					}
					this.VariablesHaveChanged();
				}
			}
		}

		/// <summary>
		/// Called when variables the combatant depends on have changed (e.g. global variables).
		/// </summary>
		public virtual void VariablesHaveChanged()
		{
			this.status.MarkResetStatus();
			this.eventHandler.FireVariablesChanged();
		}

		/// <summary>
		/// True if the combatant has selected data.
		/// </summary>
		public virtual bool HasSelectedData
		{
			get { return this.selectedData != null; }
		}

		/// <summary>
		/// Gets or sets the combatant's selected data (e.g. the selected data of the game object's object variables component).
		/// </summary>
		public virtual SelectedDataHandler SelectedData
		{
			get
			{
				if (this.selectedData == null)
				{
					this.selectedData = new SelectedDataHandler();
				}
				return this.selectedData;
			}
			set { this.selectedData = value; }
		}
		#endregion

		#region Inventory and loot
		/// <summary>
		/// Gets the inventory limit of the combatant (its item limit bonuses).
		/// </summary>
		public virtual float GetInventoryLimit()
		{
			return this.status.GetItemLimitBonus();
		}

		/// <summary>
		/// Gets the inventory slots of a container for this combatant (the container's slots and the inventory slot bonuses).
		/// </summary>
		/// <param name="settings">The inventory container.</param>
		public virtual float GetInventorySlots(InventoryContainerSetting settings)
		{
			return settings.slots.GetValue(this.Call) + this.status.GetInventorySlotBonus();
		}

		/// <summary>
		/// Adds the combatant's loot for the looter to the list.
		/// </summary>
		/// <param name="looter">The combatant receiving the loot.</param>
		/// <param name="list">The list receiving the loot.</param>
		public virtual void GetLoot(Combatant looter, ref List<IShortcut> list)
		{
			this.setting.loot.GetLoot(this, looter, ref list, true);
		}
		#endregion

		#region Events and ticks
		/// <summary>
		/// Fires the combatant changed event.
		/// </summary>
		public virtual void FireChanged()
		{
			this.eventHandler.FireCombatantChanged();
		}

		/// <summary>
		/// Fires the combatant changed event, and the changed event of the combatant's group if the group is concerned.
		/// </summary>
		/// <param name="groupChanged">True, if the group's changed event is fired as well.</param>
		public virtual void FireChanged(bool groupChanged)
		{
			this.eventHandler.FireCombatantChanged();
			if (groupChanged && this.group != null)
			{
				this.group.FireChanged();
			}
		}

		/// <summary>
		/// Fires the group changed event.
		/// </summary>
		public virtual void FireGroupChanged()
		{
			this.eventHandler.FireGroupChanged();
		}

		/// <summary>
		/// Called when the combatant was removed from the combatants in the scene: its prefab is destroyed.
		/// </summary>
		public virtual void InstanceRemoved()
		{
			this.objectHandler.DestroyPrefab();
		}

		/// <summary>
		/// Ticks the control map of the combatant's class (player input for battle actions).
		/// </summary>
		/// <returns>True, if an input was used.</returns>
		public virtual bool ControlMapTick()
		{
			return this.classHandler.ControlMapTick();
		}

		/// <summary>
		/// Update every frame.
		/// </summary>
		/// <param name="time">Game time.</param>
		/// <param name="battleTime">Battle Time.</param>
		public virtual void Tick(float time, float battleTime)
		{
			this.abilities.CheckAbilityChanges();
			this.status.Tick(time);
			if (this.console != null)
			{
				this.console.Tick();
			}
			this.ui.Tick();
			this.animations.Tick();
			if (this.research != null && Maki.Game.Paused == false)
			{
				this.research.Tick(time);
			}
			if (Maki.Game.Paused == false && this.status.IsDead == false &&
				(Maki.Control.Blocked == false || this.battle.InBattle))
			{
				if (ORK.Battle.CanCombatantTick())
				{
					this.status.Effects.CheckTime(battleTime);
					bool actionChanged = this.battle.Tick(battleTime);
					this.actions.Tick(battleTime);
					this.ai.Tick(battleTime);
					this.abilities.TickBaseAttackTimeout(battleTime);
					if (actionChanged)
					{
						this.FireChanged();
					}
				}
				else
				{
					this.battle.TickActionTime();
					this.actions.Tick(battleTime);
					this.ai.TickDecisionTime(battleTime, true);
				}
				Combatant player = ORK.Game.ActiveGroup.Leader;
				if (!ORK.Battle.IsBattleRunning() && this.IsEnemy(player) &&
					this.setting.autoStartBattles.Check(this, player))
				{
					this.setting.autoStartBattles.StartBattle(this, player);
				}
			}
			if (this.battle.BattleMenu != null && this.battle.BattleMenu.IsSpecialTick)
			{
				this.battle.BattleMenu.Tick(null);
			}
			this.ui.FireChanged();
			this.status.Effects.FireChecks();
			this.eventHandler.FireCollectedEquipmentChange();
			if (this.bodyParts != null)
			{
				for (int i = 0; i < this.bodyParts.Count; i++)
				{
					this.bodyParts[i].Tick(time, battleTime);
				}
			}
			if (this.IsLeader && this.Group.SpawnOrigin != null)
			{
				this.Group.SpawnOrigin.DespawnTick(time);
			}
		}
		#endregion

		#region Save game
		/// <summary>
		/// Saves this combatant returning its container.
		/// </summary>
		/// <returns>Returns this combatant's data container.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("guid", this.setting.GUID);
			data.Set("combatantGUID", this.guid);
			data.Set("level", this.status.Level);
			data.Set("classLevel", this.classHandler.Level);
			data.Set("nameCount", this.nameCount);
			data.Set("renameableName", this.renameableName);
			data.Set("isTemporary", this.isTemporary);
			data.Set("isPassive", this.isPassive);
			data.Set("passiveMustDefeat", this.passiveMustDefeat);
			data.Set("isAggressive", this.isAggressive);
			data.Set("inputID", this.inputID);
			data.Set("class", this.classHandler.SaveGame());
			data.Set("abilities", this.abilities.SaveGame());
			data.Set("status", this.status.SaveGame());
			data.Set("effects", this.status.Effects.SaveGame());
			data.Set("equipment", this.equipment.SaveGame());
			if (this.research != null)
			{
				data.Set("research", this.research.SaveGame());
			}
			if (this.inventory != null)
			{
				data.Set("inventory", this.inventory.SaveGame());
			}
			if (this.variableHandler != null)
			{
				data.Set("variables", this.variableHandler.SaveGame());
			}
			this.setting.customSettings.SaveGame(data, this.customSettings);
			this.objectHandler.StoreData(data);
			return data;
		}

		/// <summary>
		/// Loads this combatant using a container.
		/// </summary>
		/// <param name="data">This combatant's data container.</param>
		public virtual void LoadGame(DataObject data)
		{
			data.Get("combatantGUID", ref this.guid);
			data.Get("nameCount", ref this.nameCount);
			data.Get("renameableName", ref this.renameableName);
			data.Get("isTemporary", ref this.isTemporary);
			data.Get("isPassive", ref this.isPassive);
			data.Get("passiveMustDefeat", ref this.passiveMustDefeat);
			data.Get("isAggressive", ref this.isAggressive);
			data.Get("inputID", ref this.inputID);
			if (data.Contains<DataObject>("class"))
			{
				this.classHandler.LoadGame(data.GetFile("class"));
			}
			if (data.Contains<DataObject>("abilities"))
			{
				this.abilities.LoadGame(data.GetFile("abilities"));
			}
			if (data.Contains<DataObject>("status"))
			{
				this.status.LoadGame(data.GetFile("status"));
			}
			if (data.Contains<DataObject>("effects"))
			{
				this.status.Effects.LoadGame(data.GetFile("effects"));
			}
			if (data.Contains<DataObject>("equipment"))
			{
				this.equipment.LoadGame(data.GetFile("equipment"));
			}
			if (data.Contains<DataObject>("research"))
			{
				this.Research.LoadGame(data.GetFile("research"));
			}
			if (this.inventory != null && data.Contains<DataObject>("inventory"))
			{
				this.inventory.LoadGame(data.GetFile("inventory"));
			}
			if (data.Contains<DataObject>("variables"))
			{
				this.Variables.LoadGame(data.GetFile("variables"));
			}
			this.customSettings = this.setting.customSettings.LoadGame(this, data);
			this.objectHandler.LoadData(data);
			this.status.ResetStatus(false);
			this.FireChanged();
		}
		#endregion
	}
}
