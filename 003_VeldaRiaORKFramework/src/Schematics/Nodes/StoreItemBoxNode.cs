/*
 * A schematic node that looks up a scene item box by a configured ID, serializes its save data to
 * XML with the root name "box", and writes it to a file or PlayerPrefs key through the node's text
 * file settings. Execution always moves on to the next node, whether or not the box was found.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Store Item Box", "Stores the data of an item box into a defined file or PlayerPrefs variable (string).\nThe data is stored as an XML-formatted string.", "")]
	[NodeInfo("Inventory/Item Box", "Value/PlayerPrefs")]
	/// <summary>
	/// Class for storing item boxes.
	/// </summary>
	public class StoreItemBoxNode : BaseSchematicNode
	{
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		public StringValue<SchematicObjectSelection> boxID =									//V2.4.3
			new StringValue<SchematicObjectSelection>();

		[EditorHelp("File Name/PlayerPrefs Key", "Define the name of the file or key of the PlayerPrefs variable.")]
		[EditorSeparator()]																		//V2.4.3
		public StringValue<SchematicObjectSelection> fileName =
			new StringValue<SchematicObjectSelection>();

		[EditorSeparator()]																		//V2.4.3
		public TextFileSettings fileSettings = new TextFileSettings();

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			//get the box and save it
			ItemBoxData data = ORK.Game.Scene.GetItemBox(this.boxID.GetValue(schematic), 
				false);
			// If no box with this ID exists in the scene, nothing is written, but the schematic
			// still continues.
			if (null != data)
			{
				// Both the key and the box ID are resolved from the schematic each time the node
				// runs, so they can vary between executions.
				this.fileSettings.fileSettings.SaveFile(this.fileName.GetValue(schematic), 
					data.SaveGame().ToXML("box"));
			}
			// This is reached on both paths, so a missing box never stops the schematic.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// Builds an editor summary from the text forms of the key, the file settings and the
			// box ID.
			return this.fileName + " (" + this.fileSettings + "): " + this.boxID;
		}
	}
}
