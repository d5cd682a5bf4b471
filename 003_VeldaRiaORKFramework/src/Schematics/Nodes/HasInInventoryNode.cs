/*
 * Checks whether every selected combatant's inventory holds the configured items or the shortcuts
 * from selected data, and finishes on next or on nextFail. A success needs at least one non-null
 * combatant to be checked and no combatant to miss anything. In selected-data mode the whole
 * shortcut list is checked per inventory in one Has call. In item mode each item is checked
 * separately.
 */
using System.Collections.Generic;
using System.Text;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[NodeInfo(new string[] {"Inventory/Inventory", "Check/Inventory"})]
	[EditorHelp("Has In Inventory", 
	            "Checks if a combatant's inventory has defined items, equipment, etc.\n" +
	            "If group inventory is used, the inventory of the group will be checked.\n" +
	            "The individual item's inventory check will only be made if the item's chance check is valid.\n" +
	            "If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	public class HasInInventoryNode : BaseSchematicCheckNode
	{
		// DATA

		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Use Selected Data", "Use items stored in selected data.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Check Items")]
		public bool useSelectedData = false;
		
		[EditorAutoInit()]
		[EditorCondition("useSelectedData", true)]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		[EditorArray("Add Item", "Adds an item to the list.", "", 
		             "Remove", "Removes this item from the list.", "", 
		             1, true, true, true, 
		             true, "Item", "Define the item.", "")]
		[EditorElseCondition]
		[EditorEndCondition()]
		public ItemGain<SchematicObjectSelection>[] item = new ItemGain<SchematicObjectSelection>[] { new ItemGain<SchematicObjectSelection>() };
		

		
		public HasInInventoryNode ()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// success starts true and only a miss clears it. combatantSuccess records that some
			// non-null combatant was actually checked.
			bool success = true;
			bool combatantSuccess = false;
			List<Combatant> combatants = usedObject.GetCombatants(schematic);
			if (useSelectedData)
			{
				List<IShortcut> shortcuts = selectedData.GetSelectedData(schematic, ORKSelectedDataHelper.GetShortcuts);
				// An empty or missing shortcut list leaves combatantSuccess false, so the node
				// fails.
				if (shortcuts != null && shortcuts.Count > 0)
				{
					for (int c=0; c<combatants.Count; ++c)
					{
						if (combatants[c] != null)
						{
							combatantSuccess = true;
							// The first combatant whose inventory lacks the shortcuts ends the
							// scan with a failure.
							if (!combatants[c].Inventory.Has(shortcuts))
							{
								success = false;
								break;
							}
						}
					}
				}
			}
			else
			{
				for (int c=0; c<combatants.Count; ++c)
				{
					if (combatants[c] != null)
					{
						combatantSuccess = true;
						for (int n=0; n<item.Length; ++n)
						{
							// An item whose chance check fails is skipped and counts as held. If
							// no item passes its chance, a combatant passes without any inventory
							// lookup.
							if (item[n].CheckChance(schematic) &&
							    !item[n].HasInInventory(schematic, combatants[c].Inventory))
							{
								success = false;
								// Setting c to Count stops the combatant loop after the first
								// missing item.
								c = combatants.Count;
								break;
							}
						}
					}
				}
			}
			// Both flags are needed: with no non-null combatant, success stays true but the node
			// still goes to nextFail.
			if (combatantSuccess && success)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}
		
		// Returns "combatant: selected data" or "combatant: " followed by the items joined by ",
		// ".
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
