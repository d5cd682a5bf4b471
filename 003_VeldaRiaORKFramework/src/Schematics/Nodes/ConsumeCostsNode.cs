using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Consume costs node.
	/// 
	/// This is the battle action consume costs event.
	/// </summary>
	[EditorHelp("Consume Costs", 
	            "Consumes the use costs of the action (e.g. ability use costs, consumes the used item).\n" +
	            "The 'Calculate' node will no longer consume the use costs when they've already been consumed. " +
	            "This node will consume them each time it's used.\n" +
	            "The schematic must be started by a battle action, or actions stored in selected data can be used.", "")]
	[NodeInfo("Battle/Action")]
	public class ConsumeCostsNode : BaseSchematicNode
	{
		/// <summary>
		/// If battle actions in selected data are used.
		/// </summary>
		[EditorHelp("Use Selected Data", 
		            "Use battle actions stored in selected data.\n" +
		            "If disabled, uses the action this schematic animates.", "")]
		public bool useSelectedData = false;
		/// <summary>
		/// The battle action selected data.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;

		
		/// <summary>
		/// Executes the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.useSelectedData)
			{
				// Null entries are skipped below, so an empty or partly null selection just
				// consumes nothing for those entries.
				var list = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						// Costs are consumed on every run, so running this node twice on the same
						// action charges the costs twice.
						list[i].ConsumeCosts();
					}
				}
			}
			else
			{
				// Without a battle action behind the schematic this is null and the node does
				// nothing.
				var action = schematic.GetBattleAction();
				if (action != null)
				{
					action.ConsumeCosts();
				}
			}
			// The node continues even when no action was found.
			schematic.NodeFinished(next);
		}
	}
}
