/*
 * Two schematic nodes that act on every IAddRandomStatusBonus object found in their selected data:
 * one adds the configured random status bonus, and the other removes all instanced status bonuses.
 * Both look the objects up with SelectedDataHelper.Get as the delegate passed to GetSelectedData,
 * accept a null result list and null entries, and call the interface method on each remaining
 * object. Neither node has a failure path; both always continue with next, even when nothing was
 * found or changed.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    /// <summary>
    /// Node used to add random status bonuses.
    /// </summary>
    [EditorHelp("Add Random Status Bonus", "Add a random status bonus to an equipment, " +
        "passive ability, combatant, class or anything implementing the " +
        "'IAddRandomStatusBonus' interface stored currently stored in selected data.\n" +
        "Please note that adding a bonus to passive abilities or equipped equipment doesn't " +
        "add the bonus to the combatant they belong to. " +
        "Use a 'Reset Combatant Status' node to update the combatant's status.", "")]
    [NodeInfo("Value/Selected Data", "Inventory/Equipment", "Combatant/Ability",
        "Combatant/Status", "Combatant/Class")]
    public class AddRandomStatusBonusNode : BaseSchematicNode
    {
        /// <summary>
        /// The selected data selection.
        /// </summary>
        public SelectedData<SchematicObjectSelection> selectedData =
            new SelectedData<SchematicObjectSelection>();

        /// <summary>
        /// The random status bonus settings.
        /// </summary>
        [EditorSeparator]
        public RandomStatusBonusSettings randomBonus =
            new RandomStatusBonusSettings();

        /// <summary>
        /// Executes the schematic node.
        /// </summary>
        /// <param name="schematic">Schematic.</param>
        public override void Execute(Schematic schematic)
        {
            // When the bonus settings hold nothing, the selected data is not even read and the
            // node just moves on to next.
            if (this.randomBonus.Has)
            {
                // SelectedDataHelper.Get<IAddRandomStatusBonus> is passed as the delegate that
                // GetSelectedData uses to obtain IAddRandomStatusBonus objects from the stored
                // data.
                List<IAddRandomStatusBonus> bonusable =
                    this.selectedData.GetSelectedData<IAddRandomStatusBonus>(
                        schematic, SelectedDataHelper.Get<IAddRandomStatusBonus>);
                // The result may be null, in which case no object is changed and execution goes
                // straight to next.
                if (bonusable != null)
                {
                    for (int i = 0; i < bonusable.Count; i++)
                    {
                        if (bonusable[i] != null)
                        {
                            // The same randomBonus settings instance is passed to each non-null
                            // object in list order.
                            bonusable[i].AddRandomStatusBonus(this.randomBonus);
                        }
                    }
                }
            }
            // Reached whether or not any bonus was added, because this node has no fail output.
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node details.
        /// </summary>
        /// <returns>The node details.</returns>
        public override string GetNodeDetails()
        {
            // Only the selected data source is shown, not the bonus settings.
            return this.selectedData.ToString();
        }
    }

    /// <summary>
    /// Node used to remove all status bonuses.
    /// </summary>
    [EditorHelp("Remove All Status Bonuses", "Remove all instance status bonuses of an equipment, " +
        "passive ability, combatant, class or anything implementing the " +
        "'IAddRandomStatusBonus' interface stored currently stored in selected data.\n" +
        "This only removes instanced bonuses, e.g. from random status bonuses or from " +
        "bonuses added via the 'Change Equip Status Value' node. " +
        "Please note that removing bonuses from passive abilities or equipped " +
        "equipment doesn't update the status of the combatant they belong to. " +
        "Use a 'Reset Combatant Status' node to update the combatant's status.", "")]
    [NodeInfo("Value/Selected Data", "Inventory/Equipment", "Combatant/Ability",
        "Combatant/Status", "Combatant/Class")]
    public class RemoveAllStatusBonusesNode : BaseSchematicNode
    {
        /// <summary>
        /// The selected data selection.
        /// </summary>
        public SelectedData<SchematicObjectSelection> selectedData =
            new SelectedData<SchematicObjectSelection>();

        /// <summary>
        /// Executes the schematic node.
        /// </summary>
        /// <param name="schematic">Schematic.</param>
        public override void Execute(Schematic schematic)
        {
            // Unlike the add node, there is no settings guard here, so the selected data is always
            // read.
            List<IAddRandomStatusBonus> bonusable =
                this.selectedData.GetSelectedData<IAddRandomStatusBonus>(
                    schematic, SelectedDataHelper.Get<IAddRandomStatusBonus>);
            if (bonusable != null)
            {
                for (int i = 0; i < bonusable.Count; i++)
                {
                    if (bonusable[i] != null)
                    {
                        // Called once on each non-null object; a null list or null entries are
                        // skipped silently.
                        bonusable[i].RemoveAllStatusBonuses();
                    }
                }
            }
            // Always continues with next, whether or not anything was removed.
            schematic.NodeFinished(this.next);
        }

        /// <summary>
        /// Gets the node details.
        /// </summary>
        /// <returns>The node details.</returns>
        public override string GetNodeDetails()
        {
            // Shows the same selected data description as the add node.
            return this.selectedData.ToString();
        }
    }
}
