/*
 * Removes the Ability use blocks from every non-null selected combatant, with no choice of ability
 * or scope, and then continues the schematic with the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Clear Ability Reuse", "Clears the ability reuse blocks of a combatant.", "")]
	[NodeInfo("Combatant/Ability")]
	public class ClearAbilityReuseNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection useObject = new SchematicObjectSelection();

        /// <summary>
        /// Executes this schematic node.
        /// </summary>
        /// <param name="schematic">Schematic.</param>
        public override void Execute(Schematic schematic)
        {
			var combatants = this.useObject.GetCombatants(schematic);

			for (int index = 0; index < combatants.Count; index++)
			{
				if (combatants[index] != null)
				{
					// Passes UseBlockType.Ability, the same block type that the block and change
					// reuse nodes work with.
					combatants[index].Battle.ClearUseBlock(UseBlockType.Ability);
				}
			}

            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            // Shows only the combatant selection, because the node has no other settings.
            return this.useObject.ToString();
        }
    }
}
