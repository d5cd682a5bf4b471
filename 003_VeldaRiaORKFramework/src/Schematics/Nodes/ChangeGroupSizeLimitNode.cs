/*
 * Applies an add, subtract or set operation to a group's size limit by reading the current limit,
 * combining it with the node's value and writing the result back. When no group is found nothing
 * changes, and the schematic continues to the next node either way.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Group Size Limit", "Changes the maximum group size of a group.\nIf set to 0 or below, the group size is unlimited.\nThe group size limit determines how many members a group can have, e.g. use it to limit the player group to only a few select combatants, keeping the rest in a different player group (via group ID) as reserve.\nThe default size limit is -1 (i.e. unlimited).", "")]
	[NodeInfo("Group/Group")]
	public class ChangeGroupSizeLimitNode : Makinom.Schematics.Nodes.BaseSchematicNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorHelp("Operator", "Decides how the maximum group size will be changed.\n- Add: The value will be added to the size.\n- Sub: The value will be subtracted from the size.\n- Set: The size will be set to the value.")]
		[EditorSeparator]
		public SimpleOperator simpleOperator = SimpleOperator.Set;

		[EditorSeparator]
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>(-1);

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			var usedGroup = this.groupSelection.GetGroup(schematic);
			if (usedGroup != null)
			{
				// The cast truncates toward zero, so 2.9 becomes 2 and -1.5 becomes -1 before the
				// operator runs.
				var value_size = (int)value.GetValue(schematic);
				var size = usedGroup.SizeLimit;
				// For example, a limit of 4 with Sub and a value of 1 gives 3, and Set with the
				// default -1 gives -1, which means unlimited.
				ValueHelper.UseSimpleOperator(ref size, value_size, simpleOperator);
				usedGroup.SizeLimit = size;
			}
			// This runs even when no group was found, so the node never stalls the schematic.
			schematic.NodeFinished(next);
		}
		public override string GetNodeDetails() 
		{
			return this.groupSelection.ToString() + ": " + this.simpleOperator.ToString() + " " + this.value.ToString();
		}
	}
}
