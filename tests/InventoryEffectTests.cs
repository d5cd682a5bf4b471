/*
 * Tests of inventory stacks, costs, selling, item use counts, AI type removal, slot containers,
 * status effects, upgrade previews, custom settings, flying texts and item collectors, each run
 * through the core. Each test builds a project with ProjectData, starts it with Core.Start,
 * creates combatants through ORK.Access.Combatant.CreateInstance and asserts on inventories,
 * effects or shown output. Core.Start is called again by every test, so no test depends on
 * another's settings. Tests that need the player group and its leader call InventoryQuestRun.Run
 * after the core has started. Item 0 is used as the Potion in every test without being added, so
 * any item a test adds comes after it.
 */
using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// Inventory stacks and status effects through the core as the host starts it: each stack and
	/// each effect is its own entry of the inventory's and the combatant's GUID lists.
	/// </summary>
	public class InventoryEffectTests
	{
		[Fact]
		public void ARandomCraftingOutcomeWithoutOutcomeItemsCreatesNothing()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			// a loot-only recipe's outcome: one random item without chance selection, no outcome items
			CraftingRecipeOutcome outcome = new CraftingRecipeOutcome();
			// With getRandom set and no outcome items, the random pick has nothing to choose from;
			// the test expects Create to add nothing rather than fail.
			outcome.getRandom = true;
			List<IShortcut> items = new List<IShortcut>();
			// Passed by ref; the expected value after Create is still 0, so an empty outcome must
			// not count anything.
			int quantity = 0;

			outcome.Create(hero, items, ref quantity);

			Assert.Empty(items);
			Assert.Equal(0, quantity);
		}

		[Fact]
		public void UsingRemovingSplittingAndMergingFindTheRightStack()
		{
			MakinomProjectAsset project = ProjectData.Create();
			// Fang is added after the project's Potion, so it is ORK.Items.Get(1) below.
			ProjectData.Add<ItemAsset, Item>(project, new Item("Fang"));
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			Item potion = ORK.Items.Get(0);
			// A custom single-ally target lets Use accept the hero as its own target.
			potion.targetSelection.type = TargetSelectionType.Custom;
			potion.targetSelection.custom = new TargetSelectionSettings(TargetType.Ally, TargetRange.Single);
			hero.Inventory.Add(new ItemShortcut(potion, 2), false, false, false);
			hero.Inventory.Add(new ItemShortcut(ORK.Items.Get(1), 4), false, false, false);
			IShortcut potions = hero.Inventory.Items.Get(potion);
			IShortcut fangs = hero.Inventory.Items.Get(ORK.Items.Get(1));

			Assert.True(potions.Use(hero, new List<Combatant> { hero }, false));
			// Of the two Potions, Use consumed one and this removes the other: 2 - 1 - 1 = 0.
			hero.Inventory.Remove(potions, 1, false, false);
			Assert.Equal(0, hero.Inventory.GetCount(potions));
			Assert.Equal(4, hero.Inventory.GetCount(fangs));

			// Splitting 1 off the stack of 4 Fangs leaves 3 on the original entry and makes a
			// second entry holding 1.
			IShortcut split = hero.Inventory.Split(fangs, 1);
			Assert.NotNull(split);
			Assert.Equal(3, fangs.Quantity);
			// Removing the split entry must take the Fang from that entry, so the original stays
			// at 3.
			hero.Inventory.Remove(split, 1, false, false);
			Assert.Equal(3, fangs.Quantity);
			// Splitting 2 leaves 1 on fangs; after the merge the split entry holds 1 + 2 = 3, and
			// the inventory still counts 3 Fangs.
			split = hero.Inventory.Split(fangs, 2);
			Assert.True(hero.Inventory.Merge(split, fangs));
			Assert.Equal(3, split.Quantity);
			Assert.Equal(3, hero.Inventory.GetCount(fangs));
		}

		[Fact]
		public void AnItemCostConsumedIntoAListReportsItConsumed()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			// Two Potions; the two costs below take one each.
			hero.Inventory.Add(new ItemShortcut(ORK.Items.Get(0), 2), false, false, false);
			ItemItemSelection potion = new ItemItemSelection();
			potion.item.SetAsset(ORK.Items.GetAsset(0));
			CostSetting cost = new CostSetting(potion);
			LearnCost learnCost = new LearnCost { type = LearnCostType.Item, item = new ItemGain<GameObjectSelection>(potion) };
			// Starts as null: the first Consume has to create the list, the second adds to it,
			// giving 2 entries.
			List<IShortcut> consumed = null;

			Assert.True(cost.Consume(hero, ref consumed));
			Assert.True(learnCost.Consume(hero, ref consumed));

			Assert.Equal(2, consumed.Count);
			// 2 Potions minus one consumed by each cost leaves none.
			Assert.Equal(0, hero.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
		}

		[Fact]
		public void RemovingMoreThanAListHoldsLeavesNothingInIt()
		{
			Core.Start(ProjectData.Create());
			List<IShortcut> list = new List<IShortcut> { new ItemShortcut(ORK.Items.Get(0), 1) };

			// a missing currency and three potions from a list of one potion
			ShortcutHelper.RemoveInventory(list, new CurrencyShortcut(ORK.Currencies.Get(0), 5));
			// Asking for 3 from a stack of 1 drops the entry entirely instead of leaving a
			// negative quantity.
			ShortcutHelper.RemoveInventory(list, new ItemShortcut(ORK.Items.Get(0), 3));

			Assert.Empty(list);
		}

		[Fact]
		public void TheSellActionsPriceModifierOfTwoGivesTwiceTheSellPrice()
		{
			MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<CurrencyAsset, Currency>(project, new Currency("Gold"));
			Core.Start(project);
			// Provides the player group whose leader holds the one Potion sold below.
			InventoryQuestRun.Run();
			Combatant player = ORK.Game.ActiveGroup.Leader;
			Item potion = ORK.Items.Get(0);
			potion.price.sellable = true;
			potion.price.sellSetter = ValueSetter.Value;
			potion.price.sellPriceValue = new FloatValue<GameObjectSelection>(10);
			// The sell action is used from a part of a shown menu screen.
			MultiContentMenuPart part = new MultiContentMenuPart();
			MenuScreen screen = new MenuScreen("Inventory");
			screen.part = new BaseMenuPart[] { part };
			screen.Show();
			SellMenuAction sell = new SellMenuAction();
			sell.usePriceModifier = true;
			sell.priceModifier = new FloatValue<GameObjectSelection>(2);
			// One sells a single Potion per use.
			sell.quantity.type = QuantityType.One;

			// the player's one Potion, worth 10 Gold, sold at twice its price
			sell.Use(player.Inventory.Items.Get(potion), part, null, false);

			Assert.Equal(0, player.Inventory.GetCount(new ItemShortcut(potion, 1)));
			// 10 Gold sell price times the modifier 2 gives 20, the leader's whole Gold
			// afterwards.
			Assert.Equal(20, player.Inventory.GetCurrency(ORK.Currencies.Get(0)));
		}

		[Fact]
		public void AnItemWithTwoUsesIsConsumedAfterItsSecondUse()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			Item potion = ORK.Items.Get(0);
			potion.targetSelection.type = TargetSelectionType.Custom;
			potion.targetSelection.custom = new TargetSelectionSettings(TargetType.Ally, TargetRange.Single);
			// With a use count of 2, the first use keeps the item and only the second consumes it.
			potion.useCount.use = true;
			potion.useCount.maxUses = new FloatValue<GameObjectSelection>(2);
			hero.Inventory.Add(new ItemShortcut(potion, 1), false, false, false);
			IShortcut potions = hero.Inventory.Items.Get(potion);

			Assert.True(potions.Use(hero, new List<Combatant> { hero }, false));
			// One use counted, the single Potion stays in the inventory.
			Assert.Equal(1, hero.Inventory.GetCount(potions));
			Assert.True(potions.Use(hero, new List<Combatant> { hero }, false));
			// Second use reaches maxUses, so the Potion is gone.
			Assert.Equal(0, hero.Inventory.GetCount(potions));
		}

		[Fact]
		public void RemovingAnAITypeRemovesEachOfItsBehavioursAndRulesets()
		{
			MakinomProjectAsset project = ProjectData.Create();
			// The asset is kept so each behaviour and ruleset can point at the same AI type.
			AITypeAsset offence = ProjectData.Add<AITypeAsset, AIType>(project, new AIType("Offence"));
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			// Two behaviours and two rulesets of the same AI type, each added as its own entry.
			for (int i = 0; i < 2; i++)
			{
				AIBehaviour behaviour = new AIBehaviour("Behaviour " + i);
				behaviour.aiType.SetAsset(offence);
				AIRuleset ruleset = new AIRuleset("Ruleset " + i);
				ruleset.aiType.SetAsset(offence);
				hero.Inventory.Add(new AIBehaviourShortcut(behaviour, 1), false, false, false);
				hero.Inventory.Add(new AIRulesetShortcut(ruleset, 1), false, false, false);
			}
			Assert.Equal(2, hero.Inventory.AIBehaviours.Count);
			Assert.Equal(2, hero.Inventory.AIRulesets.Count);

			// One call per list must remove every entry of the type, not just the first found.
			hero.Inventory.AIBehaviours.RemoveAIType(offence.Settings, false, 1, false, false);
			hero.Inventory.AIRulesets.RemoveAIType(offence.Settings, false, 1, false, false);
			Assert.Equal(0, hero.Inventory.AIBehaviours.Count);
			Assert.Equal(0, hero.Inventory.AIRulesets.Count);
		}

		[Fact]
		public void SwappingFilledSlotsOfTwoInventoriesMovesEachItemOnce()
		{
			MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<ItemAsset, Item>(project, new Item("Fang"));
			InventoryContainerSetting bag = new InventoryContainerSetting();
			// Four slots per bag; only slot 0 of each bag is filled.
			bag.slots = new FloatValue<GameObjectSelection>(4);
			ProjectData.Add<InventoryContainerAsset, InventoryContainerSetting>(project, bag);
			Core.Start(project);
			// Slot inventories are switched on after the core has started, before the combatants
			// are created.
			ORK.InventoryContainers.type = SlotInventoryType.Enable;
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			Combatant other = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			// The hero holds a Potion, the other combatant a Fang.
			hero.Inventory.Add(new ItemShortcut(ORK.Items.Get(0), 1), false, false, false);
			other.Inventory.Add(new ItemShortcut(ORK.Items.Get(1), 1), false, false, false);
			InventoryContainer heroBag = hero.Inventory.Container[0];
			InventoryContainer otherBag = other.Inventory.Container[0];

			// Swapping slot 0 of both bags exchanges the two items between the inventories.
			Assert.True(heroBag.Swap(0, otherBag, 0));

			// Each item moved exactly once: the counts show neither a duplicate nor a loss.
			Assert.Equal(0, hero.Inventory.Items.GetCount(ORK.Items.Get(0)));
			Assert.Equal(1, hero.Inventory.Items.GetCount(ORK.Items.Get(1)));
			Assert.Equal(1, other.Inventory.Items.GetCount(ORK.Items.Get(0)));
			Assert.Equal(0, other.Inventory.Items.GetCount(ORK.Items.Get(1)));
			Assert.Same(ORK.Items.Get(1), ((ItemShortcut)heroBag.GetAtSlot(0)).Setting);
			Assert.Same(ORK.Items.Get(0), ((ItemShortcut)otherBag.GetAtSlot(0)).Setting);
		}

		[Fact]
		public void ACombatantHoldsTwoStatusEffectsAtOnce()
		{
			MakinomProjectAsset project = ProjectData.Create();
			// Poison gets priority 1, Regen keeps the default, so Regen sorts first.
			ProjectData.Add<StatusEffectAsset, StatusEffectSetting>(project, new StatusEffectSetting("Poison") { priority = 1 });
			ProjectData.Add<StatusEffectAsset, StatusEffectSetting>(project, new StatusEffectSetting("Regen"));
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);

			// Two different effects on one combatant are both kept, giving a count of 2.
			hero.Status.Effects.Add(ORK.StatusEffects.Get(0), hero, null, false, false, null, null, null);
			hero.Status.Effects.Add(ORK.StatusEffects.Get(1), hero, null, false, false, null, null, null);

			Assert.Equal(2, hero.Status.Effects.Count);
			Assert.NotNull(hero.Status.Effects.Get(ORK.StatusEffects.Get(0)));
			Assert.NotNull(hero.Status.Effects.Get(ORK.StatusEffects.Get(1)));
			// sorted by priority: Regen (0) before Poison (1)
			Assert.Same(ORK.StatusEffects.Get(1), hero.Status.Effects.GetEffects()[0].Setting);
		}

		[Fact]
		public void AnAbilityUpgradesPreviewComparesWithTheOriginalLevelsPercentBonus()
		{
			MakinomProjectAsset project = ProjectData.Create();
			// Strength ranges from 0 to 999.
			StatusValueAsset strength = ProjectData.Add<StatusValueAsset, StatusValueSetting>(project, new StatusValueSetting("Strength", 0, 999));
			Core.Start(project);
			// level 1: +10 % and * 1.5, level 2: +20 % and * 2
			Ability might = new Ability("Might");
			// Two levels, both filled by the loop below.
			might.level = new AbilityLevel[] { new AbilityLevel(), new AbilityLevel() };
			for (int i = 0; i < 2; i++)
			{
				// i = 0 gives +10 % and a 50 % multiply (× 1.5), i = 1 gives +20 % and a 100 %
				// multiply (× 2).
				StatusValuePercentBonusType add = new StatusValuePercentBonusType { bonusPercent = 10 * (i + 1) };
				StatusValuePercentBonusType multiply = new StatusValuePercentBonusType { bonusPercent = 50 * (i + 1), percentMultiply = true };
				add.status.SetAsset(strength);
				multiply.status.SetAsset(strength);
				might.level[i].passive = new PassiveAbility();
				might.level[i].passive.bonus.useCustomBonus = true;
				might.level[i].passive.bonus.custom = new StatusBonusSetting();
				might.level[i].passive.bonus.custom.bonus = new StatusBonusSelection[] {
					new StatusBonusSelection { settings = add }, new StatusBonusSelection { settings = multiply } };
			}
			// The upgrade goes from the learned level 1 (second argument) to level 2 (first
			// argument).
			UpgradeShortcut<AbilityShortcut> upgrade = new UpgradeShortcut<AbilityShortcut>(new AbilityShortcut(might, 2, AbilityState.Learned),
				new AbilityShortcut(might, 1, AbilityState.Learned), new List<CostCombined>());

			PreviewStatusValue preview = upgrade.GetStatusBonus().statusValue[strength.Settings.ID];

			// The compare modifier is the original level's +10 % times × 1.5, 1.65, checked to 5
			// decimals.
			Assert.Equal(1.1 * 1.5, preview.GetTotalCompareModifier(), 5);
		}

		[Fact]
		public void AUseCustomSettingsChangeUsesTheTargetsSettingsWhateverItsSource()
		{
			MakinomProjectAsset project = ProjectData.Create();
			CustomSettingsEntry cheer = new CustomSettingsEntry { name = "Cheer" };
			// The Cheer entry is put on the first combatant before the core starts, so the hero
			// created below has it.
			project.GetAssets<CombatantAsset>()[0].Settings.customSettings.entry = new CustomSettingsEntry[] { cheer };
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			UseCustomSettingsStatusChangeType change = new UseCustomSettingsStatusChangeType();
			// The target's own settings are used, so the null source below does not matter.
			change.useSource = CustomSettingsUseSource.Target;
			// The key selects the Cheer entry by its name.
			change.key = new StringValue<GameObjectSelection>("Cheer");

			// the change comes from a schematic, not from an item or ability
			change.Use(null, hero, hero, null, 1, 1, null, null, false, null, null, null);

			int count = 0;
			((ISaveData)hero.GetCustomSettingsInstance("Cheer")).SaveGame().Get("count", ref count);
			// A single Use counted once.
			Assert.Equal(1, count);
		}

		[Fact]
		public void AStatusEffectsAddFlyingTextIsChosenByTheCombatantsAlliedState()
		{
			MakinomProjectAsset project = ProjectData.Create();
			StatusEffectSetting burn = new StatusEffectSetting("Burn");
			// The effect's own flying texts replace any general ones.
			burn.ownFlyingText = true;
			burn.flyingText = new AlliedStateSettings<StatusEffectFlyingTextSettings>[] {
				InventoryEffectTests.CreateAddText("player burns", true, false),
				InventoryEffectTests.CreateAddText("enemy burns", false, true) };
			ProjectData.Add<StatusEffectAsset, StatusEffectSetting>(project, burn);
			Core.Start(project);
			// Faction 1 gets a sympathy of -50 towards faction 0, which is the player group's
			// faction.
			ORK.Game.Faction.Init();
			ORK.Game.Faction.ChangeSympathy(ORK.Factions.Get(1), ORK.Factions.Get(0), -50, SimpleOperator.Set);
			ORK.Game.ActiveGroup.Faction = ORK.Factions.Get(0);
			// A player combatant is created in the active group.
			ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			// The monster's group has faction 1.
			Combatant monster = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(1), new Group(ORK.Factions.Get(1)), false, false);
			// The ally's group is created without a faction.
			Combatant ally = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(1), new Group(), false, false);
			// Cleared so only the texts of these two additions are counted.
			FlyingTextSettings.Shown.Clear();

			// the enemy gets the enemy's text, the ally of another group none
			monster.Status.Effects.Add(ORK.StatusEffects.Get(0), monster, null, false, false, null, null, null);
			ally.Status.Effects.Add(ORK.StatusEffects.Get(0), ally, null, false, false, null, null, null);
			// Only one of the two additions showed a text.
			Assert.Single(FlyingTextSettings.Shown);
			Assert.Equal("enemy burns", FlyingTextSettings.Shown[0].Text.text);
		}

		/// <summary>
		/// A status effect add flying text for players and enemies.
		/// </summary>
		private static AlliedStateSettings<StatusEffectFlyingTextSettings> CreateAddText(string text, bool player, bool enemy)
		{
			AlliedStateSettings<StatusEffectFlyingTextSettings> flyingText = new AlliedStateSettings<StatusEffectFlyingTextSettings>();
			// Both entries leave ally false, so a combatant taken as an ally shows no add text.
			flyingText.player = player;
			flyingText.ally = false;
			flyingText.enemy = enemy;
			flyingText.settings.useAddFlyingText = true;
			flyingText.settings.addTextSettings = new FlyingTextContent();
			flyingText.settings.addTextSettings.content = new Content(text);
			return flyingText;
		}

		/// <summary>
		/// An item collector of Potions at a position.
		/// </summary>
		private static ItemCollector CreateCollector(ItemAsset potion, float x, int quantity)
		{
			ItemCollector collector = new GameObject("Collector").AddComponent<ItemCollector>();
			// Collectors are placed along the x axis, so their distance to a player on that axis
			// is the difference of the x values.
			collector.transform.position = new Vector3(x, 0, 0);
			ItemGain<GameObjectSelection> gain = new ItemGain<GameObjectSelection>();
			((ItemItemSelection)gain.item.settings).item.SetAsset(potion);
			// The quantity of Potions the collector gives.
			gain.quantityValue = new FloatValue<GameObjectSelection>(quantity);
			collector.settings.item = new ItemGain<GameObjectSelection>[] { gain };
			return collector;
		}

		[Fact]
		public void AnItemBoxPlaysItsCollectionSoundOnlyWhenItGaveSomething()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			ItemCollectionAnimation animation = ORK.InventorySettings.itemBoxCollection.animation;
			// The collection sound is played through the hero's AudioSource, so the hero needs the
			// GameObject set below.
			animation.playSound = true;
			animation.audioSetting = new PlayAudioCombatant();
			animation.audioSetting.audioClip = new AssetSource<AudioClip>(AudioClip.Create("open", 10, 1, 10, false));
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			hero.GameObject = new GameObject("Hero");
			// A box with 2 Potions; its box ID keeps it empty once opened.
			ItemCollector box = InventoryEffectTests.CreateCollector(ORK.Items.GetAsset(0), 0, 2);
			box.settings.collectionType = ItemCollectorType.Box;
			box.settings.boxID = "chest";

			// opened twice: the second time the box is empty
			box.Interact();
			box.Interact();

			// The leader's one Potion plus the box's 2; the second opening gave nothing.
			Assert.Equal(3, hero.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
			// One sound for the one opening that gave Potions.
			Assert.Single(hero.GameObject.GetComponent<AudioSource>().playedOneShots);
		}

		[Fact]
		public void TheInteractionKeyStartsTheNearestItemCollectorInRange()
		{
			// only this test's interaction controllers and collectors are in the scene
			EngineHost.Reset();
			MakinomProjectAsset project = ProjectData.Create();
			InputKeyAsset key = ProjectData.Add<InputKeyAsset, InputKey>(project, new InputKey());
			key.Settings.binding = new KeyCodeInputIDKeySetting { positiveKey = KeyCode.E };
			Core.Start(project);
			Maki.GameControls.interaction.interactionKey.SetAsset(key);
			InventoryQuestRun.Run();
			ORK.Control.ControlledPlayer = new GameObject("Hero");
			// The player stands at x 1000.
			ORK.Control.ControlledPlayer.transform.position = new Vector3(1000, 0, 0);
			ItemAsset potion = project.GetAssets<ItemAsset>()[0];
			// At distance 1.5, 5 Potions.
			InventoryEffectTests.CreateCollector(potion, 1001.5f, 5);
			// At distance 1, 2 Potions: the nearest collector.
			InventoryEffectTests.CreateCollector(potion, 1001, 2);
			// At distance 3, 7 Potions.
			InventoryEffectTests.CreateCollector(potion, 997, 7);

			EngineHost.PressKey(KeyCode.E);
			// The key is held over two frames.
			Program.RunFrames(2);
			EngineHost.ReleaseKey(KeyCode.E);

			// The leader's one Potion plus the nearest collector's 2; no other collector was
			// started.
			Assert.Equal(3, ORK.Game.ActiveGroup.Leader.Inventory.GetCount(new ItemShortcut(ORK.Items.Get(0), 1)));
		}
	}
}
