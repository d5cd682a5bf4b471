/*
 * Removes cells from the grid path of the battle action that started the schematic, with
 * cellSelection deciding which, and then continues to the next node. Without a battle action or a
 * grid path nothing is removed, but the schematic still moves on.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Remove Grid Path", "Removes the next (or all) cell of a move action's grid path.\n" +
		"The schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Grid Path")]
	public class RemoveGridPathNode : BaseSchematicNode
	{
		[EditorHelp("Cell Selection", "Select which cell will be removed:\n- Next: The next cell of the path.\n- Last: The last cell of the path.\n\n- All: All cells of the path.", "")]
		public GridPathCellSelection cellSelection = GridPathCellSelection.Next;

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that executes the node.</param>
		public override void Execute(Schematic schematic)
		{
			BaseAction baction = schematic.GetBattleAction();
			if (baction != null && baction.GridPath != null)
			{
				// RemoveCell decides which cell or cells are removed from the selection; the
				// default selection is Next.
				baction.GridPath.RemoveCell(this.cellSelection);
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's description.
		/// </summary>
		/// <returns></returns>
		public override string GetNodeDetails()
		{
			return this.cellSelection.ToString();
		}
	}
}
