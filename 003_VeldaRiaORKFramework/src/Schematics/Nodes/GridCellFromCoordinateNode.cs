/*
 * Looks up a battle grid cell by a cube coordinate given as a Vector3 and writes that cell's game
 * object, or the combatants on it, into selected data. It can also clear the selected data
 * instead. The node always continues through 'next', even when no cell is found.
 */
using UnityEngine;


using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Grid Cell From Coordinate", "Stores a cell (or combatants on the cell) into selected data based on a Vector3 value as the cell's coordinates in the grid.", "")]
    [NodeInfo("Battle/Grid Cell", "Value/Variable")]
    public class GridCellFromCoordinateNode : BaseSchematicNode
    {
        [EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
        [EditorEndFoldout]
        public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>("cell", SelectedDataOriginType.SelectedData);
        [EditorHelp("Store Combatant", "Store the combatant placed on the cell instead of the cell.", "")]
        [EditorSeparator]
        [EditorCondition("dataChange.changeType", ListChangeType.Clear)]
        [EditorElseCondition]
        public bool storeCombatant = false;
        [EditorSeparator]
        [EditorTitleLabel("Coordinate in Grid")]
        [EditorEndCondition]
        public Vector3Value<SchematicObjectSelection> coordinate = new Vector3Value<SchematicObjectSelection>();

        public GridCellFromCoordinateNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // A clear change ignores the coordinate and the grid entirely.
            if (dataChange.IsClear)
            {
                dataChange.Change(null, schematic, true);
            }
            else if (ORK.Battle.Grid != null)
            {
                // The Vector3 is converted to a cube coordinate before the lookup. A coordinate
                // outside the grid yields null and leaves the data untouched.
                BattleGridCellComponent cell = ORK.Battle.Grid.GetCell(CubeCoord.FromVector3(coordinate.GetValue(schematic)));
                if (cell != null)
                {
                    if (storeCombatant)
                    {
                        // A new list is filled through the ref parameter. A cell with no
                        // combatants stores an empty list rather than skipping the change.
                        var combatants = new System.Collections.Generic.List<Combatant>();
                        cell.GetCombatants(ref combatants, null);
                        dataChange.Change(combatants, schematic, true);
                    }
                    else
                    {
                        dataChange.Change(cell.gameObject, schematic, true);
                    }
                }
            }

            // Reached on every path, so this node never fails.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return dataChange + ": " + coordinate;
        }
    }
}
