using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics.Nodes;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The base framework's host parts of the core's plug-in types, as the host starts the core: a
	/// machine started by a notification.
	/// </summary>
	public class MachineHUDTests
	{
		[Fact]
		public void ANegativeStatusValueChangeOfThePlayerStartsTheMachinesSchematicWhileEnabled()
		{
			MakinomProjectAsset project = ProjectData.Create();
			QuestAsset quest = ProjectData.Add<QuestAsset, QuestSetting>(project, new QuestSetting("Bruised"));
			Core.Start(project);
			InventoryQuestRun.Run();
			AddQuestNode node = new AddQuestNode();
			node.quest.SetAsset(quest);
			node.showNotification = false;
			DataObject nodeData = node.GetData();
			nodeData.Set(BaseData.TypeKey, typeof(AddQuestNode).FullName);
			MakinomSchematicAsset schematic = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			schematic.Data.Set("nodes", new DataObject[] { nodeData });
			StatusValueChangeNotifyMachineStart notify = new StatusValueChangeNotifyMachineStart();
			notify.combatantSource.source = NotifyMachineStartCombatantSource.CombatantSource.Player;
			notify.positiveChanges = false;
			GameObject machineObject = new GameObject("Machine");
			machineObject.SetActive(false);
			NotifyMachineComponent machine = machineObject.AddComponent<NotifyMachineComponent>();
			machine.schematicAsset.SetAsset(schematic);
			machine.notifyStart = notify;
			machineObject.SetActive(true);
			StatusValue hp = ORK.Game.ActiveGroup.Leader.Status.Get(ORK.StatusValues.Get(0));

			hp.AddValue(-20, false, true, false, false, false, false, false);
			Assert.True(ORK.Game.Quests.HasQuest(quest.Settings));

			ORK.Game.Quests.RemoveQuest(quest.Settings, false);
			hp.AddValue(5, false, true, false, false, false, false, false);
			machineObject.SetActive(false);
			hp.AddValue(-7, false, true, false, false, false, false, false);
			Assert.False(ORK.Game.Quests.HasQuest(quest.Settings));
		}
	}
}
