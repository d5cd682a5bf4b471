using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The core's combatants: created from the project's combatant setting, their status values kept
	/// within bounds, experience raising the level, the death value killing them, groups taking them in,
	/// effects ending after their turns, abilities levelling, kills changing the factions' sympathy and
	/// items used from shortcut slots.
	/// </summary>
	public class CombatantTests
	{
		/// <summary>
		/// Starts the core with the project data and creates the project's "Hero" combatant at level 1.
		/// </summary>
		/// <returns>The combatant.</returns>
		private static Combatant CreateHero()
		{
			Core.Start(ProjectData.Create());
			Combatant combatant = new Combatant(ORK.Combatants.Get(0), new Group(), false, false);
			combatant.Init(1, 1, null, false, false, false, false, false, false);
			return combatant;
		}

		/// <summary>
		/// Starts the core with the project and creates the hero, its abilities only available in its
		/// shortcut slots, with a passive ability of the bonus learned (in no slot).
		/// </summary>
		/// <returns>The hero.</returns>
		/// <param name="project">The project.</param>
		/// <param name="bonus">The passive ability's bonus.</param>
		/// <param name="passive">The learned passive ability.</param>
		private static Combatant CreateSlotLimitedHero(MakinomProjectAsset project, StatusBonusSetting bonus, out AbilityShortcut passive)
		{
			Ability ability = new Ability("Passive");
			ability.useableIn = UseableIn.None;
			ability.level[0].passive = new PassiveAbility();
			ability.level[0].passive.bonus.useCustomBonus = true;
			ability.level[0].passive.bonus.custom = bonus;
			ProjectData.Add<AbilityAsset, Ability>(project, ability);
			Core.Start(project);
			ORK.Combatants.Get(0).abilityAvailability.limitAvailability = CombatantAbilityAvailability.Type.Enabled;
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			passive = new AbilityShortcut(ability, 1, AbilityState.Learned);
			hero.Abilities.Learn(passive, false, false);
			return hero;
		}

		[Fact]
		public void AStatusValueChangeStaysWithinItsBounds()
		{
			Combatant hero = CombatantTests.CreateHero();
			StatusValueSetting hpSetting = ORK.StatusValues.Get(0);
			StatusValue hp = hero.Status.Get(hpSetting);

			Assert.NotNull(hp);
			Assert.Equal(0, hp.GetMinValue());
			Assert.Equal(100, hp.GetMaxValue());

			hp.AddValueAccess(500);
			Assert.Equal(100, hp.GetValue());

			hp.AddValueAccess(-30);
			Assert.Equal(70, hp.GetValue());

			hp.AddValueAccess(-1000);
			Assert.Equal(0, hp.GetValue());
		}

		[Fact]
		public void ExperienceReachingTheNextLevelRaisesTheLevelOnce()
		{
			Core.Start(ProjectData.Create());

			// The hero's status development: the level experience needs a curve over 10 levels.
			StatusDevelopment development = new StatusDevelopment("Hero Development");
			LearnStatusValue experienceCurve = new LearnStatusValue(development.maxLevel, 0, 1000);
			experienceCurve.type = StatDevType.Curve;
			experienceCurve.status.Source.EditorAsset = ORK.StatusValues.GetAsset(1);
			development.statusValue = new LearnStatusValue[] { experienceCurve };
			StatusDevelopmentAsset developmentAsset = ScriptableObject.CreateInstance<StatusDevelopmentAsset>();
			developmentAsset.Settings = development;
			CombatantSetting heroSetting = ORK.Combatants.Get(0);
			heroSetting.statusDevelopment.Source.EditorAsset = developmentAsset;

			Combatant hero = new Combatant(heroSetting, new Group(), false, false);
			hero.Init(1, 1, null, false, false, false, false, false, false);
			Assert.Equal(1, hero.Status.Level);

			StatusValueSetting levelSetting = ORK.StatusValues.Get(1);
			StatusValue experience = hero.Status.Get(levelSetting);
			int nextLevel = development.GetValueAtLevel(hero, levelSetting, 2, true, false);
			Assert.True(nextLevel > 0);

			// Short of the next level's experience: no level up.
			experience.AddValueAccess(nextLevel - 1 - experience.GetValue(), checkLevelUp: true);
			Assert.Equal(1, hero.Status.Level);

			// Reaching it raises the level by one.
			experience.AddValueAccess(1, checkLevelUp: true);
			Assert.Equal(2, hero.Status.Level);
		}

		[Fact]
		public void ALevelLimitWithoutBreakConditionsCapsTheLevel()
		{
			Core.Start(ProjectData.Create());

			// The hero's status development over 10 levels, limited to level 2 with no break conditions.
			StatusDevelopment development = new StatusDevelopment("Hero Development");
			LearnStatusValue experienceCurve = new LearnStatusValue(development.maxLevel, 0, 1000);
			experienceCurve.type = StatDevType.Curve;
			experienceCurve.status.Source.EditorAsset = ORK.StatusValues.GetAsset(1);
			development.statusValue = new LearnStatusValue[] { experienceCurve };
			LevelLimitSetting limit = new LevelLimitSetting();
			limit.maxLevel = 2;
			development.levelLimit = new LevelLimitSetting[] { limit };
			StatusDevelopmentAsset developmentAsset = ScriptableObject.CreateInstance<StatusDevelopmentAsset>();
			developmentAsset.Settings = development;
			CombatantSetting heroSetting = ORK.Combatants.Get(0);
			heroSetting.statusDevelopment.Source.EditorAsset = developmentAsset;

			Combatant hero = new Combatant(heroSetting, new Group(), false, false);
			hero.Init(1, 1, null, false, false, false, false, false, false);
			StatusValueSetting levelSetting = ORK.StatusValues.Get(1);
			StatusValue experience = hero.Status.Get(levelSetting);

			// The experience of level 4 raises the level only to the limit.
			experience.AddValueAccess(development.GetValueAtLevel(hero, levelSetting, 4, true, false) - experience.GetValue(), checkLevelUp: true);

			Assert.Equal(2, hero.Status.Level);
		}

		[Fact]
		public void ReachingTheDeathValueKillsTheCombatant()
		{
			// A consumable "Life" bound by the project's HP, the combatant dying at its minimum.
			MakinomProjectAsset project = ProjectData.Create();
			StatusValueAsset hpAsset = project.GetAssets<StatusValueAsset>()[0];
			StatusValueAsset lifeAsset = ScriptableObject.CreateInstance<StatusValueAsset>();
			lifeAsset.Settings = new StatusValueSetting("Life", hpAsset, StatusValueDeathType.OnMinimum, false);
			project.Add(lifeAsset);
			Core.Start(project);

			Combatant hero = new Combatant(ORK.Combatants.Get(0), new Group(), false, false);
			hero.Init(1, 1, null, false, false, false, false, false, false);
			StatusValue life = hero.Status.Get(ORK.StatusValues.Get(2));
			Assert.False(hero.Status.IsDead);

			life.AddValueAccess(-1000, checkDeath: true);

			Assert.Equal(life.GetMinValue(), life.GetValue());
			Assert.True(hero.Status.IsDead);
		}

		[Fact]
		public void AGroupsFirstMemberLeadsIt()
		{
			Combatant hero = CombatantTests.CreateHero();
			Group group = new Group();

			Assert.True(group.Join(hero, false, false));

			Assert.Same(group, hero.Group);
			Assert.Same(hero, group.Leader);
			Assert.Contains(hero, group.GetGroup());
		}

		[Fact]
		public void AnIndexPastTheGroupGivesItsFirstMemberAndAFullGroupLeavesANewCombatantOutside()
		{
			Core.Start(ProjectData.Create());
			Group group = ORK.Game.ActiveGroup;
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), group, false, false);
			GroupMemberSelection member9 = new GroupMemberSelection { type = GroupMemberSelectionType.Index, index = 9 };
			Assert.Same(hero, member9.GetGroupMember(hero));
			Assert.Same(hero, member9.GetBattleGroupMember(hero));

			// the full group refuses the new combatant: it's in a group of its own, of the group's faction,
			// which holds its start inventory (2 potions), the full group's inventory unchanged
			group.SizeLimit = 1;
			ItemGain<GameObjectSelection> potions = new ItemGain<GameObjectSelection>();
			((ItemItemSelection)potions.item.settings).item.SetAsset(ORK.Items.GetAsset(0));
			potions.quantityValue = new FloatValue<GameObjectSelection>(2);
			ORK.Combatants.Get(0).startInventory.item = new ItemGain<GameObjectSelection>[] { potions };
			Combatant refused = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), group, false, false);
			Assert.Equal(1, group.Size);
			Assert.NotSame(group, refused.Group);
			Assert.Same(group.Faction, refused.Group.Faction);
			Assert.False(refused.IsPlayerControlled());
			Assert.Equal(0, group.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
			Assert.Equal(2, refused.Group.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
		}

		[Fact]
		public void APassiveAbilityGivesItsBonusOnlyWhileAvailable()
		{
			MakinomProjectAsset project = ProjectData.Create();
			StatusValueAsset defence = ProjectData.Add<StatusValueAsset, StatusValueSetting>(project,
				new StatusValueSetting("Defence", 0, 999));
			// Toughness: a passive ability, +15 Defence
			StatusValueBonusType bonus = new StatusValueBonusType { bonus = 15 };
			bonus.status.SetAsset(defence);
			StatusBonusSetting toughness = new StatusBonusSetting();
			toughness.bonus = new StatusBonusSelection[] { StatusBonusSelection.Create(bonus) };
			AbilityShortcut learned;
			Combatant hero = CreateSlotLimitedHero(project, toughness, out learned);
			Program.RunFrames(1);
			Assert.Equal(1, hero.Status.Get(defence.Settings).GetValue());

			// setting the slot recalculates the status at the next frame
			new ShortcutSlot().SetShortcut(hero, learned);
			Program.RunFrames(1);
			Assert.Equal(16, hero.Status.Get(defence.Settings).GetValue());
		}

		[Fact]
		public void APassiveAbilityBlocksAStatusEffectOnlyWhileAvailable()
		{
			MakinomProjectAsset project = ProjectData.Create();
			StatusEffectAsset asset = ProjectData.Add<StatusEffectAsset, StatusEffectSetting>(project,
				new StatusEffectSetting("Poison"));
			StatusEffectSetting poison = asset.Settings;
			// Immunity: a passive ability removing Poison as its auto effect, so Poison can't be applied,
			// and blocking the status changes of attacks
			StatusBonusSetting immunity = new StatusBonusSetting();
			immunity.statusEffects.effect = new StatusEffectChange[] { new StatusEffectChange { effectCast = EffectCast.Remove } };
			immunity.statusEffects.effect[0].effect.SetAsset(asset);
			immunity.blockChange.blockChangesAttacks = true;
			AbilityShortcut learned;
			Combatant hero = CreateSlotLimitedHero(project, immunity, out learned);
			hero.Status.Effects.Add(poison, hero, null, false, false, null, null, null);
			Assert.NotNull(hero.Status.Effects.Get(poison));
			Assert.False(hero.Status.Effects.IsAttackChangesBlocked());

			hero.Status.Effects.Remove(poison, false, null);
			new ShortcutSlot().SetShortcut(hero, learned);
			hero.Status.Effects.Add(poison, hero, null, false, false, null, null, null);
			Assert.Null(hero.Status.Effects.Get(poison));
			Assert.True(hero.Status.Effects.IsAttackChangesBlocked());
		}

		[Fact]
		public void ACreatedCombatantIsAMemberOfItsGroupAndOfItsObject()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			Assert.Same(hero, ORK.Game.ActiveGroup.Leader);

			// an Add Combatant component creates the monster on its object when the scene starts
			GameObject gameObject = new GameObject("Monster");
			AddCombatant add = gameObject.AddComponent<AddCombatant>();
			add.settings.combatant.combatant = new AssetSelection<CombatantAsset>(ORK.Combatants.GetAsset(1));
			Program.RunFrames(1);

			Combatant monster = gameObject.GetCombatant();
			Assert.NotNull(monster);
			Assert.Same(add.Combatant, monster);
			Assert.Same(gameObject, monster.GameObject);
			Assert.Same(monster, monster.Group.Leader);
		}

		[Fact]
		public void EffectsEndAfterTheirTurnsAndActionsAndTurnReuseCountsDown()
		{
			// Poison ends after 2 turns of its target, Guard after 1 action of its target
			MakinomProjectAsset project = ProjectData.Create();
			StatusEffectSetting poison = new StatusEffectSetting("Poison");
			poison.endAfter = EndAfterType.TurnEnd;
			poison.endAfterDuration = new FloatValue<GameObjectSelection>(2);
			StatusEffectSetting guard = new StatusEffectSetting("Guard");
			guard.endAfter = EndAfterType.ActionEnd;
			guard.endAfterDuration = new FloatValue<GameObjectSelection>(1);
			guard.endAfterActionCheck = new EffectActionCheckSettings();
			ProjectData.Add<StatusEffectAsset, StatusEffectSetting>(project, poison);
			ProjectData.Add<StatusEffectAsset, StatusEffectSetting>(project, guard);
			Core.Start(project);
			InventoryQuestRun.Run();
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			hero.Status.Effects.Add(poison, hero, null, false, false, null, null, null);
			hero.Status.Effects.Add(guard, hero, null, false, false, null, null, null);
			ItemShortcut potion = new ItemShortcut(ORK.Items.Get(0), 1);
			hero.Battle.AddUseBlock(new UseBlock(UseBlockType.Item, UseBlockScope.All, 0, 2, ReuseType.Turn, false, ""));
			Dictionary<StatusEffectSetting, int> endTurn = new Dictionary<StatusEffectSetting, int>();
			ORK.Battle.TurnChanged += () =>
			{
				foreach (StatusEffectSetting effect in new StatusEffectSetting[] { poison, guard })
				{
					if (!endTurn.ContainsKey(effect) && hero.Status.Effects.Get(effect) == null)
					{
						endTurn.Add(effect, ORK.Battle.Turn);
					}
				}
			};

			// the start program's battle: 10 turns of the hero and the monster attacking each other
			Assert.Equal(BattleOutcome.Victory, BattleRun.Run());

			Assert.Equal(2, endTurn[guard]);
			Assert.Equal(3, endTurn[poison]);
			Assert.False(hero.Battle.IsReuseBlocked(potion));
		}

		[Fact]
		public void AbilitiesLevelUpByUsesAndByExperience()
		{
			MakinomProjectAsset project = ProjectData.Create();
			StatusValueAsset ap = ProjectData.Add<StatusValueAsset, StatusValueSetting>(project,
				new StatusValueSetting("AP", ExperienceType.None));
			Ability fire = new Ability("Fire");
			fire.lvlType = LevelUpType.Uses;
			Ability ice = new Ability("Ice");
			ice.lvlType = LevelUpType.Auto;
			ice.exp = new AssetSelection<StatusValueAsset>(ap);
			foreach (Ability ability in new Ability[] { fire, ice })
			{
				// level 2 needs 2 points
				ability.level = new AbilityLevel[] { new AbilityLevel(), new AbilityLevel() };
				ability.level[0].active = new ActiveAbility();
				ability.level[1].active = new ActiveAbility();
				ability.level[1].lvlPoints = 2;
				ProjectData.Add<AbilityAsset, Ability>(project, ability);
			}
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			AbilityShortcut fireShortcut = new AbilityShortcut(fire, 1, AbilityState.Learned);
			AbilityShortcut iceShortcut = new AbilityShortcut(ice, 1, AbilityState.Learned);
			hero.Abilities.Learn(fireShortcut, false, false);
			hero.Abilities.Learn(iceShortcut, false, false);

			// Fire is used twice (with its use costs), the hero gains 2 AP
			for (int i = 0; i < 2; i++)
			{
				ORK.Access.Action.UseAbility(fireShortcut, hero, new List<Combatant> { hero }, null,
					false, false, true, 1, 1, null, null, null, null, null);
			}
			hero.Status.Get(ap.Settings).AddValueAccess(2);

			Assert.Equal(2, fireShortcut.Level);
			Assert.Equal(2, iceShortcut.Level);

			// a forgotten ability gains no more experience
			hero.Abilities.Forget(ice, false, false);
			hero.Status.Get(ap.Settings).AddValueAccess(5);
			Assert.Equal(2, iceShortcut.LevelPoints);
		}

		[Fact]
		public void KillingAMemberLowersItsFactionsSympathyAndTeachesTheBestiary()
		{
			Core.Start(ProjectData.Create());
			FactionSetting heroes = ORK.Factions.Get(0);
			FactionSetting monsters = ORK.Factions.Get(1);
			ORK.Game.Faction.Init();
			ORK.Game.Faction.ChangeSympathy(monsters, heroes, -50, SimpleOperator.Set);
			ORK.GameSettings.bestiary.useBestiary = true;
			ORK.Game.ActiveGroup.Faction = heroes;
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			Combatant monster = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(1), new Group(monsters), false, false);

			// the hero's attack (10 damage) until the monster's 100 HP are gone
			AbilityShortcut attack = new AbilityShortcut(ORK.Abilities.Get(0), 1, AbilityState.Learned);
			for (int i = 0; i < 10; i++)
			{
				ORK.Access.Action.UseAbility(attack, hero, new List<Combatant> { monster }, null,
					false, false, true, 1, 1, null, null, null, null, null);
			}

			Assert.True(monster.Status.IsDead);
			Assert.Equal(-60, ORK.Game.Faction.GetSympathy(monsters, heroes));
			Assert.True(ORK.Game.Bestiary.IsKnown(monster));

			// with faction separation and no default faction, an entry without a faction is the first faction's
			ORK.GameSettings.bestiary.factionSeparation = true;
			BestiaryLearnSetting learn = new BestiaryLearnSetting();
			learn.combatant.SetAsset(ORK.Combatants.GetAsset(1));
			learn.Add(false, new List<Area>(), false, false);
			Assert.True(ORK.Game.Bestiary.IsKnown(new Combatant(ORK.Combatants.Get(1), new Group(heroes), false, false)));
		}

		[Fact]
		public void AKillAfterLoadingASaveWithoutAFactionsRowLeavesTheSympathyAsItWas()
		{
			Core.Start(ProjectData.Create());
			FactionSetting heroes = ORK.Factions.Get(0);
			FactionSetting monsters = ORK.Factions.Get(1);
			ORK.Game.Faction.Init();
			ORK.Game.Faction.ChangeSympathy(heroes, monsters, -50, SimpleOperator.Set);
			// a save made before the monsters' faction was added holds only the heroes' row
			DataObject save = new DataObject();
			save.Set(heroes.GUID, ORK.Game.Faction.SaveGame().GetFile(heroes.GUID));
			ORK.Game.Faction.LoadGame(save);

			Assert.Null(Record.Exception(() => ORK.Game.Faction.MemberKilled(heroes, monsters, 0)));
			Assert.Equal(-50, ORK.Game.Faction.GetSympathy(heroes, monsters));
		}

		[Fact]
		public void ACombatantRegisteredAgainAfterASceneChangeHearsAGlobalVariableChangeOnce()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			Assert.Same(hero, ORK.Game.Combatants.Get(hero.GUID));
			// a scene change clears the scene's combatants, the hero is registered again in the new scene
			ORK.Game.Combatants.Clear(false);
			ORK.Game.Combatants.Add(hero, false);
			int changes = 0;
			hero.Events.VariablesChanged += c => changes++;

			Maki.Game.Variables.Set("gold", 7);

			Assert.Equal(1, changes);
		}

		[Fact]
		public void AnItemUsedFromTheCurrentShortcutListIsPerformedInTheFieldAndUsedUp()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			StatusValue hp = hero.Status.Get(ORK.StatusValues.Get(0));
			hp.AddValueAccess(-60);
			// the potion heals 20 HP of an ally
			Item potion = ORK.Items.Get(0);
			potion.targetSelection.type = TargetSelectionType.Custom;
			potion.targetSelection.custom = new TargetSelectionSettings(TargetType.Ally, TargetRange.Single);
			StatusValueStatusChangeType heal = new StatusValueStatusChangeType();
			heal.status = new AssetSelection<StatusValueAsset>(ORK.StatusValues.GetAsset(0));
			heal.simpleOperator = SimpleOperator.Add;
			heal.changeValue = new FloatValue<GameObjectSelection>(20);
			TargetStatusChange change = new TargetStatusChange();
			change.change = new StatusChangeType[] { new StatusChangeType() };
			change.change[0].settings = heal;
			potion.targetChange = new TargetStatusChange[] { change };
			hero.Inventory.Add(new ItemShortcut(potion, 1), false, false, false);

			// a slot of the current shortcut list (list index -1) holds the potion
			ShortcutSlot slot = new ShortcutSlot();
			slot.SetShortcut(hero, hero.Inventory.Items.Get(potion));
			Assert.NotNull(slot.GetShortcutForVisual(hero));

			// used as a menu does it with 'Animate Use': the item action is performed in the next frame
			Assert.True(slot.GetSlotWrapper(hero, false).UseOn(hero, true));
			Program.RunFrames(1);
			Assert.Equal(60, hp.GetValue());
			Assert.Equal(0, hero.Inventory.GetCount(new ItemShortcut(potion, 1)));

			// the slot keeps the used up potion, which can't be used again
			DragShortcutWrapper kept = slot.GetSlotWrapper(hero, false);
			Assert.NotNull(kept.Shortcut);
			Assert.False(kept.UseOn(hero, true));
			Program.RunFrames(1);
			Assert.Equal(60, hp.GetValue());
		}

		[Fact]
		public void AClassChangeSettingReportsTheAddedClassInTheConsole()
		{
			MakinomProjectAsset project = ProjectData.Create();
			ClassAsset mage = ProjectData.Add<ClassAsset, Class>(project, new Class("Mage"));
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			// the change's own flags as they come (no modifier reset)
			ClassChange change = new ClassChange();
			change.newClass.SetAsset(mage);

			change.Change(hero);

			Assert.Same(mage.Settings, hero.Class.Current.Settings);
			Assert.Contains("gained the class Mage.", ORK.Game.Console.GetLines(false, 100));
		}

		[Fact]
		public void AClassSlotsLevelLimitAboveTheClassLevelUsesTheDevelopmentOfTheClassLevel()
		{
			MakinomProjectAsset project = ProjectData.Create();
			StatusValueAsset strength = ProjectData.Add<StatusValueAsset, StatusValueSetting>(project,
				new StatusValueSetting("Strength", 0, 999));
			// the class's development: Strength 10 at class level 1 up to 100 at level 10
			StatusDevelopment development = new StatusDevelopment("Mage Development");
			LearnStatusValue curve = new LearnStatusValue(development.maxLevel, 10, 100);
			curve.type = StatDevType.Curve;
			curve.status.Source.EditorAsset = strength;
			development.statusValue = new LearnStatusValue[] { curve };
			StatusDevelopmentAsset developmentAsset = ScriptableObject.CreateInstance<StatusDevelopmentAsset>();
			developmentAsset.Settings = development;
			Class mage = new Class("Mage");
			mage.statusDevelopment.SetAsset(developmentAsset);
			ProjectData.Add<ClassAsset, Class>(project, mage);
			// a slot using the class's status development up to class level 10
			ClassSlotSetting slotSetting = new ClassSlotSetting("Job");
			slotSetting.useStatusDevelopmentClassLevelLimit = true;
			slotSetting.statusDevelopmentClassLevelLimit = new FloatValue<GameObjectSelection>(10);
			ProjectData.Add<ClassSlotAsset, ClassSlotSetting>(project, slotSetting);
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			hero.Class.GetSlot(slotSetting).Available = true;
			// the class reached level 3 and went down to level 2, its status values kept
			hero.Class.AddClassAccess(mage, 3, false, false);
			hero.Class.GetClass(mage).LevelDown(false, false);
			int before = hero.Status.Get(strength.Settings).GetValue();

			Assert.True(hero.Class.Equip(slotSetting, mage));
			Program.RunFrames(1);

			Assert.Equal(before + development.GetValueAtLevel(hero, strength.Settings, 2, false, false),
				hero.Status.Get(strength.Settings).GetValue());
		}

		[Fact]
		public void ABodyPartsDisplayedValueDoesNotCountWhileTheGamesTimeIsPaused()
		{
			Core.Start(ProjectData.Create());
			// HP counted to their value over 1 second
			StatusValueSetting hpSetting = ORK.StatusValues.Get(0);
			hpSetting.countToValue = true;
			hpSetting.countTime = 1;
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			CombatantBodyPartSetting partSetting = new CombatantBodyPartSetting();
			partSetting.combatant.SetAsset(ORK.Combatants.GetAsset(1));
			hero.AddBodyParts(new CombatantBodyPartSetting[] { partSetting });
			StatusValue hp = hero.GetBodyParts()[0].Status.Get(hpSetting);
			int shown = hp.GetDisplayValue();

			// the game's time stands while the frames run
			Maki.Game.PauseGame(true, true, false);
			hp.AddValueAccess(-50);
			Program.RunFrames(10);
			int paused = hp.GetDisplayValue();
			Maki.Game.PauseGame(false, false, false);

			Assert.Equal(shown, paused);
		}
	}
}
