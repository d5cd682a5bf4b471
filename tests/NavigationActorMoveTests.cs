using Elsewhere.Host;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	/// <summary>
	/// The core's plug-in types run by the base framework: a navigation bar's combatant points,
	/// a schematic's actor types and a move through the combatant's movement component.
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

		/// <summary>
		/// The data of a schematic's entry (a node or an actor setting) holding its type.
		/// </summary>
		private static DataObject Entry(BaseData settings)
		{
			DataObject data = settings.GetData();
			data.Set(BaseData.TypeKey, settings.GetType().FullName);
			return data;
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

		[Fact]
		public void ASchematicsActorSettingsResolveItsActorsByTheirTypes()
		{
			Combatant hero = StartWithPlayer();
			hero.GameObject.transform.position = new Vector3(4, 0, 2);
			Combatant monster = ORK.Access.Combatant.CreateInstance(ORK.Combatants.Get(1), new Group(ORK.Factions.Get(1)), false, false);
			CombatantGroupActorType startingGroup = new CombatantGroupActorType();
			startingGroup.alliedType = ActorAlliedCheckType.StartingObject;
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.Data.SetObject("actors", new DataObject[] { null, null,
				Entry(new PlayerGroupActorType()), Entry(startingGroup), Entry(new UserBaseActorType()),
				Entry(new TargetBaseActorType()), Entry(new TargetCenterActorType()) });

			Schematic schematic = Schematic.Play(asset, null, null, hero, monster);
			// the machine object stays actor 0; the player's leader; the starting object's group
			Assert.Same(hero.GameObject, schematic.GetFirstActorObject(0));
			Assert.Same(hero.GameObject, schematic.GetFirstActorObject(2));
			Assert.Equal(new object[] { monster }, schematic.GetActor(3).GetObjects(schematic));
			// without a battle action: the machine object's battle spot (its game object) and centre
			Assert.Same(hero.GameObject, schematic.GetFirstActorObject(4));
			Assert.Same(hero.GameObject, schematic.GetFirstActorObject(5));
			Assert.Equal(new Vector3(4, 0, 2), schematic.GetFirstActorObject(6).transform.position);
		}

		[Fact]
		public void AMoveNodeMovesACombatantThroughItsMovementComponentOnly()
		{
			Combatant hero = StartWithPlayer();
			GameObject rock = new GameObject("Rock");
			MoveObjectNode set = new MoveObjectNode();
			set.setPosition = true;
			set.position = new Vector3(5, 0, 5);
			MoveObjectNode change = new MoveObjectNode();
			change.position = new Vector3(2, 0, 0);
			MoveObjectNode changeRock = new MoveObjectNode();
			changeRock.moveObject.type = SchematicObjectType.StartingObject;
			changeRock.position = new Vector3(2, 0, 0);
			MoveObjectNode[] nodes = new MoveObjectNode[] { set, change, changeRock };
			DataObject[] data = new DataObject[nodes.Length];
			for (int i = 0; i < nodes.Length; i++)
			{
				nodes[i].moveComponent.type = new CombatantMovementComponentMoveComponentType();
				nodes[i].next = i + 1;
				data[i] = Entry(nodes[i]);
			}
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.Data.SetObject("nodes", data);

			Schematic.Play(asset, null, null, hero, rock);
			// the hero is set to its position and moved on; the rock is no combatant and stays
			Assert.Equal(new Vector3(7, 0, 5), hero.GameObject.transform.position);
			Assert.Equal(Vector3.zero, rock.transform.position);
		}
	}
}
