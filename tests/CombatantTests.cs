using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The core's combatants: created from the project's combatant setting, their status values kept
	/// within bounds, experience raising the level, the death value killing them, groups taking them in.
	/// </summary>
	public class CombatantTests
	{
		/// <summary>
		/// Starts the core with the project data and creates the project's "Hero" combatant at level 1.
		/// </summary>
		/// <returns>The combatant.</returns>
		private static Combatant CreateHero()
		{
			Core.Start(ProjectData.Create());
			Combatant combatant = new Combatant(ORK.Combatants.Get(0), new Group(), false, false);
			combatant.Init(1, 1, null, false, false, false, false, false, false);
			return combatant;
		}

		[Fact]
		public void AStatusValueChangeStaysWithinItsBounds()
		{
			Combatant hero = CombatantTests.CreateHero();
			StatusValueSetting hpSetting = ORK.StatusValues.Get(0);
			StatusValue hp = hero.Status.Get(hpSetting);

			Assert.NotNull(hp);
			Assert.Equal(0, hp.GetMinValue());
			Assert.Equal(100, hp.GetMaxValue());

			hp.AddValueAccess(500);
			Assert.Equal(100, hp.GetValue());

			hp.AddValueAccess(-30);
			Assert.Equal(70, hp.GetValue());

			hp.AddValueAccess(-1000);
			Assert.Equal(0, hp.GetValue());
		}

		[Fact]
		public void ExperienceReachingTheNextLevelRaisesTheLevelOnce()
		{
			Core.Start(ProjectData.Create());

			// The hero's status development: the level experience needs a curve over 10 levels.
			StatusDevelopment development = new StatusDevelopment("Hero Development");
			LearnStatusValue experienceCurve = new LearnStatusValue(development.maxLevel, 0, 1000);
			experienceCurve.type = StatDevType.Curve;
			experienceCurve.status.Source.EditorAsset = ORK.StatusValues.GetAsset(1);
			development.statusValue = new LearnStatusValue[] { experienceCurve };
			StatusDevelopmentAsset developmentAsset = ScriptableObject.CreateInstance<StatusDevelopmentAsset>();
			developmentAsset.Settings = development;
			CombatantSetting heroSetting = ORK.Combatants.Get(0);
			heroSetting.statusDevelopment.Source.EditorAsset = developmentAsset;

			Combatant hero = new Combatant(heroSetting, new Group(), false, false);
			hero.Init(1, 1, null, false, false, false, false, false, false);
			Assert.Equal(1, hero.Status.Level);

			StatusValueSetting levelSetting = ORK.StatusValues.Get(1);
			StatusValue experience = hero.Status.Get(levelSetting);
			int nextLevel = development.GetValueAtLevel(hero, levelSetting, 2, true, false);
			Assert.True(nextLevel > 0);

			// Short of the next level's experience: no level up.
			experience.AddValueAccess(nextLevel - 1 - experience.GetValue(), checkLevelUp: true);
			Assert.Equal(1, hero.Status.Level);

			// Reaching it raises the level by one.
			experience.AddValueAccess(1, checkLevelUp: true);
			Assert.Equal(2, hero.Status.Level);
		}

		[Fact]
		public void ReachingTheDeathValueKillsTheCombatant()
		{
			// A consumable "Life" bound by the project's HP, the combatant dying at its minimum.
			MakinomProjectAsset project = ProjectData.Create();
			StatusValueAsset hpAsset = project.GetAssets<StatusValueAsset>()[0];
			StatusValueAsset lifeAsset = ScriptableObject.CreateInstance<StatusValueAsset>();
			lifeAsset.Settings = new StatusValueSetting("Life", hpAsset, StatusValueDeathType.OnMinimum, false);
			project.Add(lifeAsset);
			Core.Start(project);

			Combatant hero = new Combatant(ORK.Combatants.Get(0), new Group(), false, false);
			hero.Init(1, 1, null, false, false, false, false, false, false);
			StatusValue life = hero.Status.Get(ORK.StatusValues.Get(2));
			Assert.False(hero.Status.IsDead);

			life.AddValueAccess(-1000, checkDeath: true);

			Assert.Equal(life.GetMinValue(), life.GetValue());
			Assert.True(hero.Status.IsDead);
		}

		[Fact]
		public void AGroupsFirstMemberLeadsIt()
		{
			Combatant hero = CombatantTests.CreateHero();
			Group group = new Group();

			Assert.True(group.Join(hero, false, false));

			Assert.Same(group, hero.Group);
			Assert.Same(hero, group.Leader);
			Assert.Contains(hero, group.GetGroup());
		}
	}
}
