using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: Add to item box.
	/// </summary>
	[EditorHelp("Add To Item Box", 
	            "Adds items to an item box using its box ID.\n" +
	            "The box ID can be found in the item collector inspector of the item box in the scene.\n" +
	            "Requires the item box content saving at least game-wide (i.e. not type 'None').", "")]
	[NodeInfo("Inventory/Item Box")]
	public class AddToItemBoxNode : BaseSchematicNode
	{
		#region Variables
		[EditorHelp("All Boxes", 
		            "Add the items to all item boxes.\n" +
		            "Only affects item boxes which have their content stored.", "")]
		/// <summary>
		/// Option to add items to all item boxes.
		/// </summary>
		public bool all = false;

		[EditorSeparator]
		[EditorHelp("Box ID", "Define the box ID that will be used.\n" +
		            "Box ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The box ID of the item box.
		/// </summary>
		public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Use Stack Type", "Items and equipment will be added to the item box according to their " +
		            "inventory stack type (e.g. auto stack).\n" +
		            "If disabled, items/equipment will be added as is, i.e. with their defined quantity without grouping them together.", "")]
		[EditorSeparator]
		/// <summary>
		/// Option to use the item add type.
		/// </summary>
		public bool useAddType = false;
		
		[EditorHelp("Use Selected Data", 
		            "Use items stored in selected data.", "")]
		[EditorSeparator]
		/// <summary>
		/// Option to use selected data.
		/// </summary>
		public bool useSelectedData = false;

		[EditorHelp("Set Quantity", "Define the quantity that'll be added to the inventory.\n" +
		            "If disabled, the quantity of the content stored in selected data will be used.")]
		[EditorSeparator]
		/// <summary>
		/// Option to set the selected data quantity.
		/// </summary>
		public bool selectedDataSetQuantity = false;

		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		/// <summary>
		/// Selected data with items.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData;

		[EditorHelp("Quantity", "Define the quantity that'll be added to the inventory.")]
		[EditorCondition("selectedDataSetQuantity", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The quantity of the selected data.
		/// </summary>
		public FloatValue<SchematicObjectSelection> selectedDataQuantity;
		
		[EditorSeparator]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorArray("Add Item", "Adds an item to the list.", "", "Remove", "Removes this item from the list.", "",
			noRemoveCount = 1, isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Item", "Define the item and quantity that will be added to the item box.", ""})]
		/// <summary>
		/// Items and their amounts to add to the item box.
		/// </summary>
		public ItemGain<SchematicObjectSelection>[] item = new ItemGain<SchematicObjectSelection>[] { new ItemGain<SchematicObjectSelection>() };
		#endregion
		#region Methods
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic calling the node.</param>
		public override void Execute(Schematic schematic)
		{
			List<IShortcut> items = new List<IShortcut>();
			
			if(useSelectedData)
			{
				// Only entries that convert to shortcuts are collected. The item list below is
				// ignored in this mode.
				selectedData.GetSelectedData(ref items, schematic, ORKSelectedDataHelper.GetShortcuts);
				
				if(selectedDataSetQuantity)
				{
					List<IShortcut> modified = new List<IShortcut>();
					
					for(int i = 0; i < items.Count; ++i)
					{
						// The quantity is read again for every entry, and the float is truncated
						// toward zero, for example 2.9 becomes 2. Each entry is replaced by a
						// copy, so the original selected data is left alone.
						modified.Add(items[i].GetCopy((int)selectedDataQuantity.GetValue(schematic)));
					}
					
					items = modified;
				}
			}
			else
			{
				for(int i = 0; i < item.Length; i++)
				{
					// Items that fail their chance roll are left out, so the set added can change
					// from run to run.
					if(item[i].CheckChance(schematic))
					{
						items.Add(item[i].CreateShortcut(schematic));
					}
				}
			}
			
			// If there is nothing to add, the box is not touched at all.
			if(items.Count > 0)
			{
				if(all)
				{
					// An empty ID means all boxes here, which is why the box ID field is hidden
					// when all is set.
					ORK.Game.Scene.AddToItemBox("", items, useAddType);
				}
				else
				{
					ORK.Game.Scene.AddToItemBox(name.GetValue(schematic), items, useAddType);
				}
			}
			
			// The node always moves on to the next node, whether or not anything was added.
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Help for the editor.
		/// </summary>
		/// <returns>Details about the node.</returns>
		public override string GetNodeDetails()
		{
			return (all ? "All" : name.ToString());
		}
		#endregion
	}
}
