using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Can use action node.
	/// 
	/// This is the can use action node.
	/// </summary>
	[EditorHelp("Can Use Action", 
	            "Checks if the user of the battle action can use it.\n" +
	            "If the user can use the action, 'Success' will be executed, otherwise 'Failed'.\n" +
	            "The schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Action", "Check/Battle")]
	public class CanUseActionNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Executes the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// Selected data is not used here; only the action that started the schematic is
			// tested.
			var action = schematic.GetBattleAction();
			// A missing action counts as a failure, so the Failed output is taken.
			if (action != null && action.CanUse())
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
	}
}
