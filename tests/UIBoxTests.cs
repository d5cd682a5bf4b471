/*
 * Tests of UI boxes opened through menu screens, a content question and a shortcut slot menu.
 * Input comes either from EngineHost key presses or from direct calls such as InputAccepted,
 * ToggleFilter and SelectInput. Each test starts the core on generated project data and adds its
 * own item types, items, input keys or UI box settings. Most then reach the box the last step
 * opened through Maki.UI.Focus. Press holds a key down for one frame and releases it for another.
 * TypeFilter builds an item type filter with its single and unavailable flags.
 */
using System.Linq;
using Elsewhere.Host;
using Elsewhere.UI;
using TMPro;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;
using Xunit;
using static VeldaRia.Makinom.Maki.Game;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The base framework's UI boxes as the core and the game use them: closing, inputs given as
	/// components, input filters, the focus after a sub menu's action.
	/// </summary>
	public class UIBoxTests
	{
		/// <summary>
		/// Presses a key for a frame.
		/// </summary>
		private static void Press(KeyCode key)
		{
			// The key is down for one frame and up for the next, so each call counts as one press
			// and the key is released before the next call.
			EngineHost.PressKey(key);
			EngineHost.Frame(Program.FrameTime);
			EngineHost.ReleaseKey(key);
			EngineHost.Frame(Program.FrameTime);
		}

		[Fact]
		public void AClosedLockBoxIsInactiveAndTheNextAttemptStartsAfresh()
		{
			Core.Start(ProjectData.Create());
			// the game's lock box: a guarded choice box with a lock of four slots (answer 0000)
			GameObject prefab = new GameObject("Lock Box");
			// The prefab is kept inactive as a template for the box to copy.
			prefab.SetActive(false);
			GameObject area = new GameObject("LockMinigame Area");
			area.transform.SetParent(new GameObject("Dialogue Area").transform);
			area.transform.parent.SetParent(prefab.transform);
			// There are four slots, each with a digit text and an up and a down arrow group, under
			// the LockMinigame Area inside the Dialogue Area.
			for (int i = 0; i < 4; i++)
			{
				GameObject slot = new GameObject("Slot" + i);
				slot.transform.SetParent(area.transform);
				new GameObject("DigitText").AddComponent<TextMeshProUGUI>().transform.SetParent(slot.transform);
				new GameObject("UpArrow").AddComponent<CanvasGroup>().transform.SetParent(slot.transform);
				new GameObject("DownArrow").AddComponent<CanvasGroup>().transform.SetParent(slot.transform);
			}
			prefab.AddComponent<GuardedUIBoxComponent>();
			prefab.AddComponent<LockMinigameController>();
			ContentQuestionControl question = new ContentQuestionControl();
			// The question's box is a UI box setting registered in the running project, and the
			// lock prefab is set on it.
			question.uiBox.box.box.SetAsset(ProjectData.Add<UIBoxAsset, UIBoxSetting>(Maki.Data.ProjectAsset, new UIBoxSetting()));
			question.uiBox.box.StoredAsset.Settings.prefab.SetAsset(prefab);

			// the first attempt: a digit turned up, then the box closed by its 'No' choice
			question.Show(null, null, null);
			UIBoxComponent first = (UIBoxComponent)Maki.UI.Focus;
			UIBoxTests.Press(KeyCode.UpArrow);
			// Choice 1 closes the box; the assertion checks that its game object is deactivated,
			// not destroyed.
			first.InputAccepted(1);
			Assert.False(first.gameObject.activeSelf);
			// Keys pressed after the close must not reach the lock, so the done flag stays 0.
			UIBoxTests.Press(KeyCode.UpArrow);
			UIBoxTests.Press(KeyCode.Return);
			Assert.Equal(0, Variables.GetInt("lock_minigame_done"));

			// the second attempt: 0000 submitted is the answer
			question.Show(null, null, null);
			// The first attempt turned a digit up, so Return alone submits 0000 only if the lock
			// was reset for this new attempt.
			UIBoxTests.Press(KeyCode.Return);
			Assert.Equal(1, Variables.GetInt("lock_minigame_done"));
			Assert.Equal(1, Variables.GetInt("lock_minigame_success"));
			((UIBoxComponent)Maki.UI.Focus).InputAccepted(0);
		}

		/// <summary>
		/// An item type filter for a box's choice.
		/// </summary>
		private static ItemTypeUIInputFilterType TypeFilter(ItemTypeAsset type, bool single, bool checkUnavailable)
		{
			// The flags decide whether this filter is used alone and whether it is checked against
			// the items available.
			ItemTypeUIInputFilterType filter = new ItemTypeUIInputFilterType();
			filter.itemType.SetAsset(type);
			filter.isSingleFilter = single;
			filter.checkUnavailable = checkUnavailable;
			return filter;
		}

		[Fact]
		public void AnInventoryBoxsItemTypeFiltersDisplayOnlyTheInputsTheyAccept()
		{
			MakinomProjectAsset project = ProjectData.Create();
			// Item 0 (Potion) is Medicine and Ether is Magic; no item has the Key type.
			ItemTypeAsset medicine = ProjectData.Add<ItemTypeAsset, ItemType>(project, new ItemType("Medicine"));
			ItemTypeAsset magic = ProjectData.Add<ItemTypeAsset, ItemType>(project, new ItemType("Magic"));
			ItemTypeAsset key = ProjectData.Add<ItemTypeAsset, ItemType>(project, new ItemType("Key"));
			project.GetAssets<ItemAsset>()[0].Settings.itemType.SetAsset(medicine);
			Item ether = new Item("Ether");
			ether.itemType.SetAsset(magic);
			ProjectData.Add<ItemAsset, Item>(project, ether);
			// the item box's filters: medicine, magic (used alone), key (unavailable without a key item)
			UIBoxSetting boxSetting = new UIBoxSetting();
			boxSetting.inputFilter = new BaseUIInputFilterType[] { UIBoxTests.TypeFilter(medicine, false, false),
				UIBoxTests.TypeFilter(magic, true, false), UIBoxTests.TypeFilter(key, false, true) };
			Core.Start(project);
			InventoryQuestRun.Run();
			// One Ether is added beside the Potion from the run, giving the two inputs the filters
			// act on.
			ORK.Game.ActiveGroup.Leader.Inventory.Add(new ItemShortcut(ether, 1), false, false, false);
			MultiContentMenuPart part = new MultiContentMenuPart();
			part.typeDisplay = MenuTypeDisplay.Merged;
			part.uiBox2.box.box.SetAsset(ProjectData.Add<UIBoxAsset, UIBoxSetting>(project, boxSetting));
			MenuScreen screen = new MenuScreen("Inventory");
			screen.part = new BaseMenuPart[] { part };
			screen.Show();
			UIBoxComponent box = (UIBoxComponent)Maki.UI.Focus;
			// Displayed returns the names of the inputs that are not hidden, in box order.
			string[] Displayed() => box.Inputs.Where(input => !input.IsHidden).Select(input => input.ToString()).ToArray();

			Assert.Contains("Medicine", box.FilterInputs[0].ToString());
			// Before any filter is toggled, both items are shown.
			Assert.Equal(new[] { "Ether", "Potion" }, Displayed());
			box.ToggleFilter(0);
			// Toggling the Medicine filter leaves only the Potion.
			Assert.Equal(new[] { "Potion" }, Displayed());
			// the single filter is used alone; the unavailable one can't be enabled
			box.ToggleFilter(1);
			Assert.Equal(new[] { "Ether" }, Displayed());
			Assert.False(box.FilterInputs[2].IsActive);
			box.ToggleFilter(2);
			Assert.Equal(new[] { "Ether" }, Displayed());
			// Turning the single filter off shows both items again, so the Medicine filter was
			// switched off when the single filter was switched on.
			box.ToggleFilter(1);
			Assert.Equal(new[] { "Ether", "Potion" }, Displayed());
		}

		[Fact]
		public void AnItemTypeFilterWithNoTypeSelectedHidesTheInventoryBoxsInputs()
		{
			MakinomProjectAsset project = ProjectData.Create();
			UIBoxSetting boxSetting = new UIBoxSetting();
			// The filter has no item type set.
			boxSetting.inputFilter = new BaseUIInputFilterType[] { new ItemTypeUIInputFilterType() };
			Core.Start(project);
			InventoryQuestRun.Run();
			MultiContentMenuPart part = new MultiContentMenuPart();
			part.typeDisplay = MenuTypeDisplay.Merged;
			part.uiBox2.box.box.SetAsset(ProjectData.Add<UIBoxAsset, UIBoxSetting>(project, boxSetting));
			MenuScreen screen = new MenuScreen("Inventory");
			screen.part = new BaseMenuPart[] { part };
			screen.Show();
			UIBoxComponent box = (UIBoxComponent)Maki.UI.Focus;

			Assert.Equal(new[] { "Potion" }, box.Inputs.Where(input => !input.IsHidden).Select(input => input.ToString()).ToArray());
			box.ToggleFilter(0);
			// With the filter on, every input is hidden, the Potion included.
			Assert.DoesNotContain(box.Inputs, input => !input.IsHidden);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AnInventoryBoxHasTheFocusAndItsKeysAfterDropOrRemoveThroughItsSubMenu(bool remove)
		{
			MakinomProjectAsset project = ProjectData.Create();
			Item ether = new Item("Ether");
			// Ether can be dropped and targets only its user, so the accept key can use it on the
			// player.
			ether.dropable = true;
			ether.targetSelection.type = TargetSelectionType.Custom;
			ether.targetSelection.custom = new TargetSelectionSettings(TargetType.Self, TargetRange.Single);
			ProjectData.Add<ItemAsset, Item>(project, ether);
			ProjectData.Add<CurrencyAsset, Currency>(project, new Currency("Gold"));
			// Return becomes the box's own accept key and S becomes the sub menu key.
			InputKeyAsset accept = ProjectData.Add<InputKeyAsset, InputKey>(project, new InputKey());
			accept.Settings.binding = new KeyCodeInputIDKeySetting { positiveKey = KeyCode.Return };
			InputKeyAsset subMenuKey = ProjectData.Add<InputKeyAsset, InputKey>(project, new InputKey());
			subMenuKey.Settings.binding = new KeyCodeInputIDKeySetting { positiveKey = KeyCode.S };
			UIBoxSetting boxSetting = new UIBoxSetting();
			boxSetting.ownControls = true;
			boxSetting.controls.acceptKey.SetAsset(accept);
			Core.Start(project);
			InventoryQuestRun.Run();
			Combatant player = ORK.Game.ActiveGroup.Leader;
			player.GameObject = new GameObject("Hero");
			// Two Ethers are added so that one remains after removing or dropping a quantity of 1.
			player.Inventory.Add(new ItemShortcut(ether, 2), false, false, false);
			// Remove and drop each use their own quantity default, so the parameter decides which
			// one gets the quantity selection.
			QuantityDefault quantity = remove ? ORK.QuantitySelections.quantityRemove : ORK.QuantitySelections.quantityDrop;
			quantity.quantitySelection.SetAsset(ProjectData.Add<QuantitySelectionAsset, QuantitySelection>(project, new QuantitySelection("Quantity")));
			MultiContentMenuPart part = new MultiContentMenuPart();
			part.typeDisplay = MenuTypeDisplay.Merged;
			part.targetRange = MenuTargetRange.User;
			part.uiBox2.box.box.SetAsset(ProjectData.Add<UIBoxAsset, UIBoxSetting>(project, boxSetting));
			part.useSubMenu = true;
			part.subMenu = new SubMenu();
			part.subMenu.key.SetAsset(subMenuKey);
			part.subMenu.item = new SubMenuItem[] { new SubMenuItem() };
			part.subMenu.item[0].action = new MenuActionSetting(remove ? new RemoveMenuAction() : new DropMenuAction());
			MenuScreen screen = new MenuScreen("Inventory");
			screen.part = new BaseMenuPart[] { part };
			screen.Show();
			UIBoxComponent box = (UIBoxComponent)Maki.UI.Focus;

			// the sub menu's Drop or Remove on the Ethers, the quantity selection's 1 accepted
			UIBoxTests.Press(KeyCode.S);
			((UIBoxComponent)Maki.UI.Focus).InputAccepted(0);
			((UIBoxComponent)Maki.UI.Focus).InputAccepted(0);
			// 2 Ethers minus the 1 chosen leaves 1.
			Assert.Equal(1, player.Inventory.GetCount(new ItemShortcut(ether, 1)));
			// The focus returns to the same inventory box, not to a new one.
			Assert.Same(box, Maki.UI.Focus);
			// the accept key uses the Ether left
			UIBoxTests.Press(KeyCode.Return);
			// Using the last Ether leaves 0.
			Assert.Equal(0, player.Inventory.GetCount(new ItemShortcut(ether, 1)));
		}

		[Fact]
		public void TheUseActionWithoutUnequippingLeavesAnEquippedAIRulesetEquipped()
		{
			MakinomProjectAsset project = ProjectData.Create();
			AIRulesetAsset careful = ProjectData.Add<AIRulesetAsset, AIRuleset>(project, new AIRuleset("Careful"));
			Core.Start(project);
			InventoryQuestRun.Run();
			Combatant player = ORK.Game.ActiveGroup.Leader;
			// A single AI ruleset slot is added, and the ruleset is equipped into slot 0.
			player.AI.AddAIRulesetSlots(new AIRulesetSlotSetting[] { new AIRulesetSlotSetting() });
			player.AI.EquipAIRulesetAccess(careful.Settings, 0, false, false, false);
			MultiContentMenuPart part = new MultiContentMenuPart();
			part.targetRange = MenuTargetRange.User;
			MenuScreen screen = new MenuScreen("AI");
			screen.part = new BaseMenuPart[] { part };
			screen.Show();

			// the 'Use' action (its button showing 'Equip') on the equipped ruleset
			new UseMenuAction().Use(player.AI.AIRulesetSlot[0].AIRuleset, part, null, false);
			// Using a ruleset that is already equipped must not unequip it.
			Assert.True(player.AI.IsAIRulesetEquipped(careful.Settings));
		}

		[Fact]
		public void AShortcutSlotsAllTypeIsActiveForAPlayerWithItemsAndNoAIRulesets()
		{
			MakinomProjectAsset project = ProjectData.Create();
			// The item is given a type, so the slot's type box has a Medicine type beside the All
			// choice.
			project.GetAssets<ItemAsset>()[0].Settings.itemType.SetAsset(
				ProjectData.Add<ItemTypeAsset, ItemType>(project, new ItemType("Medicine")));
			Core.Start(project);
			InventoryQuestRun.Run();
			// a shortcut slot's types: empty ones shown inactive, an 'All' type first
			ShortcutMultiSlotItem shortcutSlot = new ShortcutMultiSlotItem();
			shortcutSlot.contentSettings.showEmptyTypes = true;
			shortcutSlot.contentSettings.addAllTypeChoice = true;
			shortcutSlot.contentSettings.allTypeButton = new ContentInputCustom("All");
			MultiSlotMenuPart part = new MultiSlotMenuPart();
			part.slotItem = new MultiSlotMenuItem[] { new MultiSlotMenuItem() };
			// The slot item type is stored as the class's full name string.
			part.slotItem[0].type = typeof(ShortcutMultiSlotItem).ToString();
			part.slotItem[0].settings = shortcutSlot;
			MenuScreen screen = new MenuScreen("Shortcuts");
			screen.part = new BaseMenuPart[] { part };
			screen.Show();

			// the slot accepted, its type box shows 'All' first
			((UIBoxComponent)Maki.UI.Focus).InputAccepted(0);
			UIBoxComponent types = (UIBoxComponent)Maki.UI.Focus;
			Assert.Equal("All", types.Inputs[0].ToString());
			// The All choice is active for a player holding items, even though the player has no
			// AI rulesets.
			Assert.True(types.Inputs[0].IsActive);
		}

		[Fact]
		public void AnInventoryContainerMenuOpensItsItemBoxForAPlayerWithoutContainers()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			// the containers shown by no type box, the player's inventory holding none
			InventoryContainerMenuPart part = new InventoryContainerMenuPart();
			// With no type box, the menu goes straight to its item box.
			part.typeDisplay = MenuTypeDisplayNoMerge.None;
			MenuScreen screen = new MenuScreen("Containers");
			screen.part = new BaseMenuPart[] { part };
			Assert.False(ORK.Game.ActiveGroup.Leader.Inventory.HasContainers);

			screen.Show();
			// The item box opens even though the inventory holds no containers.
			Assert.True(((UIBoxComponent)Maki.UI.Focus).IsOpen);
		}
	}
}
