/*
 * Schematic node that changes which classes are equipped on class slots of the combatants from the
 * object selection, then continues with the next node. With selected data, a single configured
 * slot asset is filled with the first selected class that the combatant accepts. Otherwise each
 * ClassSlotAssignment entry applies itself to every combatant. Nothing is changed when the slot
 * asset is unset or no classes are selected.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: Change Class Slot.
	/// </summary>
	[NodeInfo(@"Combatant/Class")]
	[EditorHelp(@"Change Class Slot", @"Changes the classes equipped on class slots of a combatant.
The used class slots and classes must be available to the combatant or no changes will be made.", @"")]
	public class ChangeClassSlotNode : BaseSchematicNode
	{
		/// <summary>
		/// Read only on the selected-data path; if no asset is chosen here, that path does nothing.
		/// </summary>
		[EditorHelp(@"Class Slot", @"Select the class slot that will be used.", @"")]
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit]
		public AssetSelection<ClassSlotAsset> classSlot;
		
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;
		
		[EditorTitleLabel(@"Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		[EditorHelp(@"Use Selected Data", @"Use classes stored in selected data.
When multiple classes are found, equips the first class that can be equipped.", @"")]
		[EditorSeparator]
		public bool useSelectedData = false;
		
		[EditorArray("Add Class Slot",
			"Adds a class slot that'll be added to the combatant.\nCan also equip a class on the slot.",
			"",
			"Remove",
			"Removes this class slot.",
			"",
			isCopy = true,
			isMove = true,
			foldout = true,
			foldoutText = new string[] {"Class Slot",
			"Define the class slot that'll be added to the combatant.",
			""})]
		[EditorElseCondition]
		[EditorEndCondition]
		public ClassSlotAssignment[] changeSlot = new ClassSlotAssignment[0];
		
		public override void Execute(Schematic schematic)
		{
			List<Combatant> combatants = this.usedObject.GetCombatants(schematic as IDataCall);
			if (this.useSelectedData == true)
			{
				if (this.classSlot.StoredAsset != null)
				{
					List<ClassShortcut> selectedClasses = this.selectedData.GetSelectedData<ClassShortcut>(schematic, SelectedDataHelper.Get<ClassShortcut>);
					// Null or empty selected data leaves every combatant unchanged.
					if (selectedClasses != null && selectedClasses.Count > 0)
					{
						for (int i = 0; i < combatants.Count; i++)
						{
							if (combatants[i] != null)
							{
								// Classes are tried in stored order, and the loop stops at the
								// first EquipAccess that returns true. With selected classes A, B,
								// C, where A fails and B succeeds, C is never tried for that
								// combatant; the outer loop still moves on to the next combatant.
								for (int j = 0; j < selectedClasses.Count; j++)
								{
									if (selectedClasses[j] != null)
									{
										if (combatants[i].Class.EquipAccess(this.classSlot.StoredAsset.Settings, selectedClasses[j].Settings) == true)
										{
											break;
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						// Entries are applied in array order, so an entry for a slot runs after
						// any earlier entry for the same slot.
						for (int j = 0; j < this.changeSlot.Length; j++)
						{
							this.changeSlot[j].Use(combatants[i]);
						}
					}
				}
			}
			// Reached on every path, including when no asset or class was available.
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			string details = this.usedObject.ToString();
			if (this.useSelectedData == true)
			{
				// In selected-data mode the summary reads "object: slot = selected data".
				details += ": " + this.classSlot.ToString() + " = " + this.selectedData.ToString();
			}
			else
			{
				for (int i = 0; i < this.changeSlot.Length; i++)
				{
					if (i == 0)
					{
						details += ": " + this.changeSlot[i].ToString();
					}
					else
					{
						details += ", " + this.changeSlot[i].ToString();
					}
				}
			}
			return details;
		}
	}
}
