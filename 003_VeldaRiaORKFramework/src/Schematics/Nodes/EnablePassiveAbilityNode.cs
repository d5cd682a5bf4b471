/*
 * Turns passive abilities from selected data on or off for a combatant by calling SetPassiveState
 * on each non-null ability with the enable flag. An empty list or a missing combatant leaves
 * everything unchanged, and the schematic moves on to the next node either way.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Enables or disables passive abilities stored in selected data.
	/// </summary>
	[EditorHelp("Enable Passive Ability", "Enable or disable passive abilities currently stored in selected data.\nOnly possible for passive abilities that are not 'Always Enabled'.", ""), NodeInfo("Value/Selected Data", "Combatant/Ability")]
	public class EnablePassiveAbilityNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		/// <summary>
		/// Leaving this off makes the node disable the abilities, so disabling is the default
		/// action.
		/// </summary>
		[EditorHelp("Enable", "If enabled, the passive abilities will be enabled.\nIf disabled, the passive abilities will be disabled.", ""), EditorSeparator]
		public bool enable = false;
		[EditorSeparator, EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();


		
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that called this node.</param>
		public override void Execute(Schematic schematic)
		{
			List<AbilityShortcut> list = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
			if (list.Count > 0)
			{
				// The combatant is only looked up once abilities are found, and the same combatant
				// is passed for every ability in the list.
				Combatant combatant = this.usedObject.GetCombatant(schematic);
				if (combatant != null)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] != null)
						{
							list[i].SetPassiveState(combatant, this.enable);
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
			// Only the data key is shown; the enable flag is not part of the details.
			return this.selectedData.ToString();
		}
	}
}
