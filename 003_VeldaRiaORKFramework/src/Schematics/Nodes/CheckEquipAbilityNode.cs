/*
 * Checks whether equipment shortcuts in selected data carry abilities that were added to them,
 * then continues with next on success and with nextFail otherwise. Check tests every pair of
 * non-null equipment and non-null ability with HasAbility, using the ability's level. Needed.One
 * succeeds on the first matching pair. Needed.All fails on the first pair that does not match.
 * When Store Matching is on, no early return happens: every pair is evaluated so that all matching
 * equipment can be written into another selected data. When Store Matching is off, the loops
 * return as soon as the outcome is known.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Equip Ability", "Checks if an ability has been added to an equipment currently stored in selected data.\n" +
		"If the check is valid, 'Success' will be executed, otherwise 'Failed'.\n\n" +
		"Please note: This doesn't check 'Equipment Abilities' set up in the equipment, " +
		"only abilities added using 'Change Equip Ability' nodes.")]
	[NodeInfo("Value/Selected Data", "Inventory/Equipment")]
	public class CheckEquipAbilityNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// storing the equipment.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		[EditorHelp("Needed", "Either all or only one equipment's check must be valid.")]
		public Needed needed = Needed.One;

		[EditorSeparator]
		[EditorTitleLabel("Ability Settings")]
		[EditorHelp("Use Selected Data", "Use an ability stored in selected data.")]
		public bool useSelectedData = false;
		[EditorCondition("useSelectedData", true), EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedDataAbility;
		[EditorElseCondition]
		[EditorEndCondition]
		public AbilitySelection ability = new AbilitySelection();

		[EditorHelp("Store Matching", "Store the matching equipment into different selected data.")]
		[EditorSeparator]
		public bool storeMatching = false;
		[EditorFoldout("Store Selected Data", "The selected data the content will be stored into.")]
		[EditorEndFoldout]
		[EditorCondition("storeMatching", true)]
		[EditorEndCondition]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();

		public override void Execute(Schematic schematic)
		{
			if(this.Check(schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Both branches give the same result for the same input. The store branch just keeps
		/// looping to collect matches instead of returning early.
		/// </summary>
		private bool Check(Schematic schematic)
		{
			List<EquipShortcut> equips = this.selectedData.GetSelectedData(schematic, ORKSelectedDataHelper.GetEquipment);
			if(this.storeMatching == true)
			{
				// first becomes true on any match under Needed.One. firstFail becomes true on any
				// miss under Needed.All. Each flag is only set in its own mode.
				bool first = false;
				bool firstFail = false;
				List<EquipShortcut> matching = new List<EquipShortcut>();
				if(this.useSelectedData == true)
				{
					List<AbilityShortcut> abilities = this.selectedDataAbility.GetSelectedData(schematic, ORKSelectedDataHelper.GetAbilities);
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
										// An equipment is added to matching once for every ability
										// it has. With two matching abilities, the same equipment
										// appears twice in the list.
										if(equips[e].HasAbility(abilities[i].Setting, abilities[i].Level) == true)
										{
											matching.Add(equips[e]);
											if(Needed.One == this.needed)
											{
												first = true;
											}
										}
										else if(this.needed == Needed.All)
										{
											firstFail = true;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					for(int e = 0; e < equips.Count; e++)
					{
						if(equips[e] != null)
						{
							if(equips[e].HasAbility(this.ability.ability.StoredAsset.Settings, this.ability.level) == true)
							{
								matching.Add(equips[e]);
								if(Needed.One == this.needed)
								{
									first = true;
								}
							}
							else if(this.needed == Needed.All)
							{
								firstFail = true;
							}
						}
					}
				}
				// The selected data is only changed when at least one equipment matched. With no
				// matches, its previous content stays.
				if(matching.Count > 0)
				{
					// A Clear change type clears the target instead of storing the matches, but
					// only if something matched.
					if(ListChangeType.Clear == this.dataChange.changeType)
					{
						this.dataChange.Change(null, schematic, true);
					}
					else
					{
						this.dataChange.Change(matching, schematic, true);
					}
				}
				// Example: with Needed.All and two equipment of which one lacks the ability,
				// firstFail is true and the result is false. With Needed.One and no match, first
				// stays false. When there is no equipment or no ability to test, All yields true
				// and One yields false.
				return (this.needed == Needed.All ? !firstFail : first);
			}
			else
			{
				if(this.useSelectedData == true)
				{
					List<AbilityShortcut> abilities = this.selectedDataAbility.GetSelectedData(schematic, ORKSelectedDataHelper.GetAbilities);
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
										// A match only returns early under Needed.One. Under
										// Needed.All the loops go on until a miss or the end.
										bool match = equips[e].HasAbility(abilities[i].Setting, abilities[i].Level);
										if(match == true)
										{
											if(Needed.One == this.needed)
											{
												return true;
											}
										}
										else if(this.needed == Needed.All)
										{
											return false;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					for(int e = 0; e < equips.Count; e++)
					{
						if(equips[e] != null)
						{
							bool match = equips[e].HasAbility(this.ability.ability.StoredAsset.Settings, this.ability.level);
							if(match == true)
							{
								if(Needed.One == this.needed)
								{
									return true;
								}
							}
							else if(this.needed == Needed.All)
							{
								return false;
							}
						}
					}
				}
				// Reached only when no early return happened: all pairs matched (All, so true), no
				// pair matched (One, so false), or there was nothing to test.
				return this.needed == Needed.All;
			}
		}

		public override string GetNodeDetails()
		{
			// Builds text like "<equipment data>: <ability source>". The Needed mode and the
			// storing settings are not shown.
			return this.selectedData.ToString() + ": " + 
				(this.useSelectedData == true ? this.selectedDataAbility.ToString() : this.ability.ToString());
		}
	}
}
