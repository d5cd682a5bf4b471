/*
 * Sets the damage multiplier of battle actions, taken either from selected data or from the action
 * that runs the schematic, as picked by useSelectedData. The value replaces any earlier multiplier
 * instead of scaling it, so an action at 2 that passes this node with 0.5 ends at 0.5, not 1. Null
 * actions are skipped, and the schematic always continues to the next node.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Damage multiplier node.
	/// 
	/// This is the damage multiplier node.
	/// </summary>
	[EditorHelp("Damage Multiplier", 
	            "Set the damage multiplier of the battle action this schematic belongs to.\n" +
	            "The damage multiplier is used to manipulate the outcome of every damage calculation " +
	            "(e.g. 'Calculate' node), e.g.:\n" +
	            "- A damage multiplier of 1 means normal damage.\n" +
	            "- A damage multiplier of 2 means double damage.\n" +
	            "- A damage multiplier of 0.5 means half damage.\n" +
	            "You can use this node to e.g. increase the damage of an attack when a button was pressed " +
	            "(Wait for Button node).\n" +
	            "The schematic must be started by a battle action, or actions stored in selected data can be used.", "")]
	[NodeInfo("Battle/Action")]
	public class DamageMultiplierNode : BaseSchematicNode
	{
		/// <summary>
		/// If battle actions in selected data are used.
		/// </summary>
		[EditorHelp("Use Selected Data", 
		            "Use battle actions stored in selected data.\n" +
		            "If disabled, uses the action this schematic animates.", "")]
		[EditorSeparator]
		public bool useSelectedData = false;
		/// <summary>
		/// The battle action selected data.
		/// </summary>
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		/// <summary>
		/// The multiplier.
		/// </summary>
		[EditorHelp("Multiply By", 
		            "The damage multiplier will be set to this number, e.g.:\n" +
		            "- A damage multiplier of 1 means normal damage.\n" +
		            "- A damage multiplier of 2 means double damage.\n" +
		            "- A damage multiplier of 0.5 means half damage.", "")]
		public FloatValue<SchematicObjectSelection> multiplier = new FloatValue<SchematicObjectSelection>(1);
		
		/// <summary>
		/// Executes the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.useSelectedData)
			{
				// Actions come from selected data through ORKSelectedDataHelper.GetBattleActions,
				// and null entries in the result are ignored by the check below.
				var list = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						// The multiplier is evaluated again for each action, so every action in
						// the list gets its own reading of the value.
						list[i].damageMultiplier = this.multiplier.GetValue(schematic);
					}
				}
			}
			else
			{
				var action = schematic.GetBattleAction();
				// With no schematic action, nothing is set, but the node still finishes below.
				if (action != null)
				{
					action.damageMultiplier = this.multiplier.GetValue(schematic);
				}
			}
			// Reached in both branches, whether or not any action was changed.
			schematic.NodeFinished(next);
		}
	}
}
