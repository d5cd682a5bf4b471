/*
 * Schematic node that calls the custom settings 'Use' function on every custom-settings item in a
 * selected data key. Each call gets a user and a target object, a key, an info text, and the
 * schematic's variables and selected data. User and target are each resolved once per execution,
 * as either a single object or a full object list.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Use Custom Settings", "Calls the custom setting's 'Use' function of content stored in selected data.\n"
	                                   + "Forwards the schematic's local variables and selected data to the 'Use' function.", "")]
	[NodeInfo("Value/Selected Data")]
	public class UseCustomSettingsNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorHelp("Settings Key", "Define the settings key that will be used.\n"
		                            + "Only custom settings of a matching key will be used.")]
		public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();
		
		[EditorSeparator]
		[EditorTitleLabel("User")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("As Single Object", "Uses a single object.\nIf disabled, uses a list of objects.")]
		public bool asSingleObject = false;
		
		[EditorSeparator]
		[EditorTitleLabel("Target")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
		
		[EditorHelp("As Single Object", "Uses a single object.\nIf disabled, uses a list of objects.")]
		public bool asSingleObject2 = false;

		[EditorHelp("Info", "Define the info text that will be passed to the custom setting's 'Use' function.\n"
		                    + "This can e.g. be used to perform different tasks in the function based on the passed on value.")]
		public StringValue<SchematicObjectSelection> info = new StringValue<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			var tmpList = selectedData.GetSelectedData<ICustomSettings>(schematic, SelectedDataHelper.Get<ICustomSettings>);

			// Objects are resolved before the loop, so all items share the same user and target.
			List<object> objects = usedObject.GetAllAsObjects(schematic);
			List<object> objects2 = usedObject2.GetAllAsObjects(schematic);
			
			// With asSingleObject, the first found object is passed, or null when none is found;
			// otherwise the whole list is passed, even when empty. The nested conditional reads as
			// asSingleObject ? (first or null) : list.
			object target = asSingleObject ? objects.Count > 0 ? objects[0] : null : objects;
			object target2 = asSingleObject2 ? objects2.Count > 0 ? objects2[0] : null : objects2;
			
			for (int i = 0; i < tmpList.Count; ++i)
			{
				// Key and info are evaluated again for each item, so every item gets a value from
				// the schematic's current state.
				tmpList[i].UseCustomSettings(key.GetValue(schematic), target, target2, info.GetValue(schematic), schematic.Variables, schematic.SelectedData);
			}
			
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return this.selectedData + ": " + this.key + "\nUser: " + this.usedObject + "\nTarget: " + this.usedObject2 + "\nInfo: " + this.info;
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
	}
}
