/*
 * Applies a float operator with a configured change value to the quantity of every inventory
 * shortcut in the selected data, then always continues to the next node. The change value is read
 * once and truncated to an int before any entry is touched.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Selected Data Quantity", "Changes the quantity of content in selected data.\n" +
												 "This can be used to change the quantity of items, equipment or other shortcuts stored in selected data.\n" +
												 "Please note that this ignores maximum stack counts and allows exceeding them.",
												 "")]
	[NodeInfo(new string[] { "Value/Selected Data", "Inventory/Inventory" })]
	public class ChangeSelectedDataQuantityNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorSeparator()]
		[EditorTitleLabel("Quantity Change")]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		[EditorHelp("Change Value", "The value used for the change.")]
		public FloatValue<SchematicObjectSelection> changeValue = new FloatValue<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			// The cast truncates toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
			int value = (int)this.changeValue.GetValue(schematic);
			List<IInventoryShortcut> list = this.selectedData.GetSelectedData<IInventoryShortcut>(schematic, ORKSelectedDataHelper.GetInventoryShortcuts);
			// An empty or null list leaves everything unchanged but still finishes through the
			// normal output.
			if (list != null && list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// Each entry's own current quantity is passed as the left operand, so the
					// result is computed per entry and not shared between entries.
					list[i].Quantity = this.floatOperator.Use(list[i].Quantity, value);
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.selectedData.ToString()
				+ ": " + this.floatOperator.ToString()
				+ " " + this.changeValue.ToString();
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
