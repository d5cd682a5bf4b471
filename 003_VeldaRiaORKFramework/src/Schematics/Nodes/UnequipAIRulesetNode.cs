/*
 * Unequips a selected AI ruleset from each non-null combatant picked by the object selection,
 * calling that combatant's AI with the ruleset settings and the collect flag. Without a ruleset
 * asset no combatant is touched, and the node always continues on next.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Unequip AI Ruleset", "Unequips an AI ruleset from a combatant.", "")]
    [NodeInfo("Inventory/AI Ruleset")]
    public class UnequipAIRulesetNode : BaseSchematicNode
    {
        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        [EditorHelp("AI Ruleset", "Select the AI ruleset that will be unequipped.", "")]
        [EditorSeparator]
        [EditorTitleLabel("AI Ruleset Settings")]
        public AssetSelection<AIRulesetAsset> aiRuleset = new AssetSelection<AIRulesetAsset>();
        
        /// <summary>
        /// Passed straight to UnequipAIRuleset as its second argument for every combatant.
        /// </summary>
        [EditorHelp("Collect", 
            "Collect the currently equipped AI ruleset.\n" +
            "Only used for combatants of the player group.", "")]
        public bool collect = false;
        
        public override void Execute(Schematic schematic)
        {
            // Checked before the combatants are resolved, so an unset ruleset skips the lookup
            // entirely.
            if (aiRuleset.StoredAsset != null)
            {
                List<Combatant> list = usedObject.GetCombatants(schematic);
                
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        list[i].AI.UnequipAIRuleset(
                            aiRuleset.StoredAsset.Settings, collect, true);
                    }
                }
            }
            schematic.NodeFinished(next);
        }
        
        public override string GetNodeDetails()
        {
            // Shows the combatant selection and the ruleset, but not the collect flag.
            return usedObject + ": " + aiRuleset;
        }
    }
}
