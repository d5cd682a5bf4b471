using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Clear battle actions node.
	/// 
	/// Removes all battle actions that haven't started from the running battle.
	/// </summary>
	[EditorHelp("Clear Battle Actions", 
	            "All battle actions that haven't started will be removed from the running battle.", "")]
	[NodeInfo("Battle/Action")]
	public class ClearBattleActionsNode : BaseSchematicNode
	{
		/// <summary>
		/// Executes the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// Only actions still on the stack are cleared; actions already casting or performing
			// are left to finish.
			ORK.Battle.Actions.ClearStack();
			// The node always continues on its single output, whether or not anything was cleared.
			schematic.NodeFinished(next);
		}
	}
}
