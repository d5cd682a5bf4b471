/*
 * Ends the grid path held by the battle action that started the schematic, then continues to the
 * next node. When the schematic has no battle action, or the action has no grid path, End is
 * skipped and the schematic still moves on.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("End Grid Path", "Ends using a grid path - consumes the move cost and sets the mover's grid cell.\n" +
		"Automatically used by grid move actions.\n" +
		"The schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Grid Path")]
	public class EndGridPathsNode : BaseSchematicNode
	{
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that executes the node.</param>
		public override void Execute(Schematic schematic)
		{
			BaseAction baction = schematic.GetBattleAction();
			if (baction != null && baction.GridPath != null)
			{
				baction.GridPath.End();
			}
			schematic.NodeFinished(this.next);
		}
	}
}
