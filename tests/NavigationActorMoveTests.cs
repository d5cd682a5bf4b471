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

		/// <summary>
		/// A monster of a faction placed in the scene by an add combatant component.
		/// </summary>
		private static GameObject Place(int faction, Vector3 position)
		{
			GameObject gameObject = new GameObject("Monster");
			gameObject.transform.position = position;
			AddCombatantSettings settings = gameObject.AddComponent<AddCombatant>().settings;
			settings.combatant.combatant = new AssetSelection<CombatantAsset>(ORK.Combatants.GetAsset(1));
			settings.faction.SetAsset(ORK.Factions.GetAsset(faction));
			return gameObject;
		}

		[Fact]
		public void ANavigationBarShowsTheCombatantsItsKindsListNowWhileOpen()
		{
			StartWithPlayer();
			ORK.Game.ActiveGroup.Faction = ORK.Factions.Get(0);
			ORK.Game.Faction.Init();
			ORK.Game.Faction.ChangeSympathy(ORK.Factions.Get(0), ORK.Factions.Get(1), -100, SimpleOperator.Set);
			CombatantNavigationBarPoint all = new CombatantNavigationBarPoint();
			all.combatantType = TargetType.All;
			all.range = new RangeValue(50);
			NavigationBarHUDSetting bar = new NavigationBarHUDSetting();
			bar.settings.point = new BaseNavigationBarPoint[] { new CombatantNavigationBarPoint(), all };
			HUDSetting hud = new HUDSetting();
			hud.settings = bar;
			NavigationBarHUDInstance instance = (NavigationBarHUDInstance)hud.CreateInstance();

			// an enemy at 40 is out of the enemies' range (30); coming ahead on the right it shows at 45 degrees
			GameObject monsterObject = Place(1, new Vector3(0, 0, 40));
			Program.RunFrames(2);
			Combatant monster = monsterObject.GetCombatant();
			Assert.Empty(instance.GetPoints(0));
			Assert.Same(monster, Assert.Single(instance.GetPoints(1)).PointObject);
			monsterObject.transform.position = new Vector3(10, 0, 10);
			Program.RunFrames(1);
			NavigationBarPoint point = Assert.Single(instance.GetPoints(0));
			Assert.Same(monster, point.PointObject);
			Assert.True(point.IsVisible);
			Assert.Equal(45, point.PositionDegree, 3);

			// an ally placed while open shows on all only; out of range the enemy has no point
			GameObject allyObject = Place(0, new Vector3(-10, 0, 10));
			monsterObject.transform.position = new Vector3(0, 0, 100);
			Program.RunFrames(2);
			Combatant ally = allyObject.GetCombatant();
			Assert.Empty(instance.GetPoints(0));
			point = Assert.Single(instance.GetPoints(1));
			Assert.Same(ally, point.PointObject);
			Assert.Equal(-45, point.PositionDegree, 3);

			// leaving the scene removes its point; the closed bar is unregistered and takes no points
			ORK.Game.Combatants.Remove(ally);
			Assert.Empty(instance.GetPoints(1));
			instance.visible = false;
			Program.RunFrames(1);
			ORK.Game.Combatants.Add(ally, false);
			Assert.Empty(instance.GetPoints(1));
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
