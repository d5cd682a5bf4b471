/*
 * Schematic node that removes AI behaviours from the inventories of the selected combatants. It
 * uses one of three modes, checked in this order: clear all behaviours, remove those of an AI type
 * (optionally with its sub-types), or remove one selected behaviour. The quantity is read from
 * quantityValue and truncated to int, or is -1 when removeAllQuantity is on. Each inventory is
 * processed once even when several combatants share it. Control always continues with the next
 * node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Remove AI Behaviour", "Removes an AI behaviour from a combatant's inventory.", "")]
    [NodeInfo("Inventory/AI Behaviour")]
    public class RemoveAIBehaviourNode : BaseSchematicNode
    {
        [EditorHelp("AI Type", "Select the AI type that will be used.", "")]
        [EditorAutoInit]
        public AssetSelection<AITypeAsset> type;

        [EditorTitleLabel("Combatant Settings")]
        public SchematicObjectSelection usedObject =
            new SchematicObjectSelection();

        /// <summary>
        /// Takes priority over both the AI type and the single-behaviour options in Execute.
        /// </summary>
        [EditorHelp("Remove All", "Removes all AI rulesets from the inventory.", "")]
        [EditorSeparator]
        [EditorTitleLabel("AI Behaviour Settings")]
        public bool removeAll = false;

        [EditorHelp("Use AI Type", "Removes all AI behaviours of a defined AI type.", "")]
        [EditorCondition("removeAll", false)]
        public bool useType = false;

        [EditorHelp("Use Sub-Types", "The sub-types of the defined AI type will also be used.", "")]
        [EditorCondition("useType", true)]
        public bool useSubTypes = false;

        [EditorHelp("AI Behaviour", "Select the AI behaviour that will be removed.", "")]
        [EditorElseCondition]
        [EditorEndCondition]
        public AssetSelection<AIBehaviourAsset> aiBehaviour =
            new AssetSelection<AIBehaviourAsset>();

        /// <summary>
        /// Replaces the quantity with -1 in both the AI type removal and the single-behaviour
        /// removal.
        /// </summary>
        [EditorHelp("Remove All Quantity", "Remove all of the available AI behaviours from the inventory.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Quantity")]
        public bool removeAllQuantity = false;

        [EditorHelp("Quantity", "The quantity of the AI behaviour that will be removed.")]
        [EditorCondition("removeAllQuantity", false)]
        [EditorEndCondition]
        public FloatValue<SchematicObjectSelection> quantityValue =
            new FloatValue<SchematicObjectSelection>(1.0f);

        [EditorHelp("Show Notification", "Removing an AI behaviour will display a notification.", "")]
        [EditorSeparator]
        public bool showNotification = true;

        [EditorHelp("Show Console", "Removing an AI behaviour will display a console text.", "")]
        [EditorEndCondition]
        public bool showConsole = true;

        public override void Execute(Schematic schematic)
        {
            var combatants = this.usedObject.GetCombatants(schematic);
            var usedInventories = new List<Inventory>();
            // Null when useType is off or no AI type asset is stored; Execute then falls through
            // to the single-behaviour branch.
            var aitype = this.useType && this.type.StoredAsset != null ?
                this.type.StoredAsset.Settings : null;

            for (var i = 0; i < combatants.Count; i++)
            {
                // Shared inventories are handled once, so two combatants on one inventory with
                // quantity 1 lose one behaviour in total, not two.
                if (combatants[i] != null && !usedInventories.Contains(combatants[i].Inventory))
                {
                    if (this.removeAll)
                    {
                        // Clearing bypasses RemoveAIType and RemoveAccess, so the notification and
                        // console flags play no part in this mode.
                        combatants[i].Inventory.AIBehaviours.Clear();
                        // The change is flagged explicitly right after the clear.
                        combatants[i].Inventory.AIBehaviours.MarkDataChanged(true);
                    }
                    else if (aitype != null)
                    {
                        // The quantity is evaluated per inventory: for example 3.9 becomes 3, and
                        // removeAllQuantity gives -1.
                        combatants[i].Inventory.AIBehaviours.RemoveAIType(aitype, this.useSubTypes,
                            (this.removeAllQuantity ? -1 : (int)this.quantityValue.GetValue(schematic)),
                            this.showNotification, this.showConsole);
                    }
                    else if (this.aiBehaviour.StoredAsset != null)
                    {
                        // The same value is used twice: once inside the shortcut and once as the
                        // count passed to RemoveAccess.
                        var quantity = this.removeAllQuantity ? -1 : (int)this.quantityValue.GetValue(schematic);
                        combatants[i].Inventory.RemoveAccess(new AIBehaviourShortcut(
                            this.aiBehaviour.StoredAsset.Settings, quantity),
                            quantity, this.showNotification, this.showConsole);
                    }

                    // The inventory is recorded even if no branch ran because nothing was
                    // selected.
                    usedInventories.Add(combatants[i].Inventory);
                }
            }

            schematic.NodeFinished(this.next);
        }

        public override string GetNodeDetails()
        {
            // Shows "All" when removeAll is on. Otherwise it shows the type or behaviour name,
            // then ", all" or the quantity setting.
            return this.usedObject +
                ": " + (this.removeAll ? "All" : ((this.useType ? this.type.ToString() : this.aiBehaviour.ToString())
                    + (this.removeAllQuantity ? ", all" : ", " + this.quantityValue)));
        }
    }
}
