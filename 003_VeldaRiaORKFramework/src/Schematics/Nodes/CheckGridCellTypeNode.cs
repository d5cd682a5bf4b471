/*
 * Tests the cells chosen by the cell selection, or the cells of chosen combatants, against a list
 * of grid cell types. It branches to 'next' or 'nextFail' depending on the 'needed' mode. Execute
 * gathers the objects and DoCheck resolves each object to a cell and applies the all-or-one rule.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Check Grid Cell Type", "Checks if a cell (or combatant's cell) matches a defined grid cell type.\n" +
                                        "If the check is valid, 'In Range' will be executed, otherwise 'Out Of Range'.", "")]
    [NodeInfo("Battle/Grid Cell", "Check/Battle")]
    public class CheckGridCellTypeNode : BaseSchematicCheckNode
    {
        [EditorTitleLabel("Cell Object")]
        public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell", SelectedDataOriginType.SelectedData);
        /// <summary>
        /// Decides how DoCheck combines results. With All, every non-null object must resolve to a
        /// cell of a listed type. With One, a single match is enough.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the used cells must be empty.", "")]
        public Needed needed = Needed.All;
        /// <summary>
        /// The array keeps at least one entry (noRemoveCount = 1). A cell passes when
        /// BattleGridHelper.IsCellType accepts it against this array.
        /// </summary>
        [EditorArray("Add Grid Cell Type", "Adds a grid cell type that will be used.", "", "Remove", "Removes the grid cell type.", "",
                     foldoutText = new string[] { "Grid Cell Type", "Select the grid cell type that will be used.", "" }, isCopy = true, isMove = true, noRemoveCount = 1, foldout = true)]
        [EditorHelp("Grid Cell Type", "Select the grid cell type that will be used.", "")]
        public AssetSelection<BattleGridCellTypeAsset>[] gridCellType = new AssetSelection<BattleGridCellTypeAsset>[] { new AssetSelection<BattleGridCellTypeAsset>() };

        public CheckGridCellTypeNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            if (DoCheck(cellObject.GetObjects(schematic)))
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        /// <summary>
        /// Returns early where possible. One returns true on the first match, and All returns false
        /// on the first non-matching object. Example: with All and objects [match, match] the loop
        /// ends with found = true. With [match, miss] it returns false at the second object. An
        /// empty list, or one holding only nulls, gives false in both modes.
        /// </summary>
        private bool DoCheck(List<GameObject> list)
        {
            bool found = false;
            for (int i = 0; i < list.Count; i++)
            {
                // Null entries are skipped, so they neither satisfy nor fail the check.
                if (list[i] != null)
                {
                    BattleGridCellComponent cell = BattleGridHelper.GetCell(list[i]);
                    if (cell != null && BattleGridHelper.IsCellType(cell, gridCellType))
                    {
                        if (Needed.One == needed)
                        {
                            return true;
                        }
                        found = true;
                    }
                    else if (needed == Needed.All)
                    {
                        return false;
                    }
                }
            }
            return found;
        }

        public override string GetNodeDetails()
        {
            return cellObject.ToString();
        }
    }
}
