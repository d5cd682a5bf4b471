/*
 * xUnit tests that join single core settings to the jobs they drive: research item schematics,
 * battles started by an enemy in range, turns ended by themselves, and abilities limited to
 * shortcut slots. AddQuestSchematic builds a schematic asset from a node's serialized data so a
 * research item can run a one-node schematic. StartHostile starts the core, makes factions 0 and 1
 * hostile to each other and returns the player's leader. Frames are advanced through
 * Program.RunFrames or EngineHost.Frame so the time based and per frame checks can run.
 */
using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.Schematics.Nodes;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// Settings of the core joined to their jobs: research schematics, auto start battles, auto end
	/// turn and the ability availability.
	/// </summary>
	public class CoreSettingsJoinTests
	{
		/// <summary>
		/// A schematic adding a quest to the player's quests.
		/// </summary>
		private static AssetSource<MakinomSchematicAsset> AddQuestSchematic(QuestAsset quest)
		{
			AddQuestNode node = new AddQuestNode();
			node.quest.SetAsset(quest);
			DataObject data = node.GetData();
			// The type key names the node class, so the stored data can be read back as an
			// AddQuestNode from the asset's "nodes" list.
			data.Set(BaseData.TypeKey, typeof(AddQuestNode).FullName);
			MakinomSchematicAsset schematic = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			schematic.Data.Set("nodes", new DataObject[] { data });
			return new AssetSource<MakinomSchematicAsset>(schematic);
		}

		/// <summary>
		/// Starts the core with the project data, the player leading the group and the project's
		/// two factions hostile to each other.
		/// </summary>
		private static Combatant StartHostile()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			// Faction.Init runs before the sympathies are set; both directions are set to -100.
			ORK.Game.Faction.Init();
			ORK.Game.Faction.ChangeSympathy(ORK.Factions.Get(0), ORK.Factions.Get(1), -100, SimpleOperator.Set);
			ORK.Game.Faction.ChangeSympathy(ORK.Factions.Get(1), ORK.Factions.Get(0), -100, SimpleOperator.Set);
			ORK.Game.ActiveGroup.Faction = ORK.Factions.Get(0);
			return ORK.Game.ActiveGroup.Leader;
		}

		[Fact]
		public void ResearchItemsPlayTheirStartCancelAndFinishSchematics()
		{
			MakinomProjectAsset project = ProjectData.Create();
			QuestAsset started = ProjectData.Add<QuestAsset, QuestSetting>(project, new QuestSetting("Started"));
			QuestAsset canceled = ProjectData.Add<QuestAsset, QuestSetting>(project, new QuestSetting("Canceled"));
			Core.Start(project);
			// The player is created in the active group, then joined and made its leader.
			Combatant player = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			ORK.Game.ActiveGroup.Join(player, false, false);
			ORK.Game.ActiveGroup.SetLeader(player, false);
			ResearchTreeSetting setting = new ResearchTreeSetting("Magic");
			ResearchItemSetting itemSetting = new ResearchItemSetting();
			// The item takes 0.5 of time to research instead of finishing at once.
			itemSetting.durationType = ResearchItemDuration.Time;
			itemSetting.duration = 0.5f;
			itemSetting.schematics.startSchematic = CoreSettingsJoinTests.AddQuestSchematic(started);
			itemSetting.schematics.cancelSchematic = CoreSettingsJoinTests.AddQuestSchematic(canceled);
			// Finishing adds project quest 0, which the test checks isn't there before the
			// research ends.
			itemSetting.schematics.finishSchematic = CoreSettingsJoinTests.AddQuestSchematic(ORK.Quests.GetAsset(0));
			setting.item = new ResearchItemSetting[] { itemSetting };
			Assert.True(player.Research.AddTree(setting, false, false, false));
			ResearchItem item = player.Research.GetFirstTree(setting).GetItem(0);

			// Starting plays the start schematic at once, and canceling plays the cancel
			// schematic.
			Assert.True(item.StartResearch(false, false));
			Assert.True(ORK.Game.Quests.HasQuest(started.Settings));
			Assert.True(item.CancelResearch(false, false));
			Assert.True(ORK.Game.Quests.HasQuest(canceled.Settings));
			// researched over time as the frames run: the finish schematic adds the project's quest
			Assert.True(item.StartResearch(false, false));
			Assert.False(ORK.Game.Quests.HasQuest(ORK.Quests.Get(0)));
			// The frames run let the 0.5 duration pass; a ResearchCount of 1 shows the item
			// finished once.
			Program.RunFrames(60);
			Assert.Equal(1, item.ResearchCount);
			Assert.True(ORK.Game.Quests.HasQuest(ORK.Quests.Get(0)));
		}

		[Fact]
		public void AnEnemyStartsABattleWhenThePlayerComesInItsRange()
		{
			Combatant player = CoreSettingsJoinTests.StartHostile();
			BattleSystemAsset battleSystem = ScriptableObject.CreateInstance<BattleSystemAsset>();
			battleSystem.Settings = new BattleSystem("Turn Based");
			battleSystem.Settings.settings = new TurnBasedBattleSystem();
			// The default battle system is set directly from an asset made here.
			ORK.BattleSettings.defaultBattleSystem = new AssetSelection<BattleSystemAsset>(battleSystem);
			CombatantSetting monsterSetting = ORK.Combatants.Get(1);
			monsterSetting.autoStartBattles = new AutoStartBattleSettings(true);
			// Auto start battles for the monster use the nearest placed battle as the arena; the
			// only one is at x = 10.
			monsterSetting.autoStartBattles.useNearestArena = true;
			BattleComponent arena = new GameObject("Arena").AddComponent<BattleComponent>();
			arena.transform.position = new Vector3(10, 0, 0);
			// Both combatants get prefabs so Spawn creates their game objects.
			monsterSetting.prefab.prefab.SetAsset(new GameObject("Monster"));
			ORK.Combatants.Get(0).prefab.prefab.SetAsset(new GameObject("Hero"));
			player.Object.Spawn(Vector3.zero, false, Vector3.zero, false, Vector3.one);
			Combatant monster = ORK.Access.Combatant.CreateInstance(monsterSetting, new Group(ORK.Factions.Get(1)), false, false);
			monster.Object.Spawn(new Vector3(5, 0, 0), false, Vector3.zero, false, Vector3.one);
			// The monster is added to the scene's combatants so its auto start is checked each
			// frame.
			ORK.Game.Combatants.Add(monster, false);

			// out of its range (2): no battle
			Program.RunFrames(5);
			Assert.False(ORK.Battle.IsBattleRunning());
			// the player walks up to the monster: the monster starts a battle with the player's group in
			// the placed battle within 20 of it
			player.GameObject.transform.position = new Vector3(4, 0, 0);
			// One frame is enough for the monster to start the battle.
			EngineHost.Frame(Program.FrameTime);
			Assert.True(ORK.Battle.IsBattleRunning());
			Assert.Same(arena, ORK.Battle.BattleArena);
			Assert.True(player.Battle.InBattle);
			Assert.True(monster.Battle.InBattle);
			// The player's group is set to auto so the battle can run to its end.
			ORK.Battle.SetGroupAuto(player);
			Assert.Equal(BattleOutcome.Victory, BattleRun.Finish(monster));
		}

		[Fact]
		public void ATurnEndsByItselfWhenTheCombatantCanDoNothingMore()
		{
			Combatant player = CoreSettingsJoinTests.StartHostile();
			// the player's attack is blocked: with its last action per turn kept open, nothing is left to do
			StatusEffectSetting stun = new StatusEffectSetting("Stun");
			// Stun blocks the attack, so the player has nothing to do on its turns.
			stun.blockAttack = true;
			player.Status.Effects.Add(stun, player, null, false, false, null, null, null);
			BattleSystem battleSystem = new BattleSystem("Turn Based");
			TurnBasedBattleSystem turnBased = new TurnBasedBattleSystem();
			// exceedActionsPerTurn keeps one action per turn open; checkItems off keeps items from
			// counting as something left to do.
			turnBased.autoEndTurn.exceedActionsPerTurn = new FloatValue<GameObjectSelection>(1);
			turnBased.autoEndTurn.checkItems = false;
			battleSystem.settings = turnBased;
			// BattleRun.Start starts the battle with the given system and returns the monster.
			Combatant monster = BattleRun.Start(battleSystem, true);
			List<BaseAction> playerActions = new List<BaseAction>();
			// Each change of the battle's actions adds the player's actions not yet collected, so
			// an action seen twice is counted once.
			ORK.Battle.Actions.Changed += () =>
			{
				List<BaseAction> actions = new List<BaseAction>();
				ORK.Battle.Actions.GetActions(ref actions, true, true, false, false, -1, null, null);
				playerActions.AddRange(actions.FindAll(a => a.User == player && !playerActions.Contains(a)));
			};

			Program.RunFrames(8);
			// the player's turns ended without an action, the monster attacked
			Assert.True(player.Battle.Turn >= 3);
			Assert.Empty(playerActions);
			// The player's status value 0 fell below 100 from the monster's attacks while the
			// monster's stayed at 100.
			Assert.True(player.Status.Get(ORK.StatusValues.Get(0)).GetValue() < 100);
			Assert.Equal(100, monster.Status.Get(ORK.StatusValues.Get(0)).GetValue());
		}

		[Fact]
		public void AnAbilityLimitedToShortcutSlotsIsAvailableOnlyFromItsSlot()
		{
			Combatant player = CoreSettingsJoinTests.StartHostile();
			Combatant monster = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(1), new Group(ORK.Factions.Get(1)), false, false);
			// Player and monster each learn their own shortcut of ability 0, so the lists can be
			// checked apart.
			AbilityShortcut playerAbility = new AbilityShortcut(ORK.Abilities.Get(0), 1, AbilityState.None);
			AbilityShortcut monsterAbility = new AbilityShortcut(ORK.Abilities.Get(0), 1, AbilityState.None);
			player.Abilities.Learn(playerAbility, false, false);
			monster.Abilities.Learn(monsterAbility, false, false);
			// Both combatant settings are set to PlayerOnly, yet only the player's list is
			// limited.
			ORK.Combatants.Get(0).abilityAvailability.limitAvailability = CombatantAbilityAvailability.Type.PlayerOnly;
			ORK.Combatants.Get(1).abilityAvailability.limitAvailability = CombatantAbilityAvailability.Type.PlayerOnly;

			// the player's ability isn't listed until it's set in a shortcut slot (it can be set); the monster isn't limited
			Assert.DoesNotContain(playerAbility, player.Abilities.GetAbilities(UseableIn.Battle));
			Assert.Contains(monsterAbility, monster.Abilities.GetAbilities(UseableIn.Battle));
			Assert.True(ShortcutHelper.CanAssignShortcutSlot(player, playerAbility));
			// Setting the ability in shortcut slot 0 makes it listed for battle.
			player.Shortcuts.Current[0] = playerAbility;
			Assert.Contains(playerAbility, player.Abilities.GetAbilities(UseableIn.Battle));
		}
	}
}
