/*
 * Locks or unlocks equipment slots for every selected combatant, according to lockSlot. It acts
 * either on all of a combatant's slots through LockAll or on one slot chosen by asset. When all is
 * off and no slot asset is set, nothing changes. Execution continues with the next node in every
 * case.
 */
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Lock Equipment Slot",
	            "Locks or unlocks an equipment slot of a combatant." +
	            "\nLocked equipment slots can't change equipment.", "")]
	[NodeInfo("Inventory/Equipment")]
	public class LockEquipmentSlotNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Lock All",
		            "All equipment slots of the combatant will be locked/unlocked.", "")]
		[EditorSeparator]
		public bool all = false;
		
		[EditorHelp("Equipment Slot",
		            "Select the equipment slot that will be locked/unlocked.", "")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		[EditorHelp("Lock/Unlock",
		            "If enabled, the equipment slot will be locked." +
		            "\nIf disabled, the equipment slot will be unlocked.", "")]
		public bool lockSlot = true;
		
		public LockEquipmentSlotNode()
		{
			
		}

		public override void Execute(Schematic schematic)
		{
			var combatants = this.usedObject.GetCombatants(schematic);

			for (int ic = 0; ic < combatants.Count; ic++)
			{
				if (combatants[ic] != null)
				{
					// all takes precedence over the slot selection.
					if (this.all == true)
					{
						combatants[ic].Equipment.LockAll(lockSlot);
					}
					else if (this.equipmentSlot.StoredAsset != null)
					{
						// Sets Locked directly on the slot returned by GetSlot, so true locks it
						// and false unlocks it.
						combatants[ic].Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings).Locked = lockSlot;
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// Editor label: 'All' or the selected slot.
			return this.all == true ? "All" : this.equipmentSlot.ToString();
		}
	}
}
