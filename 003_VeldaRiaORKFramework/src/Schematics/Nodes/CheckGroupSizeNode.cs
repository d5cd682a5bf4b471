/*
 * Compares either a group's full member count or only its battle member count against a configured
 * value check. The schematic then goes to the success or failed slot accordingly.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Group Size", "Checks the size of a group.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new[] {"Group/Group", "Check/Group"})]
	public class CheckGroupSizeNode : Makinom.Schematics.Nodes.BaseSchematicCheckNode
	{
		public GroupSelection<SchematicObjectSelection> groupSelection = new GroupSelection<SchematicObjectSelection>();

		[EditorHelp("Only Battle Group", "The size of the battle group will be checked.\nIf disabled, the size of the group (i.e. all members) will be checked.")]
		[EditorSeparator]
		public bool onlyBattle = false;

		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		public override void Execute(Makinom.Schematics.Schematic schematic)
		{
			var usedGroup = this.groupSelection.GetGroup(schematic);
			// For example, a group of five with three battle members yields 3 when onlyBattle is
			// set and 5 when it is not.
			var value = onlyBattle ? usedGroup.BattleSize : usedGroup.Size;
			if (this.check.Check(value, schematic) == true)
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
			// The details text shows only the battle marker and the check, not the group
			// selection.
			return (this.onlyBattle ? "(Battle) " : "") + this.check.ToString();
		}
	}
}
