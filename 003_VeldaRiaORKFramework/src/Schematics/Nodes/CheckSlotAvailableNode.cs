/*
 * Branches on whether at least one selected combatant has a given equipment slot available,
 * continuing with 'Success' or 'Failed'. Without a slot asset, or when every combatant is null,
 * the result is 'Failed'.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Slot Available", "Checks if an equipment slot of a combatant is available."
	            + "\nAn equipment slot is available when a combatant can equip an equipment on it" 
	            + " (ignoring locked state) - i.e. the equipment slot either comes from combatant/class settings or was" 
	            + " made available by schematics, items, abilities, equipment or status effects."
	            + "\nIf the equipment slot is available, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Inventory/Equipment", "Check/Inventory")]
	public class CheckSlotAvailableNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Equipment Slot",
		            "Select the equipment slot that will be checked.", "")]
		[EditorSeparator]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		public CheckSlotAvailableNode()
		{
			
		}

		public override void Execute(Schematic schematic)
		{
			var available = false;
			if (this.equipmentSlot.StoredAsset != null)
			{
				var combatants = this.usedObject.GetCombatants(schematic);

				// Any one combatant with the slot available is enough; the loop stops at the
				// first.
				for (int ic = 0; ic < combatants.Count; ic++)
				{
					if (combatants[ic] != null)
					{
						// Only the Available flag of the slot returned by GetSlot is read here;
						// the slot's Locked flag is not consulted.
						if (combatants[ic].Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings).Available == true)
						{
							available = true;
							break;
						}
					}
				}
			}
			
			// NodeFinished is called once, after the loop, so the output depends only on the final
			// flag.
			if (available == true)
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
			return this.equipmentSlot.ToString();
		}
	}
}
