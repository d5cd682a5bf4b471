using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// No use costs node.
	/// 
	/// This is the no use costs battle action event.
	/// </summary>
	[EditorHelp("No Use Costs", 
	            "The use costs of the action will not be consumed (e.g. ability use costs, consumes the used item).\n" +
	            "The 'Calculate' node will no longer consume the use costs when they've already been consumed. " +
	            "This node will consume them each time it's used.\n" +
	            "The schematic must be started by a battle action, or actions stored in selected data can be used.", "")]
	[NodeInfo("Battle/Action")]
	public class NoUseCostsNode : BaseSchematicNode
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
				// With an empty selection the loop does nothing and the node just continues.
				var list = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						// Marks costs as already consumed, so they are skipped later without being
						// charged.
						list[i].ConsumeDone = true;
					}
				}
			}
			else
			{
				// Falls back to the action that started the schematic; without one the node has no
				// effect.
				var action = schematic.GetBattleAction();
				if (action != null)
				{
					// Setting the flag again is harmless, since the flag is only ever set to true
					// here.
					action.ConsumeDone = true;
				}
			}
			// Continues whether or not an action was changed.
			schematic.NodeFinished(next);
		}
	}
}
