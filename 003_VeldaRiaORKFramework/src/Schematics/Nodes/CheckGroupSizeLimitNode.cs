/*
 * Sends the schematic to its success or failed slot depending on whether a group's current size
 * limit passes a configured value check. A missing group goes to the failed slot without running
 * the check.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Group Size Limit", "Checks the current maximum group size of a group.\nIf the check is valid, 'Success' will be executed next, otherwise 'Failed'.", "")]
	[NodeInfo(new[] {"Group/Group", "Check/Group"})]
	public class CheckGroupSizeLimitNode : Makinom.Schematics.Nodes.BaseSchematicCheckNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorSeparator]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			var usedGroup = this.groupSelection.GetGroup(schematic);
			// Short-circuiting keeps SizeLimit from being read when the group is null.
			if (usedGroup != null &&
				this.check.Check(usedGroup.SizeLimit, schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		public override string GetNodeDetails() 
		{
			return this.groupSelection.ToString() + ": " + this.check.ToString();
		}
	}
}
