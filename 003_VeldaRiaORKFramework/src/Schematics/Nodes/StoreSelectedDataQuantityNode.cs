/*
 * Sums the quantities of all shortcuts across every selected data handler and writes the total
 * into an int variable through the configured operator. Unlike the check nodes beside it, it has
 * no fail output. An empty selection yields a total of 0 that is still written, and execution
 * always continues.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Store Selected Data Quantity", "Stores the quantity of content in selected data into an int variable.\n" +
												"This can be used to store the quantity of items, equipment or other shortcuts stored in selected data.",
												"")]
	[NodeInfo(new string[] { "Value/Selected Data", "Inventory/Inventory"})]
	public class StoreSelectedDataQuantityNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorSeparator()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		public override void Execute(Schematic schematic)
		{
			int value = 0;
			List<SelectedDataHandler> list = this.selectedData.GetHandlers(schematic);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					// The key is evaluated again for each handler, and its stored data is
					// converted to shortcuts; null handlers, null lists and null shortcuts add
					// nothing.
					List<IShortcut> list2 = ORKSelectedDataHelper.GetShortcuts(list[i].Get(this.selectedData.key.GetValue(schematic)));
					if (list2 != null)
					{
						for (int j = 0; j < list2.Count; j++)
						{
							if (list2[j] != null)
							{
								// For example, two shortcuts with quantities 3 and 4 under the key
								// give a total of 7.
								value += list2[j].Quantity;
							}
						}
					}
				}
			}
			// The selected data handler list is returned to the pool only after summing finishes
			// and before the variable handlers are fetched.
			Maki.Pooling.SelectedDataHandlerLists.Add(list);
			string key = this.variable.key.GetValue(schematic);
			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			for (int k = 0; k < handlers.Count; k++)
			{
				this.variable.ChangeInt(schematic, handlers[k], key, value, this.floatOperator);
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(this.next);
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
