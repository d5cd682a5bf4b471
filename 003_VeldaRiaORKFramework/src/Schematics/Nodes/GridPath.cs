/*
 * Provides schematic nodes that read or change the grid path of the battle action returned by
 * schematic.GetBattleAction. The two check nodes go to nextFail when there is no action or no
 * path. The clear and consume nodes skip their work in that case but still continue to next.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[NodeInfo("Battle/Grid Path", "Check/Battle")]
	[EditorHelp("Check Grid Path Length", "Checks the remaining length of a move action's grid path." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'." +
		"\nThe schematic must be started by a battle action to use this node.", "")]
	public class HasGridPathLeftNode : BaseSchematicCheckNode
	{
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			var have = false;
			var action = schematic.GetBattleAction();
			if(action != null && action.GridPath != null)
			{
				// The remaining length is read when the node runs and compared through check.Check
				// with the schematic as context. A path that ClearGridPathNode has already removed
				// leads to Failed.
				if(this.check.Check(action.GridPath.GetRemainingPathLength(), schematic))
				{
					have = true;
				}
			}
			if(have)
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
			return this.check.ToString();
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Path", "Check/Battle")]
	[EditorHelp("Check Grid Path Start", "Checks if the grid path has a valid start (i.e. a neighbouring cell)." +
		"\nThis will remove cells from the start of the path that are not neighbouring to the path user's cell and end the path when no neighbouring cell is found." +
		"\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'." +
		"\nThe schematic must be started by a battle action to use this node.", "")]
	public class CheckGridPathStartNode : BaseSchematicCheckNode
	{
		public override void Execute(Schematic schematic)
		{
			var have = false;
			var action = schematic.GetBattleAction();
			if(action != null && action.GridPath != null)
			{
				// As the node's help describes, CheckValidStart may remove cells from the start of
				// the path. This check can therefore change the path as well as test it, and its
				// result decides the branch directly.
				have = action.GridPath.CheckValidStart();
			}
			if(have)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Path")]
	[EditorHelp("Clear Grid Path", "Removes the grid path." +
		"\nDoesn't consume grid move costs." +
		"\nThe schematic must be started by a battle action to use this node.", "")]
	public class ClearGridPathNode : BaseSchematicNode
	{
		public override void Execute(Schematic schematic)
		{
			var action = schematic.GetBattleAction();
			if(action != null)
			{
				// Setting the path to null is the whole removal. Later grid path nodes in this
				// schematic then find no path, so the checks fail and the consume node does
				// nothing.
				action.GridPath = null;
			}
			schematic.NodeFinished(this.next);
		}
	}

	//##############################

	[NodeInfo("Battle/Grid Path")]
	[EditorHelp("Consume Grid Path Cost", "Consumes the total move costs of the grid path or the costs of the current cell." +
		"\nThe costs will be set to 0 afterwards, i.e. move costs can't be consumed a 2nd time." +
		"\nThe schematic must be started by a battle action to use this node.", "")]
	public class ConsumeGridPathCostNode : BaseSchematicNode
	{
		[EditorHelp("Current Cell", "Only consume the costs of the current cell (i.e. the next cell that's still stored in the path)." +
			"\nThe consumed costs will also be removed from the total costs." +
			"\nIf disabled, consumes the total costs of the grid path.")]
		public bool currentCell = false;

		public override void Execute(Schematic schematic)
		{
			var action = schematic.GetBattleAction();
			if(action != null && action.GridPath != null)
			{
				// currentCell decides whether only the current cell's cost or the path's total
				// cost is consumed. The zeroing of the consumed costs happens inside
				// ConsumeMoveCost, not in this node.
				action.GridPath.ConsumeMoveCost(this.currentCell);
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.currentCell ? "Current Cell" : "Total Costs";
		}
	}
}
