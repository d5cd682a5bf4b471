/*
 * Three tests of research trees after a fresh core start. The first opens a menu screen whose tree
 * UI prefab carries one button input per item. The second checks the tier numbers
 * ResearchUIHelper.CreateTiers derives from prerequisite indices. The third checks a research item
 * HUD text reacting when its item completes. Each test builds a ResearchTreeSetting by hand. The
 * first and third register it in the started project, give it to a new combatant through
 * Research.AddTree, and read that combatant's own ResearchTree back with GetFirstTree.
 */
using System.Collections.Generic;
using System.Linq;
using Elsewhere.Host;
using UnityEngine;
using UnityEngine.EventSystems;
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
	/// The UI extension's research tree UI, shown by the core's research tree menu part.
	/// </summary>
	public class ResearchTreeTests
	{
		[Fact]
		public void TheResearchTreeMenuPartShowsThePlayersTreeThroughTheUIResearchTreeComponentWhoseItemsAreChosen()
		{
			MakinomProjectAsset project = ProjectData.Create();
			Core.Start(project);
			ResearchTreeSetting setting = new ResearchTreeSetting("Magic");
			setting.item = new ResearchItemSetting[] { new ResearchItemSetting(), new ResearchItemSetting() };
			// The tree is registered after Core.Start, in the same project object the core was
			// started with.
			ProjectData.Add<ResearchTreeAsset, ResearchTreeSetting>(project, setting);
			// the tree's UI prefab: a research tree component with a button for each item
			GameObject prefab = new GameObject("Research Tree UI");
			UIResearchTreeSingleComponent treeUI = prefab.AddComponent<UIResearchTreeSingleComponent>();
			// There are two button settings, one per research item; each setting's index ties its
			// button to the item with that index.
			treeUI.settings.button = new UIResearchSingleButtonSettings[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject button = new GameObject("Item " + i);
				// Each button is parented to the prefab root, so the box's copy of the prefab
				// carries it; that makes the button's parent the copy and the copy's parent the
				// box.
				button.transform.SetParent(prefab.transform);
				button.AddComponent<UnityEngine.UI.Button>();
				treeUI.settings.button[i] = new UIResearchSingleButtonSettings();
				treeUI.settings.button[i].index = i;
				treeUI.settings.button[i].button = button.AddComponent<UIResearchItemButtonInput>();
			}
			((UnityUIResearchTreeSettings)setting.researchTreeUI.settings).prefab.SetAsset(prefab);

			// A new combatant from combatant setting 0 is joined and made leader, so the menu
			// shows this combatant's tree.
			Combatant player = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			ORK.Game.ActiveGroup.Join(player, false, false);
			ORK.Game.ActiveGroup.SetLeader(player, false);
			// AddTree returns true when the tree was added; the test stops here otherwise.
			Assert.True(player.Research.AddTree(setting, false, false, false));
			ResearchTreeViewMenuPart part = new ResearchTreeViewMenuPart();
			part.typeDisplay = MenuTypeDisplay.Merged;
			part.treeDisplay = MenuTypeDisplay.None;
			// With no start question, the Accept below completes item 1 with no confirmation box
			// answered in between.
			part.showStartQuestion = false;
			MenuScreen screen = new MenuScreen("Research");
			screen.part = new BaseMenuPart[] { part };
			screen.Show();

			// The loop keeps the last box whose extension is the research tree component; box
			// stays null if none matches, which the next assertion catches.
			UIBoxComponent box = null;
			foreach (UIBoxComponent b in Object.FindObjectsOfType<UIBoxComponent>())
			{
				if (b.Extension is UIResearchTreeSingleComponent)
				{
					box = b;
				}
			}
			Assert.NotNull(box);
			ResearchTree tree = player.Research.GetFirstTree(setting);
			// Two input components, one per button given to the prefab.
			Assert.Equal(2, box.InputComponents.Count);
			for (int i = 0; i < 2; i++)
			{
				UIResearchItemButtonInput input = Assert.IsType<UIResearchItemButtonInput>(box.InputComponents[i]);
				// Button i carries the very ResearchItem instance at index i of the player's tree,
				// not a copy.
				Assert.Same(tree.GetItem(i), input.Content.SchematicContext);
				// the box's copy of the prefab's button, not the prefab's
				Assert.Same(box.transform, input.transform.parent.parent);
			}

			// the box chooses the items it was given as components: the accept key takes the
			// selected second item, a click on the first item's button researches it (at once)
			box.SelectInput(1, false);
			// Indices are zero based, so 1 is the second item.
			Assert.Equal(1, box.SelectedIndex);
			box.Accept();
			// Accepting affects only the selected input; item 0 stays incomplete until its own
			// button is clicked.
			Assert.False(tree.GetItem(0).IsComplete);
			Assert.True(tree.GetItem(1).IsComplete);
			((UIResearchItemButtonInput)box.InputComponents[0]).OnPointerClick(new PointerEventData(null) { clickCount = 1 });
			Assert.True(tree.GetItem(0).IsComplete);
		}

		[Fact]
		public void AResearchItemsTierIsItsLongestChainOfPrerequisitesWhenTwoChainsShareAnAncestor()
		{
			Core.Start(ProjectData.Create());
			// 0 <- 1 <- 2 and 1 <- 3 <- 4; item 5 needs 2 (the shorter chain) and 4
			ResearchTreeSetting setting = new ResearchTreeSetting("Magic");
			// Each row lists the item indices that item needs.
			int[][] needs = { new int[0], new[] { 0 }, new[] { 1 }, new[] { 1 }, new[] { 3 }, new[] { 2, 4 } };
			setting.item = new ResearchItemSetting[needs.Length];
			for (int i = 0; i < needs.Length; i++)
			{
				setting.item[i] = new ResearchItemSetting();
				// Item 0 gets an empty requirement array rather than null.
				setting.item[i].requirement = new ResearchItemRequirement[needs[i].Length];
				for (int j = 0; j < needs[i].Length; j++)
				{
					setting.item[i].requirement[j] = new ResearchItemRequirement();
					setting.item[i].requirement[j].index = needs[i][j];
				}
			}

			// The assertion reads the list in item order, one Info per item.
			List<ResearchUIHelper.Info> tiers = ResearchUIHelper.CreateTiers(setting);
			// Each tier is one more than the highest tier among the item's prerequisites, with
			// items that need nothing at 0. Items 0 to 4 give 0, 1, 2, 2, 3. Item 5 needs item 2
			// (tier 2) and item 4 (tier 3), so it gets 3 + 1 = 4, not 2 + 1 = 3.
			Assert.Equal(new[] { 0, 1, 2, 2, 3, 4 }, tiers.Select(info => info.tier));
		}

		[Fact]
		public void AResearchItemHUDTextHidesWhenTheItemMovesIntoAStateNotShown()
		{
			Core.Start(ProjectData.Create());
			ResearchTreeSetting setting = new ResearchTreeSetting("Magic");
			setting.item = new ResearchItemSetting[] { new ResearchItemSetting() };
			// No project object was kept from the start, so the tree is added to the running
			// project through Maki.Data.ProjectAsset.
			ProjectData.Add<ResearchTreeAsset, ResearchTreeSetting>(Maki.Data.ProjectAsset, setting);
			Combatant player = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			ORK.Game.ActiveGroup.Join(player, false, false);
			// Here the combatant only joins the group; the HUD is fed the item directly, so being
			// leader plays no part.
			Assert.True(player.Research.AddTree(setting, false, false, false));
			ResearchItem item = player.Research.GetFirstTree(setting).GetItem(0);
			GameObject hud = new GameObject("Research Item HUD");
			HUDContentProviderComponent provider = hud.AddComponent<HUDContentProviderComponent>();
			ORK_HUDStatusTextContentComponent text = hud.AddComponent<ORK_HUDStatusTextContentComponent>();
			// showComplete is false, so a completed item must not show the text.
			text.settings.settings = new ResearchItemHUDStatusTextType()
			{
				showComplete = false,
				text = new LanguageData<TextContent>("Fire")
			};
			// One engine frame is run after the components are added and before a user is given.
			EngineHost.Frame(0.1f);
			provider.User = item;
			// No frame runs between setting User and this check, so assigning the user fills the
			// text at once.
			Assert.Equal("Fire", text.text);

			// researched at once, so complete: a state the text is not shown in
			Assert.True(item.StartResearch(false, false));
			Assert.True(item.IsComplete);
			// Again no frame is run, so the text clears in response to the item's state change
			// itself.
			Assert.Equal("", text.text);
			Object.Destroy(hud);
		}
	}
}
