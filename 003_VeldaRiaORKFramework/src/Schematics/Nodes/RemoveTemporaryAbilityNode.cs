/*
 * Removes temporary abilities from each selected combatant in one of three modes, checked in
 * order: all of them, the ones stored in selected data, or one configured ability asset. The all
 * flag takes precedence, so a selected-data setting left on has no effect while all is set. Null
 * combatants are skipped, and the schematic continues with the next node afterwards.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Remove Temporary Ability", "Removes a temporary ability from a combatant.", "")]
	[NodeInfo("Combatant/Ability")]
	public class RemoveTemporaryAbilityNode : BaseSchematicNode
	{
		[EditorHelp("Remove All", "All temporary abilities will be removed.", ""),
			EditorTitleLabel("Ability Settings")]
		public bool all = false;
		/// <summary>
		/// Shown in the editor only while all is off.
		/// </summary>
		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.", ""),
			EditorCondition("all", false), EditorDefaultValue(false)]
		public bool useSelectedData = false;
		[EditorAutoInit, EditorCondition("useSelectedData", true)]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorHelp("Ability", "Select the ability that will be removed from the temporary abilities.", ""),
			EditorSeparator, EditorEndCondition(2), EditorElseCondition]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();

		[EditorTitleLabel("Combatant"), EditorSeparator]
		public SchematicObjectSelection useObject = new SchematicObjectSelection();

		/// <summary>
		/// Executes this schematic node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			var combatants = this.useObject.GetCombatants(schematic);

			// With all set, ClearTemporaryAbilities is called per combatant, and neither selected
			// data nor the asset is read.
			if (this.all == true)
			{
				for (int index = 0; index < combatants.Count; index++)
				{
					if (combatants[index] != null)
					{
						combatants[index].Abilities.ClearTemporaryAbilities();
					}
				}
			}
			else if (this.useSelectedData == true)
			{
				var abilities = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
				if (abilities != null && abilities.Count > 0)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							for (int aI = 0; aI < abilities.Count; aI++)
							{
								// Each shortcut's Setting names the temporary ability to remove,
								// once per combatant and ability.
								combatants[index].Abilities.RemoveTemporaryAbility(abilities[aI].Setting);
							}
						}
					}
				}
			}
			else
			{
				// Without a stored asset no combatant is visited, but the node still finishes.
				if (this.ability.StoredAsset != null)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							combatants[index].Abilities.RemoveTemporaryAbility(this.ability.StoredAsset.Settings);
						}
					}
				}
			}

			schematic.NodeFinished(this.next);
		}        

		public override string GetNodeDetails()
		{
			// Shows ": All" when all is set, otherwise the ability selection.
			return this.useObject + (this.all == true ? ": All" : ": " + this.ability.ToString());
		}
	}
}
