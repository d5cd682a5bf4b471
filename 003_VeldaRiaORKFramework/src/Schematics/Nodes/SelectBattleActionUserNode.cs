/*
 * Schematic node that collects the users of battle actions found in selected data and applies them
 * to another selected data slot through dataChange. In clear mode it skips reading the actions
 * entirely.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Select Battle Action User", "Uses the user(s) of battle actions (stored in selected data) to change selected data.", "")]
	[NodeInfo("Battle/Action", "Value/Selected Data")]
	public class SelectBattleActionUserNode : BaseSchematicNode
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
				dataChange.Change(null, schematic, true);
			}
			else
			{
				// Users are added once per action, so two actions of the same combatant put that
				// combatant in the list twice. Actions with a null user are skipped.
				List<Combatant> tmpList = new List<Combatant>();
				List<BaseAction> list = selectedData.GetSelectedData(schematic, ORKSelectedDataHelper.GetBattleActions);
				
				for (int i = 0; i < list.Count; ++i)
				{
					if (list[i] != null && list[i].User != null)
					{
						tmpList.Add(list[i].User);
					}
				}
				
				// The collected list is handed over even when empty, so the change is still
				// applied with no users.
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
