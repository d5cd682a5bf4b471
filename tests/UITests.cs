/*
 * Each test starts the core from fresh project data, sets up UI settings, prefabs or notifications
 * through the framework's own settings objects, then triggers the UI and checks the scene's UI box
 * components or HUD components. OpenBoxTexts reads every open box's main text, so notification
 * tests can tell which one shows; the quantity tests go through Maki.UI.Focus to accept the
 * selection in whichever box has focus. Notification and item settings are changed on the core's
 * live objects, so they only hold for the current core run.
 */
using System.Collections.Generic;
using System.Linq;
using Elsewhere.Host;
using Elsewhere.UI;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The UI through the core as the host starts it: the UI system's types, HUDs, portraits,
	/// UI boxes and notifications.
	/// </summary>
	public class UITests
	{
		/// <summary>
		/// Scans every loaded UIBoxComponent in the scene and keeps the main text of those that are
		/// open and have content; a closed or empty box contributes nothing.
		/// </summary>
		private static string[] OpenBoxTexts()
		{
			return Object.FindObjectsOfType<UIBoxComponent>().Where(box => box.IsOpen && box.Content != null)
				.Select(box => box.Content.mainContent.text).ToArray();
		}

		[Fact]
		public void TheUISystemUsesTheUnityUITypesOfItsExtension()
		{
			Core.Start(ProjectData.Create());
			CombatantSetting hero = ORK.Combatants.Get(0);
			hero.ownResearchTreeUI = true;
			hero.researchTreeUI = new UIResearchTreeSettings();
			GameObject prefab = new GameObject("Research Tree UI");
			((UnityUIResearchTreeSettings)hero.researchTreeUI.settings).prefab.SetAsset(prefab);

			// With ownResearchTreeUI set, the combatant's own research tree UI gives back the
			// prefab just set.
			Assert.Same(prefab, hero.GetResearchTreeUI());
			Assert.IsType<UnityUIResearchItemSettings>(new UIResearchItemSettings().settings);
			Assert.IsType<UnityUIBattleActionsHUDSettings>(new BattleActionsHUDSetting().settings);
			Assert.IsType<UnityUICombatantHUDSettings>(new CombatantHUDSetting().settings);
		}

		[Fact]
		public void AQueuedNotificationOpensWhenTheShownOneCloses()
		{
			MakinomProjectAsset project = ProjectData.Create();
			QuestTaskAsset taskAsset = ScriptableObject.CreateInstance<QuestTaskAsset>();
			taskAsset.Settings = new QuestTaskSetting("Find the key");
			taskAsset.Settings.quest.SetAsset(project.GetAssets<QuestAsset>()[0]);
			taskAsset.Settings.finishQuest = true;
			taskAsset.Settings.autoActivate = true;
			project.Add(taskAsset);
			Core.Start(project);
			ORK.QuestSettings.notifications.taskFinished.show = true;
			ORK.QuestSettings.notifications.questFinished.show = true;
			ORK.Game.Quests.AddQuest(ORK.Quests.Get(0), false, false, false);

			// Finishing the task finishes its quest too, so two notifications are due; the asserts
			// show the task's opens first while the quest's waits.
			ORK.Game.Quests.GetTask(taskAsset.Settings).SetFinished(ORK.Game.ActiveGroup.Leader, true, false, false, true);
			Assert.Contains("Find the key finished", UITests.OpenBoxTexts());
			Assert.DoesNotContain("First Steps finished", UITests.OpenBoxTexts());

			// 200 frames give the task notification time to close, after which the queued quest
			// notification opens.
			Program.RunFrames(200);
			Assert.DoesNotContain("Find the key finished", UITests.OpenBoxTexts());
			Assert.Contains("First Steps finished", UITests.OpenBoxTexts());
		}

		[Fact]
		public void AnAutoDisplayHUDShowsThePlayersHPAndRefreshesItsText()
		{
			MakinomProjectAsset project = ProjectData.Create();
			HUDSetting hud = new HUDSetting();
			hud.autoDisplay = true;
			CombatantHUDSetting player = new CombatantHUDSetting();
			player.player = true;
			player.onlyLeader = true;
			hud.settings = player;
			GameObject prefab = new GameObject("Combatant HUD");
			// The prefab is kept inactive as a template, so the HUD builds an active copy from it
			// and the Single lookup below finds exactly one active text.
			prefab.SetActive(false);
			prefab.AddComponent<HUDContentProviderComponent>();
			GameObject hp = new GameObject("HP");
			hp.transform.SetParent(prefab.transform);
			hp.AddComponent<HUDStatusValueContentProviderComponent>().settings.statusValue.SetAsset(project.GetAssets<StatusValueAsset>()[0]);
			// The status text component reads the status value that the provider on the same
			// object selects, the project's first one, shown as "HP 100".
			hp.AddComponent<ORK_HUDStatusTextContentComponent>().settings.settings = new StatusValueHUDStatusTextType();
			((UnityUICombatantHUDSettings)player.settings).prefab.SetAsset(prefab);
			ProjectData.Add<HUDAsset, HUDSetting>(project, hud);
			Core.Start(project);
			Maki.Game.NewGame(true, false);
			InventoryQuestRun.Run();

			Program.RunFrames(3);
			ORK_HUDStatusTextContentComponent text = Object.FindObjectsOfType<ORK_HUDStatusTextContentComponent>()
				.Single(component => component.gameObject.activeInHierarchy);
			Assert.Equal("HP 100", text.text);

			// Changing HP by −7 updates the text at once, without running frames: 100 − 7 = 93.
			ORK.Game.ActiveGroup.Leader.Status.Get(ORK.StatusValues.Get(0)).AddValue(-7, false, true, false, false, false, false, false);
			Assert.Equal("HP 93", text.text);
		}

		/// <summary>
		/// The player's item added notification in its own UI box, the box asset holding the prefab.
		/// </summary>
		private static InventoryNotification NotificationInOwnBox(GameObject prefab)
		{
			UIBoxAsset boxAsset = ScriptableObject.CreateInstance<UIBoxAsset>();
			boxAsset.Settings = new UIBoxSetting();
			boxAsset.Settings.prefab.SetAsset(prefab);
			// This changes the core's own item added notification, so later inventory additions in
			// the same run also show in the new box.
			InventoryNotification added = ORK.InventorySettings.notifications.itemAdded;
			added.show = true;
			added.ownBox = true;
			added.box = new NotificationBoxSettings();
			added.box.uiBox.box.SetAsset(boxAsset);
			return added;
		}

		[Fact]
		public void ANotificationBoxIsBuiltFromItsUIBoxPrefabAndShowsThePortrait()
		{
			Core.Start(ProjectData.Create());
			PortraitTypeAsset type = ScriptableObject.CreateInstance<PortraitTypeAsset>();
			TypePrefabViewPortrait portrait = new TypePrefabViewPortrait();
			portrait.portraitType.SetAsset(type);
			portrait.portrait = new Portrait();
			portrait.portrait.sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
			// The item's portrait list holds one portrait of the new type, which the notification
			// picks by its portraitType below.
			ORK.Items.Get(0).portrait = new TypePrefabViewPortrait[] { portrait };
			GameObject prefab = new GameObject("Guarded Box");
			prefab.SetActive(false);
			prefab.AddComponent<GuardedUIBoxComponent>();
			GameObject speaker = new GameObject("Speaker");
			speaker.transform.SetParent(prefab.transform);
			// The slot draws the portrait into this Image, so the test can compare the sprite the
			// image ended up with.
			speaker.AddComponent<StandingPortraitSlot>().sprite = speaker.AddComponent<UnityEngine.UI.Image>();
			InventoryNotification added = UITests.NotificationInOwnBox(prefab);
			added.showPortrait = true;
			added.portraitType = new AssetSelection<PortraitTypeAsset>(type);
			InventoryQuestRun.Run();
			// Without showNotifications on the leader's inventory the addition below would show no
			// notification.
			ORK.Game.ActiveGroup.Leader.Inventory.showNotifications = true;

			ORK.Game.ActiveGroup.Leader.Inventory.Add(new ItemShortcut(ORK.Items.Get(0), 1), true, false, false);

			GuardedUIBoxComponent box = Object.FindObjectsOfType<GuardedUIBoxComponent>().Single(component => component.IsOpen);
			Assert.Equal("Potion (1) added", box.Content.mainContent.text);
			StandingPortraitSlot slot = box.GetComponentInChildren<StandingPortraitSlot>();
			Assert.Same(portrait, slot.CurrentPortrait);
			Assert.Same(portrait.portrait.sprite, slot.sprite.sprite);
		}

		/// <summary>
		/// The quantity data of 3 Potions, up to 3 chosen, the choice going to the callback only.
		/// </summary>
		private static QuantityData PotionQuantity(Combatant combatant, QuantityCallback callback)
		{
			return new QuantityData(combatant, false, callback, new ItemShortcut(ORK.Items.Get(0), 3), 3, 3,
				ORK.Currencies.Get(0), 0, QuantitySelectionMode.Remove);
		}

		[Fact]
		public void AQuantitySelectionReopenedByItsCallbackIsAcceptedInItsNewBox()
		{
			MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<CurrencyAsset, Currency>(project, new Currency("Gold"));
			Core.Start(project);
			InventoryQuestRun.Run();
			Combatant player = ORK.Game.ActiveGroup.Leader;
			List<int> chosen = new List<int>();
			QuantitySelectionControl control = null;
			QuantityCallback callback = null;
			// The callback is declared first and assigned after so the delegate can pass itself to
			// the reopened selection.
			callback = delegate(IShortcut shortcut, int quantity, QuantitySelectionMode mode)
			{
				chosen.Add(quantity);
				if(chosen.Count == 1)
				{
					// Only the first choice reopens the selection, so the second accept ends it
					// and chosen holds two entries.
					control.Show(UITests.PotionQuantity(player, callback));
				}
			};
			control = new QuantitySelection("Quantity").Show(UITests.PotionQuantity(player, callback));

			((UIBoxComponent)Maki.UI.Focus).InputAccepted(0);
			((UIBoxComponent)Maki.UI.Focus).InputAccepted(0);
			// Accepting straight away chooses a quantity of 1 each time.
			Assert.Equal(new int[] { 1, 1 }, chosen);
		}

		[Fact]
		public void AQuantitySelectionWithoutACombatantOpensAndIsAccepted()
		{
			MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<CurrencyAsset, Currency>(project, new Currency("Gold"));
			Core.Start(project);
			List<int> chosen = new List<int>();

			// Passing null as the combatant checks that the selection still opens and reports its
			// choice.
			new QuantitySelection("Quantity").Show(UITests.PotionQuantity(null,
				delegate(IShortcut shortcut, int quantity, QuantitySelectionMode mode) { chosen.Add(quantity); }));
			((UIBoxComponent)Maki.UI.Focus).InputAccepted(0);
			Assert.Equal(new int[] { 1 }, chosen);
		}

		[Fact]
		public void AnInformationPartKeepsUpdatingWhenItsOldBoxReportsItsCloseAfterANewBoxShows()
		{
			Core.Start(ProjectData.Create());
			InformationMenuPart part = new InformationMenuPart();
			part.infoDisplay.updateSettings.updateByVariables = true;
			MenuScreen screen = new MenuScreen("Information");
			screen.part = new BaseMenuPart[] { part };
			screen.Show();
			UIBoxComponent old = Object.FindObjectsOfType<UIBoxComponent>().Single(box => box.IsOpen && box.Control == part);
			// the old box is still closing when the part shows a new box, and reports its close later
			old.Control = null;
			old.Close();
			part.Refresh();
			UIBoxComponent shown = Object.FindObjectsOfType<UIBoxComponent>().Single(box => box.IsOpen && box.Control == part);
			// The old box's close is reported only after the new box is shown, so the part must
			// keep its new box and its variable updates.
			part.BoxClosed(old);

			Maki.Game.Variables.Set("gold", 7);
			// A variable change still marks the part for refresh, so the late close report did not
			// stop its updates.
			Assert.True(part.IsMarkedRefresh);
			screen.CloseImmediate();
			// The boxes are destroyed so they do not stay in the scene for later tests that search
			// for UI boxes.
			Object.DestroyImmediate(old.gameObject);
			Object.DestroyImmediate(shown.gameObject);
		}
	}
}
