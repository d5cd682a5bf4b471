/*
 * Schematic node that gathers the targets of battle actions in selected data and writes them into
 * another selected data slot through dataChange. In clear mode the action data is never read and
 * the change gets no list. Otherwise every non-null target of every non-null action is collected
 * in action order.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Select Battle Action Target", "Uses the target(s) of battle actions (stored in selected data) to change selected data.", "")]
	[NodeInfo("Battle/Action", "Value/Selected Data")]
	public class SelectBattleActionTargetNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
		
		[EditorFoldout("Actions (Selected Data)", "Define the selected data the battle actions are stored in.", "")]
		[EditorEndFoldout]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear)]
		[EditorElseCondition][EditorEndCondition]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			if (dataChange.IsClear)
			{
				// No list is built in clear mode, so null is passed.
				dataChange.Change(null, schematic, true);
			}
			else
			{
				// Combatants are appended as found and this loop removes no duplicates, so a
				// combatant targeted by two actions appears twice in the list passed to the
				// change.
				List<Combatant> tmpList = new List<Combatant>();
				List<BaseAction> list = selectedData.GetSelectedData(schematic, ORKSelectedDataHelper.GetBattleActions);
				
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i] != null && list[i].target != null && list[i].target.Count > 0)
					{
						for (int j = 0; j < list[i].target.Count; ++j)
						{
							if (list[i].target[j] != null)
							{
								tmpList.Add(list[i].target[j]);
							}
						}
					}
				}
				
				dataChange.Change(tmpList, schematic, true);
			}
			
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return this.dataChange + ": " + this.selectedData;
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
	}
}
