/*
 * Configures one spawned combatant or group for a spawner. It covers which combatant, with its use
 * chance, how many spawn, their rotation and scale, respawn and despawn timing, move AI and an
 * optional formation. UseGroupSettings applies the group options to an existing group, spawning
 * the whole group and setting its formation only when the combatant is set to use a group.
 */
using UnityEngine;

using VeldaRia.Makinom;

using VeldaRia.ORKFramework.AI;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	public class SpawnerCombatant : BaseData
	{
		[EditorHelp("Move AI Range", "Optionally use a 'Move AI Range' component to set a move AI range.\nWhen the combatant exits the trigger of an attached collider, the combatant will return to it's original position.")]
		[EditorInfo(allowSceneObjects = true)]
		public MoveAIRangeComponent moveAIRange;

		/// <summary>
		/// Created non-null, so the editor conditions on combatant.useGroup and UseGroupSettings
		/// can read it directly.
		/// </summary>
		public ChanceBattleCombatant combatant = new ChanceBattleCombatant();

		[EditorHelp("Spawn All", "Spawn all members of the combatant's battle group.")]
		[EditorSeparator]
		[EditorTitleLabel("Spawn Settings")]
		[EditorCondition("combatant.useGroup", true)]
		[EditorEndCondition]
		public bool spawnAll = false;

		[EditorHelp("Quantity", "Define the number of combatants that will spawn.")]
		public int quantity = 1;

		/// <summary>
		/// Shown only while useFormation, declared below, is on; the end-condition with 2 also
		/// closes the combatant.useGroup condition opened on useFormation.
		/// </summary>
		[EditorHelp("Formation", "Select the formation that will be used.", "")]
		[EditorEndFoldout]
		[EditorCondition("useFormation", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public AssetSelection<FormationAsset> formation;

		[EditorHelp("Random Rotation", "The combatant will spawn with a random rotation.")]
		public bool randomRotation = false;

		[EditorHelp("Set Scale", "Set the scale of the spawned combatant.")]
		public bool setScale = false;

		[EditorHelp("Scale", "Define the scale that will be used.")]
		[EditorCondition("setScale", true)]
		[EditorEndCondition]
		public Vector3 scale = Vector3.one;

		[EditorHelp("Respawn", "Respawn the combatant after it was killed.\nFor groups, the group will respawn after all members have been killed.")]
		[EditorSeparator]
		[EditorTitleLabel("Respawn Settings")]
		public bool respawn = false;

		[EditorHelp("Respawn Time (s)", "The time in seconds until respawn.")]
		[EditorIndent]
		[EditorCondition("respawn", true)]
		[EditorEndCondition]
		public float respawnTime = 60;

		[EditorHelp("Despawn", "Despawn the combatant after time (if not in battle).\nDespawning will not cause respawn.")]
		[EditorSeparator]
		[EditorTitleLabel("Despawn Settings")]
		public bool despawn = false;

		[EditorHelp("Despawn Time (s)", "The time in seconds until despawn.")]
		[EditorIndent]
		[EditorCondition("despawn", true)]
		[EditorEndCondition]
		public float despawnTime = 60;


		[EditorHelp("Block Move AI", "Block the combatant's move AI.")]
		[EditorSeparator]
		[EditorTitleLabel("Move AI Settings")]
		public bool blockMoveAI = false;

		[EditorHelp("Own Move AI", "Define a different move AI the combatant will use.")]
		[EditorCondition("blockMoveAI", false)]
		public bool ownMoveAI = false;

		/// <summary>
		/// The end-condition with 2 closes both the ownMoveAI and the blockMoveAI conditions, so
		/// this field appears only when move AI is not blocked and an own move AI is chosen.
		/// </summary>
		[EditorHelp("Move AI", "Select the move AI the combatant will use.")]
		[EditorCondition("ownMoveAI", true)]
		[EditorEndCondition(2)]
		public AssetSelection<MoveAIAsset> moveAI = new AssetSelection<MoveAIAsset>();

		[EditorHelp("Use Formation", "Use a formation for this group.\nFormations are used in the field and battles to change the position a combatant uses to follow the group's leader (using move AI) and the placement of battle spots.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Formation Settings")]
		[EditorCondition("combatant.useGroup", true)]
		public bool useFormation = false;

		public SpawnerCombatant()
		{
		}

		/// <summary>
		/// Does nothing unless combatant.useGroup is on. Spawning all members and applying the
		/// formation are separate checks, so either can happen without the other, and a formation
		/// with no assigned asset is ignored.
		/// </summary>
		public virtual void UseGroupSettings(Group group)
		{
			if (this.combatant.useGroup == true)
			{
				if (this.spawnAll == true)
				{
					ORK.Access.Group.SpawnGroup(group, true, true);
				}
				if (this.useFormation == true &&
					this.formation.StoredAsset != null)
				{
					group.SetFormation(this.formation.StoredAsset.Settings);
				}
			}
		}
	}
}
