/*
 * Places combatants on the battle grid, either all combatants returned by the game's combatant
 * query or those of the selected object. Each combatant that exists, has a game object, isn't a
 * body part and has no cell yet is put on the nearest deployment cell or the nearest free cell.
 * The cell's spawn rotation is only used if enabled. Without a grid nothing is placed, and the
 * node continues with its next slot in every case.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.ORKFramework.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Place On Grid", "Place combatants participating in battle at the nearest free grid cell.\nOnly combatants that aren't yet placed on the grid will be used.")]
	[NodeInfo("Battle/Spawn")]
	/// <summary>
	/// Place battle combatants on the nearest free grid cell.
	/// </summary>
	public class PlaceOnGridNode : BaseSchematicNode
	{
		[EditorHelp("Use Deployment Cells", "Use the nearest free deployment cell.\nIf disabled, the nearest free cell is used.")]
		public bool useDeploymentCells = false;
		
		[EditorHelp("Use Spawn Rotation", "Use the 'Spawn Rotation' of the cell.")]
		public bool useSpawnRotation = false;
		
		[EditorHelp("Place All", "All combatants participating in battle will be placed.\nNote that only combatants that are already in the scene and not placed on grid cells will be placed.")]
		public bool all = true;
		
		[EditorSeparator]
		[EditorTitleLabel("Group")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public override void Execute(Schematic schematic)
		{
			// Without an active grid there is nothing to place on, so this step is skipped.
			if (ORK.Battle.Grid != null)
			{
				if (all)
				{
					this.Place(ORK.Game.Combatants.Get(true, Consider.Ignore, Consider.Yes));
				}
				else
				{
					this.Place(this.usedObject.GetCombatants(schematic));
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		private void Place(List<Combatant> combatants)
		{
			for (int i = 0; i < combatants.Count; i++)
			{
				// Combatants without a game object, body parts and combatants already holding a
				// cell are left where they are.
				if (combatants[i] != null &&
				    combatants[i].GameObject != null &&
				    !combatants[i].IsBodyPart &&
				    combatants[i].Grid.Cell == null)
				{
					BattleGridCellComponent cell = null;
					if (this.useDeploymentCells)
					{
						cell = ORK.Battle.Grid.GetNearestDeploymentCell(combatants[i], true);
					}
					else
					{
						cell = ORK.Battle.Grid.GetNearestFreeCell(combatants[i]);
					}
					// If no cell is found, the combatant stays where it is and the loop continues
					// with the next one.
					if (cell != null)
					{
						// The cell is assigned to the combatant first, then the combatant is moved
						// onto it.
						cell.SetCombatant(combatants[i], false);
						cell.Place(combatants[i], true, this.useSpawnRotation);
					}
				}
			}
		}
		
		public override string GetNodeDetails()
		{
			// The summary shows "All" or the selected combatants.
			return this.all ? "All" : this.usedObject.ToString();
		}
	}
}
