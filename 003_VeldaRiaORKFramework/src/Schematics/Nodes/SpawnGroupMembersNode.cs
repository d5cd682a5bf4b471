/*
 * Spawns the members of a selected group, or only its battle group, through
 * ORK.Access.Group.SpawnGroup. Spawning happens only once the group's leader has a game object in
 * the scene. The schematic continues to the next node whether or not anything was spawned.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Spawn Group Members", "Spawns the other members of a group (or battle group).\nThe members are spawned around the leader - requires the leader to already be spawned in the scene.", "")]
	[NodeInfo(new[] {"Group/Group", "Game/Player"})]
	public class SpawnGroupMembersNode : Makinom.Schematics.Nodes.BaseSchematicNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorHelp("Battle Group", "Only the battle group will be spawned.\nIf disabled, all members of the group will be spawned.")]
		[EditorSeparator]
		public bool battleGroup = true;
		
		[EditorHelp("Respawn", "Already spawned members of the group will be respawned.\nIf disabled, only not yet spawned members will be spawned.")]
		public bool respawnCreated = false;

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			var usedGroup = this.groupSelection.GetGroup(schematic);
			// Both the leader and its game object must exist, because members are placed around
			// the leader. Otherwise nothing is spawned.
			if (usedGroup.Leader != null && usedGroup.Leader.GameObject != null)
			{
				// The third argument is the inverse of respawnCreated, so the default of false
				// passes true.
				ORK.Access.Group.SpawnGroup(usedGroup, this.battleGroup, !this.respawnCreated);
			}
			schematic.NodeFinished(this.next);
		}
		public override string GetNodeDetails() 
		{
			return (this.battleGroup ? "Battle Group" : "Whole Group") + (this.respawnCreated ? ", respawn" : "");
		}
	}
}
