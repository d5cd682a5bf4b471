/*
 * Clears the cell type overrides of the current battle grid, or of every BattleGridComponent found
 * on the selected game objects, then continues through 'next'. Overrides are set per cell
 * elsewhere; this only resets them.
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
    [EditorHelp("Reset Grid Cell Types", "Resets all grid cell type overides of the current battle's grid or a grid on a defined game object.\n" +
                                         "The 'Change Grid Cell Type' node can be used to override or reset the cell types of individual cells.", "")]
    [NodeInfo("Battle/Grid Cell")]
    public class ResetBattleGridNode : BaseSchematicNode
    {
        [EditorHelp("Use Game Object", "Use a grid attached to a defined game object instead of the current battle's grid.", "")]
        [EditorTitleLabel("Game Object")]
        public bool useObject = false;
        [EditorAutoInit]
        [EditorEndCondition]
        [EditorCondition("useObject", true)]
        public SchematicObjectSelection onObject = null;

        public ResetBattleGridNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // Each selected object is handled on its own. Null objects and objects without a grid
            // component are skipped without failing.
            if (useObject)
            {
                List<GameObject> objs = onObject.GetObjects(schematic);
                for (int i = 0; i < objs.Count; i++)
                {
                    if (objs[i] != null)
                    {
                        BattleGridComponent comp = objs[i].GetComponent<BattleGridComponent>();
                        if (comp != null)
                        {
                            comp.ResetGridCellTypeOverrides();
                        }
                    }
                }
            }
            else if (ORK.Battle.Grid != null)
            {
                ORK.Battle.Grid.ResetGridCellTypeOverrides();
            }
            // The node never fails; every path reaches 'next'.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return (useObject ? onObject.ToString() : "Battle Grid");
        }
    }
}
