/*
 * Branches the schematic on one global flag: if the battle grid highlights are currently hidden
 * (the flag the Hide Grid Highlights node sets), 'Success' runs, otherwise 'Failed'.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Are Grid Highlights Hidden", "Checks if battle grid highlights are hidden.\n" +
                                              "If the grid highlights are hidden, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Battle/Grid Highlight")]
    public class AreGridHighlightsHiddenNode : BaseSchematicCheckNode
    {
        public AreGridHighlightsHiddenNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // Only the current global flag is read. No grid or cell is touched, so the check works
            // even when no battle grid is active.
            if (ORK.BattleGridHighlights.HideGridHighlights)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }
    }
}
