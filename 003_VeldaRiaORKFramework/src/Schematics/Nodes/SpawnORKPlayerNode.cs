/*
 * Spawns either the group leader or one group member at a place chosen by target. The leader path
 * hands the location to the player handler, while the member path calls the member's object spawn
 * methods directly, so the two branches mirror each other target by target. Position uses the
 * configured vector values, ScenePosition the position stored for the active scene, Object the
 * center and average rotation of the selected objects, SpawnPoint a spawn point ID, and
 * LastPosition the stored last position. When a flag is on but its value object was not loaded,
 * SetData fills rotation or scale from a plain stored vector.
 */
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Spawns the ORK Player.
	/// </summary>
	[EditorHelp("Spawn ORK Player", "Spawns the player or a member of the player group at the defined spawn point, position or object.\n" +
	                                "The player/member won't be spawned if the spawn point or object doesn't exist.", "")]
	[NodeInfo("Game/Player")]
	public class SpawnORKPlayerNode : BaseSchematicNode
	{
		/// <summary>
		/// Only read for the Position target, which is the only target that uses setRotation,
		/// rotation, setScale and scale.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Position")]
		[EditorCondition("target", PlayerSpawnTarget.Position)]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> position = null;

		[EditorHelp("Rotation", "The rotation used when spawning the player.", "")]
		[EditorCondition("setRotation", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> rotation = null;

		[EditorHelp("Scale", "The scale used when spawning the player.", "")]
		[EditorCondition("setScale", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> scale = null;

		[EditorSeparator]
		[EditorTitleLabel("Object")]
		[EditorLabel("When using all spawned instances of a prefab (ID: -1), the center position and average rotation of all spawned prefabs will be used to spawn the player.")]
		[EditorCondition("target", PlayerSpawnTarget.Object)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection useObject = null;

		[EditorHelp("Spawn Member", "Spawn a member of the player group instead of the player.\n" +
		                              "If disabled, the player (i.e. leader of the player group) will be spawned.", "")]
		public bool useMember = false;
		[EditorHelp("Member Index", "The index of the member in the player group.\n" +
		                            "If the index is higher than the number of group members, the first member (player) is used.", "")]
		[EditorCondition("useMember", true)]
		[EditorLimit(0)]
		public int memberIndex = 0;
		[EditorHelp("Only Battle Group", "Only members of the battle group are used.", "")]
		[EditorEndCondition]
		public bool onlyBattle = false;

		/// <summary>
		/// Decides which branch of Execute runs; each enum value has its own branch in both the
		/// member path and the leader path.
		/// </summary>
		[EditorHelp("Spawn At", "Select where the player will spawn at:\n" +
		                        "- Spawn Point: At a spawn point.\n" +
		                        "- Position: At a defined position.\n" +
		                        "- Scene Position: At the stored scene position of the scene (set via 'Set Scene Position' schematic node).\n" +
		                        "- Object: At the position of a game object.\n" +
		                        "- Last Position: At the last known position. The last known position is stored when the combatant's game object is destroyed, in case the combatant is already spawned, it'll respawn at the current position.","")]
		[EditorSeparator]
		public PlayerSpawnTarget target = PlayerSpawnTarget.SpawnPoint;
		[EditorHelp("Spawn Point ID", "The ID of the spawn point the player will be spawned at.\n" +
		                              "There must be a game object with a 'Spawn Point' component with the defined ID in the scene when the schematic is executed.", "")]
		[EditorCondition("target", PlayerSpawnTarget.SpawnPoint)]
		[EditorEndCondition]
		public int id = 0;

		[EditorHelp("Set Rotation", "Set the rotation when spawning the player.", "")]
		public bool setRotation = false;
		[EditorHelp("Set Scale", "Set the scale when spawning the player.", "")]
		public bool setScale = false;

		/// <summary>
		/// Runs after the base data load. If a flag is on but its value object is still null, a
		/// plain Vector3 stored under the same key is read and wrapped in a new value object,
		/// starting from zero rotation or unit scale as the values handed to data.Get.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (setRotation && rotation == null)
			{
				Vector3 _value = Vector3.zero;
				data.Get("rotation", ref _value);
				rotation = new Vector3Value<SchematicObjectSelection>(_value);
			}

			if (setScale && scale == null)
			{
				Vector3 _value = Vector3.one;
				data.Get("scale", ref _value);
				scale = new Vector3Value<SchematicObjectSelection>(_value);
			}
		}

		public override void Execute(Schematic schematic)
		{
			if (useMember)
			{
				// A null member (an empty group) skips spawning entirely, but the node
				// still finishes below.
				Combatant _member = onlyBattle ? ORK.Game.ActiveGroup.BattleMemberAt(memberIndex) : ORK.Game.ActiveGroup.MemberAt(memberIndex);
				if (_member != null)
				{
					if (PlayerSpawnTarget.Position == target)
					{
						// A null rotation or scale value object is replaced by zero rotation and
						// unit scale instead of being read.
						_member.Object.SpawnAccess(position.GetValue(schematic), setRotation, rotation != null ? rotation.GetValue(schematic) : Vector3.zero, setScale, scale != null ? scale.GetValue(schematic) : Vector3.one);
					}
					else if (PlayerSpawnTarget.ScenePosition == target)
					{
						// Stored positions are keyed by the active Unity scene's name; if none was
						// stored for this scene, the member is not spawned. The stored rotation is
						// always applied and the scale is not set.
						SceneTargetInstance _storedPosition = Maki.Game.Scene.GetScenePosition(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
						if (_storedPosition != null)
						{
							_member.Object.SpawnAccess(_storedPosition.position, true, _storedPosition.rotation, false, Vector3.one);
						}
					}
					else if (PlayerSpawnTarget.Object == target)
					{
						// With several objects, e.g. two at x=0 and x=10, the member spawns at
						// their center x=5, facing their averaged Euler angles; an empty selection
						// spawns nothing.
						List<GameObject> _list = useObject.GetObjects(schematic);
						if (_list.Count > 0)
						{
							_member.Object.SpawnAccess(_list.GetCenterPosition(), true, _list.GetAverageEulerAngles(), false, Vector3.one);
						}
					}
					else if (target == PlayerSpawnTarget.SpawnPoint)
					{
						// The member path looks up the spawn point itself and skips spawning when
						// no spawn point with that ID exists.
						SpawnPoint _spawnPoint = SpawnPoint.GetSpawnPoint(id);
						if (_spawnPoint != null)
						{
							_member.Object.SpawnAccess(_spawnPoint, Vector3.zero);
						}
					}
					else if (PlayerSpawnTarget.LastPosition == target)
					{
						_member.Object.SpawnAtLastPositionAccess();
					}
				}
			}
			else
			{
				// Leader branch: the same targets as above, but every spawn goes through the
				// player handler instead of a combatant object.
				if (PlayerSpawnTarget.Position == target)
				{
					ORK.Game.PlayerHandler.SpawnPlayer(position.GetValue(schematic), setRotation, rotation != null ? rotation.GetValue(schematic) : Vector3.zero, setScale, scale != null ? scale.GetValue(schematic) : Vector3.one);
				}
				else if (PlayerSpawnTarget.ScenePosition == target)
				{
					SceneTargetInstance _storedPosition = Maki.Game.Scene.GetScenePosition(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
					if (_storedPosition != null)
					{
						ORK.Game.PlayerHandler.SpawnPlayer(_storedPosition.position, true, _storedPosition.rotation, false, Vector3.one);
					}
				}
				else if (PlayerSpawnTarget.Object == target)
				{
					List<GameObject> _list = useObject.GetObjects(schematic);
					if (_list.Count > 0)
					{
						ORK.Game.PlayerHandler.SpawnPlayer(_list.GetCenterPosition(), true, _list.GetAverageEulerAngles(), false, Vector3.one);
					}
				}
				else if (target == PlayerSpawnTarget.SpawnPoint)
				{
					// Unlike the member path, the spawn point ID goes to the handler without a
					// lookup here, so a missing spawn point is handled there.
					ORK.Game.PlayerHandler.SpawnPlayer(id, Vector3.zero);
				}
				else if (PlayerSpawnTarget.LastPosition == target)
				{
					ORK.Game.PlayerHandler.SpawnPlayerAtLastPosition();
				}
			}
			// Reached on every path, even when nothing could be spawned, so a missing spawn point
			// or stored position never stops the schematic.
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			if (target == PlayerSpawnTarget.SpawnPoint)
			{
				return (useMember ? "Member " + memberIndex : "Player") + ": Spawn Point " + id;
			}
			else if (PlayerSpawnTarget.Position == target)
			{
				return (useMember ? "Member " + memberIndex : "Player") + ": Position " + position.ToString();
			}
			else if (PlayerSpawnTarget.Object == target) {
				return (useMember ? "Member " + memberIndex : "Player") + ": Object";
			}
			else if (PlayerSpawnTarget.LastPosition == target)
			{
				return (useMember ? "Member " + memberIndex : "Player") + ": Last Position";
			}
			// Reached for ScenePosition, which has no custom text and shows the enum name, e.g.
			// "Player: ScenePosition".
			return (useMember ? "Member " + memberIndex + ": " : "Player: ") + target.ToString();
		}
	}
}
