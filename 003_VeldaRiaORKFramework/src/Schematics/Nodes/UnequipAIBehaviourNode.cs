/*
 * Schematic node that unequips one selected AI behaviour from the AI of each selected combatant,
 * optionally collecting it. Without a stored behaviour asset, no combatants are resolved and the
 * node just moves on to the next one.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Unequip AI Behaviour", "Unequips an AI behaviour from a combatant.", "")]
    [NodeInfo("Inventory/AI Behaviour")]
    public class UnequipAIBehaviourNode : BaseSchematicNode
    {
        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject =
            new SchematicObjectSelection();

        [EditorHelp("AI Behaviour", "Select the AI behaviour that will be unequipped.", "")]
        [EditorSeparator]
        [EditorTitleLabel("AI Behaviour Settings")]
        public AssetSelection<AIBehaviourAsset> aiBehaviour =
            new AssetSelection<AIBehaviourAsset>();

        [EditorHelp("Collect", "Collect the currently equipped AI behaviour.\nOnly used for combatants of the player group.", "")]
        public bool collect = false;

        public override void Execute(Schematic schematic)
        {
            // A missing asset skips the combatant lookup entirely.
            if (this.aiBehaviour.StoredAsset != null)
            {
                var combatants = this.usedObject.GetCombatants(schematic);
                for (var i = 0; i < combatants.Count; i++)
                {
                    if (combatants[i] != null)
                    {
                        // Called for every non-null combatant, whether or not it has this
                        // behaviour equipped. The third argument is always true.
                        combatants[i].AI.UnequipAIBehaviour(this.aiBehaviour.StoredAsset.Settings,
                            this.collect, true);
                    }
                }
            }

            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            // Combatant selection text followed by the behaviour selection.
            return this.usedObject +
                ": " + this.aiBehaviour;
        }
    }
}
