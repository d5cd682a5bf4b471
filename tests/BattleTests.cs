using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The core's battles: an action's results on its targets and the turn based battle system
	/// running a battle to its end.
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

		[Fact]
		public void TheHostsBattleEndsWithAVictoryWhenTheMonstersHPReachZero()
		{
			// As the start program does it: the player leads the group, then player and monster
			// attack each other by their AI until the monster's death action has been performed.
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();

			Assert.Equal(BattleOutcome.Victory, BattleRun.Run());
			Assert.False(ORK.Battle.IsBattleRunning());
			Assert.False(ORK.Game.ActiveGroup.Leader.Status.IsDead);
		}
	}
}
