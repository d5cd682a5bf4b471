/*
 * Removes items, equipment or currency from the inventories of the selected combatants, or drops
 * them at the owner instead. The items come from selected data shortcuts or from the node's item
 * list. A set of handled inventories makes each Inventory instance process its removal only once.
 * When dropping and storing, the dropped game objects are gathered in a pooled list, written to
 * selected data, and the list is returned to GameObjectLists before continuing with next.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using static VeldaRia.Makinom.Maki.Pooling;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[NodeInfo("Inventory/Inventory")]
	[EditorHelp("Remove From Inventory", 
	            "Removes items, equipment or currency from a combatant's inventory.\n" +
	            "If group inventory is used, it will be removed from the inventory of the group.", "")]
	public class RemoveFromInventoryNode : BaseSchematicNode
	{
		// DATA

		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Show Notification", "Removing the items will display a notification.", "")]
		[EditorSeparator]
		public bool showNotification = true;
		
		[EditorHelp("Show Console", "Removing the items will be displayed in the console.", "")]
		public bool showConsole = true;

		[EditorHelp("Drop Items", "The items will be dropped at the position of the owner.", "")]
		[EditorSeparator]
		public bool drop = false;

		[EditorHelp("Store Dropped", "Store the game objects of dropped items in selected data.")]
		[EditorCondition("drop", true)]
		public bool storeDropped = false;

		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		[EditorCondition("storeDropped", true)]
		[EditorEndCondition(2)]
		public SelectedDataChange<SchematicObjectSelection> dataChange;
		
		[EditorHelp("Use Selected Data", "Use items stored in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Remove Items")]
		public bool useSelectedData = false;
		
		[EditorAutoInit()]
		[EditorCondition("useSelectedData", true)]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		[EditorHelp("Set Quantity", "Define the quantity that'll be removed from the inventory.\n" +
		            "If disabled, the quantity of the content stored in selected data will be used.")]
		[EditorSeparator]
		public bool selectedDataSetQuantity = false;

		[EditorHelp("Quantity", "Define the quantity that'll be removed from the inventory.")]
		[EditorCondition("selectedDataSetQuantity", true)]
		[EditorAutoInit()]
		[EditorEndCondition()]
		public FloatValue<SchematicObjectSelection> selectedDataQuantity;

		[EditorArray("Add Item", "Adds an item to the list.", "", 
		             "Remove", "Removes this item from the list.", "", 
		             1, true, true, true, 
		             true, "Item", "Define the item.", "")]
		[EditorElseCondition]
		[EditorEndCondition()]
		public ItemGain<SchematicObjectSelection>[] item = new ItemGain<SchematicObjectSelection>[] { new ItemGain<SchematicObjectSelection>() };
		

		
		public RemoveFromInventoryNode ()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Several combatants can share one Inventory, for example through a group inventory;
			// without this set, the same items would be removed once per member.
			HashSet<Inventory> done = new HashSet<Inventory>();
			List<Combatant> combatants = usedObject.GetCombatants(schematic);
			// The collection list exists only when both drop and storeDropped are on; otherwise
			// null is passed to the drop calls.
			List<GameObject> dropList = drop && storeDropped ? GameObjectLists.Get() : null;
			
			if (useSelectedData)
			{
				List<IShortcut> shortcuts = selectedData.GetSelectedData(schematic, ORKSelectedDataHelper.GetShortcuts);
				if (shortcuts != null && shortcuts.Count > 0)
				{
					if (selectedDataSetQuantity)
					{
						// The copies replace only the local list, so the shortcuts held in
						// selected data keep their own quantities. The quantity is evaluated for
						// each shortcut and truncated to an int.
						List<IShortcut> scCopy = new List<IShortcut>();
						for (int i=0; i<shortcuts.Count; ++i)
						{
							scCopy.Add(shortcuts[i].GetCopy(
								(int)selectedDataQuantity.GetValue(schematic)));
						}
						shortcuts = scCopy;
					}
					for (int i=0; i<combatants.Count; ++i)
					{
						if (combatants[i] != null && !done.Contains(combatants[i].Inventory))
						{
							// Dropping needs the combatant's game object. A combatant without one
							// has the items removed without anything being dropped.
							if (drop && combatants[i].GameObject != null)
							{
								// Dropped objects are added to dropList only when it is not null.
								combatants[i].Inventory.Drop(shortcuts, showNotification, showConsole, dropList);
							}
							else
							{
								combatants[i].Inventory.Remove(shortcuts, showNotification, showConsole);
							}
							// The inventory is marked as handled after processing, so later
							// combatants sharing it are skipped.
							done.Add(combatants[i].Inventory);
						}
					}
				}
			}
			else
			{
				for (int i=0; i<combatants.Count; ++i)
				{
					if (combatants[i] != null && !done.Contains(combatants[i].Inventory))
					{
						if (drop && combatants[i].GameObject != null)
						{
							// Each item drops and removes itself from the inventory; items are
							// processed in array order.
							for (int n=0; n<item.Length; ++n)
							{
								item[n].DropFromInventory(
									schematic, combatants[i].Inventory, true, showNotification, showConsole, dropList);
							}
						}
						else
						{
							for (int n=0; n<item.Length; ++n)
							{
								item[n].RemoveFromInventory(schematic, combatants[i].Inventory, 
									true, showNotification, showConsole);
							}
						}
						done.Add(combatants[i].Inventory);
					}
				}
			}
			// Stored results are written only when both drop and storeDropped are on, matching the
			// condition under which dropList was created.
			if (drop && storeDropped)
			{
				// A clearing change receives null instead of the dropped objects.
				if (dataChange.IsClear)
				{
					dataChange.Change(null, schematic, true);
				}
				else
				{
					dataChange.Change(dropList, schematic, true);
				}
				// The list goes back to the pool only after dataChange has used it.
				GameObjectLists.Add(dropList);
			}

			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Returns "combatant: selected data" or "combatant: " followed by the items joined by ",
		/// ".
		/// </summary>
		public override string GetNodeDetails()
		{
			if (useSelectedData)
			{
				return usedObject.ToString() + ": " + selectedData.ToString();
			}
			else
			{
				StringBuilder details = new StringBuilder(usedObject.ToString());
				details.Append(": ");
				for (int i=0; i<item.Length; ++i)
				{
					if (i > 0)
					{
						details.Append(", ");
					}
					details.Append(item[i].ToString());
				}
				return details.ToString();
			}
		}
	}
}
