/*
 * Routes a schematic to one of several outputs based on what one equipment slot of a combatant
 * holds. Output 0 is 'Failed' and is stored in next; output k belongs to condition[k - 1]. Check
 * walks the combatants in order and, for each, the conditions in array order. It returns the
 * output of the first condition that holds. If none holds for any combatant, or no slot asset is
 * set, 'Failed' is taken.
 */
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Equipment Fork", "Checks a selected equipment slot of a combatant." +
	            "\nIf an equipment condition is valid, it's next slot will be executed." +
	            "\nIf no condition is valid, 'Failed' will be executed.", "")]
	[NodeInfo("Inventory/Equipment", "Check/Inventory")]
	public class EquipmentForkNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp("Equipment Slot",
		            "Select the equipment slot that will be checked.", "")]
		[EditorSeparator]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();
		
		[EditorHelp("Check Blocking Slot",
		            "Check the equipment of the slot that's blocking the selected equipment slot.", "")]
		public bool checkBlockingSlot = false;
		
		/// <summary>
		/// Each entry carries its own next, so moving an entry keeps its connection but changes its
		/// position among the outputs after 'Failed'.
		/// </summary>
		[EditorArray("Add Check", "Adds a new equipment condition.", "", "Remove",
			"Removes the equipment condition.", "", isMove = true, isCopy = true, noRemoveCount = 1,
			foldout = true, foldoutText = new string[] { "Equipment Condition", "Define the variable condition that must be valid.", ""})]
		public EquipmentConditionNextNode<SchematicObjectSelection>[] condition = new EquipmentConditionNextNode<SchematicObjectSelection>[]
		{
			new EquipmentConditionNextNode<SchematicObjectSelection>()
		};
		
		public EquipmentForkNode()
		{
			
		}
		
		public override void Execute(Schematic schematic)
		{
			schematic.NodeFinished(this.Check(schematic));
		}

		private int Check(Schematic schematic)
		{
			if (this.equipmentSlot.StoredAsset != null)
			{
				var combatants = this.usedObject.GetCombatants(schematic);

				for (int ic = 0; ic < combatants.Count; ic++)
				{
					if (combatants[ic] != null)
					{
						// With checkBlockingSlot the blocking slot is requested instead; a null
						// slot skips this combatant.
						var slot = combatants[ic].Equipment.GetRealSlot(this.equipmentSlot.StoredAsset.Settings,
							this.checkBlockingSlot);

						if (slot != null)
						{
							for (int i = 0; i < this.condition.Length; i++)
							{
								// useSelectedData takes precedence over isUnequipped, which takes
								// precedence over the item type and equipment checks.
								if (this.condition[i].useSelectedData == true)
								{
									var equips = this.condition[i].selectedData.GetSelectedData<EquipShortcut>(schematic,
										ORKSelectedDataHelper.GetEquipment);

									if (equips != null && equips.Count > 0)
									{
										for (int j = 0; j < equips.Count; j++)
										{
											// Matches only when the slot is equipped and its
											// equipment compares equal, using ==, to one of the
											// selected entries.
											if (slot.Equipped && slot.Equipment == equips[j])
											{
												return this.condition[i].next;
											}
										}
									}
								}
								else if (this.condition[i].isUnequipped == true)
								{
									if (slot.Equipped == false)
									{
										return this.condition[i].next;
									}
								}
								else
								{
									if (slot.Equipped == true)
									{
										// checkItemType tests the equipped piece's item type,
										// including sub-types when useSubTypes is set; without an
										// item type asset this condition never matches. Otherwise,
										// the condition's equipment selection is compared with the
										// equipped setting.
										if (this.condition[i].checkItemType == true)
										{
											if (this.condition[i].itemType.StoredAsset != null)
											{
												var itemType = this.condition[i].itemType.StoredAsset.Settings;

												if (slot.Equipment.IsItemType(itemType, this.condition[i].useSubTypes))
												{
													return this.condition[i].next;
												}
											}
										}
										else
										{
											if (this.condition[i].equipment.Is(slot.Equipment.Setting))
											{
												return this.condition[i].next;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			
			// next doubles as the 'Failed' output.
			return this.next;
		}
		
		public override string GetNodeDetails()
		{
			return this.equipmentSlot.ToString();
		}
		
		/// <summary>
		/// Index 0 is named 'Failed' and index 2 becomes '1: ' plus the text of condition[1];
		/// negative indices get an empty name.
		/// </summary>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Failed";
			}
			else if (index > 0)
			{
				return (index - 1) + ": " + this.condition[index - 1].ToString();
			}
			
			return "";
		}
		
		/// <summary>
		/// One output per condition plus 'Failed'; for example, 2 for the default single condition.
		/// </summary>
		public override int GetNextCount()
		{
			return this.condition.Length + 1;
		}

		/// <summary>
		/// Same index scheme as GetNextName; a negative index yields -1.
		/// </summary>
		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return this.next;
			}
			else if (index > 0)
			{
				return this.condition[index - 1].next;
			}

			return -1;
		}
		
		/// <summary>
		/// Mirrors GetNext; a negative index changes nothing.
		/// </summary>
		public override void SetNext(int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index > 0)
			{
				this.condition[index - 1].next = next;
			}
		}
	}
}
