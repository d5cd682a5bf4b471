/*
 * Passes the selected group and the leader flag to ORK.Access.Group.DestroyInstances, then
 * continues to the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Destroy Group Members", "Destroys all spawned members of a group.", "")]
	[NodeInfo(new[] {"Group/Group", "Game/Player"})]
	public class DestroyGroupMembersNode : Makinom.Schematics.Nodes.BaseSchematicNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorHelp("Destroy Leader", "Also destroys the game object of the group's leader.")]
		[EditorSeparator]
		public bool destroyLeader = false;

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			// The group is handed over exactly as resolved, with no null test in this node.
			ORK.Access.Group.DestroyInstances(
				this.groupSelection.GetGroup(schematic), this.destroyLeader);
			schematic.NodeFinished(this.next);
		}
	}
}
