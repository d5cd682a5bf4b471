/*
 * Gives each selected combatant temporary abilities. The abilities are either every ability
 * shortcut read from selected data or one shortcut built from the configured ability selection.
 * Each shortcut goes to the temporary settings together with the combatant and the running
 * schematic. The schematic then continues with the next node, however many combatants or abilities
 * were handled.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Add Temporary Ability", "Adds a temporary ability to a combatant.", "")]
	[NodeInfo("Combatant/Ability")]
	public class AddTemporaryAbilityNode : BaseSchematicNode
	{
		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.", ""),
			EditorTitleLabel("Ability Settings")]
		public bool useSelectedData = false;
		[EditorAutoInit, EditorCondition("useSelectedData", true)]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorEndCondition, EditorElseCondition, EditorSeparator]
        public AbilitySelection ability = new AbilitySelection();

		[EditorSeparator]
		public TemporaryAbilitySettings<SchematicObjectSelection> temporarySettings = 
			new TemporaryAbilitySettings<SchematicObjectSelection>();

		[EditorTitleLabel("Combatant"), EditorSeparator]
		public SchematicObjectSelection useObject = new SchematicObjectSelection();

		/// <summary>
		/// Executes this schematic node.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			var combatants = this.useObject.GetCombatants(schematic);

			if (this.useSelectedData == true)
			{
				// Missing or empty selected data skips the whole branch, so no combatant changes.
				// With two combatants and three stored abilities, Add runs six times, each time
				// with its own GetCopy(0) result.
				var abilities = this.selectedData.GetSelectedData<AbilityShortcut>(schematic, ORKSelectedDataHelper.GetAbilities);
				if (abilities != null && abilities.Count > 0)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							for (int aI = 0; aI < abilities.Count; aI++)
							{
								this.temporarySettings.Add(combatants[index], 
									(AbilityShortcut)abilities[aI].GetCopy(0), schematic);
							}
						}
					}
				}
			}
			else
			{
				for (int index = 0; index < combatants.Count; index++)
				{
					if (combatants[index] != null)
					{
						// A new temporary-state shortcut is created for each combatant instead of
						// one being shared across the loop.
						this.temporarySettings.Add(combatants[index], 
							this.ability.CreateShortcut(AbilityState.Temporary), schematic);
					}
				}
			}

            // Every path reaches this line, so the node never halts the schematic even when
            // nothing was added.
            schematic.NodeFinished(this.next);
        }        

        public override string GetNodeDetails()
        {
            return this.useObject + ": " + this.ability.ToString();
        }
    }
}
