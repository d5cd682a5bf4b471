/*
 * Tests a combatant's equipment and continues with the success or the failed output. With selected
 * data, it checks whether any stored equipment is equipped, either on one resolved slot or across
 * the whole equipment. Otherwise it checks a resolved slot, or no specific slot, for being
 * unequipped, holding any equipment, or holding a defined equipment that passes the level check.
 * Combatants are tried in order, and the first match ends the check with success. An empty
 * combatant list or no match means failure.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Equipment", "Checks the equipment of a combatant." +
	            "\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Inventory/Equipment", "Check/Inventory")]
	public class CheckEquipmentNode : BaseSchematicCheckNode
	{
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Any Equipment Slot",
			"Check all equipment slots of the combatant if any of them matches the defined equipment.", "")]
		[EditorSeparator]
		public bool anySlot = false;
		
		[EditorHelp("Equipment Slot",
		            "Select the equipment slot that will be checked.", "")]
		[EditorCondition("anySlot", false)]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		[EditorHelp("Check Blocking Slot",
		            "Check the equipment of the slot that's blocking the selected equipment slot.", "")]
		[EditorEndCondition]
		public bool checkBlockingSlot = false;
		
		[EditorHelp("Use Selected Data",
		            "Check for an equipment stored in selected data.", "")]
		public bool useSelectedData = false;
		
		[EditorHelp("Is Unequipped", "The equipment slot has to be unequipped")]
		[EditorElseCondition]
		public bool isUnequipped = false;
		
		[EditorHelp("Any Equipment",
		            "Checks the equipment slot for any equipment." +
		            "\nIf disabled, a defined equipment has to be equipped.")]
		[EditorCondition("isUnequipped", false)]
		public bool anyEquipment = false;
		
		[EditorHelp("Equipment",
		            "Select the equipment that will be checked for.", "")]
		[EditorCondition("anyEquipment", false)]
		public AssetSelection<EquipmentAsset> equip = new AssetSelection<EquipmentAsset>();
		
		[EditorHelp("Level Check",
		            "Select the level of the equipment that will be checked for.")]
		[EditorEndCondition(3)]
		public LevelValueCheck levelCheck = new LevelValueCheck(ValueCheckType.IsGreaterEqual, 1);
		
		public CheckEquipmentNode()
		{
			
		}
		
		/// <summary>
		/// Lets stored data override the level check. An int 'level' entry, for example 3, replaces
		/// levelCheck with a greater-or-equal check against 3; without the entry the configured
		/// check stays.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<int>("level") == true)
			{
				int value = 1;
				data.Get("level", ref value);
				this.levelCheck = new LevelValueCheck(ValueCheckType.IsGreaterEqual, value);
			}
		}

		public override void Execute(Schematic schematic)
		{
			if (this.Check(schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
		
		private bool Check(Schematic schematic)
		{
			if (this.useSelectedData == true)
			{
				// Several pieces may come back; any one of them being equipped is enough for
				// success.
				var equips = this.selectedData.GetSelectedData<EquipShortcut>(schematic,
					ORKSelectedDataHelper.GetEquipment);

				if (equips != null && equips.Count > 0)
				{
					var combatants = this.usedObject.GetCombatants(schematic);

					for (int ic = 0; ic < combatants.Count; ic++)
					{
						if (combatants[ic] != null)
						{
							// GetRealSlot is asked for the blocking slot when checkBlockingSlot is
							// set. The slot stays null with anySlot or without a slot asset, which
							// switches to Equipment.IsEquipped over the whole equipment.
							var slot = this.anySlot == false && this.equipmentSlot.StoredAsset != null
								? combatants[ic].Equipment.GetRealSlot(this.equipmentSlot.StoredAsset.Settings,
									this.checkBlockingSlot)
								: null;

							for (int i = 0; i < equips.Count; i++)
							{
								// Neither the level check nor the isUnequipped and anyEquipment
								// options apply in this branch.
								if ((slot != null && slot.IsEquipped(equips[i])) 
									|| (slot == null && combatants[ic].Equipment.IsEquipped(equips[i])))
								{
									return true;
								}
							}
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
						// Here the slot's Settings are passed on rather than the slot itself; null
						// (anySlot or no slot asset) is handed to IsUnequipped and IsEquipped as
						// the slot argument.
						var slot = this.anySlot == false && this.equipmentSlot.StoredAsset != null
							? combatants[ic].Equipment.GetRealSlot(this.equipmentSlot.StoredAsset.Settings,
								this.checkBlockingSlot).Settings
							: null;

						if (this.isUnequipped == true)
						{
							if (combatants[ic].Equipment.IsUnequipped(slot) == true)
							{
								return true;
							}
						}
						else
						{
							if (this.anyEquipment == true)
							{				
								// Passes null in place of an equipment setting, so only the level
								// check and the slot are given.
								if (combatants[ic].Equipment.IsEquipped(null, levelCheck, slot) == true)
								{
									return true;
								}
							}
							else if (this.equip.StoredAsset != null
								     && combatants[ic].Equipment.IsEquipped(this.equip.StoredAsset.Settings, levelCheck, slot) == true)
							{
								return true;
							}
						}
					}
				}
			}
			
			return false;
		}
		
		public override string GetNodeDetails()
		{
			// Editor label showing either 'Any Equipment Slot' or the selected slot.
			return this.anySlot == true ? "Any Equipment Slot" : this.equipmentSlot.ToString();
		}
	}
}
