/*
 * Unequips, from each selected combatant, every equipment found in the node's selected data,
 * skipping null entries. Unequipped pieces are handed to that combatant when keepEquipment is set;
 * otherwise null is passed as the receiver. With no selected equipment, the combatants aren't
 * fetched. The schematic continues with the next node either way.
 */
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Unequip Selected Data", "Unequips equipment stored in selected data from a combatant.", "")]
	[NodeInfo("Inventory/Equipment")]
	public class UnequipSelectedDataNode : BaseSchematicNode
	{
		[EditorHelp("Keep Unequipped",
		            "Any equipment that is unequipped will be returned to the combatant's inventory." +
		            "\nIf disabled, the equipment will be lost.", "")]
		public bool keepEquipment = true;

		[EditorSeparator]
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject  = new SchematicObjectSelection();
		
		[EditorSeparator]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		public UnequipSelectedDataNode()
		{
			
		}

		public override void Execute(Schematic schematic)
		{
			var equips = this.selectedData.GetSelectedData<EquipShortcut>(schematic,ORKSelectedDataHelper.GetEquipment);

			// Combatants are fetched only when there is something to unequip.
			if (equips.Count > 0)
			{
				var combatants = this.usedObject.GetCombatants(schematic);

				for (int ic = 0; ic < combatants.Count; ic++)
				{
					if (combatants[ic] != null)
					{
						// The same list is applied to every combatant, so each entry is passed to
						// UnequipAccess for each of them, whether or not that combatant wears it.
						for (int i = 0; i < equips.Count; i++)
						{
							if (equips[i] != null)
							{
								combatants[ic].Equipment.UnequipAccess(equips[i],
									this.keepEquipment ? combatants[ic] : null);
							}
						}
					}
				}
			}    
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// Editor label: the combatant selection, then the selected data.
			return this.usedObject.ToString() + ": " + this.selectedData.ToString();
		}
	}
}
