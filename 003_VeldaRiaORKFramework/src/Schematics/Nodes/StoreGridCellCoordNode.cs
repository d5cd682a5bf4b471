/*
 * Reads one grid cell from the selected objects, converts its cube coordinate to a Vector3, and
 * applies it to a Vector3 variable on every selected variable handler. The chosen operator decides
 * how it combines with the current value, with optional normalizing. With no cell found, no
 * variable changes and the node still continues.
 */
using UnityEngine;

using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Store Grid Cell Coord", "Stores a grid cell's coordinates in the grid into a Vector3 variable.", "")]
    [NodeInfo("Battle/Grid Cell", "Value/Variable")]
    public class StoreGridCellCoordNode : BaseSchematicNode
    {
        [EditorTitleLabel("Grid Cell Object")]
        public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell", SelectedDataOriginType.SelectedData);
        [EditorSeparator]
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
        [EditorHelp("Operator", "Defines how the variable will be changed:\n" +
                                "- Add: Adds the value to the current value of the variable.\n" +
                                "- Sub: Subtracts the value from the current value of the variable.\n" +
                                "- Set: Sets the current variable value to the value.\n" +
                                "- Cross: The cross product of the current value (left hand side) and the defined value (right hand side).\n" +
                                "- Min: A new vector created of the smallest values of the current value and the defined value.\n" +
                                "- Max: A new vector created of the largest values of the current value and the defined value.\n" +
                                "- Scale: Multiplies each component of the current value by the same component of the defined value.\n" +
                                "- Project: Projects the current value using the defined value as 'onNormal'.\n" +
                                "- Reflect: Reflects the current value using the defined value as 'inNormal.\n" +
                                "More information on Vector3 operations can be found in the Unity documentation.", "")]
        public Vector3Operator vector3Operator = Vector3Operator.Set;
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool vector3Normalize = false;

        public StoreGridCellCoordNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // GetCell receives the whole object list and yields at most one cell. Objects beyond
            // that cell are not used.
            BattleGridCellComponent cell = BattleGridHelper.GetCell(cellObject.GetObjects(schematic));
            if (cell != null)
            {
                // The cube coordinate becomes a Vector3, the same form the Grid Cell From
                // Coordinate node converts back with CubeCoord.FromVector3.
                Vector3 value = cell.CubeCoord.ToVector3();
                // The key is resolved once, so every handler receives the same variable name.
                var key = variable.key.GetValue(schematic);
                var list = variable.GetHandlers(schematic);
                for (int i = 0; i < list.Count; i++)
                {
                    variable.ChangeVector3(schematic, list[i], key, value, vector3Operator, vector3Normalize);
                }
                // The handler list goes back to the pool only after the loop has finished using
                // it.
                Maki.Pooling.VariableHandlerLists.Add(list);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return cellObject + ": " + variable;
        }
    }
}
