/*
 * Branches on whether at least one selected combatant has a given equipment slot locked. 'Success'
 * follows if so, and 'Failed' otherwise, including when no slot asset is set.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Slot Locked", "Checks if an equipment slot of a combatant is locked." +
	            "\nIf the equipment slot is locked, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Inventory/Equipment", "Check/Inventory")]
	public class CheckSlotLockedNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Equipment Slot",
		            "Select the equipment slot that will be checked.", "")]
		[EditorSeparator]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		public CheckSlotLockedNode()
		{
			
		}

		public override void Execute(Schematic schematic)
		{
			var locked = false;
			if (this.equipmentSlot.StoredAsset != null)
			{
				var combatants = this.usedObject.GetCombatants(schematic);

				for (int ic = 0; ic < combatants.Count; ic++)
				{
					if (combatants[ic] != null)
					{
						// Stops at the first combatant whose slot reports Locked. For example,
						// with two combatants where only the second is locked, the loop runs twice
						// and succeeds.
						if (combatants[ic].Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings).Locked == true)
						{
							locked = true;
							break;
						}
					}
				}
			}
			
			if (locked == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		/// <summary>
		/// Editor label showing the selected slot.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.equipmentSlot.ToString();
		}
	}
}
