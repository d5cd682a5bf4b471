/*
 * Schematic node that removes AI rulesets from the inventories of the selected combatants. It
 * picks one of three modes in priority order: clear every ruleset, remove the rulesets of an AI
 * type (optionally with its sub-types), or remove one selected ruleset. The removal count comes
 * from quantityValue truncated to int, or is -1 when removeAllQuantity is set. Inventories shared
 * by several combatants are processed only once, and the node always finishes by continuing with
 * next.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Remove AI Ruleset", "Removes an AI ruleset from a combatant's inventory.", "")]
    [NodeInfo("Inventory/AI Ruleset")]
    public class RemoveAIRulesetNode : BaseSchematicNode
    {
        [EditorHelp("AI Type", "Select the AI type that will be used.", "")]
        [EditorAutoInit]
        public AssetSelection<AITypeAsset> type;

        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject =
            new SchematicObjectSelection();

        /// <summary>
        /// Checked before the AI type and single-ruleset options, so it overrides both.
        /// </summary>
        [EditorHelp("Remove All", "Removes all AI rulesets from the inventory.", "")]
        [EditorSeparator]
        [EditorTitleLabel("AI Ruleset Settings")]
        public bool removeAll = false;

        [EditorHelp("Use AI Type", "Removes all AI rulesets of a defined AI type.", "")]
        [EditorCondition("removeAll", false)]
        public bool useType = false;

        [EditorHelp("Use Sub-Types", "The sub-types of the defined AI type will also be used.", "")]
        [EditorCondition("useType", true)]
        public bool useSubTypes = false;

        [EditorHelp("AI Ruleset", "Select the AI ruleset that will be removed.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        public AssetSelection<AIRulesetAsset> aiRuleset =
            new AssetSelection<AIRulesetAsset>();

        /// <summary>
        /// Turns the quantity into -1 for both the AI type removal and the single-ruleset removal.
        /// </summary>
        [EditorHelp("Remove All Quantity", "Remove all of the available AI rulesets from the inventory.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Quantity")]
        public bool removeAllQuantity = false;

        [EditorHelp("Quantity", "The quantity of the AI ruleset that will be removed.")]
        [EditorCondition("removeAllQuantity", false)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> quantityValue =
            new FloatValue<SchematicObjectSelection>(1.0f);

        [EditorHelp("Show Notification", "Removing an AI ruleset will display a notification.", "")]
        [EditorSeparator]
        public bool showNotification = true;

        [EditorHelp("Show Console", "Removing an AI ruleset will display a console text.", "")]
        [EditorEndCondition]
        public bool showConsole = true;

        public override void Execute(Schematic schematic)
        {
            var combatants = this.usedObject.GetCombatants(schematic);
            var usedInventories = new List<Inventory>();
            // Stays null unless useType is on and an AI type asset is stored; a null value sends
            // Execute to the single-ruleset branch.
            var aitype = this.useType && this.type.StoredAsset != null ?
                this.type.StoredAsset.Settings : null;

            for (var i = 0; i < combatants.Count; i++)
            {
                // Deduplicates by inventory: two combatants sharing one inventory with quantity 2
                // remove 2 rulesets in total, not 4.
                if (combatants[i] != null && !usedInventories.Contains(combatants[i].Inventory))
                {
                    if (this.removeAll)
                    {
                        // This path skips RemoveAIType and RemoveAccess, so showNotification and
                        // showConsole are not used.
                        combatants[i].Inventory.AIRulesets.Clear();
                        // The cleared list is marked as changed directly after the clear.
                        combatants[i].Inventory.AIRulesets.MarkDataChanged(true);
                    }
                    else if (aitype != null)
                    {
                        // Quantity is computed per inventory: 1.5 becomes 1, or -1 when
                        // removeAllQuantity is on.
                        combatants[i].Inventory.AIRulesets.RemoveAIType(aitype, this.useSubTypes,
                            (this.removeAllQuantity ? -1 : (int)this.quantityValue.GetValue(schematic)),
                            this.showNotification, this.showConsole);
                    }
                    else if (this.aiRuleset.StoredAsset != null)
                    {
                        // This value is both stored in the shortcut and passed to RemoveAccess as
                        // the count.
                        var quantity = this.removeAllQuantity ? -1 : (int)this.quantityValue.GetValue(schematic);
                        combatants[i].Inventory.RemoveAccess(new AIRulesetShortcut(
                            this.aiRuleset.StoredAsset.Settings, quantity),
                            quantity, this.showNotification, this.showConsole);
                    }

                    // Marked as used even when no ruleset asset is stored and nothing was removed.
                    usedInventories.Add(combatants[i].Inventory);
                }
            }

            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            // Shows "All" for removeAll. Otherwise it shows the type or ruleset, followed by ",
            // all" or the quantity setting.
            return this.usedObject +
                ": " + (this.removeAll ? "All" : ((this.useType ? this.type.ToString() : this.aiRuleset.ToString())
                    + (this.removeAllQuantity ? ", all" : ", " + this.quantityValue)));
        }
    }
}
