/*
 * Sets or lifts ability reuse blocks on each selected combatant. The abilities come from selected
 * data or from one ability asset. For each ability, the remove flag chooses between two actions:
 * removing the Ability use block by ID, or applying the configured reuse settings for that ID.
 * Null combatants are skipped, and the schematic moves on to the next node afterwards.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Block Ability Reuse", "Blocks a defined ability's reuse for a defined amount of turns or time, or removes the reuse block from a combatant.", "")]
	[NodeInfo("Combatant/Ability")]
	public class BlockAbilityReuseNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection();

		[EditorHelp("Use Selected Data", "Use abilities stored in selected data.", ""),
			EditorSeparator, EditorTitleLabel("Ability Settings")]
		public bool useSelectedData = false;
		[EditorAutoInit, EditorCondition("useSelectedData", true)]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorHelp("Ability", "Select the ability that will be used.", ""),
			EditorSeparator, EditorEndCondition, EditorElseCondition]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();

		/// <summary>
		/// When this is set, the editor hides the reuse settings below and Execute never reads
		/// them.
		/// </summary>
		[EditorHelp("Remove", "Remove the current reuse block."), EditorSeparator]
		public bool remove = false;
		[EditorCondition("remove", false), EditorEndCondition]
		public ReuseSettings<SchematicObjectSelection> reuse = new ReuseSettings<SchematicObjectSelection>();

        /// <summary>
        /// Executes this schematic node.
        /// </summary>
        /// <param name="schematic">Schematic.</param>
        public override void Execute(Schematic schematic)
        {
            var combatants = this.useObject.GetCombatants(schematic);

			if (this.useSelectedData == true)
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
								// The flag is fixed for the whole run, so one execution either
								// removes blocks for all listed abilities or sets them for all,
								// never a mix.
								if (this.remove == true)
								{
									combatants[index].Battle.RemoveUseBlock(UseBlockType.Ability, abilities[aI].ID);
								}
								else
								{
									this.reuse.SetAbility(combatants[index], abilities[aI].ID, schematic);
								}
							}
						}
					}
				}
			}
			else
			{	
				// Without a stored asset no combatant is visited, but the node still finishes and
				// passes control on.
				if (this.ability.StoredAsset != null)
				{
					for (int index = 0; index < combatants.Count; index++)
					{
						if (combatants[index] != null)
						{
							if (this.remove == true)
							{
								combatants[index].Battle.RemoveUseBlock(UseBlockType.Ability, this.ability.StoredAsset.Settings.ID);
							}
							else
							{
								this.reuse.SetAbility(combatants[index], this.ability.StoredAsset.Settings.ID, schematic);
							}
						}
					}
				}
			}

			schematic.NodeFinished(this.next);
        }        

        public override string GetNodeDetails()
        {
			// Shows the selected data in selected-data mode and the chosen ability otherwise.
			return this.useObject + ": " + (this.useSelectedData == true ? this.selectedData.ToString() : this.ability.ToString());
        }
    }
}
