/*
 * Adds abilities to equipment shortcuts held in selected data, or removes them, and then always
 * continues with the next node. The abilities come either from ability shortcuts in a second
 * selected data or from the node's AbilitySelection. Every non-null equipment is paired with every
 * non-null ability. Nothing changes when no equipment is found, or when the chosen ability source
 * is empty or unset.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Equip Ability", "Adds or removes an ability to/from an equipment currently stored in selected data.\n" +
		"The abilities added to an equipment are available to a combatant while having the equipment equipped.\n\n" +
		"Please note: These abilities are not the same as 'Equipment Abilities' set up in the equipment's settings.\n" +
		"These abilities can't be learned by the combatant, but they can be leveled up. " +
		"Equipment abilities set up in the equipment can be learned by the combatant but can't be leveled up (while not learned).")]
	[NodeInfo("Value/Selected Data", "Inventory/Equipment")]
	public class ChangeEquipAbilityNode : BaseSchematicNode
	{
		/// <summary>
		/// storing the equipment.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Ability Settings")]
		[EditorHelp("Use Selected Data", "Use an ability stored in selected data.")]
		public bool useSelectedData = false;
		[EditorCondition("useSelectedData", true), EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedDataAbility;
		[EditorElseCondition]
		[EditorEndCondition]
		public AbilitySelection ability = new AbilitySelection();

		[EditorHelp("Add/Remove", "If enabled, the ability will be added to the equipment.\n" +
			"Adding the same ability with a higher level will increase the level of the already added ability. " +
			"Adding the same level is only possible for passive abilities, active abilities will not be added again.\n" +
			"If disabled, the ability will be removed (the level will be ignored in this case, i.e. any level will be removed).")]
		public bool addAbility = true;

		public override void Execute(Schematic schematic)
		{
			// Equipment is resolved first. If this returns null or an empty list, both ability
			// branches are skipped and the node only finishes.
			List<EquipShortcut> equips = this.selectedData.GetSelectedData(schematic, ORKSelectedDataHelper.GetEquipment);
			if(equips != null && equips.Count > 0)
			{
				if(this.useSelectedData == true)
				{
					List<AbilityShortcut> abilities = this.selectedDataAbility.GetSelectedData(schematic, ORKSelectedDataHelper.GetAbilities);
					// An empty or missing ability list in selected data leaves all equipment
					// untouched.
					if(abilities != null && abilities.Count > 0)
					{
						for(int e = 0; e < equips.Count; e++)
						{
							if(equips[e] != null)
							{
								for(int i = 0; i < abilities.Count; i++)
								{
									if(abilities[i] != null)
									{
										if(this.addAbility == true)
										{
											// The stored ability shortcut is passed as it is,
											// keeping its own level.
											equips[e].AddAbility(abilities[i]);
										}
										else
										{
											// Removal goes by the ability's Setting only, so the
											// shortcut's level plays no part and any level of that
											// ability is removed.
											equips[e].RemoveAbility(abilities[i].Setting);
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// Without an assigned ability asset there is nothing to add or remove, so the
					// loop is skipped.
					if(this.ability.ability.StoredAsset != null)
					{
						for(int e = 0; e < equips.Count; e++)
						{
							if(equips[e] != null)
							{
								if(this.addAbility == true)
								{
									// A new AbilityShortcut is built for each equipment, at the
									// configured level and in the Equipment state. This means no
									// two equipment shortcuts share one ability instance.
									equips[e].AddAbility(new AbilityShortcut(
										this.ability.ability.StoredAsset.Settings, this.ability.level,
										AbilityState.Equipment));
								}
								else
								{
									// As in the selected data branch, only the ability settings
									// identify what is removed, so the level is ignored.
									equips[e].RemoveAbility(this.ability.ability.StoredAsset.Settings);
								}
							}
						}
					}
				}
			}
			// This is reached on every path, including when nothing was changed.
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Builds text like "<equipment data>: Add <ability>" or "...: Remove ...", depending
			// on which ability source is active.
			return this.selectedData.ToString() + (this.addAbility == true ? ": Add " : ": Remove ") +
				(this.useSelectedData == true ? this.selectedDataAbility.ToString() : this.ability.ToString());
		}
	}
}
