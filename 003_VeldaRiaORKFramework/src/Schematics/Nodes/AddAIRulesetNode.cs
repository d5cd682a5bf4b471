/*
 * Schematic node that adds AI rulesets to the inventories of the selected combatants. It adds
 * either every ruleset of a chosen AI type or one chosen ruleset, in a configured quantity.
 * Execute resolves the combatant list and decides once whether the type path applies. It then
 * walks the list, skipping null entries and inventories it has already handled. When the loop
 * ends, it always hands control to the next node. GetNodeDetails builds the editor summary from
 * the same settings.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Add AI Ruleset", "Adds an AI ruleset to a combatant's inventory.", "")]
    [NodeInfo("Inventory/AI Ruleset")]
    public class AddAIRulesetNode : BaseSchematicNode
    {
        /// <summary>
        /// Only read when useType is enabled; if its stored asset is null, Execute falls back to
        /// the single-ruleset path.
        /// </summary>
        [EditorHelp("AI Type", "Select the AI type that will be used.", "")]
        [EditorAutoInit]
        public AssetSelection<AITypeAsset> type;

        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject =
            new SchematicObjectSelection();

        [EditorHelp("Use AI Type", "Add all AI rulesets of a defined AI type.", "")]
        [EditorSeparator]
        [EditorTitleLabel("AI Ruleset Settings")]
        public bool useType = false;

        [EditorHelp("Use Sub-Types", "The sub-types of the defined AI type will also be used.", "")]
        [EditorCondition("useType", true)]
        public bool useSubTypes = false;

        [EditorHelp("AI Ruleset", "Select the AI ruleset that will be added.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        public AssetSelection<AIRulesetAsset> aiRuleset =
            new AssetSelection<AIRulesetAsset>();

        [EditorSeparator]
        [EditorHelp("Quantity", "The quantity of the AI ruleset that will be added.")]
        public FloatValue<SchematicObjectSelection> quantityValue =
            new FloatValue<SchematicObjectSelection>(1.0f);

        [EditorHelp("Show Notification", "Adding an AI ruleset will display a notification.", "")]
        [EditorSeparator]
        public bool showNotification = true;

        [EditorHelp("Show Console", "Adding an AI ruleset will display a console text.", "")]
        public bool showConsole = true;

        public override void Execute(Schematic schematic)
        {
            var combatants = this.usedObject.GetCombatants(schematic);
            var usedInventories = new List<Inventory>();
            // Resolved once before the loop. It stays null when useType is off or no AI type asset
            // is stored, which sends every combatant to the single-ruleset branch instead.
            var aitype = this.useType && this.type.StoredAsset != null ?
                this.type.StoredAsset.Settings : null;

            for (var i = 0; i < combatants.Count; i++)
            {
                // Several combatants can share one inventory, so each inventory is handled once.
                // With two combatants on the same inventory and a quantity of 1, the ruleset is
                // added once, not twice.
                if (combatants[i] != null && !usedInventories.Contains(combatants[i].Inventory))
                {
                    if (aitype != null)
                    {
                        // The quantity is evaluated again for each combatant and truncated by the
                        // int cast, so 2.7 adds 2 and 0.9 adds 0.
                        combatants[i].Inventory.AIRulesets.AddAIType(aitype, this.useSubTypes,
                            (int)this.quantityValue.GetValue(schematic), this.showNotification, this.showConsole);
                    }
                    else if (this.aiRuleset.StoredAsset != null)
                    {
                        // The shortcut carries the ruleset settings and the truncated quantity;
                        // the last argument passed to AddAccess is always true.
                        combatants[i].Inventory.AddAccess(new AIRulesetShortcut(this.aiRuleset.StoredAsset.Settings,
                            (int)this.quantityValue.GetValue(schematic)), this.showNotification, this.showConsole, true);
                    }

                    // The inventory is recorded even when neither branch ran, for example when no
                    // ruleset asset is stored.
                    usedInventories.Add(combatants[i].Inventory);
                }
            }

            // Reached whether or not anything was added, so the schematic always continues with
            // next.
            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            // Shows the AI type when useType is on, otherwise the ruleset, followed by the
            // quantity setting.
            return this.usedObject +
                ": " + (this.useType ? this.type.ToString() : this.aiRuleset.ToString()) +
                ", " + this.quantityValue;
        }
    }
}
