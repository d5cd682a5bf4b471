/*
 * Schematic check node that continues to 'Success' only when the battle has both a system and a
 * grid set, and to 'Failed' otherwise. It has no settings of its own.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Is Grid Battle", "Checks if the current battle is a grid battle (i.e. using a 'Battle Grid' component)."
		+ "\nIf the battle uses a grid, 'Success' will be executed, otherwise (or not in battle) 'Failed'.", "")]
	[NodeInfo("Battle/Grid", "Check/Battle")]
	public class IsGridBattleNode : BaseSchematicCheckNode
	{
		public IsGridBattleNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (ORK.Battle.System != null && ORK.Battle.Grid != null)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}
	}
}
