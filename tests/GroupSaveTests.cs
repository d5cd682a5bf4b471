using Elsewhere.Host;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The player group saved and loaded through the base framework's save games.
	/// </summary>
	public class GroupSaveTests
	{
		[Fact]
		public void ASavedGameLoadsBackAsItWas()
		{
			MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<EquipmentAsset, Equipment>(project, new Equipment("Sword"));
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			StatusValueSetting hp = ORK.StatusValues.Get(0);
			hero.Status.Get(hp).AddValueAccess(-60);
			Item potion = ORK.Items.Get(0);
			hero.Inventory.Add(new ItemShortcut(potion, 3), false, false, false);
			EquipShortcut sword = new EquipShortcut(ORK.Equipment.Get(0), 1, 1);
			hero.Inventory.Add(sword, false, false, false);
			// counting the inventory (e.g. an item box's count) leaves its equipment in place
			Assert.Equal(2, hero.Inventory.Count);
			Assert.Equal(1, hero.Inventory.GetCount(sword));
			hero.Variables.Set("quest", 2);
			Maki.Game.Variables.Set("gold", 7);
			Maki.SaveGame.Save(0);

			// the game goes on: the hero is hurt more, uses potions and leaves
			hero.Status.Get(hp).AddValueAccess(-10);
			hero.Inventory.Remove(new ItemShortcut(potion, 2), 2, false, false);
			Maki.Game.Variables.Set("gold", 1);
			ORK.Game.ActiveGroup.Remove(hero, true, false, false, false);

			Assert.True(Maki.SaveGame.Load(0));

			Combatant loaded = ORK.Game.ActiveGroup.Leader;
			Assert.NotNull(loaded);
			Assert.Equal(1, ORK.Game.ActiveGroup.Size);
			Assert.Equal(40, loaded.Status.Get(hp).GetValue());
			Assert.Equal(3, loaded.Inventory.GetCount(new ItemShortcut(potion, 1)));
			Assert.Equal(1, loaded.Inventory.GetCount(sword));
			Assert.Equal(2, loaded.Variables.GetInt("quest"));
			Assert.Equal(7, Maki.Game.Variables.GetInt("gold"));
		}

		[Fact]
		public void AnEffectWhoseSettingLeftTheProjectIsDroppedOnLoad()
		{
			MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<StatusEffectAsset, StatusEffectSetting>(project, new StatusEffectSetting("Poison"));
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			hero.Status.Effects.Add(ORK.StatusEffects.Get(0), hero, null, false, false, null, null, null);
			DataObject saved = hero.Status.Effects.SaveGame();

			// the project no longer has the effect when the save is loaded
			Core.Start(ProjectData.Create());
			Combatant loaded = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), ORK.Game.ActiveGroup, false, false);
			loaded.Status.Effects.LoadGame(saved);
			Assert.Equal(0, loaded.Status.Effects.GetHUDEffectsCount());
		}
	}
}
