/*
 * Schematic node that applies one AIRulesetSlotSetting to slots of each selected combatant's AI,
 * either to every slot or to a single index. The index is evaluated once per execution. The
 * setting's Use method then receives the combatant and the slot index for each slot that is
 * touched. Control always moves on to the next node afterwards.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Change AI Ruleset Slot", "Changes the currently equipped AI ruleset of a combatant's AI ruleset slot.", "")]
    [NodeInfo("Inventory/AI Ruleset")]
    public class ChangeAIRulesetSlotNode : BaseSchematicNode
    {
        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject =
            new SchematicObjectSelection();

        [EditorHelp("All Slots", "Change all AI ruleset slots of the combatant.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Slot Index")]
        public bool allSlots = false;

        /// <summary>
        /// Truncated to int when read. A value of -1 passes the checks in Execute and is forwarded
        /// unchanged to Use as the slot index.
        /// </summary>
        [EditorHelp("Slot Index", "Define the index of the used AI ruleset slot.\nThe first slot is index 0.\nUnequipping: Use -1 to unequip the first equipped slot.\nEquipping: Use -1 to equip on the first free slot.")]
        [EditorCondition("allSlots", false)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> slotIndex =
            new FloatValue<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("AI Ruleset Settings")]
        public AIRulesetSlotSetting aiRulesetSlot = new AIRulesetSlotSetting();

        public override void Execute(Schematic schematic)
        {
            // When allSlots is on, -1 only serves to pass the range check; the all-slots loop
            // itself uses the real indices 0 to Length - 1.
            var index = this.allSlots ? -1 : (int)this.slotIndex.GetValue(schematic);
            var combatants = this.usedObject.GetCombatants(schematic);

            // Any index below -1 skips every combatant.
            if (index >= -1)
            {
                for (var i = 0; i < combatants.Count; i++)
                {
                    if (combatants[i] != null)
                    {
                        if (this.allSlots)
                        {
                            for (var s = 0; s < combatants[i].AI.AIRulesetSlot.Length; s++)
                            {
                                // With 3 slots, Use runs for indices 0, 1 and 2, always with true
                                // as its third argument.
                                this.aiRulesetSlot.Use(combatants[i], s, true);
                            }
                        }
                        else if (index < combatants[i].AI.AIRulesetSlot.Length)
                        {
                            // Any index below this combatant's slot count reaches Use, including
                            // -1. Larger indices skip only this combatant.
                            this.aiRulesetSlot.Use(combatants[i], index, true);
                        }
                    }
                }
            }

            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            // Ends with the slot setting's own text representation.
            return this.usedObject +
                (this.allSlots ? ": All Slots" : ": Slot " + this.slotIndex) + " " + this.aiRulesetSlot;
        }
    }
}
