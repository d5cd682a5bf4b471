/*
 * Schematic node that appends the configured AI ruleset slot settings to the AI of each selected
 * combatant. Control then passes to the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Add AI Ruleset Slot", "Adds AI ruleset slots to a combatant.", "")]
    [NodeInfo("Inventory/AI Ruleset")]
    public class AddAIRulesetSlotNode : BaseSchematicNode
    {
        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject =
            new SchematicObjectSelection();

        /// <summary>
        /// Each combatant receives this whole array in a single AddAIRulesetSlots call.
        /// </summary>
        [EditorArray("Add AI Ruleset Slot",
            "Adds a slot to equip an AI ruleset to this combatant.", "",
            "Remove", "Removes this AI ruleset slot.", "", isMove = true, isCopy = true, foldout = true,
            foldoutText = new string[] { "AI Ruleset Slot", "Define the AI ruleset that will be used.", "" })]
        public AIRulesetSlotSetting[] aiRulesetSlot = new AIRulesetSlotSetting[0];

        public override void Execute(Schematic schematic)
        {
            // With an empty array, the combatants are not even resolved and the node just
            // finishes.
            if (this.aiRulesetSlot.Length != 0)
            {
                var combatants = this.usedObject.GetCombatants(schematic);
                for (var i = 0; i < combatants.Count; i++)
                {
                    if (combatants[i] != null)
                    {
                        // Unlike the inventory nodes, there is no deduplication here. Every
                        // non-null entry in the combatant list gets its own call.
                        combatants[i].AI.AddAIRulesetSlots(aiRulesetSlot);
                    }
                }
            }

            // Runs whether or not slots were added.
            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }
    }
}
