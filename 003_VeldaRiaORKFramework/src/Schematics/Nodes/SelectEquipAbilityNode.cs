/*
 * Collects the abilities that were added to the equipment shortcuts in selected data and hands
 * them to a selected data change. A Clear change type skips the collecting and just clears the
 * target. With All Abilities, each added ability is filtered by the hidden flag, the ability type,
 * the Useable In setting and the passive rules. Otherwise only abilities matching the node's
 * AbilitySelection are kept. Each ability is kept at most once across all equipment, and the node
 * always continues with next.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Select Equip Ability", "Uses abilities added to equipment (using 'Change Equip Ability' node only) as selected data.")]
	[NodeInfo("Value/Selected Data", "Combatant/Ability", "Inventory/Equipment")]
	public class SelectEquipAbilityNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
		[EditorHelp("All Abilities", "Get all abilities of the combatant.")]
		[EditorSeparator]
		[EditorTitleLabel("Ability Settings")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear), EditorElseCondition]
		[EditorDefaultValue(false)]
		public bool allAbilities = false;

		[EditorHelp("Useable In", "Select where the abilities can be used:\n" +
			"- Field: Useable in the field (i.e. not in battles).\n" +
			"- Battle: Useable in battles (i.e. not in the field).\n" +
			"- Both: Useable in battles and in the field.\n" +
			"- None: Passive abilities.")]
		[EditorCondition("allAbilities", true)]
		public UseableIn useableIn = UseableIn.Both;
		[EditorHelp("Add Passive Toggleable", "Add passive abilities that can be turned on/off.")]
		[EditorCondition("useableIn", UseableIn.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool addPassiveToggleable = false;

		[EditorHelp("Add Hidden Abilities", "Hidden abilities (either via the ability or ability type being hidden) will be added.\n" +
			"If disabled, hidden abilities will be excluded.")]
		public bool addHidden = true;

		[EditorHelp("Limit Ability Type", "Limit the abilities to a defined ability type and it's sub-types.")]
		public bool limitAbilityType = false;
		[EditorHelp("Ability Type", "Select the ability type that will be used to limit the abilities.")]
		[EditorCondition("limitAbilityType", true), EditorAutoInit]
		public AssetSelection<AbilityTypeAsset> abilityType;
		[EditorHelp("Use Sub-Types", "The sub-types of the defined ability type will also be used.")]
		[EditorEndCondition]
		public bool useSubTypes = true;

		[EditorElseCondition]
		[EditorEndCondition]
		public AbilitySelection ability = new AbilitySelection();

		[EditorSeparator]
		[EditorTitleLabel("Equipment Settings")]
		[EditorEndCondition]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			// Clearing does not need equipment, so no selected data is read in this case.
			if(ListChangeType.Clear == this.dataChange.changeType)
			{
				this.dataChange.Change(null, schematic, true);
			}
			else
			{
				List<EquipShortcut> equips = this.selectedData.GetSelectedData(schematic, ORKSelectedDataHelper.GetEquipment);
				// The type filter only applies when All Abilities and Limit Ability Type are both
				// on and an asset is set. Otherwise type stays null, and the check in the filter
				// below always passes.
				AbilityType type = (this.allAbilities && this.limitAbilityType == true && this.abilityType.StoredAsset != null ?
					this.abilityType.StoredAsset.Settings : null);
				List<AbilityShortcut> abilities = new List<AbilityShortcut>();
				// One buffer is reused for each equipment and cleared before it is filled again,
				// so abilities from earlier equipment do not leak into the next one.
				List<AbilityShortcut> equipAbilities = new List<AbilityShortcut>();
				for(int e = 0; e < equips.Count; e++)
				{
					if(equips[e] != null)
					{
						equipAbilities.Clear();
						equips[e].GetAddedAbilities(equipAbilities);
						if(this.allAbilities == true)
						{
							for(int a = 0; a < equipAbilities.Count; a++)
							{
								// All conditions must hold. For example, with Useable In set to
								// Field, a passive ability is only kept if Add Passive Toggleable
								// is on and the ability can be toggled. With Useable In set to
								// None, any ability that passes IsUseable is kept, passive or not.
								// The last condition drops abilities already collected from other
								// equipment.
								if((this.addHidden == true || equipAbilities[a].IsHidden == false) &&
									(type == null || equipAbilities[a].Setting.IsType(type, this.useSubTypes)) &&
									equipAbilities[a].IsUseable(this.useableIn) &&
									(UseableIn.None == this.useableIn || equipAbilities[a].IsPassive == false ||
										(this.addPassiveToggleable == true && equipAbilities[a].IsPassiveToggleable)) &&
									abilities.Contains(equipAbilities[a]) == false)
								{
									abilities.Add(equipAbilities[a]);
								}
							}
						}
						else
						{
							for(int a = 0; a < equipAbilities.Count; a++)
							{
								// Only abilities matching the configured selection are collected,
								// again without duplicates.
								if(this.ability.IsAbility(equipAbilities[a]) == true && abilities.Contains(equipAbilities[a]) == false)
								{
									abilities.Add(equipAbilities[a]);
								}
							}
						}
					}
				}
				// Even an empty list is passed on, so the change type decides what an empty result
				// does to the target.
				this.dataChange.Change(abilities, schematic, true);
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// For a Clear change only the change text is shown, because the equipment and ability
			// settings are not used then.
			return this.dataChange.ToString() + (this.dataChange.IsClear == true ? "" :
				" " + this.selectedData.ToString() + (this.allAbilities ? "all abilities" : this.ability.ToString()));
		}

		/// <summary>
		/// Gives the node the value node color in the editor.
		/// </summary>
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}
}
