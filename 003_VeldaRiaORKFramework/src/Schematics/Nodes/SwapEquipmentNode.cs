/*
 * Exchanges equipment between defined slots for each selected combatant, one exchange per
 * SwitchEquipment entry. For each combatant it runs four passes in a fixed order. First it reads
 * every entry's first equipment, then every entry's second. It then unequips every entry, and
 * finally equips each entry with its two saved pieces. An empty array changes nothing.
 */
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Switch Equipment",
	            "Switches (exchanges) equipment between defined equipment slots of a combatant." +
	            "\nUnequipping is forced, ignoring an equipment slot not allowing unequipping." +
	            "\nEquipment that can't be equipped on the other equipment slot will be returned to the inventory." +
	            "\nE.g. use this to switch equipment between first and secondary equipment sets (using not contributing equipment slots).", "")]
	[NodeInfo("Inventory/Equipment")]
	public class SwapEquipmentNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorArray("Add Slot Switch", "Adds an equipment slot switch.", "",
		             "Remove", "Removes this equipment slot switch.", "", isCopy = true, isMove = true,
		             foldout = true, foldoutText = new string[] {"Equipment Slot Switch", "Define the equipment slots that will be switched.", ""})]
		public SwitchEquipment[] equipSlot = new SwitchEquipment[0];

		public SwapEquipmentNode()
		{
			
		}

		public override void Execute(Schematic schematic)
		{
			var combatants = this.usedObject.GetCombatants(schematic);

			for (int ic = 0; ic < combatants.Count; ic++)
			{
				if (combatants[ic] != null)
				{
					// Both sides are captured for all entries before any Unequip runs, so the
					// reads reflect the equipment before this node changed anything, even when
					// entries share slots.
					var equ1 = new EquipShortcut[this.equipSlot.Length];

					for (int i = 0; i < this.equipSlot.Length; i++)
					{
						equ1[i] = this.equipSlot[i].GetEquip(combatants[ic]);
					}

					var equ2 = new EquipShortcut[this.equipSlot.Length];

					for (int i = 0; i < this.equipSlot.Length; i++)
					{
						equ2[i] = this.equipSlot[i].GetEquip2(combatants[ic]);
					}
					
					// Every entry unequips before any entry equips, so no new piece is placed
					// while other entries still hold their old equipment.
					for (int i = 0; i < this.equipSlot.Length; i++)
					{
						this.equipSlot[i].Unequip(combatants[ic]);
					}
					
					for (int i = 0; i < this.equipSlot.Length; i++)
					{
						// Each entry gets back the two pieces read for it, matched by index.
						this.equipSlot[i].Equip(combatants[ic], equ1[i], equ2[i]);
					}
				}
			}
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.usedObject.ToString();
		}
	}
}
