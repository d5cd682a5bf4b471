/*
 * Lets the player pick grid cells for a user combatant and stores the picked cells, or the
 * combatants on them, into selected data. The node then continues through 'Success'. A clear
 * change, a missing user or an empty cell list end in 'Failed' right away. Otherwise the outcome
 * is decided later by the callback passed to cellSelection.Start.
 */
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Start Grid Cell Selection", "Starts a grid cell selection, allowing the player to select a grid cell similar to target cell selections of abilities/items.\n" +
                                             "The selected cell(s) are stored in selected data, either only the selected cell or cells around it using a battle range template.\n" +
                                             "If a cell was selected, 'Success' will be executed, otherwise (or if no cells are available) 'Failed'.", "")]
    [NodeInfo("Battle/Grid Cell")]
    public class StartGridCellSelectionNode : BaseSchematicCheckNode
    {
        [EditorHelp("Store Combatants", "Store combatants placed on the cells instead of the cells.", "")]
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
        public bool storeCombatants = false;
        [EditorEndFoldout]
        public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>("cell", SelectedDataOriginType.SelectedData);
        [EditorFoldout("User (Combatant)", "Define the combatant who'll be the user of the cell selection.\n" +
                                           "A user is required, the cell selection will otherwise fail.")]
        [EditorEndFoldout]
        [EditorCondition("dataChange.changeType", ListChangeType.Clear)]
        [EditorElseCondition]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorFoldout("Grid Cells", "Define the grid cells that will be available for selection.")]
        [EditorEndFoldout]
        public SchematicObjectSelection cellObject = new SchematicObjectSelection();
        [EditorFoldout("Cell Selection", "Define the settings for the cell selection.\n" +
                                         "The selection will use the same cell highlights as a target cell selection.")]
        [EditorEndFoldout]
        [EditorEndCondition]
        public GridCustomCellSelectionSettings cellSelection = new GridCustomCellSelectionSettings();

        public StartGridCellSelectionNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // Tracks whether the asynchronous selection began. If it did, the callback alone
            // finishes the node, so the fail branch below must not run as well.
            bool started = false;
            if (dataChange.IsClear)
            {
                // Clearing leaves started false, so the clear path also ends through 'nextFail'.
                dataChange.Change(null, schematic, true);
            }
            else
            {
                // Only the single combatant from GetCombatant is used, so a selection with several
                // combatants still has one user.
                var user = usedObject.GetCombatant(schematic);
                if (user != null)
                {
                    var list = cellObject.GetObjects(schematic);
                    // Cells are resolved before the object list goes back to the pool on the next
                    // line. list must not be used afterwards.
                    var cells = BattleGridHelper.GetCells(list);
                    Maki.Pooling.GameObjectLists.Add(list);
                    // With no cells there is nothing to select, and started stays false.
                    if (cells.Count > 0)
                    {
                        started = true;
                        // Runs when the selection ends. A null or empty result finishes with
                        // 'nextFail'.
                        NotifyCellList callback = delegate(List<BattleGridCellComponent> cells2)
                        {
                            if (cells2 == null || cells2.Count == 0)
                            {
                                schematic.NodeFinished(nextFail);
                            }
                            else
                            {
                                if (storeCombatants)
                                {
                                    // Combatants from all picked cells are appended into one list
                                    // through the ref parameter.
                                    var combatants = new List<Combatant>();
                                    for (int i = 0; i < cells2.Count; i++)
                                    {
                                        cells2[i].GetCombatants(ref combatants, null);
                                    }
                                    dataChange.Change(combatants, schematic, true);
                                }
                                else
                                {
                                    dataChange.Change(cells2, schematic, true);
                                }
                                // Success finishes only after the selected data has been written.
                                schematic.NodeFinished(next);
                            }
                        };
                        // The node stays unfinished until the callback runs.
                        cellSelection.Start(user, cells, callback);
                    }
                }
            }
            // Covers every path that did not start a selection: clear, no user, or no cells.
            if (!started)
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            return dataChange + (dataChange.IsClear ? "" : " " + cellObject);
        }
    }
}
