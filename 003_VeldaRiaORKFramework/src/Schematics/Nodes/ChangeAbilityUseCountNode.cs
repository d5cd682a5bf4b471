/*
 * Changes or resets ability use counts, either for abilities taken from selected data or for every
 * ability of the selected combatants. Two bool fields choose the path: useSelectedData decides
 * where the abilities come from, and reset chooses between resetting by reset type and applying
 * the change value through the float operator. Execute reads the change value once before looping,
 * so every ability or combatant gets the same number, and it finishes with the next node in every
 * case.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Changes/resets the use count of all abilities of a combatant or the ones stored in selected data.
	/// </summary>
	[EditorHelp("Change Ability Use Count", "Changes or resets the use count of abilities of a combatant.", ""), NodeInfo("Combatant/Ability")]
	public class ChangeAbilityUseCountNode : BaseSchematicNode
	{
		/// <summary>
		/// Only used when Use Selected Data is on.
		/// </summary>
		[EditorAutoInit, EditorCondition("useSelectedData", true), EditorEndCondition]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.\nIf disabled, changes/resets all abilities of the defined combatant.", "")]
		public bool useSelectedData = false;
		[EditorHelp("Reset", "Reset abilities to their maximum use count.", ""), EditorSeparator]
		public bool reset = false;
		/// <summary>
		/// Filters which abilities are reset according to their auto reset setting; it is ignored
		/// when Reset is off.
		/// </summary>
		[EditorHelp("Reset Type", "Select which abilities will be reset (based on the 'Auto Reset' setting of the abiltiy):\n- All: Resets all abilities.\n- Battle Start: Resets abilities that are reset on battle start.\n- Battle End: Resets abilities that are reset on battle end.\n- Turn Start: Resets abilities that are reset on turn start.\n- Turn End: Resets abilities that are reset on turn end.", ""), EditorCondition("reset", true)]
		public UseCountResetType resetType = UseCountResetType.All;
		[EditorHelp("Change Value", "The value used to change the use count."), EditorSeparator, EditorElseCondition]
		public FloatValue<SchematicObjectSelection> changeValue = new FloatValue<SchematicObjectSelection>();
		/// <summary>
		/// Decides how the change value is combined with the current use count; it defaults to an
		/// operator built with SetFloatOperator.
		/// </summary>
		[EditorEndCondition]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
		/// <summary>
		/// The editor shows this combatant when selected data is off, or when reset is on, because
		/// a reset in selected data mode still passes a combatant.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Combatant"), EditorCondition("useSelectedData", false), EditorCondition("reset", true), EditorEndCondition]
		public SchematicObjectSelection onObject = new SchematicObjectSelection();


		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that called this node.</param>
		public override void Execute(Schematic schematic)
		{
			if (this.useSelectedData == true)
			{
				List<AbilityShortcut> abilities = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
				if (abilities != null && abilities.Count > 0)
				{
					// In selected data mode the combatant is only looked up for a reset, since
					// ResetUseCount takes it; a plain change passes null.
					Combatant combatant = this.reset == true ? this.onObject.GetCombatant(schematic) : null;
					// When resetting, the change value is never read and this stays 0; otherwise
					// the float is truncated, so 3.9 becomes 3.
					int value = this.reset == true ? 0 : (int) this.changeValue.GetValue(schematic);
					for (int i = 0; i < abilities.Count; i++)
					{
						if (abilities[i] != null)
						{
							if (this.reset == true)
							{
								abilities[i].ResetUseCount(combatant, this.resetType);
							}
							else
							{
								abilities[i].ChangeUseCount(value, this.floatOperator);
							}
						}
					}
				}
			}
			else
			{
				List<Combatant> combatants = this.onObject.GetCombatants(schematic);
				int value = this.reset == true ? 0 : (int) this.changeValue.GetValue(schematic);
				for (int i = 0; i < combatants.Count; i++)
				{
					if (combatants[i] != null)
					{
						if (this.reset == true)
						{
							// Each combatant resets its own ability list by reset type, instead of
							// going through abilities one by one.
							combatants[i].Abilities.ResetUseCounts(this.resetType);
						}
						else
						{
							combatants[i].Abilities.ChangeUseCounts(value, this.floatOperator);
						}
					}
				}
			}
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// For example, selected data with reset on and the All type reads as the data key
			// followed by ": Reset All".
			return (this.useSelectedData == true ? this.selectedData.ToString() : this.onObject.ToString()) + ": " + (this.reset == true ? "Reset " + this.resetType.ToString() : this.floatOperator.ToString() + " " + this.changeValue.ToString());
		}
	}
}
