using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics.Nodes;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The core's jobs as a new user joins them: abilities told apart by their IDs, learned
	/// abilities in save games, and the slips of groups, spawn nodes and kept shortcut slots.
	/// </summary>
	public class CoreJoinTests
	{
		[Fact]
		public void AnAbilityBlockedByItsReuseLeavesTheOthersUsable()
		{
			// Ice can be reused 2 turns after its use
			MakinomProjectAsset project = ProjectData.Create();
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

			ORK.Access.Action.UseAbility(iceShortcut, hero, new List<Combatant> { hero }, null,
				false, false, true, 1, 1, null, null, null, null, null);

			Assert.True(hero.Battle.IsReuseBlocked(iceShortcut));
			Assert.False(hero.Battle.IsReuseBlocked(hero.Abilities.GetBaseAttack(0)));
		}

		[Fact]
		public void LearnedAbilitiesSurviveASaveAndLoad()
		{
			MakinomProjectAsset project = ProjectData.Create();
			Ability fire = new Ability("Fire");
			fire.level = new AbilityLevel[] { new AbilityLevel(), new AbilityLevel() };
			ProjectData.Add<AbilityAsset, Ability>(project, fire);
			Core.Start(project);
			InventoryQuestRun.Run();
			Assert.True(ORK.Game.ActiveGroup.Leader.Abilities.Learn(new AbilityShortcut(fire, 2, AbilityState.None), false, false));
			Maki.SaveGame.Save(0);
			ORK.Game.ActiveGroup.Leader.Abilities.Forget(fire, false, false);

			Assert.True(Maki.SaveGame.Load(0));

			Assert.True(ORK.Game.ActiveGroup.Leader.Abilities.HasLearned(fire, 2));
		}

		[Fact]
		public void AGroupSizeLimitOfZeroIsUnlimited()
		{
			Core.Start(ProjectData.Create());
			Group group = new Group();
			group.SizeLimit = 0;
			Assert.True(group.Join(new Combatant(ORK.Combatants.Get(0), null, false, false), false, false));
			Assert.True(group.Join(new Combatant(ORK.Combatants.Get(1), null, false, false), false, false));
			group.SizeLimit = 2;
			Assert.False(group.Join(new Combatant(ORK.Combatants.Get(1), null, false, false), false, false));
		}

		[Fact]
		public void ASpawnCombatantNodeWithoutACombatantGoesOn()
		{
			Core.Start(ProjectData.Create());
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
			ORK.Items.Get(0).targetSelection.type = TargetSelectionType.Custom;
			ORK.Items.Get(0).targetSelection.custom = new TargetSelectionSettings(TargetType.Ally, TargetRange.Single);
			ShortcutSlot slot = new ShortcutSlot();
			slot.SetShortcut(hero, hero.Inventory.Items.Get(ORK.Items.Get(0)));

			hero.Inventory.Remove(new ItemShortcut(ORK.Items.Get(0), 1), 1, false, false);

			DragShortcutWrapper kept = slot.GetSlotWrapper(hero, false);
			Assert.NotNull(kept.Shortcut);
			Assert.False(kept.UseOn(hero, true));
		}
	}
}
