/*
 * Spawns disabled highlight prefabs on every cell of the current battle grid, or of grids found on
 * selected game objects, so they exist before highlighting starts. Cells are collected first. Then
 * each cell is preloaded either with every configured highlight or with one chosen type, and the
 * node always continues through 'next'.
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
    [EditorHelp("Preload Grid Highlights", "Preloads grid cell highlights for the current battle grid or a defined game object's grid (all cells).\n" +
                                        "This'll spawn prefab highlights (disabled) on each cell (depending on the used grid highlights).\n" +
                                        "Grid highlight are set up in 'Battles > Battle Grid Highlights'.", "")]
    [NodeInfo("Battle/Grid Highlight")]
    public class PreloadGridCellHighlightNode : BaseSchematicNode
    {
        [EditorHelp("All Highlights", "All grid highlights will be preloaded.\n" +
                                      "If disabled, only a defined highlight type will be preloaded.")]
        public bool all = true;
        [EditorHelp("Highlight Type", "Select which grid highlight will be preloaded.")]
        [EditorCondition("all", false)]
        [EditorEndCondition]
        public GridCellHighlight highlightType = GridCellHighlight.None;
        [EditorHelp("Use Game Object", "Use a grid attached to a defined game object instead of the current battle's grid.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Game Object")]
        public bool useObject = false;
        /// <summary>
        /// Auto-initialised by the editor, so it is only expected to be set when useObject is
        /// enabled. Execute only reads it in that case.
        /// </summary>
        [EditorAutoInit]
        [EditorEndCondition]
        [EditorCondition("useObject", true)]
        public SchematicObjectSelection onObject = null;

        public PreloadGridCellHighlightNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // Every source appends into this single list.
            List<BattleGridCellComponent> cells = new List<BattleGridCellComponent>();
            if (useObject)
            {
                List<GameObject> objs = onObject.GetObjects(schematic);
                // Objects without a BattleGridComponent are skipped. Several grid objects add
                // their cells one after another, so a cell list can span grids.
                for (int i = 0; i < objs.Count; i++)
                {
                    if (objs[i] != null)
                    {
                        BattleGridComponent comp = objs[i].GetComponent<BattleGridComponent>();
                        if (comp != null)
                        {
                            // GetCells appends through the ref list instead of replacing it, which
                            // is what lets the loop merge several grids.
                            comp.GetCells(ref cells, null);
                        }
                    }
                }
            }
            else if (ORK.Battle.Grid != null)
            {
                ORK.Battle.Grid.GetCells(ref cells, null);
            }

            // With no cells (no grid found, or no active battle grid) nothing is preloaded, and
            // the node still continues.
            if (cells.Count > 0)
            {
                if (all)
                {
                    // Each entry pairs a highlight type (key) with its settings. Example: 3
                    // configured highlights on 50 cells means 150 Preload calls.
                    var highlights = ORK.BattleGridHighlights.GetHighlights();
                    foreach (var kvp in highlights)
                    {
                        for (int i = 0; i < cells.Count; i++)
                        {
                            kvp.Value.HighlightSetting.Preload(kvp.Key, cells[i]);
                        }
                    }
                }
                else
                {
                    // A type with no configuration returns null, and then nothing is preloaded.
                    var highlight = ORK.BattleGridHighlights.GetHighlight(highlightType);
                    if (highlight != null)
                    {
                        for (int i = 0; i < cells.Count; i++)
                        {
                            // Passes the selected type as the key, mirroring the all-highlights
                            // branch where the dictionary key is passed.
                            highlight.HighlightSetting.Preload(highlightType, cells[i]);
                        }
                    }
                }
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return (useObject ? onObject + ": " : "Battle Grid: ") + (all ? "All" : highlightType.ToString());
        }
    }
}
