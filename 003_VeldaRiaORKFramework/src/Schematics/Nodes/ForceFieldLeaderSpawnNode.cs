/*
 * Sets a flag on the player handler that asks it to spawn the group's field leader at the next
 * player spawn, then continues at once; the spawn itself happens later, outside this node.
 */
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Forces the spawn of the field leader.
	/// </summary>
	[EditorHelp("Force Field Leader Spawn", "Forces spawning the player group's field leader the next time the player is spawned.\n" +
	                                        "E.g. use this when returning from a teleport battle to the field (before a 'Load Scene' node) to make sure the field leader is spawned immediately.", "")]
	[NodeInfo("Game/Player")]
	public class ForceFieldLeaderSpawnNode : BaseSchematicNode
	{
		public override void Execute(Schematic schematic)
		{
			ORK.Game.PlayerHandler.ForceFieldLeader = true;
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Uses the general base node color, not a color of its own.
		/// </summary>
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.baseNodeColor; }
		}
	}
}
