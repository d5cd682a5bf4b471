/*
 * Schematic node that removes AI ruleset slots from the selected combatants, either all slots or
 * one slot by index. The collect flag is passed to the combatant's AI in both cases. The index is
 * computed once, and any value below -1 skips the combatant loop entirely. Otherwise, each
 * non-null combatant receives exactly one removal call before control moves to the next node.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Remove AI Ruleset Slot", "Removes an AI ruleset slot from a combatant.", "")]
    [NodeInfo("Inventory/AI Ruleset")]
    public class RemoveAIRulesetSlotNode : BaseSchematicNode
    {
        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject =
            new SchematicObjectSelection();

        [EditorHelp("All Slots", "Remove all AI ruleset slots of the combatant.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Slot Index")]
        public bool allSlots = false;

        /// <summary>
        /// Forwarded unchanged to both RemoveAllAIRulesetSlots and RemoveAIRulesetSlot.
        /// </summary>
        [EditorHelp("Collect", "Collect the currently equipped AI ruleset.\nOnly used for combatants of the player group.", "")]
        public bool collect = false;

        /// <summary>
        /// Truncated to int; values below -1 make the node do nothing.
        /// </summary>
        [EditorHelp("Slot Index", "Define the index of the used AI ruleset slot.\nThe first slot is index 0.\nUse -1 to remove the last slot.")]
        [EditorCondition("allSlots", false)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> slotIndex =
            new FloatValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // With allSlots on, -1 only lets execution pass the check below.
            var index = this.allSlots ? -1 : (int)this.slotIndex.GetValue(schematic);
            if (index >= -1)
            {
                var combatants = this.usedObject.GetCombatants(schematic);
                for (var i = 0; i < combatants.Count; i++)
                {
                    if (combatants[i] != null)
                    {
                        if (this.allSlots)
                        {
                            combatants[i].AI.RemoveAllAIRulesetSlots(this.collect);
                        }
                        else
                        {
                            // No bounds check is done here. The index, including -1, goes straight
                            // to RemoveAIRulesetSlot for every combatant.
                            combatants[i].AI.RemoveAIRulesetSlot(index, this.collect);
                        }
                    }
                }
            }

            // Always reached, even when the index was below -1.
            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            return this.usedObject +
                (this.allSlots ? ": All Slots" : ": Slot " + this.slotIndex);
        }
    }
}
