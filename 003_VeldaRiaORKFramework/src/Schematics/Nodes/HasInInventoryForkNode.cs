/*
 * Routes the schematic to the output of the first item found in a selected combatant's inventory,
 * or to the Failed output when none is found. Output index 0 is Failed and maps to next; index k
 * maps to item[k-1].next. GetNextCount, GetNext, SetNext and GetNextName all follow this same
 * mapping.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[NodeInfo(new string[] {"Inventory/Inventory", "Check/Inventory"})]
	[EditorHelp("Has In Inventory Fork", 
	            "Checks if a combatant's inventory has defined items, equipment, etc.\n" +
	            "If group inventory is used, the inventory of the group will be checked.\n" +
	            "The individual item's inventory check will only be made if the item's chance check is valid.\n" +
	            "If an item is in the inventory, it's next node will be executed.\n" +
	            "If no item is found, 'Failed' will be executed.", "")]
	public class HasInInventoryForkNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorSeparator]
		[EditorTitleLabel("Check Items")]
		[EditorArray("Add Item", "Adds an item to the list.", "", 
		             "Remove", "Removes this item from the list.", "", 
		             1, true, true, true, 
		             true, "Item", "Define the item.", "")]
		public ItemGainNextNode<SchematicObjectSelection>[] item = new ItemGainNextNode<SchematicObjectSelection>[] { new ItemGainNextNode<SchematicObjectSelection>() };
		
		
		
		public HasInInventoryForkNode ()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Starts on the Failed output, so no combatants, only null combatants or no match all
			// finish on next.
			int nextIdx = next;
			List<Combatant> combatants = usedObject.GetCombatants(schematic);
			for (int c=0; c<combatants.Count; ++c)
			{
				if (combatants[c] != null)
				{
					for (int i=0; i<item.Length; ++i)
					{
						// The inventory is checked only after the item's chance check passes.
						// Combatants are scanned in order and items in array order, and the first
						// hit wins. Setting c to Count ends the outer loop as well.
						if (item[i].CheckChance(schematic) && 
						    item[i].HasInInventory(schematic, combatants[c].Inventory))
						{
							nextIdx = item[i].next;
							c = combatants.Count;
							break;
						}
					}
				}
			}

			schematic.NodeFinished(nextIdx);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}
		
		// Index 1 is named "0: " plus the first item's text, matching the numbering the editor
		// shows for the array. Negative indices get an empty name.
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Failed";
			}
			else if (index > 0)
			{
				return (index - 1) + ": " + item[index - 1].ToString();
			}
			return "";
		}
		
		// One output per item plus the Failed output, so three items give four outputs.
		public override int GetNextCount()
		{
			return item.Length + 1;
		}
		
		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return next;
			}
			else if (index > 0)
			{
				return item[index - 1].next;
			}
			return -1;
		}
		
		// A negative index changes nothing.
		public override void SetNext(int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index > 0)
			{
				item[index - 1].next = next;
			}
		}
	}
}
