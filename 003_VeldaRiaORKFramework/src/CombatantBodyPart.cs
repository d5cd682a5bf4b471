using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Combatants;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class that holds a combatant's body part.
	/// </summary>
	/// <description>
	/// CombatantBodyParts are a part of a combatant's game object and require using a child object that'll be part
	/// of this body part.
	/// Each body part is based on a combatant (its "base combatant") and has its own settings for it's "parent" combatant.
	/// Not all options of a combatant are used (because the body part is a combatant itself, so e.g. a body part can't
	/// have a body part), support for controlling the body parts is added on a slowly-as-needed basis.
	/// Body parts inherit some setting from their parent, e.g. the group, the inventory and currency.
	/// </description>
	public class CombatantBodyPart : Combatant
	{
		/// <summary>
		/// The combatant's body part setting the body part was created from.
		/// </summary>
		protected CombatantBodyPartSetting bodyPartSetting;
		
		/// <summary>
		/// The combatant the body part belongs to.
		/// </summary>
		protected Combatant parent;

		/// <summary>
		/// Creates a new body part.
		/// </summary>
		public CombatantBodyPart() {}
		
		/// <summary>
		/// Creates a new body part.
		/// </summary>
		/// <param name="bodyPartSetting">The body part's body part setting.</param>
		/// <param name="parent">The combatant the body part belongs to.</param>
		public CombatantBodyPart(CombatantBodyPartSetting bodyPartSetting, Combatant parent)
		{
			// The setting is stored before anything else because GetCombatantSetting and Init
			// below both read it, and the parent must be set before the Group getter falls back to
			// it.
			this.bodyPartSetting = bodyPartSetting;
			this.parent = parent;
			
			CombatantSetting cs = this.bodyPartSetting.GetCombatantSetting();
			if (cs != null)
			{
				// Body parts join their parent's group and never show notifications or console
				// output while being set up.
				BaseInit(cs, this.parent.Group, false, false, false);
			}
			else
			{
				Debug.LogWarning("Warning! Body part of combatant " + this.parent.Setting.GetName() +
					" (GUID: " + this.parent.Setting.GUID + ") has no base combatant defined.\n" +
					"Using parent combatant's settings as fallback.");
				// Falling back to the parent's setting keeps the body part usable when no base
				// combatant resolves, e.g. a combatant type with no matching combatants.
				BaseInit(this.parent.Setting, this.parent.Group, false, false, false);
			}
			
			// Init must run after BaseInit, since it calls the body part's Init which relies on
			// the handlers BaseInit creates.
			this.bodyPartSetting.Init(this);
			// The body part object is only spawned when the parent already has a game object to
			// mount it on.
			if (this.parent.GameObject != null)
			{
				this.objectHandler.SpawnBodyPart();
			}

			// A body part created mid-battle is added at once so it can act and be targeted like
			// its parent.
			if (this.parent.Battle.InBattle)
			{
				ORK.Battle.AddToBattle(this);
			}
		}
		
		/// <summary>
		/// Init this combatant. (Overridden from Combatant)
		/// </summary>
		/// <param name="cs">The combatant's setting.</param>
		/// <param name="group">The combatant's group.</param>
		/// <param name="showNotification">True, if notifications should be shown.</param>
		/// <param name="showConsole">True, if console logs should be shown.</param>
		/// <param name="loadGame">True, if loading game.</param>
		public override void BaseInit(CombatantSetting cs, Group group, bool showNotification, bool showConsole, bool loadGame)
		{
			this.setting = cs;
			this.guid = ORK.Game.Combatants.CreateGUID();
			this.classHandler = new CombatantClass(this);
			// Body parts use their own status and object handler types; the other handlers are the
			// same as for a normal combatant.
			this.status = new CombatantBodyPartStatus(this);
			this.status.InitMinMax();
			this.abilities = new CombatantAbilities(this);
			this.equipment = new CombatantEquipment(this);
			this.battle = new CombatantBattle(this);
			this.actions = new CombatantActions(this);
			this.ai = new CombatantAI(this);
			this.animations = new CombatantAnimations(this);
			this.objectHandler = new CombatantBodyPartObject(this);
			this.shortcuts = new CombatantShortcuts(this);
			this.ui = new CombatantUI(this);
			this.eventHandler = new CombatantEventHandler(this);
			
			// Attacks and AI are only set up for a new combatant; when loading they come from the
			// saved data.
			if (loadGame)
			{
				this.group = group;
				// The group ability subscription is made on both paths, so any group change must
				// unsubscribe it again, as SetGroup does.
				this.group.Abilities.Changed += Abilities.GroupAbilitiesChanged;
			}
			else
			{
				this.abilities.InitAttacks();
				this.ai.Init();
				this.group = group;
				this.group.Abilities.Changed += Abilities.GroupAbilitiesChanged;
			}
			this.battle.InitBattleMenu();
			// Aggression only switches on here when the AI setting is Always; other types are left
			// in their default state.
			if (this.setting.AI.aggressionType == AggressionType.Always)
			{
				this.ChangeAggressionState(null, true, false, false);
			}
			this.setting.PrefabRegisterStatusChanges(this, this.objectHandler);												//预制体注册状态改变
			if (!this.setting.useRandomPortraitSet)																			//若肖像不是随机初始化
			{
				this.ui.CheckUsedPortraitSet();
				this.setting.PortraitRegisterStatusChanges(this, this.ui);													//肖像注册状态改变
			}
			this.setting.ReactionPortraits.Register(this);																	//肖像注册反应
		}

		/// <summary>
		/// Init this combatant. (Overridden from Combatant)
		/// </summary>
		/// <param name="level">The level of this combatant.</param>
		/// <param name="startClass">The start class of this combatant.</param>
		/// <param name="isLoading">True, if loading.</param>
		/// <param name="learnAbilities">True, if should learn abilities.</param>
		/// <param name="useStartInventory">True, if start inventory should be used.</param>
		/// <param name="useStartEquipment">True, if start equipment should be used.</param>
		/// <param name="useInitSchematic">True, if init schematic should be used.</param>
		/// <param name="useStatusEffects">True, if status effects should be used.</param>
		public override void Init(int level, int classLevel, Class startClass, bool isLoading, bool learnAbilities, bool useStartInventory,
			bool useStartEquipment, bool useInitSchematic, bool useStatusEffects)
		{
			// When loading, the class comes from saved data, so only shortcuts are set up; the
			// second argument is always false on this path.
			if (isLoading)
			{
				this.shortcuts.Init(this.classHandler.CurrentSettings, (isLoading==false));
			}
			else
			{
				this.classHandler.Init(startClass, classLevel, isLoading);
			}
			if (learnAbilities)
			{
				this.Abilities.UpdateSingleClassAbilities();
			}
			// Slots are checked before status init and again after equipping, because equipment
			// can change which slots are available.
			this.Equipment.CheckAvailableSlots(false);
			this.status.Init(level);
			if (learnAbilities)
			{
				this.setting.abilityDevelopment.Init(this, false);
				this.classHandler.InitAbilities();
			}
			// Status is reset before and after start equipment so bonuses from the equipment are
			// included in the final values.
			this.status.ResetStatus(false);
			this.status.SetConsumableStartValues();
			if (useStartEquipment)
			{
				for (int i = 0; i < this.setting.startEquipment.Length; i++)
				{
					// The loop stops at the first start equipment entry that equips successfully,
					// so later entries are only alternatives.
					if (this.setting.startEquipment[i].EquipOn(this))
					{
						break;
					}
				}
			}
			this.status.ResetStatus(false);
			this.Equipment.CheckAvailableSlots(true);
			this.status.SetConsumableStartValues();
			// Death is not checked while loading, so a loaded combatant keeps its saved state.
			if (isLoading==false)
			{
				this.status.CheckDeath();
			}
			if (useStatusEffects)
			{
				ORK.StatusEffects.CheckAuto(this);
				// On a second Init the earlier status change registration is removed first so
				// handlers are not registered twice.
				if (this.isInitialized)
				{
					ORK.StatusEffects.UnregisterStatusChanges(this);
				}
				ORK.StatusEffects.RegisterStatusChanges(this);
			}
			if (useStartInventory)
			{
				this.setting.startInventory.GetStart(this);
				// The global start inventory is added on top of the combatant's own unless the
				// combatant replaces it.
				if (this.setting.replaceDefaultStartInventory==false)
				{
					ORK.Combatants.startInventory.GetStart(this);
				}
			}
			this.shortcuts.RegisterChanges();
			this.actions.InitActionCombos();
			// This is set before start effects and the init schematic run, so they see an
			// initialized combatant.
			this.isInitialized = true;
			if (useStatusEffects)
			{
				this.status.Effects.SetStartEffects();
			}
			// The variable handler is created only once, so repeated Init calls keep the existing
			// variables and subscription.
			if (this.variableHandler==null && this.setting.ObjectVariables.useObjectVariables)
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
		
		/// <summary>
		/// Changes the group of this body part.
		/// Already added combatants will have their classes and shortcut slots updated.
		/// </summary>
		/// <param name="g">The group to use.</param>
		public override void SetGroup(Group g)
		{
			// Setting the same group again does nothing, so no events fire and no classes are
			// re-added.
			if (this.group != g)
			{
				// The old group's classes, shortcuts, membership and ability subscription are
				// removed before switching, so nothing from it stays attached.
				if (this.HasGroup)
				{
					if (this.group.HasClasses)
					{
						this.group.Classes.RemoveFromCombatant(this);
					}
					this.shortcuts.UnregisterChanges();
					ORK.Access.Group.Remove(this.group, this, false, false, false, false);
					this.group.Abilities.Changed -= Abilities.GroupAbilitiesChanged;
				}
				this.group = g;
				if (this.HasGroup)
				{
					if (this.group.HasClasses)
					{
						this.group.Classes.AddToCombatant(this);
					}
					this.group.Abilities.Changed += Abilities.GroupAbilitiesChanged;
				}
				this.battle.InitBattleMenu();
				this.shortcuts.RegisterChanges();
				// This is called directly so abilities reflect the new group, which may be null,
				// at once rather than on its next change.
				this.Abilities.GroupAbilitiesChanged(this.group);
				this.FireChanged();
				this.FireGroupChanged();
			}
		}

		/// <summary>
		/// Adds the defined body parts to this combatant.
		/// </summary>
		/// <param name="bodyPartSetting">The combatant's body parts.</param>
		public override void AddBodyParts(CombatantBodyPartSetting[] bodyPartSetting)
		{
		}
		
		/// <summary>
		/// Return true, if this combatant has body parts.
		/// </summary>
		/// <value>Returns true, if this combatant has body parts.</value>
		public override bool HasBodyParts
		{
			get
			{
				// Body parts never have body parts of their own, which is why AddBodyParts above
				// does nothing.
				return false;
			}
		}

		/// <summary>
		/// Gets the combatant's body part setting the body part was created from.
		/// </summary>
		/// <value>The combatant's body part setting the body part was created from.</value>
		public virtual CombatantBodyPartSetting BodyPartSetting
		{
			get
			{
				return this.bodyPartSetting;
			}
		}
		
		/// <summary>
		/// Returns the combatant this body part belongs to.
		/// </summary>
		/// <value>The combatant this body part belongs to.</value>
		public virtual Combatant Parent
		{
			get
			{
				return this.parent;
			}
		}

		/// <summary>
		/// Gets the group of this combatant, can be changed using SetGroup.
		/// </summary>
		/// <value>The group of this combatant.</value>
		public override Group Group
		{
			get
			{
				// A body part without its own group uses its parent's group and keeps that
				// reference, so later parent group changes are not picked up here.
				if (this.group==null)
				{
					this.group = this.parent.Group;
				}
				return this.group;
			}
		}

		/// <summary>
		/// Returns true, if this combatant is the leader of the group.
		/// </summary>
		/// <value>True, if this combatant is the leader of the group.</value>
		public override bool IsLeader
		{
			get
			{
				// A body part is never the leader, so the spawn origin despawn tick in Tick never
				// runs for it.
				return false;
			}
		}

		/// <summary>
		/// Returns this combatant's inventory. (Overridden from Combatant)
		/// </summary>
		/// <value>this combatant's inventory.</value>
		public override Inventory Inventory
		{
			get
			{
				// Items always go to the parent's inventory; a body part has no inventory of its
				// own.
				return this.parent.Inventory;
			}
		}
		
		/// <summary>
		/// Update every frame.
		/// </summary>
		/// <param name="time">Game time.</param>
		/// <param name="battleTime">Battle Time.</param>
		public override void Tick(float time, float battleTime)
		{
			this.abilities.CheckAbilityChanges();
			this.status.Tick(time);
			if (this.console!=null)
			{
				this.console.Tick();
			}
			this.ui.Tick();
			this.animations.Tick();
			if (this.research!=null && Maki.Game.Paused==false)
			{
				this.research.Tick(time);
			}
			// Battle logic only runs while the game is not paused and the body part is alive, and
			// while control is not blocked unless it is in battle.
			if (Maki.Game.Paused==false && this.status.IsDead==false && (Maki.Control.Blocked==false || this.battle.InBattle))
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
			}
			if (this.battle.BattleMenu!=null && this.battle.BattleMenu.IsSpecialTick)
			{
				this.battle.BattleMenu.Tick(null);
			}
			this.ui.FireChanged();
			this.status.Effects.FireChecks();
			this.eventHandler.FireCollectedEquipmentChange();
			if (this.IsLeader && this.Group.SpawnOrigin!=null)
			{
				this.Group.SpawnOrigin.DespawnTick(time);
			}
		}

		/// <summary>
		/// Saves this combatant returning its container. (Overridden from Combatant)
		/// </summary>
		/// <returns>Returns this combatant's data container.</returns>
		public override DataObject SaveGame()
		{
			return base.SaveGame();
		}
		
		/// <summary>
		/// Loads this combatant using a container. (Overridden from Combatant)
		/// </summary>
		/// <param name="data">This combatant's data container.</param>
		public override void LoadGame(DataObject data)
		{
			base.LoadGame(data);
		}
	}
}
