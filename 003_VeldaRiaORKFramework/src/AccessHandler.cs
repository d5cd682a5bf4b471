using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The access handler: creates the control, save game and combatant handlers, runs the init
	/// hooks of ORK.Initialize() and is the single way in for changes of actions, battles, combatants,
	/// groups and inventories (the objects' XxxAccess methods call it, it calls their own methods).
	/// It is part of the game settings, so a project can replace it by a derived handler.
	/// </summary>
	public class AccessHandler : BaseData
	{
		[EditorHelp("Before Register Schematic", "The schematic started when the core is initialized, " +
			"before its handlers are registered to the game's tick and scene events.", "")]
		public AssetSource<MakinomSchematicAsset> beforeRegisterSchematic = new AssetSource<MakinomSchematicAsset>();

		[EditorHelp("After Register Schematic", "The schematic started when the core is initialized, " +
			"after its handlers are registered to the game's tick and scene events.", "")]
		public AssetSource<MakinomSchematicAsset> afterRegisterSchematic = new AssetSource<MakinomSchematicAsset>();

		[EditorFoldout("Action Access", "Using actions.", "")]
		[EditorEndFoldout]
		public ActionAccessHandler action = new ActionAccessHandler();

		[EditorFoldout("Battle Access", "Battle gains and battle flying texts.", "")]
		[EditorEndFoldout]
		public BattleAccessHandler battle = new BattleAccessHandler();

		[EditorFoldout("Combatant Access", "Changes of combatants.", "")]
		[EditorEndFoldout]
		public CombatantAccessHandler combatant = new CombatantAccessHandler();

		[EditorFoldout("Group Access", "Changes of groups.", "")]
		[EditorEndFoldout]
		public GroupAccessHandler group = new GroupAccessHandler();

		[EditorFoldout("Inventory Access", "Changes of inventories.", "")]
		[EditorEndFoldout]
		public InventoryAccessHandler inventory = new InventoryAccessHandler();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.AccessHandler"/> class.
		/// </summary>
		public AccessHandler()
		{

		}

		/// <summary>
		/// Gets the access to using actions.
		/// </summary>
		public ActionAccessHandler Action
		{
			get { return this.action; }
		}

		/// <summary>
		/// Gets the access to battle gains and flying texts.
		/// </summary>
		public BattleAccessHandler Battle
		{
			get { return this.battle; }
		}

		/// <summary>
		/// Gets the access to changes of combatants.
		/// </summary>
		public CombatantAccessHandler Combatant
		{
			get { return this.combatant; }
		}

		/// <summary>
		/// Gets the access to changes of groups.
		/// </summary>
		public GroupAccessHandler Group
		{
			get { return this.group; }
		}

		/// <summary>
		/// Gets the access to changes of inventories.
		/// </summary>
		public InventoryAccessHandler Inventory
		{
			get { return this.inventory; }
		}

		/// <summary>
		/// Creates the control handler.
		/// </summary>
		/// <returns>The control handler.</returns>
		public virtual ORKControlHandler CreateControlHandler()
		{
			return new ORKControlHandler();
		}

		/// <summary>
		/// Creates the save game handler, which adds the core's data to the base framework's save games.
		/// </summary>
		/// <returns>The save game handler.</returns>
		public virtual ISaveGameHandler CreateSaveGameHandler()
		{
			return new ORKSaveGameHandler();
		}

		/// <summary>
		/// Creates the handler of the game's combatants.
		/// </summary>
		/// <returns>The combatant handler.</returns>
		public virtual CombatantHandler CreateCombatantHandler()
		{
			return new CombatantHandler();
		}

		/// <summary>
		/// Called by ORK.Initialize() after the game handler is initialized, before the handlers are
		/// registered to the tick and scene events: starts the before register schematic, if one is set.
		/// </summary>
		public virtual void InitBeforeRegister()
		{
			this.PlaySchematic(this.beforeRegisterSchematic.StoredAsset);
		}

		/// <summary>
		/// Called by ORK.Initialize() after the handlers are registered and the options file is loaded:
		/// starts the after register schematic, if one is set.
		/// </summary>
		public virtual void InitAfterRegister()
		{
			this.PlaySchematic(this.afterRegisterSchematic.StoredAsset);
		}

		/// <summary>
		/// Starts a schematic with the game handler as its source.
		/// </summary>
		protected virtual void PlaySchematic(MakinomSchematicAsset schematic)
		{
			if (schematic != null)
			{
				Schematic.Play(schematic, ORK.Game, null, null, null);
			}
		}
	}

	/// <summary>
	/// Access to using actions.
	/// </summary>
	public class ActionAccessHandler : BaseData
	{
		/// <summary>
		/// Uses an ability's active level on targets; a use with use costs counts for an ability
		/// that levels up by uses.
		/// </summary>
		public virtual void UseAbility(AbilityShortcut ability, Combatant user, List<Combatant> target,
			GameObject flyingTextTargetObject, bool fromAction, bool doCounter, bool doUseCosts,
			float damageFactor, float damageMultiplier, ActionCalculationOptions calculationOptions,
			VariableHandler localVariables, SelectedDataHandler selectedData, ActionCalculationFinished notify, AbilityAction action)
		{
			ActiveAbility level = ability.GetActiveLevel();
			if (level != null)
			{
				level.Use(ability, user, target, flyingTextTargetObject, fromAction, doCounter, doUseCosts,
					damageFactor, damageMultiplier, calculationOptions, localVariables, selectedData, notify, action);
				if (doUseCosts)
				{
					ability.UsesExperience(user, 1);
				}
			}
		}

		/// <summary>
		/// Uses an item on targets.
		/// </summary>
		public virtual void UseItem(ItemShortcut item, Combatant user, List<Combatant> target, GameObject flyingTextTargetObject,
			bool fromAction, bool doUseCosts, float damageFactor, float damageMultiplier, ActionCalculationOptions calculationOptions,
			VariableHandler localVariables, SelectedDataHandler selectedData, ActionCalculationFinished notify, ItemAction action)
		{
			item.Setting.Use(item, user, target, flyingTextTargetObject, fromAction, doUseCosts, damageFactor, damageMultiplier,
				calculationOptions, localVariables, selectedData, notify, action);
		}

		/// <summary>
		/// Uses a shortcut on targets.
		/// </summary>
		/// <returns><c>true</c> if the shortcut was used.</returns>
		public virtual bool UseShortcut(IShortcut shortcut, Combatant user, List<Combatant> targets, bool useAction)
		{
			return shortcut.Use(user, targets, useAction);
		}

		/// <summary>
		/// Upgrades the level of an equipment.
		/// </summary>
		/// <returns><c>true</c> if the level was upgraded.</returns>
		public virtual bool LevelUpgrade(Combatant combatant, EquipShortcut equipment, bool checkCosts, bool consumeCosts)
		{
			return equipment.UpgradeLevel(combatant, checkCosts, consumeCosts);
		}

		/// <summary>
		/// Upgrades the level of an ability.
		/// </summary>
		/// <returns><c>true</c> if the level was upgraded.</returns>
		public virtual bool LevelUpgrade(Combatant combatant, AbilityShortcut ability, bool checkCosts, bool consumeCosts)
		{
			return ability.UpgradeLevel(combatant, checkCosts, consumeCosts);
		}

		/// <summary>
		/// Upgrades the level of a shortcut: an ability, an equipment or an upgrade shortcut of one.
		/// </summary>
		/// <returns><c>true</c> if the level was upgraded.</returns>
		public virtual bool LevelUpgrade(Combatant combatant, ILevelUpgrade upgrade, bool checkCosts, bool consumeCosts)
		{
			if (upgrade is AbilityShortcut)
			{
				return this.LevelUpgrade(combatant, (AbilityShortcut)upgrade, checkCosts, consumeCosts);
			}
			else if (upgrade is EquipShortcut)
			{
				return this.LevelUpgrade(combatant, (EquipShortcut)upgrade, checkCosts, consumeCosts);
			}
			else if (upgrade is UpgradeShortcut<AbilityShortcut>)
			{
				return ((UpgradeShortcut<AbilityShortcut>)upgrade).UpgradeLevel(combatant, checkCosts, consumeCosts);
			}
			else if (upgrade is UpgradeShortcut<EquipShortcut>)
			{
				return ((UpgradeShortcut<EquipShortcut>)upgrade).UpgradeLevel(combatant, checkCosts, consumeCosts);
			}
			return false;
		}

		/// <summary>
		/// Spends a combatant's experience to level up an equipment.
		/// </summary>
		public virtual void SpendExperience(Combatant combatant, EquipShortcut equipment)
		{
			equipment.SpendExperience(combatant);
		}

		/// <summary>
		/// Spends a combatant's experience to level up a shortcut (an ability or an equipment).
		/// </summary>
		public virtual void SpendExperience(Combatant combatant, ILevelUpSpend shortcut)
		{
			if (shortcut is AbilityShortcut)
			{
				((AbilityShortcut)shortcut).SpendExperience(combatant);
			}
			else if (shortcut is EquipShortcut)
			{
				this.SpendExperience(combatant, (EquipShortcut)shortcut);
			}
		}
	}

	/// <summary>
	/// Access to the battle's gains and the default battle flying texts.
	/// </summary>
	public class BattleAccessHandler : BaseData
	{
		[EditorFoldout("Miss Flying Text", "The flying text shown when an action misses its target.", "")]
		[EditorEndFoldout]
		public FlyingTextContent missFlyingText = new FlyingTextContent();

		[EditorFoldout("Block Flying Text", "The flying text shown when a target blocks a change.", "")]
		[EditorEndFoldout]
		public FlyingTextContent blockFlyingText = new FlyingTextContent();

		[EditorFoldout("Class Level Up Flying Text", "The flying text shown when a combatant's class levels up.", "")]
		[EditorEndFoldout]
		public FlyingTextContent classLevelUpFlyingText = new FlyingTextContent();

		/// <summary>
		/// Shows the miss flying text on a target.
		/// </summary>
		public virtual void ShowMissFlyingText(string text, Combatant target, GameObject flyingTextTargetObject, IContent content)
		{
			this.missFlyingText.ShowText(text, target, flyingTextTargetObject, content);
		}

		/// <summary>
		/// Shows the block flying text on a target.
		/// </summary>
		public virtual void ShowBlockFlyingText(string text, Combatant target, GameObject flyingTextTargetObject, IContent content)
		{
			this.blockFlyingText.ShowText(text, target, flyingTextTargetObject, content);
		}

		/// <summary>
		/// Shows the class level up flying text on a combatant.
		/// </summary>
		public virtual void ShowClassLevelUpFlyingText(string level, Combatant combatant, GameObject flyingTextTargetObject)
		{
			this.classLevelUpFlyingText.ShowText(level, combatant, flyingTextTargetObject, null);
		}

		/// <summary>
		/// Adds loot to the battle's gains.
		/// </summary>
		public virtual void AddLoot(IShortcut loot)
		{
			if (loot != null)
			{
				ORK.Battle.Loot.Loot.Add(loot);
			}
		}

		/// <summary>
		/// Changes the quantity of the battle's loot of an item, equipment, currency, AI behaviour,
		/// AI ruleset or crafting recipe; loot reaching a quantity of 0 is removed.
		/// </summary>
		public virtual void ChangeLoot(BaseLanguageData settings, float change, FloatOperator floatOperator)
		{
			List<IShortcut> loot = ORK.Battle.Loot.Loot;
			for (int i = loot.Count - 1; i >= 0; i--)
			{
				if (BattleAccessHandler.IsSetting(loot[i], settings))
				{
					loot[i].Quantity = (int)floatOperator.Use(loot[i].Quantity, change);
					if (loot[i].Quantity <= 0)
					{
						loot.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Checks if a shortcut is of a setting.
		/// </summary>
		protected static bool IsSetting(IShortcut shortcut, BaseLanguageData settings)
		{
			return (shortcut is ItemShortcut && ((ItemShortcut)shortcut).Setting == settings) ||
				(shortcut is EquipShortcut && ((EquipShortcut)shortcut).Setting == settings) ||
				(shortcut is CurrencyShortcut && ((CurrencyShortcut)shortcut).Setting == settings) ||
				(shortcut is AIBehaviourShortcut && ((AIBehaviourShortcut)shortcut).Setting == settings) ||
				(shortcut is AIRulesetShortcut && ((AIRulesetShortcut)shortcut).Setting == settings) ||
				(shortcut is CraftingRecipeShortcut && ((CraftingRecipeShortcut)shortcut).Setting == settings);
		}

		/// <summary>
		/// Adds experience to the battle's gains.
		/// </summary>
		/// <param name="statusValue">The experience status value.</param>
		/// <param name="experience">The experience.</param>
		/// <param name="level">The level of its source.</param>
		/// <param name="classLevel">The class level of its source.</param>
		/// <param name="forCombatant">The combatant it's only for, or null for every combatant.</param>
		public virtual void AddExperience(StatusValueSetting statusValue, int experience, int level, int classLevel, Combatant forCombatant)
		{
			List<ExperienceLoot> list;
			if (!ORK.Battle.Loot.Experience.TryGetValue(statusValue, out list))
			{
				list = new List<ExperienceLoot>();
				ORK.Battle.Loot.Experience.Add(statusValue, list);
			}
			list.Add(new ExperienceLoot(experience, level, classLevel, forCombatant));
		}

		/// <summary>
		/// Changes the battle's experience gains of a status value.
		/// </summary>
		public virtual void ChangeExperience(StatusValueSetting statusValue, float change, FloatOperator floatOperator)
		{
			this.ChangeExperience(statusValue, change, floatOperator, null);
		}

		/// <summary>
		/// Changes the battle's experience gains of a status value for a combatant;
		/// null changes the gains of every combatant.
		/// </summary>
		public virtual void ChangeExperience(StatusValueSetting statusValue, float change, FloatOperator floatOperator, Combatant combatant)
		{
			List<ExperienceLoot> list;
			if (ORK.Battle.Loot.Experience.TryGetValue(statusValue, out list))
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (combatant == null || list[i].forCombatant == null || list[i].forCombatant == combatant)
					{
						list[i].experience = (int)floatOperator.Use(list[i].experience, change);
					}
				}
			}
		}

		/// <summary>
		/// Adds a normal status value reward to the battle's gains.
		/// </summary>
		public virtual void AddNormalStatusValue(StatusValueSetting statusValue, int value)
		{
			int current;
			ORK.Battle.Loot.NormalStatusValue.TryGetValue(statusValue, out current);
			ORK.Battle.Loot.NormalStatusValue[statusValue] = current + value;
		}

		/// <summary>
		/// Changes the battle's normal status value reward of a status value.
		/// </summary>
		public virtual void ChangeNormalStatusValue(StatusValueSetting statusValue, float change, FloatOperator floatOperator)
		{
			int current;
			ORK.Battle.Loot.NormalStatusValue.TryGetValue(statusValue, out current);
			ORK.Battle.Loot.NormalStatusValue[statusValue] = (int)floatOperator.Use(current, change);
		}

		/// <summary>
		/// Adds the loot of a defeated combatant to the battle's gains.
		/// </summary>
		public virtual void GetGainsFrom(Combatant combatant)
		{
			List<IShortcut> loot = ORK.Battle.Loot.Loot;
			this.GetGainsFrom(combatant, loot, true);
		}

		/// <summary>
		/// Adds the loot of a defeated combatant to a list; the player group's leader is the looter.
		/// Its experience rewards are added to the battle's experience gains (for the player
		/// combatant that killed it, if the reward is for the killer).
		/// </summary>
		public virtual void GetGainsFrom(Combatant combatant, List<IShortcut> loot, bool useStackType)
		{
			if (combatant != null)
			{
				combatant.Setting.loot.GetLoot(combatant, ORK.Game.ActiveGroup.Leader, ref loot, useStackType);
				CombatantExperienceReward[] rewards = combatant.Setting.experienceReward;
				for (int i = 0; i < rewards.Length; i++)
				{
					if (rewards[i].status.StoredAsset != null &&
						(!rewards[i].useChance || Maki.GameSettings.CheckRandom(rewards[i].chance.GetValue(combatant.Call))))
					{
						Combatant killer = combatant.Battle.KilledBy;
						this.AddExperience(rewards[i].status.StoredAsset.Settings,
							(int)rewards[i].rewardValue.GetValue(combatant.Call),
							combatant.Status.Level, combatant.Class.Level,
							rewards[i].forKiller && killer != null && killer.IsPlayerControlled() ? killer : null);
					}
				}
			}
		}
	}

	/// <summary>
	/// Access to changes of combatants.
	/// </summary>
	public class CombatantAccessHandler : BaseData
	{
		/// <summary>
		/// Gets a value indicating whether this game changes the status of combatants
		/// (status values and effects); a local game always does.
		/// </summary>
		public virtual bool HasStatusAuthority
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a value indicating whether this game creates spawned combatants; a local game always does.
		/// </summary>
		public virtual bool HasSpawnCreationAuthority
		{
			get { return true; }
		}

		/// <summary>
		/// Creates a combatant at its start level and class, as a member of the group.
		/// </summary>
		public virtual Combatant CreateInstance(CombatantSetting setting, Group group, bool showNotification, bool showConsole)
		{
			return this.CreateInstance(setting, group, showNotification, showConsole,
				setting.startLevel, setting.startClassLevel, setting.GetStartClass(),
				false, true, true, true, true, true);
		}

		/// <summary>
		/// Creates a combatant; it joins the group it's created for
		/// (a full group refuses it: it's created in an own group of the group's faction, with its start inventory).
		/// </summary>
		public virtual Combatant CreateInstance(CombatantSetting setting, Group group, bool showNotification, bool showConsole,
			int level, int classLevel, Class startClass, bool isLoading, bool learnAbilities, bool useStartInventory,
			bool useStartEquipment, bool useInitSchematic, bool useStatusEffects)
		{
			bool refused = group != null && group.IsFull;
			Combatant combatant = new Combatant(setting, refused ? new Group(group.Faction) : group, showNotification, showConsole);
			combatant.Init(level, classLevel, startClass, isLoading, learnAbilities, useStartInventory,
				useStartEquipment, useInitSchematic, useStatusEffects);
			if (group != null && !refused)
			{
				group.Join(combatant, showNotification, showConsole);
			}
			return combatant;
		}

		/// <summary>
		/// A combatant learns an ability at a level.
		/// </summary>
		/// <returns><c>true</c> if the ability was learned.</returns>
		public virtual bool LearnAbility(Combatant combatant, bool isGroupAbility, Ability ability, int level, bool showNotification, bool showConsole)
		{
			return this.LearnAbility(combatant, isGroupAbility, new AbilityShortcut(ability, level, AbilityState.Learned), showNotification, showConsole);
		}

		/// <summary>
		/// A combatant, or its group, learns an ability.
		/// </summary>
		/// <returns><c>true</c> if the ability was learned.</returns>
		public virtual bool LearnAbility(Combatant combatant, bool isGroupAbility, AbilityShortcut ability, bool showNotification, bool showConsole)
		{
			return isGroupAbility ?
				combatant.Group.Abilities.Learn(ability, showNotification, showConsole) :
				combatant.Abilities.Learn(ability, showNotification, showConsole);
		}

		/// <summary>
		/// A combatant, or its group, forgets an ability.
		/// </summary>
		public virtual void ForgetAbility(Combatant combatant, bool isGroupAbility, Ability ability, bool showNotification, bool showConsole)
		{
			if (isGroupAbility)
			{
				combatant.Group.Abilities.Forget(ability, showNotification, showConsole);
			}
			else
			{
				combatant.Abilities.Forget(ability, showNotification, showConsole);
			}
		}

		/// <summary>
		/// Makes a combatant aggressive towards another if its aggression type is the checked one.
		/// </summary>
		public virtual void CheckAggressive(Combatant combatant, AggressionType type, Combatant aggressor)
		{
			if (combatant != null && !combatant.IsAggressive && type == combatant.Setting.AI.aggressionType)
			{
				combatant.ChangeAggressionState(aggressor, true, true, true);
			}
		}

		/// <summary>
		/// Sets a combatant as attacked by another; adding the attacker notifies the combatant's
		/// attacked by listeners.
		/// </summary>
		public virtual void SetAttackedBy(Combatant combatant, Combatant attacker, bool add)
		{
			if (add)
			{
				combatant.Battle.SetAttackedBy(attacker);
			}
		}

		/// <summary>
		/// Removes an attacker from the combatants a combatant was attacked by.
		/// </summary>
		public virtual void RemoveAttackedBy(Combatant combatant, Combatant attacker, bool notify)
		{
			if (combatant.Battle.AttackedBy.Remove(attacker))
			{
				attacker.Battle.Attacked.Remove(combatant);
				if (notify)
				{
					combatant.Events.FireAttackedBy(null);
				}
			}
		}

		/// <summary>
		/// Clears the combatants a combatant was attacked by.
		/// </summary>
		public virtual void ClearAttackedBy(Combatant combatant)
		{
			combatant.Battle.ClearAttackedBy();
		}

		/// <summary>
		/// Sets the combatant that killed a combatant.
		/// </summary>
		public virtual void SetKilledBy(Combatant combatant, Combatant killer)
		{
			combatant.Battle.KilledBy = killer;
		}

		/// <summary>
		/// Regenerates a living combatant: its consumable status values (e.g. HP) are set to their
		/// maximum; reviving brings a dead combatant back to life first.
		/// </summary>
		public virtual void Regenerate(Combatant combatant, bool revive)
		{
			if (revive && combatant.Status.IsDead)
			{
				combatant.Status.DeathState = CombatantDeathState.Alive;
			}
			if (!combatant.Status.IsDead)
			{
				for (int i = 0; i < ORK.StatusValues.Count; i++)
				{
					StatusValue value = combatant.Status.Get(ORK.StatusValues.Get(i));
					if (value != null && value.IsConsumable())
					{
						value.SetValueAccess(value.GetMaxValue(), false, false, true, false, false, null);
					}
				}
			}
		}

		/// <summary>
		/// Starts a research item.
		/// </summary>
		public virtual void StartResearch(ResearchItem item)
		{
			item.StartResearch(true, true);
		}

		/// <summary>
		/// Cancels a research item.
		/// </summary>
		public virtual void CancelResearch(ResearchItem item)
		{
			item.CancelResearch(true, true);
		}

		/// <summary>
		/// Adds a class to a combatant.
		/// </summary>
		public virtual void AddClass(Combatant combatant, Class settings, int level, bool showNotification, bool showConsole)
		{
			combatant.Class.AddClass(settings, level, showNotification, showConsole);
		}

		/// <summary>
		/// Removes a class from a combatant.
		/// </summary>
		public virtual void RemoveClass(Combatant combatant, Class settings, bool showNotification, bool showConsole)
		{
			combatant.Class.RemoveClass(settings, showNotification, showConsole);
		}

		/// <summary>
		/// Equips a class to a class slot of a combatant.
		/// </summary>
		/// <returns><c>true</c> if the class was equipped.</returns>
		public virtual bool EquipClass(Combatant combatant, ClassSlotSetting slotSettings, Class settings)
		{
			return combatant.Class.Equip(slotSettings, settings);
		}

		/// <summary>
		/// Equips a class to a free class slot of a combatant.
		/// </summary>
		/// <returns><c>true</c> if the class was equipped.</returns>
		public virtual bool EquipClass(Combatant combatant, Class settings)
		{
			return combatant.Class.Equip(settings);
		}

		/// <summary>
		/// Unequips the class of a class slot of a combatant.
		/// </summary>
		public virtual void UnequipClass(Combatant combatant, ClassSlotSetting slotSettings)
		{
			combatant.Class.Unequip(slotSettings);
		}

		/// <summary>
		/// Unequips a class from the class slot of a combatant that holds it.
		/// </summary>
		public virtual void UnequipClass(Combatant combatant, Class settings)
		{
			combatant.Class.Unequip(settings);
		}

		/// <summary>
		/// Changes the availability of a class slot of a combatant.
		/// </summary>
		public virtual void ChangeSlotAvailable(Combatant combatant, ClassSlotSetting slotSettings, bool available, bool showNotification, bool showConsole)
		{
			combatant.Class.ChangeSlotAvailable(slotSettings, available, showNotification, showConsole);
		}

		/// <summary>
		/// Destroys a combatant's spawned prefab.
		/// </summary>
		public virtual void DestroyPrefab(Combatant combatant)
		{
			combatant.Object.DestroyPrefab();
		}

		/// <summary>
		/// Spawns a combatant at a spawn point.
		/// </summary>
		public virtual void Spawn(Combatant combatant, SpawnPoint spawnPoint, Vector3 offset)
		{
			combatant.Object.Spawn(spawnPoint, offset);
		}

		/// <summary>
		/// Spawns a combatant at a position.
		/// </summary>
		public virtual void Spawn(Combatant combatant, Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
		{
			combatant.Object.Spawn(position, setRotation, rotation, setScale, scale);
		}

		/// <summary>
		/// Spawns a combatant at its last position.
		/// </summary>
		public virtual void SpawnAtLastPosition(Combatant combatant)
		{
			combatant.Object.SpawnAtLastPosition();
		}

		/// <summary>
		/// Places a combatant's spawned prefab at a position.
		/// </summary>
		public virtual void PlaceAt(Combatant combatant, Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
		{
			combatant.Object.PlaceAt(position, setRotation, rotation, setScale, scale);
		}
	}

	/// <summary>
	/// Access to changes of groups.
	/// </summary>
	public class GroupAccessHandler : BaseData
	{
		/// <summary>
		/// A combatant joins a group.
		/// </summary>
		public virtual bool Join(Group group, Combatant combatant, bool showNotification, bool showConsole)
		{
			return group.Join(combatant, showNotification, showConsole);
		}

		/// <summary>
		/// A combatant leaves a group.
		/// </summary>
		public virtual void Leave(Group group, Combatant combatant, bool destroyPrefab, bool showNotification, bool showConsole)
		{
			group.Leave(combatant, destroyPrefab, showNotification, showConsole);
		}

		/// <summary>
		/// Removes a combatant from a group.
		/// </summary>
		public virtual bool Remove(Group group, Combatant combatant, bool removeInactive, bool destroyPrefab, bool showNotification, bool showConsole)
		{
			return group.Remove(combatant, removeInactive, destroyPrefab, showNotification, showConsole);
		}

		/// <summary>
		/// A member joins a group's battle group.
		/// </summary>
		public virtual bool JoinBattle(Group group, Combatant combatant)
		{
			return group.JoinBattle(combatant);
		}

		/// <summary>
		/// A member leaves a group's battle group.
		/// </summary>
		public virtual void LeaveBattle(Group group, Combatant combatant, bool destroyPrefab)
		{
			group.LeaveBattle(combatant, destroyPrefab);
		}

		/// <summary>
		/// A member joins a group's battle reserve.
		/// </summary>
		public virtual void JoinBattleReserve(Group group, Combatant combatant)
		{
			group.JoinBattleReserve(combatant);
		}

		/// <summary>
		/// A member leaves a group's battle reserve, destroying its spawned prefab if it isn't in
		/// the battle group.
		/// </summary>
		public virtual void LeaveBattleReserve(Group group, Combatant combatant, bool destroyPrefab)
		{
			group.LeaveBattleReserve(combatant);
			if (destroyPrefab && !group.IsBattleMember(combatant))
			{
				combatant.Object.DestroyPrefab();
			}
		}

		/// <summary>
		/// Exchanges a battle group member with another member.
		/// </summary>
		public virtual void ChangeBattle(Group group, Combatant battleMember, Combatant newMember)
		{
			group.ChangeBattle(battleMember, newMember);
		}

		/// <summary>
		/// Locks or unlocks a battle group member.
		/// </summary>
		public virtual void LockBattleMember(Group group, Combatant combatant, bool doLock)
		{
			group.LockBattleMember(combatant, doLock);
		}

		/// <summary>
		/// Hides or shows a group member.
		/// </summary>
		public virtual void HideMember(Group group, Combatant combatant, bool hide)
		{
			group.HideMember(combatant, hide);
		}

		/// <summary>
		/// Sets a group's leader.
		/// </summary>
		public virtual void SetLeader(Group group, Combatant leader, bool moveOldBack)
		{
			group.SetLeader(leader, moveOldBack);
		}

		/// <summary>
		/// Sets a group's locked leader; null unlocks it.
		/// </summary>
		public virtual void SetLockedLeader(Group group, Combatant leader)
		{
			group.SetLockedLeader(leader);
		}

		/// <summary>
		/// Regenerates the members of a group in a scope (e.g. the battle group).
		/// </summary>
		public virtual void Regenerate(Group group, MenuCombatantScope scope, bool reviveDead)
		{
			List<Combatant> members = new List<Combatant>();
			group.GetMembers(scope, ref members);
			for (int i = 0; i < members.Count; i++)
			{
				ORK.Access.Combatant.Regenerate(members[i], reviveDead);
			}
		}

		/// <summary>
		/// Spawns the members of a group that aren't spawned yet around the group's leader, at the
		/// player group's spawn distance.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <param name="onlyBattleGroup">If set to <c>true</c> only the battle group is spawned.</param>
		/// <param name="spawnLeader">If set to <c>true</c> the leader is spawned too (at the origin, if it has no object).</param>
		public virtual void SpawnGroup(Group group, bool onlyBattleGroup, bool spawnLeader)
		{
			Combatant leader = group.Leader;
			Vector3 center = leader != null && leader.GameObject != null ?
				leader.GameObject.transform.position : Vector3.zero;
			List<Combatant> members = onlyBattleGroup ? group.GetBattle() : group.GetGroup();
			float distance = ORK.GameSettings.playerGroup.spawnDistance;
			for (int i = 0; i < members.Count; i++)
			{
				Combatant member = members[i];
				if (member.GameObject == null && !member.Status.IsDead && (spawnLeader || member != leader))
				{
					float angle = (i + 1) * Mathf.PI * 2.0f / (members.Count + 1);
					Vector3 position = member == leader ? center :
						center + new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle)) * distance;
					member.Object.Spawn(position, false, Vector3.zero, false, Vector3.one);
				}
			}
		}

		/// <summary>
		/// Destroys the spawned prefabs of a group's members.
		/// </summary>
		/// <param name="group">The group.</param>
		/// <param name="includeLeader">If set to <c>true</c> the leader's prefab is destroyed too.</param>
		public virtual void DestroyInstances(Group group, bool includeLeader)
		{
			List<Combatant> members = group.GetGroup();
			for (int i = 0; i < members.Count; i++)
			{
				if (includeLeader || members[i] != group.Leader)
				{
					members[i].Object.DestroyPrefab();
				}
			}
		}
	}

	/// <summary>
	/// Access to changes of inventories.
	/// </summary>
	public class InventoryAccessHandler : BaseData
	{
		/// <summary>
		/// Adds an item to an inventory.
		/// </summary>
		/// <returns><c>true</c> if the item was added.</returns>
		public virtual bool Add(Inventory inventory, IShortcut item, bool showNotification, bool showConsole, bool markNewContent)
		{
			return inventory.Add(item, showNotification, showConsole, markNewContent);
		}

		/// <summary>
		/// Removes a quantity of an item from an inventory.
		/// </summary>
		public virtual void Remove(Inventory inventory, IShortcut item, int quantity, bool showNotification, bool showConsole)
		{
			inventory.Remove(item, quantity, showNotification, showConsole);
		}

		/// <summary>
		/// Splits a stack of an item in an inventory.
		/// </summary>
		/// <returns>The new stack.</returns>
		public virtual IShortcut Split(Inventory inventory, IShortcut item, int newQuantity)
		{
			return inventory.Split(item, newQuantity);
		}

		/// <summary>
		/// Merges two stacks of an item in an inventory.
		/// </summary>
		/// <returns><c>true</c> if the stacks were merged.</returns>
		public virtual bool Merge(Inventory inventory, IShortcut originalShortcut, IShortcut otherShortcut)
		{
			return inventory.Merge(originalShortcut, otherShortcut);
		}

		/// <summary>
		/// Drops a quantity of an item from an inventory.
		/// </summary>
		public virtual void Drop(Inventory inventory, IShortcut item, int quantity, bool showNotification, bool showConsole)
		{
			inventory.Drop(item, quantity, showNotification, showConsole);
		}

		/// <summary>
		/// Drops a quantity of an item from an inventory, adding the dropped objects to a list.
		/// </summary>
		public virtual void Drop(Inventory inventory, IShortcut item, int quantity, bool showNotification, bool showConsole, List<GameObject> droppedObjects)
		{
			inventory.Drop(item, quantity, showNotification, showConsole, droppedObjects);
		}

		/// <summary>
		/// Sets the quantity of a currency in an inventory.
		/// </summary>
		public virtual void SetCurrency(Inventory inventory, Currency currency, int quantity, bool showNotification, bool showConsole)
		{
			inventory.SetCurrency(currency, quantity, showNotification, showConsole);
		}

		/// <summary>
		/// Removes the content of an item type from an inventory.
		/// </summary>
		public virtual void RemoveItemType(Inventory inventory, ItemType itemType, bool removeSubTypes, bool removeCurrency,
			bool removeItems, bool removeEquipment, bool removeAIBehaviours, bool removeAIRulesets, bool removeCraftingRecipes,
			bool showNotification, bool showConsole)
		{
			inventory.RemoveItemType(itemType, removeSubTypes, removeCurrency, removeItems, removeEquipment,
				removeAIBehaviours, removeAIRulesets, removeCraftingRecipes, showNotification, showConsole);
		}

		/// <summary>
		/// Creates a crafting recipe's items.
		/// </summary>
		public virtual void UseCraftingRecipe(Combatant combatant, CraftingRecipe recipe, NotifyBool notify)
		{
			recipe.CreateItem(combatant, notify);
		}

		/// <summary>
		/// Moves an item from a combatant's inventory to its crafting list.
		/// </summary>
		public virtual void AddToCraftingList(Combatant combatant, IShortcut item)
		{
			combatant.Inventory.Crafting.AddToCraftingList(item, true);
		}

		/// <summary>
		/// Moves an item from a combatant's crafting list back to its inventory.
		/// </summary>
		public virtual void RemoveFromCraftingList(Combatant combatant, IShortcut item)
		{
			combatant.Inventory.Crafting.RemoveFromCraftingList(item, true);
		}

		/// <summary>
		/// Moves everything on a combatant's crafting list back to its inventory.
		/// </summary>
		public virtual void ClearCraftingList(Combatant combatant)
		{
			combatant.Inventory.Crafting.ClearCraftingList(true);
		}

		/// <summary>
		/// Creates items from a combatant's crafting list.
		/// </summary>
		public virtual void CreateFromCraftingList(Combatant combatant, CraftingListCreationType creationType,
			bool consumeUnused, bool onlyKnownRecipes, Notify finished)
		{
			combatant.Inventory.Crafting.CreateFromCraftingList(combatant, creationType, consumeUnused, onlyKnownRecipes, finished);
		}

		/// <summary>
		/// Opens a shop; the shop screen shows itself when it's created.
		/// </summary>
		public virtual void OpenShop(GameObject shopObject, NotifyBool notifyClosed, ShopSetting setting, string shopID,
			FactionSetting faction, Combatant user)
		{
			new ShopScreen(shopObject, notifyClosed, setting, shopID, faction, user);
		}
	}
}
