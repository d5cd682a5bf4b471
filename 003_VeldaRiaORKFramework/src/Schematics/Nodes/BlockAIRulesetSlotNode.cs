/*
 * Schematic node that sets or clears the Blocked flag on AI ruleset slots of the selected
 * combatants. It acts on every slot, on one index, or on the last slot when the index is -1.
 * Execute computes the index once and applies the same flag value to each non-null combatant. An
 * index that is out of range for a combatant leaves that combatant untouched instead of failing.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Block AI Ruleset Slot", "Blocks an AI ruleset slot of a combatant.\nAI rulesets of blocked slots are not used.", "")]
    [NodeInfo("Inventory/AI Ruleset")]
    public class BlockAIRulesetSlotNode : BaseSchematicNode
    {
        /// <summary>
        /// The same node blocks and unblocks: Blocked is simply set to this value.
        /// </summary>
        [EditorHelp("Block/Unblock", "If enabled, the AI ruleset slot will be blocked.\nIf disabled, the AI ruleset slot will be unblocked.", "")]
        public bool block = false;

        [EditorSeparator]
        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject =
            new SchematicObjectSelection();

        [EditorHelp("All Slots", "Block all AI ruleset slots of the combatant.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Slot Index")]
        public bool allSlots = false;

        /// <summary>
        /// Truncated to int when read; any result below -1 makes the node skip all combatants.
        /// </summary>
        [EditorHelp("Slot Index", "Define the index of the used AI ruleset slot.\nThe first slot is index 0.\nUse -1 to block the last slot.")]
        [EditorCondition("allSlots", false)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> slotIndex =
            new FloatValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            // allSlots forces -1 so that the range check below passes. Because the allSlots branch
            // is tested first, this forced -1 never reaches the last-slot case.
            var index = this.allSlots ? -1 : (int)this.slotIndex.GetValue(schematic);
            var combatants = this.usedObject.GetCombatants(schematic);

            // An index such as -2 changes nothing, but the node still continues to next.
            if (index >= -1)
            {
                for (var i = 0; i < combatants.Count; i++)
                {
                    if (combatants[i] != null)
                    {
                        if (this.allSlots)
                        {
                            // Every slot gets the same flag, so a mix of blocked and unblocked
                            // slots becomes uniform.
                            for (var s = 0; s < combatants[i].AI.AIRulesetSlot.Length; s++)
                            {
                                combatants[i].AI.AIRulesetSlot[s].Blocked = this.block;
                            }
                        }
                        else if (index == -1)
                        {
                            // A combatant with no slots is skipped, rather than indexing at Length
                            // - 1 = -1.
                            if (combatants[i].AI.AIRulesetSlot.Length > 0)
                            {
                                // With 3 slots, -1 resolves to index 2, the last one.
                                combatants[i].AI.AIRulesetSlot[combatants[i].AI.AIRulesetSlot.Length - 1].Blocked = this.block;
                            }
                        }
                        else if (index < combatants[i].AI.AIRulesetSlot.Length)
                        {
                            // Reached only for 0 or above. An index of 5 on a combatant with 3
                            // slots leaves it unchanged, while other combatants with more slots
                            // are still changed.
                            combatants[i].AI.AIRulesetSlot[index].Blocked = this.block;
                        }
                    }
                }
            }

            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            // For example "X: Block Slot 2" or "X: Unblock All Slots", where X is the combatant
            // selection text.
            return this.usedObject +
                (this.block ? ": Block" : ": Unblock") +
                (this.allSlots ? " All Slots" : " Slot " + this.slotIndex);
        }
    }
}
