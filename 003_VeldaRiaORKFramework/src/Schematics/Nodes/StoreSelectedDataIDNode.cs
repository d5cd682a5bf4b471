/*
 * Writes the ID of the first content found in selected data into an int variable on every handler
 * of the variable set. The ID is combined with the existing value through the configured operator.
 * When no content is found, variables stay untouched and the fail output is taken.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Store Selected Data ID", "Stores the ID of content of selected data into an int variable.\n" +
										  "This can be used to store the ID of combatants, abilities, items, equipment or other shortcuts stored in selected data.\n" +
										  "IDs are referencing the index of the content in the ORK editor and available for all classes that implement the 'IContent' interface.",
										  "")]
	[NodeInfo("Value/Selected Data")]
	public class StoreSelectedDataIDNode : BaseSchematicCheckNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorSeparator()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		public override void Execute(Schematic schematic)
		{
			bool success = false;
			// Later entries in the selected data are ignored, since only the first IContent
			// supplies the ID.
			IContent content = this.selectedData.GetSelectedDataSingle<IContent>(schematic, SelectedDataHelper.GetFirst<IContent>);
			if (content != null)
			{
				success = true;
				string key = this.variable.key.GetValue(schematic);
				List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
				for (int j = 0; j < handlers.Count; j++)
				{
					this.variable.ChangeInt(schematic, handlers[j], key, content.ID, this.floatOperator);
				}
				// The handler list goes back to the pool once every handler has been changed, so
				// it must not be used afterwards.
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
