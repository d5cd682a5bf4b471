using System.Collections.Generic;
using Elsewhere.Host;
using VeldaRia.ORKFramework;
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
		public void UsingRemovingSplittingAndMergingFindTheRightStack()
		{
			VeldaRia.Makinom.MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<ItemAsset, Item>(project, new Item("Fang"));
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);
			Item potion = ORK.Items.Get(0);
			potion.targetSelection.type = TargetSelectionType.Custom;
			potion.targetSelection.custom = new TargetSelectionSettings(TargetType.Ally, TargetRange.Single);
			hero.Inventory.Add(new ItemShortcut(potion, 2), false, false, false);
			hero.Inventory.Add(new ItemShortcut(ORK.Items.Get(1), 4), false, false, false);
			IShortcut potions = hero.Inventory.Items.Get(potion);
			IShortcut fangs = hero.Inventory.Items.Get(ORK.Items.Get(1));

			Assert.True(potions.Use(hero, new List<Combatant> { hero }, false));
			hero.Inventory.Remove(potions, 1, false, false);
			Assert.Equal(0, hero.Inventory.GetCount(potions));
			Assert.Equal(4, hero.Inventory.GetCount(fangs));

			IShortcut split = hero.Inventory.Split(fangs, 1);
			Assert.NotNull(split);
			Assert.Equal(3, fangs.Quantity);
			hero.Inventory.Remove(split, 1, false, false);
			Assert.Equal(3, fangs.Quantity);
			split = hero.Inventory.Split(fangs, 2);
			Assert.True(hero.Inventory.Merge(split, fangs));
			Assert.Equal(3, split.Quantity);
			Assert.Equal(3, hero.Inventory.GetCount(fangs));
		}

		[Fact]
		public void ACombatantHoldsTwoStatusEffectsAtOnce()
		{
			VeldaRia.Makinom.MakinomProjectAsset project = ProjectData.Create();
			ProjectData.Add<StatusEffectAsset, StatusEffectSetting>(project, new StatusEffectSetting("Poison"));
			ProjectData.Add<StatusEffectAsset, StatusEffectSetting>(project, new StatusEffectSetting("Regen"));
			Core.Start(project);
			Combatant hero = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(0), new Group(), false, false);

			hero.Status.Effects.Add(ORK.StatusEffects.Get(0), hero, null, false, false, null, null, null);
			hero.Status.Effects.Add(ORK.StatusEffects.Get(1), hero, null, false, false, null, null, null);

			Assert.Equal(2, hero.Status.Effects.Count);
			Assert.NotNull(hero.Status.Effects.Get(ORK.StatusEffects.Get(0)));
			Assert.NotNull(hero.Status.Effects.Get(ORK.StatusEffects.Get(1)));
		}
	}
}
