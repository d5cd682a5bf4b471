/*
 * Copies the GUID of the first selected data entry that exposes one into a string variable on each
 * handler of the variable set. If no entry implements IGUID, no variable changes and the fail
 * output is taken; otherwise the success output follows.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Store Selected Data GUID", "Stores the GUID of content of selected data into a string variable.\n" +
											"This can be used to store the GUID of combatants, abilities, items, equipment or other shortcuts stored in selected data.\n" +
											"GUIDs are used to identify unique instances and available for all classes that implement the IGUID interface.",
											"")]
	[NodeInfo("Value/Selected Data")]
	public class StoreSelectedDataGUIDNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			bool success = false;
			// Only the first IGUID entry counts, so a selection holding several objects stores
			// just one GUID.
			IGUID guid = this.selectedData.GetSelectedDataSingle<IGUID>(schematic, SelectedDataHelper.GetFirst<IGUID>);
			if (guid != null)
			{
				success = true;
				string key = this.variable.key.GetValue(schematic);
				List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
				for (int j = 0; j < handlers.Count; j++)
				{
					// Each handler receives the same text, overwriting the value under the key
					// through the Set operator.
					this.variable.ChangeString(schematic, handlers[j], key, guid.GUID, StringOperator.Set, "");
				}
				// The handler list goes back to the pool after the loop, so it must not be kept or
				// reused past this point.
				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}
			if (success)
			{
				schematic.NodeFinished(this.next);
				return;
			}
			schematic.NodeFinished(this.nextFail);
		}

		public override string GetNodeDetails()
		{
			return this.variable.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
