/*
 * Changes a combatant's equipment when a schematic runs this node. It either equips one piece
 * taken from selected data, or, for each combatant, unequips everything, unequips one slot, or
 * equips a configured equipment at a given level. The slot is worked out once before the branches
 * and shared by all of them. It is null when the first available slot is requested or no slot
 * asset is set. Unequipped pieces are handed to the combatant only when keepEquipment is set, and
 * execution always continues with the next node.
 */
using UnityEngine;
using System;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Equipment", "Changes the equipment of a combatant.", "")]
	[NodeInfo("Inventory/Equipment")]
	public class ChangeEquipmentNode : BaseSchematicNode
	{
		/// <summary>
		/// Source of the equipment when useSelectedData is set; GetSelectedDataSingle reads just
		/// one equipment from it through GetFirstEquipment.
		/// </summary>
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Unequip All",
		            "All equipment of the combatant will be unequipped.", "")]
		[EditorSeparator]
		public bool all = false;
		
		[EditorHelp("First Available Slot",
		            "Use the first slot that's available and can be used.", "")]
		[EditorCondition("all", false)]
		public bool firstAvailableSlot = false;
		
		[EditorHelp("Equipment Slot",
		            "Select the equipment slot that will be changed.", "")]
		[EditorCondition("firstAvailableSlot", false)]
		[EditorEndCondition]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		[EditorHelp("Use Selected Data",
		            "Use an equipment stored in selected data.", "")]
		[EditorDefaultValue(false)]
		public bool useSelectedData = false;
		
		[EditorHelp("From Inventory",
		            "The equipment stored in selected data is taken from the inventory of the combatant." +
		            "\nThe equipment will still be equipped if the combatant's inventory doesn't contain it.", "")]
		[EditorCondition("useSelectedData", true)]
		public bool selectedDataFromInventory = false;
		
		[EditorHelp("Only In Inventory",
		            "Only equip equipment that is in the combatant's inventory.", "")]
		[EditorIndent]
		[EditorCondition("selectedDataFromInventory", true)]
		public bool selectedDataOnlyInInventory = false;
		
		[EditorHelp("Only Instance",
		            "Only equip the equipment if the instance of the equipment is in the combatant's inventory." +
		            "\nIf disabled, a matching equipment is enough.", "")]
		[EditorIndent]
		[EditorCondition("selectedDataOnlyInInventory", true)]
		[EditorEndCondition(2)]
		public bool selectedDataOnlyInstance = false;
		
		[EditorHelp("Unequip", "Unequips the current equipment")]
		[EditorElseCondition]
		public bool unequip = false;
		
		[EditorHelp("Equipment",
		            "Select the equipment that will be equipped.", "")]
		[EditorCondition("unequip", false)]
		public AssetSelection<EquipmentAsset> equip = new AssetSelection<EquipmentAsset>();
		
		/// <summary>
		/// Used both to look the piece up in the inventory and to build a new shortcut, so the same
		/// level applies to either path.
		/// </summary>
		[EditorHelp("Level",
		            "Select the level of the equipment." +
		            "\nIf the level exceeds the maximum level of the equipment, the maximum level is used.", "")]
		[EditorLimit(1, false)]
		public int lvl = 1;
		
		[EditorHelp("From Inventory",
		            "The equipment is taken from the inventory of the combatant." +
		            "\nIf the combatant doesn't have the equipment in the inventory, nothing will be equipped.", "")]
		[EditorEndCondition(3)]
		public bool fromInventory = false;
		
		[EditorHelp("Keep Unequipped",
		            "Any equipment that is unequipped will be returned to the combatant's inventory." +
		            "\nIf disabled, the equipment will be lost.", "")]
		public bool keepEquipment = true;
		
		public ChangeEquipmentNode()
		{
			
		}

		public override void Execute(Schematic schematic)
		{
			// Computed once for all combatants; null goes to the equip and unequip calls when
			// firstAvailableSlot is on or the slot selection has no asset.
			var slot = firstAvailableSlot || equipmentSlot.StoredAsset == null
				? null
				: equipmentSlot.StoredAsset.Settings;
			if (this.useSelectedData == true)
			{
				// This branch ignores all, unequip and fromInventory; if no equipment is found, no
				// combatant is touched.
				var equip = this.selectedData.GetSelectedDataSingle<EquipShortcut>(schematic,
					ORKSelectedDataHelper.GetFirstEquipment);

				if (equip != null)
				{
					var combatants = this.usedObject.GetCombatants(schematic);

					// Only one combatant receives the equipment, because the loop breaks after the
					// first equip. For example, with three combatants where only the second passes
					// the inventory filter, only the second is changed.
					for (int ic = 0; ic < combatants.Count; ic++)
					{
						// selectedDataOnlyInstance picks Contains (that exact instance) over
						// ContainsEqual (a matching equipment); with selectedDataOnlyInInventory
						// off, any non-null combatant qualifies.
						if (combatants[ic] != null
							&& (this.selectedDataOnlyInInventory == false
								|| (this.selectedDataOnlyInstance == true ? combatants[ic].Inventory.Equipment.Contains(equip) : combatants[ic].Inventory.Equipment.ContainsEqual(equip))))
						{
							// The third argument is the combatant the piece is taken from, or null
							// when it isn't taken from an inventory; the fourth receives whatever
							// gets unequipped, or null.
							combatants[ic].Equipment.EquipAccess(slot,
								equip,
								this.selectedDataFromInventory ? combatants[ic] : null,
								this.keepEquipment ? combatants[ic] : null);
							break;
						}
					}
				}
			}
			else
			{
				var combatants = this.usedObject.GetCombatants(schematic);

				for (int ic = 0; ic < combatants.Count; ic++)
				{
					if (combatants[ic] != null)
					{
						// all takes precedence over unequip and the equipment selection.
						if (this.all == true)
						{
							combatants[ic].Equipment.UnequipAllAccess(combatants[ic]);
						}
						else
						{
							if (this.unequip == true)
							{
								combatants[ic].Equipment.UnequipAccess(slot,
									this.keepEquipment ? combatants[ic] : null);
							}
							else if (this.equip.StoredAsset != null)
							{
								// Get looks the equipment up by its settings and lvl in the
								// combatant's own inventory; a null result leaves that combatant
								// unchanged.
								if (this.fromInventory == true)
								{
									var equip = combatants[ic].Inventory.Equipment.Get(
										this.equip.StoredAsset.Settings, this.lvl);

									if (equip != null)
									{
										combatants[ic].Equipment.EquipAccess(slot,
											equip,
											combatants[ic],
											this.keepEquipment ? combatants[ic] : null);
									}
								}
								else
								{
									// A fresh shortcut is built from the asset settings and lvl
									// and equipped with a null source combatant.
									combatants[ic].Equipment.EquipAccess(slot,
										new EquipShortcut(this.equip.StoredAsset.Settings, this.lvl, 1),
										null,
										this.keepEquipment ? combatants[ic] : null);
								}
							}
						}
					}
				}
			}    
			
			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			// Editor label: the combatant selection, then 'Unequip all', 'First available' or the
			// slot text, checked in that order.
			return this.usedObject.ToString() + ": " + (this.all == true ? "Unequip all" : (this.firstAvailableSlot ? "First available" : this.equipmentSlot.ToString()));
		}
	}
}
