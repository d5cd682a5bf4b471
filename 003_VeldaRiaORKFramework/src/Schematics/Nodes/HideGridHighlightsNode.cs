/*
 * Sets the global flag that hides or shows the battle grid highlights, then continues through
 * 'next'. The Are Grid Highlights Hidden node reads the same flag.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Hide Grid Highlights", "Hides or shows the battle grid highlights.", "")]
    [NodeInfo("Battle/Grid Highlight")]
    public class HideGridHighlightsNode : BaseSchematicNode
    {
        [EditorHelp("Hide/Show", "If enabled, grid highlights will be hidden.\n" +
                                "If disabled, grid highlights will be shown (again).")]
        public bool hide = true;

        public HideGridHighlightsNode()
            : base()
        {
        }

        public override void Execute(Schematic schematic)
        {
            // The assignment is absolute, not a toggle, so running the node twice with the same
            // setting has no further effect.
            ORK.BattleGridHighlights.HideGridHighlights = hide;
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return (hide ? "Hide" : "Show");
        }
    }
}
