/*
 * Drives three plug-in types as the host starts the core. A notify machine starts a schematic that
 * adds a quest on negative status value changes of the player. A HUD condition shows a child
 * object only while the provider's user is the player, and a HUD click uses a shortcut slot's
 * item. Each test starts its own core from a fresh project, then checks results right after the
 * calls or engine frames it drives.
 */
using Elsewhere.Host;
using UnityEngine;
using UnityEngine.EventSystems;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.Schematics.Nodes;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The base framework's host parts of the core's plug-in types, as the host starts the core: a
	/// machine started by a notification, HUD conditions and HUD click actions.
	/// </summary>
	public class MachineHUDTests
	{
		[Fact]
		public void ANegativeStatusValueChangeOfThePlayerStartsTheMachinesSchematicWhileEnabled()
		{
			MakinomProjectAsset project = ProjectData.Create();
			// Adding this quest is the schematic's only effect, so HasQuest shows whether the
			// machine started.
			QuestAsset quest = ProjectData.Add<QuestAsset, QuestSetting>(project, new QuestSetting("Bruised"));
			Core.Start(project);
			InventoryQuestRun.Run();
			AddQuestNode node = new AddQuestNode();
			node.quest.SetAsset(quest);
			node.showNotification = false;
			DataObject nodeData = node.GetData();
			// The node's data holds its full type name under BaseData.TypeKey, so the schematic
			// asset can keep it as its single entry in "nodes".
			nodeData.Set(BaseData.TypeKey, typeof(AddQuestNode).FullName);
			MakinomSchematicAsset schematic = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			schematic.Data.Set("nodes", new DataObject[] { nodeData });
			StatusValueChangeNotifyMachineStart notify = new StatusValueChangeNotifyMachineStart();
			notify.combatantSource.source = NotifyMachineStartCombatantSource.CombatantSource.Player;
			// Only negative changes of the player's status values start the machine, so the +5
			// change below must not add the quest.
			notify.positiveChanges = false;
			GameObject machineObject = new GameObject("Machine");
			// The object is inactive while the component is added and set up, so Unity enables the
			// component only at the next SetActive(true), with its schematic and notification
			// already in place.
			machineObject.SetActive(false);
			NotifyMachineComponent machine = machineObject.AddComponent<NotifyMachineComponent>();
			machine.schematicAsset.SetAsset(schematic);
			machine.notifyStart = notify;
			machineObject.SetActive(true);
			StatusValue hp = ORK.Game.ActiveGroup.Leader.Status.Get(ORK.StatusValues.Get(0));

			// The -20 change, made while the machine object is active, adds the quest before any
			// engine frame runs.
			hp.AddValue(-20, false, true, false, false, false, false, false);
			Assert.True(ORK.Game.Quests.HasQuest(quest.Settings));

			// The quest is removed first, so the last assertion covers both later changes: the
			// positive one and the -7 made after the machine object is disabled.
			ORK.Game.Quests.RemoveQuest(quest.Settings, false);
			hp.AddValue(5, false, true, false, false, false, false, false);
			machineObject.SetActive(false);
			hp.AddValue(-7, false, true, false, false, false, false, false);
			Assert.False(ORK.Game.Quests.HasQuest(quest.Settings));
		}

		[Fact]
		public void AnIsPlayerConditionHidesAHUDElementForANonPlayerAndShowsItWhenItBecomesThePlayer()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			Combatant ally = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			ORK.Game.ActiveGroup.Join(ally, false, false);
			GameObject hud = new GameObject("Combatant HUD");
			HUDContentProviderComponent provider = hud.AddComponent<HUDContentProviderComponent>();
			GameObject crown = new GameObject("Crown");
			crown.transform.SetParent(hud.transform);
			IsPlayerHUDCondition isPlayer = new IsPlayerHUDCondition();
			isPlayer.isPlayer = Consider.Yes;
			HUDConditionComponent condition = hud.AddComponent<HUDConditionComponent>();
			condition.condition = new BaseHUDCondition[] { isPlayer };
			condition.objects = new GameObject[] { crown };
			// The provider's user starts as the ally, who joined the group but is not its leader
			// or the player.
			provider.Init(ally, 0);

			EngineHost.Frame(Program.FrameTime);
			// One frame hides the crown; the user and player changes below update it without
			// another frame in between.
			Assert.False(crown.activeSelf);
			provider.User = ORK.Game.ActiveGroup.Leader;
			Assert.True(crown.activeSelf);
			provider.User = ally;
			Assert.False(crown.activeSelf);
			ORK.Game.PlayerHandler.SetPlayer(ally, false);
			Assert.True(crown.activeSelf);
		}

		[Fact]
		public void ClickingAHUDShortcutSlotUsesItsShortcutAfterAnActionThatIsNotDone()
		{
			Core.Start(ProjectData.Create());
			Item potion = ORK.Items.Get(0);
			potion.targetSelection.type = TargetSelectionType.Custom;
			// The potion targets its user alone (self, single).
			potion.targetSelection.custom = new TargetSelectionSettings(TargetType.Self, TargetRange.Single);
			InventoryQuestRun.Run();
			Combatant player = ORK.Game.ActiveGroup.Leader;
			// Index 0 of the player's shortcut list -1 gets the player's potion stack, which the
			// slot below shows and uses.
			player.Shortcuts.GetList(-1)[0] = player.Inventory.Items.Get(potion);
			GameObject hud = new GameObject("Shortcut HUD");
			hud.AddComponent<HUDContentProviderComponent>().Init(player, 0);
			GameObject slot = new GameObject("Slot 0");
			slot.transform.SetParent(hud.transform);
			slot.AddComponent<HUDShortcutSlotContentProviderComponent>();
			UseShortcutHUDClickAction use = new UseShortcutHUDClickAction();
			use.useClickUse = true;
			// The quest visibility toggle comes before the use action in the click actions, and
			// the test expects the use to happen anyway.
			slot.AddComponent<HUDClickComponent>().clickAction = new BaseHUDClickAction[] { new ToggleQuestVisibleHUDClickAction(), use };
			EngineHost.Frame(Program.FrameTime);

			ExecuteEvents.Execute(slot, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
			Program.RunFrames(2);

			// No potions left after the two frames shows that the click used the shortcut.
			Assert.Equal(0, player.Inventory.GetCount(new ItemShortcut(potion, 1)));
		}
	}
}
