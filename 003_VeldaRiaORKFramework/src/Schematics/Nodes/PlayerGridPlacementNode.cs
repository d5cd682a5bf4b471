/*
 * Hands control to the player to place combatants on the battle grid, and continues only when that
 * placement reports back. The result callback routes to Success if placement finished and to
 * Failed otherwise. Outside a battle system or without a grid, the node fails at once. The cancel
 * settings are passed through unchanged.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.ORKFramework.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Player Grid Placement", "Starts the grid placement selection for player combatants.\nIf the placement was finished, 'Success' will be executed, otherwise (e.g. canceled or not in a grid battle) 'Failed'.")]
	[NodeInfo("Battle/Spawn")]
	/// <summary>
	/// Starts the grid placement selection for player combatants.
	/// </summary>
	public class PlayerGridPlacementNode : BaseSchematicCheckNode
	{
		[EditorHelp("Allow Cancel", "The player can cancel the combatant selection (or cell selection, if not using combatant selection).\nThis will execute the 'Failed' next slot.")]
		public bool allowCancel = false;
		
		[EditorHelp("Cancel Reset", "Cancelling the combatant selection will reset any placements.\nIf disabled, cancelling will keep the already placed combatants.")]
		[EditorCondition("allowCancel", true)]
		public bool cancelReset = true;
		
		[EditorHelp("Needs 1 Placed", "Cancelling is only possible after at least one combatant has been placed.")]
		[EditorCondition("cancelReset", false)]
		[EditorEndCondition(2)]
		public bool needsOnePlaced = true;
		
		public override void Execute(Schematic schematic)
		{
			if (ORK.Battle.System != null
			    && ORK.Battle.Grid != null)
			{
				// The node doesn't finish here. The schematic waits until the placement calls this
				// delegate.
				ORK.BattleGridSettings.combatantPlacement.Start(
					delegate(bool finished)
				    {
						// The schematic captured by the delegate is checked before use, because
						// the callback runs later.
						if (schematic != null)
						{
							if (finished) schematic.NodeFinished(next);
							else schematic.NodeFinished(nextFail);
						}
					},
					allowCancel,
					cancelReset,
					needsOnePlaced);
			}
			else
			{
				// No battle system or no grid means placement can't start, so Failed runs
				// immediately.
				schematic.NodeFinished(nextFail);
			}
		}
	}
}
