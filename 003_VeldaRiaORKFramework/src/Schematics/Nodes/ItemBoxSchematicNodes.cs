/*
 * Schematic nodes that read and change item box data held by the scene, keyed by a box ID string,
 * plus one node that rewrites the box ID on ItemCollector components. Box data comes from
 * ORK.Game.Scene.GetItemBox. Loading passes true as its second argument, while the other lookups
 * pass false. The check nodes branch to next or nextFail; the others always continue with next and
 * do nothing when no box data is returned. Saving and loading round-trip a box as XML text through
 * TextFileSettings, optionally passed through SecurityHandler.
 */
using System.Collections.Generic;

using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Item Box", "Checks the number of items in an item box using its box ID.\nThe box ID can be found in the item collector inspector of the item box in the scene.\nRequires the item box content saving at least game-wide (i.e. not type 'None').\nIf the item box doesn't exist, the number of items will be 0.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Inventory/Item Box", "Check/Inventory")]
	public class CheckItemBoxNode : BaseSchematicCheckNode
	{
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			// The box ID is evaluated and its item quantity is passed to the check, which decides
			// between the Success and Failed outputs.
			if(check.Check(ORK.Game.Scene.GetItemBoxQuantity(this.name.GetValue(schematic)), schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return name.ToString() + " " + this.check.ToString();
		}
	}

	[EditorHelp("Change Item Box ID", "Changes the box ID of a 'Box' collection type 'Item Collector' component on a game object.")]
	[NodeInfo("Inventory/Item Box")]
	public class ChangeItemBoxIDNode : BaseSchematicNode
	{
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		public StringValue<SchematicObjectSelection> boxID = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Item Box Object")]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			List<GameObject> items = this.onObject.GetObjects(schematic);
			for(int i = 0; i < items.Count; i++)
			{
				if(items[i] != null)
				{
					ItemCollector collector = items[i].GetComponent<ItemCollector>();
					// Objects without an ItemCollector, and collectors whose collection type is
					// not Box, are left untouched.
					if(collector != null && ItemCollectorType.Box == collector.settings.collectionType)
					{
						// The box ID value is evaluated again for each object, so a dynamic value
						// can differ between objects.
						collector.settings.boxID = this.boxID.GetValue(schematic);
					}
				}
			}

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.onObject.ToString() + ": " + this.boxID.ToString();
		}
	}

	[EditorHelp("Save Item Box", "Saves the data of an item box into a defined file, global variable or PlayerPrefs variable (string).\nThe data is stored as an XML-formatted string.")]
	[NodeInfo("Inventory/Item Box", "Value/Text File")]
	public class SaveItemBoxNode : BaseSchematicNode
	{
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		public StringValue<SchematicObjectSelection> boxID = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorHelp("File Name", "Define the name of the file or key of the variable.\nThis includes the file's extension, e.g. 'file.data'.")]
		public StringValue<SchematicObjectSelection> fileName = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		public TextFileSettings fileSettings = new TextFileSettings();

		[EditorHelp("Encrypt Data", "The XML-formatted text will be encrypted (using the same encryption as save games).")]
		[EditorSeparator]
		public bool encryptData = false;

		public override void Execute(Schematic schematic)
		{
			// When no box data is returned for the ID, nothing is written, and any existing file
			// or variable keeps its content.
			ItemBoxData data = ORK.Game.Scene.GetItemBox(this.boxID.GetValue(schematic), false);
			if(data != null)
			{
				// The box's save data is serialised as XML with "box" as the root name.
				string text = data.SaveGame().ToXML("box");
				// Encryption is applied after the XML is built, so the stored text is the
				// encrypted form; LoadItemBoxNode reverses this order.
				this.fileSettings.fileSettings.SaveFile(this.fileName.GetValue(schematic), (this.encryptData == true ? SecurityHandler.SaveGame(text) : text));
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return fileName.ToString() + " (" + fileSettings.ToString() + "): " + this.boxID.ToString(); 
		}
	}

	[EditorHelp("Load Item Box", "Loads the data of an item box from a file, global variable or PlayerPrefs variable (string).\nThe data is loaded from an XML-formatted string.")]
	[NodeInfo("Inventory/Item Box", "Value/Text File")]
	public class LoadItemBoxNode : BaseSchematicNode
	{
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		public StringValue<SchematicObjectSelection> boxID = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorHelp("File Name", "Define the name of the file or key of the variable.\nThis includes the file's extension, e.g. 'file.data'.")]
		public StringValue<SchematicObjectSelection> fileName = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		public TextFileSettings fileSettings = new TextFileSettings();

		[EditorHelp("Decrypt Data", "The XML-formatted text will be decrypted (using the same encryption as save games).")]
		[EditorSeparator]
		public bool decryptData = false;

		public override void Execute(Schematic schematic)
		{
			// This node passes true as GetItemBox's second argument, while the save, change and
			// check nodes pass false.
			ItemBoxData data = ORK.Game.Scene.GetItemBox(this.boxID.GetValue(schematic), true);
			if(data != null)
			{
				string xml = this.fileSettings.fileSettings.LoadFile(this.fileName.GetValue(schematic));
				// A null or empty result from LoadFile leaves the box data unchanged, and the node
				// still continues.
				if(string.IsNullOrEmpty(xml) == false)
				{
					// The text is decrypted before parsing, so decryptData must match the
					// encryptData setting that was used when the box was saved.
					data.LoadGame(new XMLParser((this.decryptData == true ? SecurityHandler.LoadGame(xml) : xml), null).Parse());
				}
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return fileName.ToString() + " (" + fileSettings.ToString() + "): " + this.boxID.ToString(); 
		}
	}

	[EditorHelp("Change Item Box Limit", "Changes the space limit of an item box.")]
	[NodeInfo("Inventory/Item Box")]
	public class ChangeItemBoxLimitNode : BaseSchematicNode
	{
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		public StringValue<SchematicObjectSelection> boxID = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Space Limit Change")]
		public FloatOperator op = new FloatOperator(new SetFloatOperator());

		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Result Rounding", "Rounds the result of the space limit change.\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).")]
		public Rounding rounding = Rounding.Default;

		public override void Execute(Schematic schematic)
		{
			ItemBoxData data = ORK.Game.Scene.GetItemBox(this.boxID.GetValue(schematic), false);
			if(data != null)
			{
				// The current limit is copied to a local variable so the operator can change it by
				// reference. With the default set operator and a value of 20, val becomes 20.
				float val = data.SpaceLimit;
				op.Use(ref val, this.value.GetValue(schematic));
				// The result is rounded before it is stored; for example, 14.2 becomes 15 with
				// Ceil and 14 with Floor.
				data.SpaceLimit = ValueHelper.GetRounded(val, this.rounding);
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The summary shows the box ID, the operator and the value.
			return this.boxID.ToString() + " " + this.op + " " + this.value.ToString();
		}
	}

	[EditorHelp("Check Item Box Limit", "Checks the space limit of an item box.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Inventory/Item Box", "Check/Inventory")]
	public class CheckItemBoxLimitNode : BaseSchematicCheckNode
	{
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		public StringValue<SchematicObjectSelection> boxID = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Space Limit Check")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			ItemBoxData data = ORK.Game.Scene.GetItemBox(this.boxID.GetValue(schematic), false);
			// A box ID that returns no data goes to Failed without the check being evaluated.
			if(data != null && this.check.Check(data.SpaceLimit, schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}	
		}

		public override string GetNodeDetails()
		{
			// The summary shows the box ID followed by the check settings.
			return this.boxID.ToString() + ": " + this.check.ToString();
		}
	}
}
