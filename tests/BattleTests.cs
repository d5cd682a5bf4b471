using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics.Nodes;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The core's battles: an action's results on its targets, the turn based and active time
	/// battle systems running a battle to its end, the gains, escaping and the battle menu's box.
	/// </summary>
	public class BattleTests
	{
		/// <summary>
		/// Starts the core with the project data and two hostile factions.
		/// </summary>
		private static void Start(out FactionSetting heroes, out FactionSetting monsters)
		{
			MakinomProjectAsset project = ProjectData.Create();
			FactionAsset heroAsset = ScriptableObject.CreateInstance<FactionAsset>();
			FactionAsset monsterAsset = ScriptableObject.CreateInstance<FactionAsset>();
			project.Add(heroAsset);
			project.Add(monsterAsset);
			Core.Start(project);
			ORK.Game.Init();
			heroes = heroAsset.Settings;
			monsters = monsterAsset.Settings;
			ORK.Game.Faction.Init();
			ORK.Game.Faction.ChangeSympathy(heroes, monsters, -100, SimpleOperator.Set);
			ORK.Game.Faction.ChangeSympathy(monsters, heroes, -100, SimpleOperator.Set);
		}

		/// <summary>
		/// Creates a combatant of the project's first combatant with 50 HP.
		/// </summary>
		private static Combatant Create(FactionSetting faction)
		{
			Combatant combatant = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(faction), false, false);
			combatant.Status.Get(ORK.StatusValues.Get(0)).InitValue(50);
			return combatant;
		}

		/// <summary>
		/// Makes the project's ability deal damage to the targets' HP.
		/// </summary>
		private static AbilityShortcut DamageAbility(int damage)
		{
			StatusValueStatusChangeType hpDamage = new StatusValueStatusChangeType();
			hpDamage.status = new AssetSelection<StatusValueAsset>(ORK.StatusValues.GetAsset(0));
			hpDamage.simpleOperator = SimpleOperator.Sub;
			hpDamage.changeValue = new FloatValue<GameObjectSelection>(damage);
			StatusChangeType change = new StatusChangeType();
			change.settings = hpDamage;
			TargetStatusChange targetChange = new TargetStatusChange();
			targetChange.change = new StatusChangeType[] { change };

			Ability ability = ORK.Abilities.Get(0);
			ability.level[0].active = new ActiveAbility();
			ability.level[0].active.targetChange = new TargetStatusChange[] { targetChange };
			return new AbilityShortcut(ability, 1, AbilityState.None);
		}

		[Fact]
		public void AbilityActionDamageLowersTheTargetsStatusValue()
		{
			FactionSetting heroes, monsters;
			BattleTests.Start(out heroes, out monsters);
			Combatant hero = BattleTests.Create(heroes);
			Combatant monster = BattleTests.Create(monsters);

			AbilityAction action = new AbilityAction(hero, BattleTests.DamageAbility(10));
			action.SetTarget(monster);
			ActionResults found = null;
			action.Calculate(action.target, 1, null, null, results => found = results);

			Assert.Equal(40, monster.Status.Get(ORK.StatusValues.Get(0)).GetValue());
			Assert.Equal(50, hero.Status.Get(ORK.StatusValues.Get(0)).GetValue());
			Assert.NotNull(found);
		}

		[Fact]
		public void AnAbilityIgnoringStatusChangeBlocksDamagesATargetBlockingAbilityChanges()
		{
			FactionSetting heroes, monsters;
			BattleTests.Start(out heroes, out monsters);
			Combatant hero = BattleTests.Create(heroes);
			Combatant monster = BattleTests.Create(monsters);
			StatusEffectSetting shield = new StatusEffectSetting("Shield");
			shield.bonus.useCustomBonus = true;
			shield.bonus.custom = new StatusBonusSetting();
			shield.bonus.custom.blockChange.blockChangesAbilities = true;
			monster.Status.Effects.Add(shield, monster, null, false, false, null, null, null);
			AbilityShortcut ability = BattleTests.DamageAbility(10);
			ability.Setting.level[0].active.targetIgnoreStatusChangeBlocks = true;

			AbilityAction action = new AbilityAction(hero, ability);
			action.SetTarget(monster);
			action.Calculate(action.target, 1, null, null, results => { });

			Assert.Equal(40, monster.Status.Get(ORK.StatusValues.Get(0)).GetValue());
		}

		[Fact]
		public void TurnBasedBattleEndsWhenOneSideIsDead()
		{
			FactionSetting heroes, monsters;
			BattleTests.Start(out heroes, out monsters);
			// The hero leads the player's group, the side the battle end is checked for.
			ORK.Game.ActiveGroup.Faction = heroes;
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			hero.Status.Get(ORK.StatusValues.Get(0)).InitValue(50);
			ORK.Game.ActiveGroup.Join(hero, false, false);
			ORK.Game.ActiveGroup.JoinBattle(hero);
			Combatant monster = BattleTests.Create(monsters);

			// The battle starts, its combatants join it and the battle system's turn order.
			BattleSystem battleSystem = new BattleSystem("Turn Based");
			battleSystem.settings = new TurnBasedBattleSystem();
			ORK.Battle.StartBattle(null, battleSystem);
			ORK.Battle.Join(hero);
			ORK.Battle.Join(monster);
			Assert.True(ORK.Battle.IsBattleRunning());
			Assert.True(hero.Battle.InBattle);
			Assert.True(monster.Battle.InBattle);

			// A finished action checks the battle end: both sides still stand.
			battleSystem.settings.AddCombatantAction(hero, new NoneAction(hero, false));
			battleSystem.settings.Tick();
			Assert.True(ORK.Battle.IsBattleRunning());

			// The monster dies: the next finished action ends the battle with a victory.
			monster.Status.HasDied();
			battleSystem.settings.AddCombatantAction(hero, new NoneAction(hero, false));
			battleSystem.settings.Tick();
			Assert.Equal(BattleOutcome.Victory, ORK.Battle.Outcome);
			Assert.False(ORK.Battle.IsBattleRunning());
		}

		/// <summary>
		/// Starts the core with the project data as the start program does, plus the status values
		/// the test adds.
		/// </summary>
		private static void StartHost(params StatusValueSetting[] statusValues)
		{
			MakinomProjectAsset project = ProjectData.Create();
			for (int i = 0; i < statusValues.Length; i++)
			{
				ProjectData.Add<StatusValueAsset, StatusValueSetting>(project, statusValues[i]);
			}
			Core.Start(project);
			InventoryQuestRun.Run();
		}

		private static int HP(Combatant combatant)
		{
			return combatant.Status.Get(ORK.StatusValues.Get(0)).GetValue();
		}

		[Fact]
		public void ActiveTimeBattleRunsToItsEnd()
		{
			BattleTests.StartHost();
			BattleSystem battleSystem = new BattleSystem("Active Time");
			ActiveTimeBattleSystem activeTime = new ActiveTimeBattleSystem();
			activeTime.timeValue = new FloatValue<GameObjectSelection>(100);
			battleSystem.settings = activeTime;
			Combatant monster = BattleRun.Start(battleSystem, true);
			monster.Status.Get(ORK.StatusValues.Get(0)).InitValue(30);
			// the hero's Haste ends at the start of its 2nd turn, as in a turn based battle
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			StatusEffectSetting haste = new StatusEffectSetting("Haste");
			haste.endAfter = EndAfterType.TurnStart;
			haste.endAfterDuration = new FloatValue<GameObjectSelection>(2);
			hero.Status.Effects.Add(haste, hero, null, false, false, null, null, null);
			int hasteEnded = 0;
			ORK.Battle.TurnChanged += () =>
			{
				if (hasteEnded == 0 && hero.Status.Effects.Get(haste) == null)
				{
					hasteEnded = ORK.Battle.Turn;
				}
			};

			// the hero's turn counts up as it starts (in turn) and ends (after turn)
			List<string> turns = new List<string>();
			hero.Events.TurnStateChanged += c => turns.Add(c.Battle.TurnState + " " + c.Battle.Turn);

			Assert.Equal(BattleOutcome.Victory, BattleRun.Finish(monster));
			Assert.Equal("InTurn 1, AfterTurn 1, InTurn 2, AfterTurn 2, InTurn 3, AfterTurn 3", string.Join(", ", turns));
			Assert.True(monster.Status.IsDead);
			Assert.False(hero.Status.IsDead);
			Assert.True(ORK.Battle.Turn >= 3);
			Assert.Equal(3, hasteEnded);
		}

		[Fact]
		public void VictoryHandsTheMonstersLootAndExperienceToThePlayer()
		{
			StatusValueSetting exp = new StatusValueSetting("EXP", ExperienceType.None);
			BattleTests.StartHost(exp);
			CombatantSetting monsterSetting = ORK.Combatants.Get(1);
			monsterSetting.loot.lootOrigin = CombatantLootOrigin.StartInventory;
			ItemGain<GameObjectSelection> potions = new ItemGain<GameObjectSelection>();
			((ItemItemSelection)potions.item.settings).item = new AssetSelection<ItemAsset>(ORK.Items.GetAsset(0));
			potions.quantityValue = new FloatValue<GameObjectSelection>(2);
			monsterSetting.startInventory.item = new ItemGain<GameObjectSelection>[] { potions };
			CombatantExperienceReward reward = new CombatantExperienceReward();
			reward.status = new AssetSelection<StatusValueAsset>(ORK.StatusValues.GetAsset(2));
			reward.rewardValue = new FloatValue<GameObjectSelection>(30);
			monsterSetting.experienceReward = new CombatantExperienceReward[] { reward };
			Combatant player = ORK.Game.ActiveGroup.Leader;

			Assert.Equal(BattleOutcome.Victory, BattleRun.Run());
			// the player took one potion before the battle
			Assert.Equal(3, player.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
			Assert.Equal(30, player.Status.Get(exp).GetValue());
			Assert.False(ORK.Battle.Loot.Has);
		}

		[Fact]
		public void EscapeEndsTheBattle()
		{
			BattleTests.StartHost();
			EscapeChanceBonusType escapeChance = new EscapeChanceBonusType();
			escapeChance.bonus = 100;
			Combatant player = ORK.Game.ActiveGroup.Leader;
			player.Setting.bonus.useCustomBonus = true;
			player.Setting.bonus.custom = new StatusBonusSetting();
			player.Setting.bonus.custom.bonus = new StatusBonusSelection[] { StatusBonusSelection.Create(escapeChance) };
			player.Status.ResetStatus(false);
			BattleSystem battleSystem = new BattleSystem("Turn Based");
			battleSystem.settings = new TurnBasedBattleSystem();
			Combatant monster = BattleRun.Start(battleSystem, false);
			player.Actions.AddNextAction(new EscapeAction(player), NextBattleActionChange.Add);

			Assert.Equal(BattleOutcome.Escape, BattleRun.Finish(monster));
			Assert.False(player.Battle.InBattle);
			Assert.False(monster.Status.IsDead);
		}

		[Fact]
		public void BattleMenuChoicesAreMadeThroughItsUIBox()
		{
			BattleTests.StartHost();
			Combatant player = ORK.Game.ActiveGroup.Leader;
			player.Abilities.Learn(new AbilityShortcut(ORK.Abilities.Get(0), 1, AbilityState.None), false, false);
			BattleMenu menu = new BattleMenu("Battle Menu");
			DefendBattleMenuItem defend = new DefendBattleMenuItem();
			defend.useActionInfo = true;
			menu.item = new BattleMenuItem[] { new BattleMenuItem(new AbilityBattleMenuItem()), new BattleMenuItem(defend) };
			BattleMenuAsset menuAsset = ScriptableObject.CreateInstance<BattleMenuAsset>();
			menuAsset.Settings = menu;
			BattleSystem battleSystem = new BattleSystem("Turn Based");
			battleSystem.settings = new TurnBasedBattleSystem();
			battleSystem.battleMenu = new AssetSelection<BattleMenuAsset>(menuAsset);
			Combatant monster = BattleRun.Start(battleSystem, false);
			EngineHost.Frame(Program.FrameTime);

			// the player's turn: the menu's box shows ability and defend; ability, then the
			// attack, then the monster as target are accepted through the box
			UIBoxComponent box = (UIBoxComponent)Maki.UI.Focus;
			Assert.Equal(2, box.Inputs.Count);
			box.Accept();
			Assert.Equal("Attack", ((UIButtonInputContent)box.Inputs[0]).Content.GetName());
			box.Accept();
			Assert.Equal(monster.GetName(), ((UIButtonInputContent)box.Inputs[0]).Content.GetName());
			box.Accept();
			Assert.False(box.IsOpen);
			Program.RunFrames(5);
			Assert.Equal(90, BattleTests.HP(monster));
			Assert.Equal(90, BattleTests.HP(player));

			// the next turn: defend halves the monster's attack until the player's next turn
			box = (UIBoxComponent)Maki.UI.Focus;
			box.SelectInput(1, false);
			box.Accept();
			Program.RunFrames(5);
			Assert.Equal(85, BattleTests.HP(player));
			Assert.False(player.Battle.Defending);
		}

		[Fact]
		public void TheHostsBattleEndsWithAVictoryWhenTheMonstersHPReachZero()
		{
			// As the start program does it: the player leads the group, then player and monster
			// attack each other by their AI until the monster's death action has been performed.
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();

			// the player's turn starts once in each battle turn, its turn counted up with the battle's
			Combatant player = ORK.Game.ActiveGroup.Leader;
			int turnStarts = 0;
			player.Events.TurnStateChanged += c => turnStarts += CombatantTurnState.InTurn == c.Battle.TurnState && c.Battle.Turn == ORK.Battle.Turn ? 1 : 0;

			Assert.Equal(BattleOutcome.Victory, BattleRun.Run());
			Assert.Equal(ORK.Battle.Turn, turnStarts);
			Assert.Equal(ORK.Battle.Turn, player.Battle.Turn);
			Assert.False(ORK.Battle.IsBattleRunning());
			Assert.False(ORK.Game.ActiveGroup.Leader.Status.IsDead);
		}

		[Fact]
		public void AReplaceBattleActionNodeKeepsTheScheduledActionWhenTheNewOneCannotBeUsed()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			NoneAction scheduled = new NoneAction(hero, false);
			ORK.Battle.Actions.AddAccess(scheduled);
			ORK.Battle.CanEscape = false;
			ReplaceBattleActionsNode node = new ReplaceBattleActionsNode();
			node.actionSettings.type = ActionSelectType.Escape;
			node.checkTime = false;
			node.checkCanUse = true;

			// escaping is blocked, so the escape action fails the Can Use check
			new Schematic(new List<BaseSchematicNode> { node }).PlaySchematic(
				scheduled, null, hero, null, false, MachineUpdateType.Default, 0);

			List<BaseAction> actions = new List<BaseAction>();
			ORK.Battle.Actions.GetActions(ref actions, true, false, false, false, -1, null, null);
			Assert.Equal(new List<BaseAction> { scheduled }, actions);
		}

		/// <summary>
		/// A real time battle system: it has no turns, timebars or phases.
		/// </summary>
		private class RealTimeBattleSystem : BaseBattleSystem
		{
			public override BattleSystemType Type { get { return BattleSystemType.RealTime; } }
			public override void EndBattle() { }
			public override void Tick() { }
			public override void CalculateStartValue(Combatant combatant) { }
			public override bool CanChoose(Combatant combatant) { return true; }
			public override float GetDefendActionCost(Combatant user) { return 0; }
			public override float GetEscapeActionCost(Combatant user) { return 0; }
			public override float GetNoneActionCost(Combatant user) { return 0; }
			public override float GetChangeMemberActionCost(Combatant user) { return 0; }
			public override float GetGridMoveActionCost(Combatant user) { return 0; }
			public override float GetAbilityActionCost(Combatant user, AbilityShortcut ability, VariableHandler localVariables, SelectedDataHandler selectedData) { return 0; }
			public override float GetDefaultItemActionCost(Combatant user) { return 0; }
			public override float GetItemActionCost(Combatant user, ItemShortcut item, VariableHandler localVariables, SelectedDataHandler selectedData) { return 0; }
			public override void AddCombatantAction(Combatant combatant, BaseAction action) { }
			public override void EndCombatantAction(BaseAction action) { }
			public override void ActionFinished(BaseAction action) { }
		}

		[Fact]
		public void TheWholeGroupAutoCommandLeavesTheGroupAloneInARealTimeBattle()
		{
			BattleTests.StartHost();
			Combatant player = ORK.Game.ActiveGroup.Leader;
			BattleSystem battleSystem = new BattleSystem("Real Time");
			battleSystem.settings = new RealTimeBattleSystem();
			ORK.Battle.StartBattle(null, battleSystem);

			new AutoBMItem(null, true, null).Accepted(player);

			Assert.False(ORK.Battle.IsGroupAuto(player));
			ORK.Battle.ClearBattle();
		}
	}
}
