/*
 * Starts or stops one highlight type on the grid cells resolved from the selected objects, then
 * continues. Objects are gathered and converted to cells, and the temporary object list is
 * returned to the pool before the highlight call.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Highlight Grid Cell", "Start or stop highlighting grid cells with a defined cell highlight.", "")]
    [NodeInfo("Battle/Grid Highlight")]
    public class HighlightGridCellNode : BaseSchematicNode
    {
        [EditorHelp("Start/Stop Highlight", "If enabled, starts highlighting the grid cells using the defined highlight.\n" +
                                            "If disabled, stops highlighting the grid cells using the defined highlight.")]
        public bool highlight = false;
        [EditorHelp("Highlight Type", "Select which grid highlight will be used.\n" +
                                      "Please note that the used grid highlight needs to be set up in 'Battles > Battle Grid Highlights'.")]
        public GridCellHighlight highlightType = GridCellHighlight.None;

        [EditorSeparator]
        [EditorTitleLabel("Cell Object")]
        public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell", SelectedDataOriginType.SelectedData);

        public HighlightGridCellNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // Cells are extracted first because the object list is handed back to the pool on the
            // next line. objList must not be used after that point.
            var objList = cellObject.GetObjects(schematic);
            var cells = BattleGridHelper.GetCells(objList);
            // Returns the pooled object list for reuse. Any later read of objList would see a list
            // that may already be reused.
            Maki.Pooling.GameObjectLists.Add(objList);

            if (highlight)
            {
                // An empty cell list passes through to the helper unchanged, and the node still
                // continues.
                BattleGridHelper.Highlight(cells, highlightType);
            }
            else
            {
                BattleGridHelper.StopHighlight(cells, highlightType);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return cellObject + (highlight ? ": Start " : ": Stop ") + highlightType;
        }
    }
}
