/*
 * xUnit tests that start the core on generated project data and check battles, abilities in save
 * games, groups, schematic nodes, kept shortcut slots and status effect changes. Each test calls
 * Core.Start itself, mostly on a fresh ProjectData.Create project, and then reads and changes the
 * static ORK and Maki state it sets up. The Start helper adds a turn based battle system to the
 * project before starting and makes it the default. It also makes factions 0 and 1 hostile to each
 * other and gives combatant 1 a prefab. Auto hooks BattleStarted so the player's group fights on
 * its own, and battles are driven to their end through BattleRun.Finish or through frames run by
 * Program.RunFrames and EngineHost key presses.
 */
using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.Schematics.Nodes;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The core's jobs as a new user joins them: battles on spawned and placed monsters, abilities
	/// told apart by their IDs, learned abilities in save games, and the slips of groups, spawn nodes
	/// and kept shortcut slots.
	/// </summary>
	public class CoreJoinTests
	{
		/// <summary>
		/// Starts the core with the project data (and a turn based default battle system) as the start
		/// program does; the player's group and the project's monsters are enemies.
		/// </summary>
		private static void Start(MakinomProjectAsset project)
		{
			// The battle system is added to the project before Core.Start so it is part of the
			// started data; its returned asset is made the default once the core runs.
			BattleSystem battleSystem = new BattleSystem("Turn Based");
			battleSystem.settings = new TurnBasedBattleSystem();
			BattleSystemAsset system = ProjectData.Add<BattleSystemAsset, BattleSystem>(project, battleSystem);
			Core.Start(project);
			InventoryQuestRun.Run();
			ORK.BattleSettings.defaultBattleSystem.SetAsset(system);
			// With an infinite battle range, combatants join the battle whatever their distance
			// from it.
			ORK.BattleSettings.battleRange.infinite = true;
			ORK.Game.ActiveGroup.Faction = ORK.Factions.Get(0);
			// The faction handler is initialized before the sympathy changes; both directions are
			// set with SimpleOperator.Set to -100, so each faction is hostile to the other
			// whatever its earlier sympathy.
			ORK.Game.Faction.Init();
			ORK.Game.Faction.ChangeSympathy(ORK.Factions.Get(0), ORK.Factions.Get(1), -100, SimpleOperator.Set);
			ORK.Game.Faction.ChangeSympathy(ORK.Factions.Get(1), ORK.Factions.Get(0), -100, SimpleOperator.Set);
			// Combatant 1 gets a prefab so a spawned monster has a game object, which the spawn
			// test reads and destroys.
			ORK.Combatants.Get(1).prefab.prefab.SetAsset(new GameObject("Monster"));
		}

		/// <summary>
		/// The player's group fights the next battles automatically.
		/// </summary>
		private static void Auto()
		{
			// The handler is added on each call and never removed here, so it also fires for any
			// later battle in the same run.
			ORK.Battle.BattleStarted += () => ORK.Battle.SetGroupAuto(ORK.Game.ActiveGroup.Leader);
		}

		[Fact]
		public void ASpawnedMonsterIsFoughtWithoutRegistrationByHandAndDropsItsLoot()
		{
			// Auto is hooked before the schematic starts the battle so the player's side acts
			// without input.
			CoreJoinTests.Start(ProjectData.Create());
			CoreJoinTests.Auto();
			// the monster carries 2 potions, the default gains collection drops items where it falls
			ItemGain<GameObjectSelection> potions = new ItemGain<GameObjectSelection>();
			((ItemItemSelection)potions.item.settings).item.SetAsset(ORK.Items.GetAsset(0));
			// The monster carries two of item 0, and its loot comes from this start inventory.
			potions.quantityValue = new FloatValue<GameObjectSelection>(2);
			ORK.Combatants.Get(1).startInventory.item = new ItemGain<GameObjectSelection>[] { potions };
			ORK.Combatants.Get(1).loot.lootOrigin = CombatantLootOrigin.StartInventory;
			// Gains are collected as soon as the battle ends, with dropItems set for the collected
			// items.
			ORK.BattleEnd.gainsCollection.collectImmediately = true;
			ORK.BattleEnd.gainsCollection.collectGains = new CollectBattleGainsSettings<GameObjectSelection>();
			ORK.BattleEnd.gainsCollection.dropItems = true;

			// a schematic spawns the monster and starts a battle on it
			SpawnCombatantNode spawn = new SpawnCombatantNode();
			// Faction 1 makes the spawned monster hostile to the player's faction 0.
			spawn.combatantSetting.faction.SetAsset(ORK.Factions.GetAsset(1));
			spawn.combatantSetting.combatant.combatant.SetAsset(ORK.Combatants.GetAsset(1));
			// The spawned object is stored as selected data under the key "monster"; next = 1
			// hands control to the battle node at index 1 of the node list.
			spawn.useStoreSelectedData = true;
			spawn.dataChange = new SelectedDataChange<SchematicObjectSelection>("monster");
			spawn.next = 1;
			StartBattleNode battle = new StartBattleNode();
			// The battle node reads the same "monster" key, so it starts the battle on the object
			// just spawned.
			battle.onObject = new SchematicObjectSelection("monster");
			// The assertions below rely on the battle having started by the time PlaySchematic
			// returns.
			new Schematic(new List<BaseSchematicNode> { spawn, battle }).PlaySchematic(
				null, null, null, null, false, MachineUpdateType.Default, 0);
			Combatant player = ORK.Game.ActiveGroup.Leader;
			// The monster is found as the combatant in battle that isn't the leader; the test
			// registers neither of them by hand.
			Combatant monster = ORK.Game.Combatants.GetInBattle().Find(c => c != player);
			GameObject body = monster.GameObject;
			// The spawned monster is already known to the scene's combatants by its GUID, without
			// any registration by the test.
			Assert.Same(monster, ORK.Game.Combatants.Get(monster.GUID));

			Assert.Equal(BattleOutcome.Victory, BattleRun.Finish(monster));
			// Item 0 is the item the monster carried two of; the player's count after the
			// immediate collection is checked to be 1.
			Assert.Equal(1, player.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
			// its object gone, the monster leaves the scene's combatants
			Object.Destroy(body);
			// One frame runs so the destroy takes effect and the scene's combatants can drop the
			// monster.
			Program.RunFrames(1);
			Assert.Null(ORK.Game.Combatants.Get(monster.GUID));
		}

		[Fact]
		public void APlacedBattleStartedByTheInteractionKeyFightsItsChildCombatants()
		{
			// only this test's interaction controllers and battles are in the scene
			EngineHost.Reset();
			MakinomProjectAsset project = ProjectData.Create();
			// Input key E is added to the project before Core.Start and then used as the
			// interaction key.
			InputKeyAsset key = ProjectData.Add<InputKeyAsset, InputKey>(project, new InputKey());
			key.Settings.binding = new KeyCodeInputIDKeySetting { positiveKey = KeyCode.E };
			CoreJoinTests.Start(project);
			Maki.GameControls.interaction.interactionKey.SetAsset(key);
			ORK.Control.ControlledPlayer = new GameObject("Hero");
			// The hero and the battle share a position, so the battle is in the player's reach
			// when the key is pressed.
			ORK.Control.ControlledPlayer.transform.position = new Vector3(5000, 0, 0);
			BattleComponent battle = new GameObject("Battle").AddComponent<BattleComponent>();
			battle.transform.position = new Vector3(5000, 0, 0);
			// One frame lets the new battle component register before the first key press.
			Program.RunFrames(1);

			// without combatants on its children the battle has no enemy and ends at once
			EngineHost.PressKey(KeyCode.E);
			// The key is held over two frames before release so the interaction can see the press.
			Program.RunFrames(2);
			EngineHost.ReleaseKey(KeyCode.E);
			// With no child combatants there is no enemy, so the battle is already over with a
			// victory.
			Assert.Equal(BattleOutcome.Victory, ORK.Battle.Outcome);
			Assert.False(ORK.Battle.IsBattleRunning());

			// a monster added on a child object joins it
			CoreJoinTests.Auto();
			AddCombatant monster = new GameObject("Monster").AddComponent<AddCombatant>();
			// Parenting the AddCombatant object to the battle's object makes its combatant one of
			// the battle's child combatants.
			monster.transform.SetParent(battle.transform);
			monster.settings.combatant.combatant.SetAsset(ORK.Combatants.GetAsset(1));
			monster.settings.faction.SetAsset(ORK.Factions.GetAsset(1));
			// One frame lets AddCombatant create its combatant before the interaction starts the
			// battle.
			Program.RunFrames(1);
			EngineHost.PressKey(KeyCode.E);
			Program.RunFrames(2);
			EngineHost.ReleaseKey(KeyCode.E);
			Assert.True(monster.Combatant.Battle.InBattle);
			Assert.Equal(BattleOutcome.Victory, BattleRun.Finish(monster.Combatant));
			Assert.True(monster.Combatant.Status.IsDead);
			// The battle object is destroyed so it doesn't stay in the scene for later tests.
			Object.Destroy(battle.gameObject);
		}

		[Fact]
		public void AnAbilityBlockedByItsReuseLeavesTheOthersUsable()
		{
			// Ice can be reused 2 turns after its use
			MakinomProjectAsset project = ProjectData.Create();
			// Ice uses its own reuse settings (ownReuseTime) with a single reuse time of 2 after
			// use.
			Ability ice = new Ability("Ice");
			ice.level[0].active = new ActiveAbility();
			ice.level[0].active.ownReuseTime = true;
			ice.level[0].active.reuseTime = new ReuseTimeSettings();
			ReuseTime reuse = new ReuseTime();
			reuse.reuse.reuseAfter = new FloatValue<GameObjectSelection>(2);
			ice.level[0].active.reuseTime.reuseTime = new ReuseTime[] { reuse };
			ProjectData.Add<AbilityAsset, Ability>(project, ice);
			Core.Start(project);
			InventoryQuestRun.Run();
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			AbilityShortcut iceShortcut = new AbilityShortcut(ice, 1, AbilityState.Learned);

			// The hero uses Ice on itself, which starts Ice's reuse time.
			ORK.Access.Action.UseAbility(iceShortcut, hero, new List<Combatant> { hero }, null,
				false, false, true, 1, 1, null, null, null, null, null);

			Assert.True(hero.Battle.IsReuseBlocked(iceShortcut));
			// Base attack 0 has no reuse time of its own, so Ice's block doesn't reach it.
			Assert.False(hero.Battle.IsReuseBlocked(hero.Abilities.GetBaseAttack(0)));
		}

		[Fact]
		public void LearnedAbilitiesSurviveASaveAndLoad()
		{
			MakinomProjectAsset project = ProjectData.Create();
			Ability fire = new Ability("Fire");
			// Fire gets two levels so level 2 can be learned and checked after loading.
			fire.level = new AbilityLevel[] { new AbilityLevel(), new AbilityLevel() };
			ProjectData.Add<AbilityAsset, Ability>(project, fire);
			Core.Start(project);
			InventoryQuestRun.Run();
			Assert.True(ORK.Game.ActiveGroup.Leader.Abilities.Learn(new AbilityShortcut(fire, 2, AbilityState.None), false, false));
			// The game is saved to slot 0 while Fire is learned, then Fire is forgotten so only
			// the load can bring it back.
			Maki.SaveGame.Save(0);
			ORK.Game.ActiveGroup.Leader.Abilities.Forget(fire, false, false);

			Assert.True(Maki.SaveGame.Load(0));

			// Both the ability and its level 2 come back from the save.
			Assert.True(ORK.Game.ActiveGroup.Leader.Abilities.HasLearned(fire, 2));
		}

		[Fact]
		public void AGroupSizeLimitOfZeroIsUnlimited()
		{
			Core.Start(ProjectData.Create());
			Group group = new Group();
			// With a limit of 0 both joins succeed, as 0 means no limit.
			group.SizeLimit = 0;
			Assert.True(group.Join(new Combatant(ORK.Combatants.Get(0), null, false, false), false, false));
			Assert.True(group.Join(new Combatant(ORK.Combatants.Get(1), null, false, false), false, false));
			// Limit 2 with two members already in: the third join returns false.
			group.SizeLimit = 2;
			Assert.False(group.Join(new Combatant(ORK.Combatants.Get(1), null, false, false), false, false));
		}

		[Fact]
		public void RemovingAnInactivePlayerGroupKeepsTheActiveGroup()
		{
			Core.Start(ProjectData.Create());
			// Group 1 is made active before group 2 is added and removed.
			ORK.Game.PlayerHandler.SetActiveGroup(1, false, false);
			ORK.Game.PlayerHandler.AddGroup(2);

			ORK.Game.PlayerHandler.RemoveGroup(2);

			Assert.True(ORK.Game.PlayerHandler.IsActiveGroup(1));
		}

		[Fact]
		public void ASpawnCombatantNodeWithoutACombatantGoesOn()
		{
			Core.Start(ProjectData.Create());
			// The only node has no combatant set; the schematic still reaches Finished instead of
			// stopping on it.
			Schematic schematic = new Schematic(new List<BaseSchematicNode> { new SpawnCombatantNode() });

			schematic.PlaySchematic(null, null, null, null, false, MachineUpdateType.Default, 0);

			Assert.Equal(SchematicState.Finished, schematic.State);
		}

		[Fact]
		public void AKeptShortcutOfADroppedItemIsNotUsed()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			// A custom ally, single target selection lets item 0 be used on the hero itself.
			ORK.Items.Get(0).targetSelection.type = TargetSelectionType.Custom;
			ORK.Items.Get(0).targetSelection.custom = new TargetSelectionSettings(TargetType.Ally, TargetRange.Single);
			ShortcutSlot slot = new ShortcutSlot();
			// The slot keeps a shortcut to the hero's inventory entry of item 0.
			slot.SetShortcut(hero, hero.Inventory.Items.Get(ORK.Items.Get(0)));

			// One of item 0 is removed from the hero's inventory after the slot took its shortcut.
			hero.Inventory.Remove(new ItemShortcut(ORK.Items.Get(0), 1), 1, false, false);

			DragShortcutWrapper kept = slot.GetSlotWrapper(hero, false);
			// The slot still returns its kept shortcut, but using it on the hero fails.
			Assert.NotNull(kept.Shortcut);
			Assert.False(kept.UseOn(hero, true));
		}

		[Fact]
		public void AUseBattleActionNodeThatDoesNotWaitGoesOnToNextWhenItsActionIsUsed()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			List<BaseSchematicNode> nodes = new List<BaseSchematicNode>();
			// Two defend nodes are chained: the first has next = 1, the second next = -1 so the
			// schematic ends after it.
			for (int i = 0; i < 2; i++)
			{
				UseBattleActionNode node = new UseBattleActionNode();
				node.actionSettings.type = ActionSelectType.Defend;
				// checkTime and waitBetween are off, so each node adds its action as a next action
				// and goes on without waiting.
				node.checkTime = false;
				node.addType = BattleActionAddType.NextAction;
				node.waitBetween = false;
				node.useNextFail = true;
				node.next = i == 0 ? 1 : -1;
				nodes.Add(node);
			}
			Schematic schematic = new Schematic(nodes);

			schematic.PlaySchematic(null, null, hero, null, false, MachineUpdateType.Default, 0);

			Assert.Equal(SchematicState.Finished, schematic.State);
			// Each of the two nodes added one defend action: 2 next actions show both nodes ran.
			Assert.Equal(2, hero.Actions.NextActionCount);
		}

		[Fact]
		public void AnIsCastingItemNodeNeedingAllGoesToNotCastingWhenNobodyCastsAnItem()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			IsCastingItemNode check = new IsCastingItemNode();
			// nextFail = 1 sends the 'Not Casting' branch to the defend node at index 1.
			check.nextFail = 1;
			// 'Not Casting' goes on to a defend action of the hero
			UseBattleActionNode defend = new UseBattleActionNode();
			defend.actionSettings.type = ActionSelectType.Defend;
			defend.checkTime = false;
			defend.addType = BattleActionAddType.NextAction;
			defend.waitBetween = false;

			new Schematic(new List<BaseSchematicNode> { check, defend }).PlaySchematic(
				null, null, hero, null, false, MachineUpdateType.Default, 0);

			// One next action shows the 'Not Casting' branch reached the defend node.
			Assert.Equal(1, hero.Actions.NextActionCount);
		}

		[Fact]
		public void AChangeItemUseCountNodeChangesAGroupInventorySharedByItsMembersOnce()
		{
			Core.Start(ProjectData.Create());
			Group group = new Group();
			// Both members belong to the same group, so they share its inventory.
			List<Combatant> members = new List<Combatant> {
				ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), group, false, false),
				ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), group, false, false) };
			Item potion = ORK.Items.Get(0);
			// The potion gets a use count with a maximum of 5 and one potion is added to the
			// group's inventory.
			potion.useCount.use = true;
			potion.useCount.maxUses = new FloatValue<GameObjectSelection>(5);
			group.Inventory.Add(new ItemShortcut(potion, 1), false, false, false);
			ChangeItemUseCountNode change = new ChangeItemUseCountNode();
			change.changeValue = new FloatValue<SchematicObjectSelection>(1);
			// The node subtracts 1 from the use count for each combatant it is played with.
			change.floatOperator = new FloatOperator(new SubFloatOperator());

			new Schematic(new List<BaseSchematicNode> { change }).PlaySchematic(
				null, null, members, null, false, MachineUpdateType.Default, 0);

			// The shared stack is changed once: 5 - 1 = 4, not 3, though two members were passed.
			Assert.Equal(4, ((ItemShortcut)group.Inventory.Items.Get(potion)).UseCount);
		}

		[Fact]
		public void ResettingASetStatusEffectChangeRestoresTheNormalValue()
		{
			MakinomProjectAsset project = ProjectData.Create();
			// Strength ranges 0 to 999 and is added before Core.Start.
			StatusValueAsset strength = ProjectData.Add<StatusValueAsset, StatusValueSetting>(project, new StatusValueSetting("Strength", 0, 999));
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			// Weak sets Strength (1 at the start) to 5 while applied
			StatusValueEffectStatusChangeType set = new StatusValueEffectStatusChangeType();
			set.status.SetAsset(strength);
			set.simpleOperator = SimpleOperator.Set;
			// The change sets Strength to a fixed value of 5 instead of adding to it.
			set.setter = ValueSetter.Value;
			set.value = new FloatValue<GameObjectSelection>(5);
			StatusEffectSetting weak = new StatusEffectSetting("Weak");
			weak.statusChange = new EffectStatusChange[] { new EffectStatusChange { settings = set } };
			hero.Status.Effects.Add(weak, hero, null, false, false, null, null, null);
			Assert.Equal(5, hero.Status.Get(strength.Settings).GetValue());

			// Resetting the changes takes back the Set, so Strength returns from 5 to 1.
			hero.Status.Effects.ResetChange(false);

			Assert.Equal(1, hero.Status.Get(strength.Settings).GetValue());
		}
	}
}
