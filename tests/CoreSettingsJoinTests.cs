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
			Combatant player = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			ORK.Game.ActiveGroup.Join(player, false, false);
			ORK.Game.ActiveGroup.SetLeader(player, false);
			ResearchTreeSetting setting = new ResearchTreeSetting("Magic");
			ResearchItemSetting itemSetting = new ResearchItemSetting();
			itemSetting.durationType = ResearchItemDuration.Time;
			itemSetting.duration = 0.5f;
			itemSetting.schematics.startSchematic = CoreSettingsJoinTests.AddQuestSchematic(started);
			itemSetting.schematics.cancelSchematic = CoreSettingsJoinTests.AddQuestSchematic(canceled);
			itemSetting.schematics.finishSchematic = CoreSettingsJoinTests.AddQuestSchematic(ORK.Quests.GetAsset(0));
			setting.item = new ResearchItemSetting[] { itemSetting };
			Assert.True(player.Research.AddTree(setting, false, false, false));
			ResearchItem item = player.Research.GetFirstTree(setting).GetItem(0);

			Assert.True(item.StartResearch(false, false));
			Assert.True(ORK.Game.Quests.HasQuest(started.Settings));
			Assert.True(item.CancelResearch(false, false));
			Assert.True(ORK.Game.Quests.HasQuest(canceled.Settings));
			// researched over time as the frames run: the finish schematic adds the project's quest
			Assert.True(item.StartResearch(false, false));
			Assert.False(ORK.Game.Quests.HasQuest(ORK.Quests.Get(0)));
			Program.RunFrames(60);
			Assert.Equal(1, item.ResearchCount);
			Assert.True(ORK.Game.Quests.HasQuest(ORK.Quests.Get(0)));
		}
	}
}
