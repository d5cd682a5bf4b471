/*
 * Each test starts the core from fresh project data, with any extra assets added to the project
 * before Core.Start so the core loads them, then drives shortcuts, shops and quests through the
 * framework's own calls and asserts on the resulting state. Tests needing a player group call
 * InventoryQuestRun.Run after the start; the others build a standalone hero with CreateHero.
 * GetPotion edits the project's first item in place, so the changed target selection stays on that
 * item for the rest of that core run.
 */
using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// Shortcuts and quests through the core as the host starts it: an item used from the
	/// inventory, a HUD slot of the current shortcut list, a quest added to the player's quests
	/// and its task finished.
	/// </summary>
	public class ShortcutQuestTests
	{
		/// <summary>
		/// Builds combatant 0 in a new Group of its own, apart from the active player group, so its
		/// inventory starts from the project data alone.
		/// </summary>
		private static Combatant CreateHero()
		{
			return ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
		}

		/// <summary>
		/// The project's potion, used on an ally (the project data has no default target selections,
		/// so an item without its own falls back to a single enemy).
		/// </summary>
		private static Item GetPotion()
		{
			Item potion = ORK.Items.Get(0);
			potion.targetSelection.type = TargetSelectionType.Custom;
			potion.targetSelection.custom = new TargetSelectionSettings(TargetType.Ally, TargetRange.Single);
			return potion;
		}

		[Fact]
		public void UsingAnItemShortcutConsumesItFromTheUsersInventory()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ShortcutQuestTests.CreateHero();
			Item potion = ShortcutQuestTests.GetPotion();
			// Two potions go in so that one use should leave exactly one (2 − 1 = 1).
			Assert.True(hero.Inventory.Add(new ItemShortcut(potion, 2), false, false, false));

			// Looks the potion up in the inventory, so the use and GetCount below work on the
			// entry the inventory holds.
			IShortcut shortcut = hero.Inventory.Items.Get(potion);
			bool used = shortcut.Use(hero, new List<Combatant> { hero }, false);

			Assert.True(used);
			Assert.Equal(1, hero.Inventory.GetCount(shortcut));
		}

		[Fact]
		public void AHUDSlotOfTheCurrentListShowsThatListsNameAndRefusesAClickOnItsDroppedItem()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			ShortcutListContentInformation bag = new ShortcutListContentInformation();
			// defaultSlotContent is indexed by shortcut list: entry 0 for list 0 and the bag entry
			// for list 1, so the slot's name follows whichever list is current, as the asserts
			// before and after SetList(1) show.
			bag.listIndex = 1;
			bag.content = new LanguageContentInformation("Bag <slotindex>");
			ORK.ShortcutSettings.defaultSlotContent = new ShortcutListContentInformation[] { new ShortcutListContentInformation(), bag };
			ShortcutSlotHUDStatusTextType hudText = new ShortcutSlotHUDStatusTextType();
			hudText.text = new LanguageData<TextContent>(new TextContent("<slotname>"));
			HUDShortcutSlotInputSettings input = new HUDShortcutSlotInputSettings();
			// Click use with auto target makes a click try to use the slot's shortcut right away
			// rather than open a target menu.
			input.clickUseType = ShortcutHUDClickUseType.Use;
			input.useAutoTarget = true;
			input.useClickUse = true;
			// a slot of the current shortcut list (-1) keeps the dropped potion
			ShortcutSlot slot = new ShortcutSlot();
			slot.SetShortcut(hero, hero.Inventory.Items.Get(ShortcutQuestTests.GetPotion()));
			// The slot was set before this removal, so it still refers to the potion after the
			// inventory drops it.
			hero.Inventory.Remove(new ItemShortcut(ORK.Items.Get(0), 1), 1, false, false);

			Assert.Equal("Slot 1", hudText.GetContent(new DataCall(slot.GetSlotWrapper(hero, false))).text);
			// refused (fail sound): neither an auto target action nor a target selection
			Assert.True(input.Clicked(slot.GetSlotWrapper(hero, false), null));
			// No action queued and no battle menu targets means the click did nothing beyond being
			// handled.
			Assert.Equal(0, hero.Actions.Count);
			Assert.Empty(hero.Battle.BattleMenu.Targets);
			hero.Shortcuts.SetList(1);
			Assert.Equal("Bag 1", hudText.GetContent(new DataCall(slot.GetSlotWrapper(hero, false))).text);
		}

		[Fact]
		public void FinishingAQuestTaskThatFinishesItsQuestFinishesTheAddedQuest()
		{
			MakinomProjectAsset project = ProjectData.Create();
			QuestAsset questAsset = project.GetAssets<QuestAsset>()[0];
			QuestTaskAsset taskAsset = ScriptableObject.CreateInstance<QuestTaskAsset>();
			// finishQuest ties the task's finish to its quest's status, and autoActivate starts
			// the task when the quest is added, so no separate activation call is needed.
			taskAsset.Settings = new QuestTaskSetting("Find the key");
			taskAsset.Settings.quest.SetAsset(questAsset);
			taskAsset.Settings.finishQuest = true;
			taskAsset.Settings.autoActivate = true;
			// The task must be in the project before Core.Start, or the core has no task setting
			// for GetTask to find.
			project.Add(taskAsset);
			Core.Start(project);

			Assert.True(ORK.Game.Quests.AddQuest(questAsset.Settings, true, false, false));
			Quest quest = ORK.Game.Quests.GetQuest(questAsset.Settings);
			QuestTask task = ORK.Game.Quests.GetTask(taskAsset.Settings);
			Assert.False(task.IsFinished());

			// Finishing the task is expected to finish its quest through finishQuest, which the
			// status check below confirms.
			task.SetFinished(ORK.Game.ActiveGroup.Leader, false, false, false, true);

			Assert.True(task.IsFinished());
			Assert.True(quest.IsStatus(QuestStatusType.Finished));
		}

		[Fact]
		public void AFreeItemCanBeBoughtInAnyQuantity()
		{
			MakinomProjectAsset project = ProjectData.Create();
			// A currency is added because GetMaxBuyQuantity needs ORK.Currencies.Get(0), and fresh
			// project data is not relied on to have one.
			ProjectData.Add<CurrencyAsset, Currency>(project, new Currency("Gold"));
			Core.Start(project);
			Combatant hero = ShortcutQuestTests.CreateHero();
			Item potion = ORK.Items.Get(0);
			potion.price.buyPriceValue = new FloatValue<GameObjectSelection>(0);

			// With a price of 0 the currency puts no cap on the quantity, so the expected maximum
			// is int.MaxValue.
			Assert.Equal(int.MaxValue, new ItemShortcut(potion, 1).GetMaxBuyQuantity(ORK.Currencies.Get(0), hero, null));
		}

		[Fact]
		public void AnItemCanOnlyBeUsedInTheFieldWhenItsUseableInTheField()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ShortcutQuestTests.CreateHero();
			Item potion = ShortcutQuestTests.GetPotion();
			// Limiting the potion to battle makes a use outside battle fail: Use returns false and
			// the stack keeps its one potion.
			potion.useableIn = UseableIn.Battle;
			hero.Inventory.Add(new ItemShortcut(potion, 1), false, false, false);

			IShortcut shortcut = hero.Inventory.Items.Get(potion);

			Assert.False(shortcut.Use(hero, new List<Combatant> { hero }, false));
			Assert.Equal(1, hero.Inventory.GetCount(shortcut));
		}

		[Fact]
		public void BuyingAShopEntryWithAStatusValuePricePaysItFromTheBuyersStatusValue()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ShortcutQuestTests.CreateHero();
			StatusValue hp = hero.Status.Get(ORK.StatusValues.Get(0));
			// The price is paid from this same HP value, so the expected 30 is whatever is left
			// after the −50 change minus 2 × 10 = 20.
			hp.AddValueAccess(-50);
			ShopWrapperShortcut entry = new ShopWrapperShortcut(new ItemShortcut(ShortcutQuestTests.GetPotion(), 1),
				new List<IShortcut> { new StatusValueCostShortcut(ORK.StatusValues.Get(0), 10) });

			// Buying 2 units charges the status value cost once per unit.
			entry.UseBuyPrice(null, hero, 2);

			Assert.Equal(30, hp.GetValue());
		}

		[Fact]
		public void TheShoppingCartsTitleShowsTheShopsName()
		{
			Core.Start(ProjectData.Create());
			ShoppingCart cart = new ShoppingCart();
			cart.useTitle = true;
			cart.title = new Content("<name> cart");

			// The title's <name> placeholder is replaced with the shop's name, giving "Armory
			// cart".
			Assert.Equal("Armory cart", cart.GetTitle(new ShopSetting("Armory")).mainContent.text);
		}

		[Fact]
		public void ThePageKeyTurnsTheBuyCombatantInfoToItsNextPage()
		{
			MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<CurrencyAsset, Currency>(project, new Currency("Gold"));
			InputKeyAsset next = ProjectData.Add<InputKeyAsset, InputKey>(project, new InputKey());
			// The new input key is bound to PageDown so that the key press below reaches the
			// layout's next page key.
			next.Settings.binding = new KeyCodeInputIDKeySetting { positiveKey = KeyCode.PageDown };
			Core.Start(project);
			InventoryQuestRun.Run();
			// a shop selling the project's hero, its buy combatant info of two pages
			ShopLayout layout = new ShopLayout();
			layout.typePart = new ShopTypePart();
			layout.showBuyCombatantInfo = true;
			layout.buyCombatantInfo = new ShopBuyCombatantInfo();
			layout.buyCombatantInfo.page = new CombatantPage[] { new CombatantPage(), new CombatantPage() };
			layout.buyCombatantInfo.page[0].message = new ContentWithHUD("Page 1");
			layout.buyCombatantInfo.page[1].message = new ContentWithHUD("Page 2");
			layout.buyCombatantInfo.pageKeys.usePageKeys = true;
			layout.buyCombatantInfo.pageKeys.nextPageKey.inputKey.SetAsset(next);
			ShopSetting shop = new ShopSetting("Inn");
			// the player control left free, as the block would outlast the test
			shop.blockControl = false;
			shop.layout.SetAsset(ProjectData.Add<ShopLayoutAsset, ShopLayout>(project, layout));
			shop.combatant = new ShopCombatant[] { new ShopCombatant() };
			shop.combatant[0].combatant.combatant.SetAsset(project.GetAssets<CombatantAsset>()[0]);
			// The shop opens with no machine object or callbacks; one frame then lets its boxes
			// show before the key press.
			ORK.Access.Inventory.OpenShop(null, null, shop, "", null, null);
			EngineHost.Frame(Program.FrameTime);

			// Pressing, running a frame and releasing lets the frame see the key down, which turns
			// the buy combatant info from page 1 to page 2.
			EngineHost.PressKey(KeyCode.PageDown);
			EngineHost.Frame(Program.FrameTime);
			EngineHost.ReleaseKey(KeyCode.PageDown);

			Assert.Contains(Object.FindObjectsOfType<UIBoxComponent>(), box => box.Content != null && box.Content.mainContent.text == "Page 2");
		}

		[Fact]
		public void TwoStacksOfAConsumedRecipeWithDifferentQuantitiesMerge()
		{
			MakinomProjectAsset project = ProjectData.Create();
			CraftingRecipe recipe = new CraftingRecipe("Stew");
			recipe.consume = true;
			ProjectData.Add<CraftingRecipeAsset, CraftingRecipe>(project, recipe);
			Core.Start(project);
			Combatant hero = ShortcutQuestTests.CreateHero();
			CraftingRecipeShortcut stew = new CraftingRecipeShortcut(ORK.CraftingRecipes.Get(0), 4);
			Assert.True(hero.Inventory.Add(stew, false, false, false));
			// Splitting off 1 leaves the stack at 3; merging it back must give 3 + 1 = 4 even
			// though the quantities differ.
			IShortcut split = hero.Inventory.Split(stew, 1);

			Assert.True(hero.Inventory.Merge(stew, split));
			Assert.Equal(4, stew.Quantity);
		}

		[Fact]
		public void TwoWrappersOfTheSameSlotAreEqualAfterOneReadItsUseableState()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ShortcutQuestTests.CreateHero();
			Item potion = ShortcutQuestTests.GetPotion();
			hero.Inventory.Add(new ItemShortcut(potion, 1), false, false, false);
			ShortcutSlot slot = new ShortcutSlot();
			slot.SetShortcut(hero, hero.Inventory.Items.Get(potion));
			DragShortcutWrapper wrapper = slot.GetSlotWrapper(hero, false);

			Assert.True(wrapper.IsUseable);
			// Two wrappers fetched separately for the same slot and combatant are expected to
			// compare equal, even after the first has read IsUseable.
			Assert.True(wrapper == slot.GetSlotWrapper(hero, false));
		}
	}
}
