using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// No time consume node.
	/// 
	/// This is the no time consume battle action event.
	/// </summary>
	[EditorHelp("No Time Consume", 
	            "The action will not consume time, i.e.:" +
	            "In 'Active Time Battles', the timebar will not be reduced by the actions costs.\n" +
	            "In 'Turn Based Battles', the action cost will not reduce the actions per turn.\n" +
	            "In 'Turn Based Battles' using 'Multi Turns', the 'Turn Value' will not be reset after the action.\n" +
	            "The schematic must be started by a battle action, or actions stored in selected data can be used.", "")]
	[NodeInfo("Battle/Action")]
	public class NoTimeConsumeNode : BaseSchematicNode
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
				// With an empty selection nothing changes and the node continues.
				var list = this.selectedData.GetSelectedData<BaseAction>(schematic, ORKSelectedDataHelper.GetBattleActions);
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null)
					{
						// Only turns time use off; this node never turns it back on.
						list[i].ConsumeTime = false;
					}
				}
			}
			else
			{
				// Without a battle action behind the schematic this is null and nothing changes.
				var action = schematic.GetBattleAction();
				if (action != null)
				{
					// The timebar or turn is then not reduced when this action is used.
					action.ConsumeTime = false;
				}
			}
			// Continues whether or not an action was changed.
			schematic.NodeFinished(next);
		}
	}
}
