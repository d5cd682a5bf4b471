using System.Collections.Generic;
using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// Shortcuts and quests through the core as the host starts it: an item used from the
	/// inventory, a quest added to the player's quests and its task finished.
	/// </summary>
	public class ShortcutQuestTests
	{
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
			Assert.True(hero.Inventory.Add(new ItemShortcut(potion, 2), false, false, false));

			IShortcut shortcut = hero.Inventory.Items.Get(potion);
			bool used = shortcut.Use(hero, new List<Combatant> { hero }, false);

			Assert.True(used);
			Assert.Equal(1, hero.Inventory.GetCount(shortcut));
		}

		[Fact]
		public void FinishingAQuestTaskThatFinishesItsQuestFinishesTheAddedQuest()
		{
			MakinomProjectAsset project = ProjectData.Create();
			QuestAsset questAsset = project.GetAssets<QuestAsset>()[0];
			QuestTaskAsset taskAsset = ScriptableObject.CreateInstance<QuestTaskAsset>();
			taskAsset.Settings = new QuestTaskSetting("Find the key");
			taskAsset.Settings.quest.SetAsset(questAsset);
			taskAsset.Settings.finishQuest = true;
			taskAsset.Settings.autoActivate = true;
			project.Add(taskAsset);
			Core.Start(project);

			Assert.True(ORK.Game.Quests.AddQuest(questAsset.Settings, true, false, false));
			Quest quest = ORK.Game.Quests.GetQuest(questAsset.Settings);
			QuestTask task = ORK.Game.Quests.GetTask(taskAsset.Settings);
			Assert.False(task.IsFinished());

			task.SetFinished(ORK.Game.ActiveGroup.Leader, false, false, false, true);

			Assert.True(task.IsFinished());
			Assert.True(quest.IsStatus(QuestStatusType.Finished));
		}

		[Fact]
		public void AnItemCanOnlyBeUsedInTheFieldWhenItsUseableInTheField()
		{
			Core.Start(ProjectData.Create());
			Combatant hero = ShortcutQuestTests.CreateHero();
			Item potion = ShortcutQuestTests.GetPotion();
			potion.useableIn = UseableIn.Battle;
			hero.Inventory.Add(new ItemShortcut(potion, 1), false, false, false);

			IShortcut shortcut = hero.Inventory.Items.Get(potion);

			Assert.False(shortcut.Use(hero, new List<Combatant> { hero }, false));
			Assert.Equal(1, hero.Inventory.GetCount(shortcut));
		}
	}
}
