using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The core's plug-in types run by the base framework: a navigation bar's combatant points.
	/// </summary>
	public class NavigationActorMoveTests
	{
		/// <summary>
		/// Starts the core; the player gets a game object, at the origin.
		/// </summary>
		private static Combatant StartWithPlayer()
		{
			Core.Start(ProjectData.Create());
			InventoryQuestRun.Run();
			Combatant hero = ORK.Game.ActiveGroup.Leader;
			hero.Object.GameObject = new GameObject("Hero");
			ORK.Control.ControlledPlayer = hero.GameObject;
			return hero;
		}

		[Fact]
		public void ANavigationBarShowsNearbyCombatantsWhileOpen()
		{
			StartWithPlayer();
			CombatantNavigationBarPoint combatants = new CombatantNavigationBarPoint();
			combatants.combatantType = TargetType.All;
			NavigationBarHUDSetting bar = new NavigationBarHUDSetting();
			bar.settings.point = new BaseNavigationBarPoint[] { combatants };
			HUDSetting hud = new HUDSetting();
			hud.settings = bar;
			NavigationBarHUDInstance instance = (NavigationBarHUDInstance)hud.CreateInstance();

			// a monster placed ahead on the right joins the scene: its point shows at 45 degrees
			GameObject monsterObject = new GameObject("Monster");
			monsterObject.transform.position = new Vector3(10, 0, 10);
			monsterObject.AddComponent<AddCombatant>().settings.combatant.combatant =
				new AssetSelection<CombatantAsset>(ORK.Combatants.GetAsset(1));
			Program.RunFrames(2);
			Combatant monster = monsterObject.GetCombatant();
			NavigationBarPoint point = Assert.Single(instance.GetPoints(0));
			Assert.Same(monster, point.PointObject);
			Assert.True(point.IsVisible);
			Assert.Equal(45, point.PositionDegree, 3);

			// out of range it is hidden; leaving the scene removes its point
			monsterObject.transform.position = new Vector3(0, 0, 100);
			Program.RunFrames(1);
			Assert.False(point.IsVisible);
			ORK.Game.Combatants.Remove(monster);
			Assert.Empty(instance.GetPoints(0));

			// the closed bar is unregistered: a combatant joining adds no point
			instance.visible = false;
			Program.RunFrames(1);
			ORK.Game.Combatants.Add(monster, false);
			Assert.Empty(instance.GetPoints(0));
		}
	}
}
