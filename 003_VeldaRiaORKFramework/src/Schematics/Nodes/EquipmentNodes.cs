/*
 * Schematic nodes that act on a combatant's equipment. Three nodes add or remove extra equipment
 * slots, blocked slots or blocked viewers. Two nodes test the durability of equipped or inventory
 * equipment and route to success or fail. One node changes the durability of equipment held in
 * selected data. Each Execute gets its combatants or shortcuts from the running schematic, applies
 * the change or test, and then calls NodeFinished with next or nextFail so the schematic can
 * continue. Equipment whose durability reads -1 is skipped by both checks.
 */
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	#region ChangeEquipmentSlotNode
	/// <summary>
	/// Adds or removes an extra slot on every combatant that usedObject resolves to, using the
	/// settings of the selected slot asset.
	/// </summary>
	[NodeInfo("Inventory/Equipment")]
	[EditorHelp("Change Equipment Slot", "Adds or removes an equipment slot to/from a combatant.\n" +
		"This can be used to add extra equipment slots that aren't available due to combatant/class settings.\n" +
		"When removing, only previously added equipment slots can be removed - to remove an equipment slot granted by combatant/class settings, use the 'Change Blocked Slot' node.", "")]
	public class ChangeEquipmentSlotNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Equipment Slot", "Select the equipment slot that will be changed.", "")]
		[EditorSeparator]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		[EditorHelp("Change", "Select if an equipment slot is added or removed.", "")]
		public SimpleChangeType change = SimpleChangeType.Add;

		public override void Execute(Schematic schematic)
		{
			// If no slot asset is selected, no combatant is touched, but the node still finishes
			// through next.
			if(this.equipmentSlot.StoredAsset != null)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for(int i=0; i<combatants.Count; i++)
				{
					// The list from GetCombatants can hold null entries, and these are skipped.
					if(combatants[i] != null)
					{
						// Only Add and Remove trigger a call. Any other change value leaves the
						// combatant unchanged.
						if(this.change == SimpleChangeType.Add)
						{
							combatants[i].Equipment.AddEquipmentSlot(this.equipmentSlot.StoredAsset.Settings);
						}
						else if(SimpleChangeType.Remove == this.change)
						{
							combatants[i].Equipment.RemoveEquipmentSlot(this.equipmentSlot.StoredAsset.Settings);
						}
					}
				}
			}
			// Called on every path, so the schematic always moves on whether or not anything
			// changed.
			schematic.NodeFinished(this.next);
		}
		#region Info
		
		public override string GetNodeDetails()
        {
            // Produces text such as "Add " followed by the slot selection's own text.
            return this.change.ToString() + " " + this.equipmentSlot.ToString();
        }
		
		#endregion
	}
	#endregion

	#region ChangeBlockedSlotNode
	/// <summary>
	/// Follows the same flow as ChangeEquipmentSlotNode but calls the blocked-slot methods of the
	/// combatant's Equipment.
	/// </summary>
	[NodeInfo("Inventory/Equipment")]
	[EditorHelp("Change Blocked Slot", "Adds or removes a blocked equipment slot to/from a combatant.\n" +
		"A blocked slot isn't available to the combatant and will automatically unequip its equipment.\n" +
		"This can be used to remove equipment slots granted by combatant/class settings.", "")]
	public class ChangeBlockedSlotNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Equipment Slot", "Select the equipment slot that will be changed.", "")]
		[EditorSeparator]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		[EditorHelp("Change", "Select if a blocked equipment slot is added or removed.", "")]
		public SimpleChangeType change = SimpleChangeType.Add;

		public override void Execute(Schematic schematic)
		{
			if(this.equipmentSlot.StoredAsset != null)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for(int i=0; i<combatants.Count; i++)
				{
					if(combatants[i] != null)
					{
						if(this.change == SimpleChangeType.Add)
						{
							combatants[i].Equipment.AddBlockedEquipmentSlot(this.equipmentSlot.StoredAsset.Settings);
						}
						else if(SimpleChangeType.Remove == this.change)
						{
							combatants[i].Equipment.RemoveBlockedEquipmentSlot(this.equipmentSlot.StoredAsset.Settings);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		#region Info
		
		public override string GetNodeDetails()
        {
            return this.change.ToString() + " " + this.equipmentSlot.ToString();
        }
		
		#endregion
	}
	#endregion

	#region ChangeBlockedViewerNode
	/// <summary>
	/// Follows the same flow as ChangeEquipmentSlotNode but calls the blocked-viewer methods. Slots
	/// and equipment stay as they are.
	/// </summary>
	[NodeInfo("Inventory/Equipment")]
	[EditorHelp("Change Blocked Viewer", "Adds or removes a blocked equipment viewer of an equipment slot to/from a combatant.\n" +
		"A blocked equipment viewer of an equipment slot isn't displaying it's equipment on the combatant (using an 'Equipment Viewer' component).\n" +
		"This can be used to hide equipment e.g. for cosmetic/fashion equipment.", "")]
	public class ChangeBlockedViewerNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Equipment Slot", "Select the equipment slot that will be changed.", "")]
		[EditorSeparator]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		[EditorHelp("Change", "Select if a blocked equipment viewer is added or removed.", "")]
		public SimpleChangeType change = SimpleChangeType.Add;

		public override void Execute(Schematic schematic)
		{
			if(this.equipmentSlot.StoredAsset != null)
			{
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for(int i=0; i<combatants.Count; i++)
				{
					if(combatants[i] != null)
					{
						if(this.change == SimpleChangeType.Add)
						{
							combatants[i].Equipment.AddBlockedViewer(this.equipmentSlot.StoredAsset.Settings);
						}
						else if(SimpleChangeType.Remove == this.change)
						{
							combatants[i].Equipment.RemoveBlockedViewer(this.equipmentSlot.StoredAsset.Settings);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}
		#region Info
		
		public override string GetNodeDetails()
        {
            return this.change.ToString() + " " + this.equipmentSlot.ToString();
        }
		
		#endregion
	}
	#endregion

	#region CheckEquipDurabilityNode
	/// <summary>
	/// The check has two levels. Within one combatant, 'needed' combines the slot results, and only
	/// in all-slots mode. Across combatants, 'neededCom' combines the per-combatant results.
	/// </summary>
	[NodeInfo(new string[] { "Inventory/Equipment", "Check/Inventory" })]
	[EditorHelp("Check Equip Durability", "Checks the durability of an equipment currently equipped on an equipment slot (or all slots) of a combatant.\n" +
		"Only equipment that uses durability will be checked.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	public class CheckEquipDurabilityNode : BaseSchematicCheckNode
	{
		// When true, CheckDurability scans every slot index. When false, only the selected slot is
		// tested and 'needed' plays no part.
		[EditorHelp("All Slots", "Check the durability on all currently equipped equipment.\nIf disabled, only the equipment of a selected equipment slot will be checked.", "")]
		public bool allSlots = false;
		
		[EditorHelp("Needed", "Either all or only one equipment's check must be valid.", "")]
		[EditorCondition("allSlots", true)]
		public Needed needed = Needed.One;

		[EditorHelp("Equipment Slot", "Select the equipment slot that will be checked.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		// When set, the test becomes Durability >= MaxDurability and 'check' is ignored. For
		// example, 100 of 100 passes and 99 of 100 fails.
		[EditorHelp("Is Max", "Checks if the equipment's durability is at max value (or above).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Check Settings")]
		public bool isMax = false;
        [EditorCondition("isMax", false)]
        [EditorEndCondition]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Used Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Needed", "Either all or only one combatant's check must be valid.", "")]
        public Needed neededCom = Needed.One;

		public override void Execute(Schematic schematic)
		{
			// The result starts false, so an empty combatant list, or one holding only nulls,
			// leads to nextFail even when neededCom is All.
			bool check = false;
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			for(int i=0; i<combatants.Count; i++)
			{
				if(combatants[i] != null)
				{
					// In all-slots mode every non-null combatant yields a pass or a fail. With
					// All, the first failing combatant ends the loop with false. With One, the
					// first passing combatant ends it with true.
					if(this.allSlots)
					{
						if(this.CheckDurability(combatants[i], schematic))
						{
							check = true;
							if(Needed.One == this.neededCom)
                            {
                                break;
                            }
						}
						else if(this.neededCom == Needed.All)
                        {
                            check = false;
                            break;
                        }
					}
					else if(this.equipmentSlot.StoredAsset != null)
					{
						// The slot returned by GetSlot is used directly, with no null test before
						// its Equipped flag is read.
						EquipmentSlot slot = combatants[i].Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings);
						// An empty slot, or equipment at -1 durability, touches neither branch, so
						// that combatant counts neither for nor against. For example, with
						// neededCom All, if one combatant passes and the next has an empty slot,
						// the node still succeeds.
						if(slot.Equipped && slot.Equipment.Durability != -1.0f)
						{
							if(this.isMax ? slot.Equipment.Durability >= slot.Equipment.MaxDurability : this.check.Check(slot.Equipment.Durability, schematic))
							{
								check = true;
								if(Needed.One == this.neededCom)
								{
									break;
								}
							}
							else if(this.neededCom == Needed.All)
							{
								check = false;
								break;
							}
						}
					}
				}
			}
			
			// Success routes to next and failure routes to nextFail, the fail link that the check
			// node base provides.
			if(check)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		// Walks slot indexes from 0 up to the global ORK.EquipmentSlots count and reads the
		// combatant's Equipment by index. Slots that are empty or at -1 durability are ignored.
		private bool CheckDurability(Combatant combatant, Schematic schematic)
        {
            int slotCount = ORK.EquipmentSlots.Count;
            for(int i=0; i<slotCount; i++)
            {
                if(combatant.Equipment[i].Equipped && combatant.Equipment[i].Equipment.Durability != -1.0f)
                {
                    if(this.isMax ? combatant.Equipment[i].Equipment.Durability >= combatant.Equipment[i].Equipment.MaxDurability : this.check.Check(combatant.Equipment[i].Equipment.Durability, schematic))
                    {
                        // With One, the first passing slot returns true at once. A failing slot is
                        // passed over, because the else branch only acts for All.
                        if(Needed.One == this.needed)
                        {
                            return true;
                        }
                    }
                    else if(needed == Needed.All)
                    {
                        // With All, the first failing slot returns false without looking at the
                        // remaining slots.
                        return false;
                    }
                }
            }
            // Reached when no early return fired. All gives true, even if no slot held durability
            // equipment. One gives false, because nothing passed.
            return needed == Needed.All;
        }
		#region Info
		
		public override string GetNodeDetails()
        {
            // For example, "<object>: All Slots is max", or the slot text followed by the value
            // check's text.
            return this.usedObject.ToString() + ": " + (this.allSlots ? "All Slots " : this.equipmentSlot.ToString() + " ") + (this.isMax ? "is max" : this.check.ToString());
        }
		
		#endregion
	}
	#endregion
	
	#region CheckInventoryDurabilityNode
	/// <summary>
	/// Like CheckEquipDurabilityNode, but it tests equipment held in the combatant's inventory
	/// rather than equipped items, and it has no max-durability option.
	/// </summary>
	[NodeInfo(new string[] { "Inventory/Equipment", "Check/Inventory" })]
	[EditorHelp("Check Inventory Durability", "Checks the durability of equipment currently placed in the inventory of a combatant.\n" +
		"Only equipment that uses durability will be checked.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	public class CheckInventoryDurabilityNode : BaseSchematicCheckNode
	{
		// When true, or when no slot asset is selected, inventory equipment for any slot is
		// gathered.
		[EditorHelp("Any Slot", "Check the durability of equipment that can be equipped on any equipment slot.\nIf disabled, only equipment that can be equipped on a selected equipment slot will be checked.", "")]
		public bool anySlot = false;

		[EditorHelp("Equipment Slot", "Select the equipment slot that will be checked.", "")]
        [EditorCondition("anySlot", false)]
        [EditorEndCondition]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		[EditorHelp("Needed", "Either all or only one equipment's check must be valid.", "")]
		public Needed needed = Needed.One;
		
		[EditorSeparator]
		[EditorTitleLabel("Check Settings")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Used Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Needed", "Either all or only one combatant's check must be valid.", "")]
        public Needed neededCom = Needed.One;
		#region Execute

		public override void Execute(Schematic schematic)
		{
			// Combines the per-combatant results the same way the equip check does. A false from
			// CheckDurability fails the node under neededCom All and is passed over under One.
			bool check = false;
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
			for(int i=0; i<combatants.Count; i++)
			{
				if(combatants[i] != null)
				{
                    if(this.CheckDurability(combatants[i], schematic))
                    {
                        check = true;
                        if(Needed.One == this.neededCom)
                        {
                            break;
                        }
                    }
                    else if(this.neededCom == Needed.All)
                    {
                        check = false;
                        break;
                    }
				}
			}
			
			if(check)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		private bool CheckDurability(Combatant combatant, Schematic schematic)
        {
            // Passes null as the slot when anySlot is set or no asset is chosen, so an unselected
            // slot behaves like 'Any Slot'.
            List<EquipShortcut> equipment = combatant.Inventory.Equipment.GetByEquipmentSlot((this.anySlot || this.equipmentSlot.StoredAsset == null) ? null : this.equipmentSlot.StoredAsset.Settings);
            for(int i=0; i<equipment.Count; i++)
            {
                // Shortcuts at -1 durability are skipped, so they never decide the result.
                if(equipment[i].Durability != -1.0f)
                {
					if(this.check.Check(equipment[i].Durability, schematic))
					{
						if(Needed.One == this.needed)
                        {
                            return true;
                        }
					}
                    else if(needed == Needed.All)
                    {
                        return false;
                    }
                }
            }
            // As in the equip check, All with no failing item returns true, including an empty
            // list, and One with no passing item returns false.
            return needed == Needed.All;
        }
		#endregion
		#region Info
		
		public override string GetNodeDetails()
        {
            // For example, "<object>: Any Slot " followed by the value check's text.
            return this.usedObject.ToString() + ": " + (this.anySlot ? "Any Slot " : this.equipmentSlot.ToString() + " ") + this.check.ToString();
        }
		
		#endregion
	}
	#endregion

	#region ChangeSelectedDurabilityNode
	/// <summary>
	/// Changes or resets the durability of every equipment shortcut found in the selected data. The
	/// shortcuts themselves carry out the change.
	/// </summary>
	[NodeInfo("Inventory/Equipment")]
	[EditorHelp("Change Selected Durability", "Changes the durability of a equipment stored in selected data.", "")]
	public class ChangeSelectedDurabilityNode : BaseSchematicNode
	{
		/// <summary>
		/// Supplies the selected-data entries that hold the equipment shortcuts to change.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorHelp("Reset To Max", "Resets the durability to it's maximum.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Durability Change")]
		public bool reset = false;
		[EditorHelp("Value", "Define the value that will be used.")]
		[EditorCondition("reset", false)]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Operator", "Select how the durability will be changed:\n" +
			"- Add: The value will be added to the current durability.\n" +
			"- Sub: The value will be subtracted from the current durability.\n" +
			"- Set: The durability will be set to the value.", "")]
		[EditorEndCondition]
		public SimpleOperator op = SimpleOperator.Add;

		/// <summary>
		/// Resolved to one combatant that is handed to every ResetDurability and ChangeDurability
		/// call.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Combatant (for Calculations)")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void Execute(Schematic schematic)
		{
			// ORKSelectedDataHelper.GetEquipment is passed as the extractor. A null result skips
			// all changes, but the node still finishes.
			List<EquipShortcut> shortcuts = this.selectedData.GetSelectedData<EquipShortcut>(schematic, ORKSelectedDataHelper.GetEquipment);
			if(shortcuts != null)
			{
				// Evaluated once before the loop, so every shortcut receives the same amount. When
				// reset is set, the 0 is never read.
				float value = this.reset ? 0.0f : this.value.GetValue(schematic);
				Combatant usedCombatant = this.usedObject.GetCombatant(schematic);
				for(int i=0; i<shortcuts.Count; i++)
				{
					if(this.reset)
					{
						// Restores durability to maximum and ignores both value and op.
						shortcuts[i].ResetDurability(usedCombatant);
					}
					else
					{
						// Applies op with the shared value. Per the operator help, Sub with 5 on a
						// durability of 20 leaves 15.
						shortcuts[i].ChangeDurability(usedCombatant, value, this.op);
					}
				}
			}
			// The node always continues through next, whether or not any shortcut was found.
			schematic.NodeFinished(this.next);
		}
		#region Info
		
		public override string GetNodeDetails()
        {
            // For example, "<selected data>: Reset", or the operator name followed by the value's
            // text.
            return this.selectedData.ToString() + ": " + (this.reset ? "Reset" : this.op.ToString() + " " + this.value.ToString());
        }
		
		#endregion
	}
	#endregion
}
