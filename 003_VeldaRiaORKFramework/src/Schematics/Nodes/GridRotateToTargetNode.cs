using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Changes a combatant's orientation on the grid to look at a target (e.g. cell or combatant).<br />
	/// Only used in grid battles.
	/// </summary>
	[EditorHelp("Grid Rotate To Target", "Changes a combatant's orientation on the grid to look at a target (e.g. cell or combatant).\nOnly used in grid battles.", ""),
	 NodeInfo("Battle/Grid", "Movement/Rotation")]
	public class GridRotateToTargetNode : BaseSchematicNode
	{
		/// <summary>
		/// The user to rotate on the grid.
		/// </summary>
		[EditorTitleLabel("User (Combatant)")]
		public SchematicObjectSelection			userObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The target to rotate to.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Target")]
		public SchematicObjectSelection			targetObject = new SchematicObjectSelection();
		
		/// <summary>
		/// Use the center of multiple targets.
		/// </summary>
		[EditorSeparator, EditorHelp("Use Center", "Use the center position when multiple targets are available.\nIf disabled, the first available target will be used.", "")]
		public bool								useCenter = false;
		
		/// <summary>
		/// Use the nearest of multiple targets.
		/// </summary>
		[EditorHelp("Use Nearest", "Use the nearest of the targets.", ""),
		 EditorCondition("useCenter", false), EditorEndCondition]
		public bool								useNearest = false;
		
		/// <summary>
		/// Blocks diagonal rotation in case 'Diagonal Distance 1' is enabled for the square battle grid.
		/// </summary>
		[EditorHelp("Block Diagonal Rotation", "Diagonal cells in square grids will be ignored (when 'Diagonal Distance 1' is enabled in the grid settings).\nThe combatant won't rotate to a diagonal direction (square grids).", "")]
		public bool								blockDiagonalRotation = false;
		
		
		/// <summary>
		/// Creates the node.
		/// </summary>
		public GridRotateToTargetNode()
		{
		}
		
		/// <summary>
		/// Executes the node based on schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// Outside grid battles nothing turns, but the node still finishes below.
			if (ORK.Battle.Grid != null)
			{
				var combatants = this.userObject.GetCombatants(schematic);
				
				if (combatants.Count > 0)
				{
					var targets = this.targetObject.GetObjects(schematic);
					
					if (targets.Count > 0)
					{
						if (this.useCenter)
						{
							// One shared center is used for all users, so each user turns toward
							// the same point.
							var pos = TransformHelper.GetCenterPosition(targets);
							
							for (int i = 0; i < combatants.Count; ++i)
							{
								// Unlike the other branches, null users are not skipped here; a
								// null entry goes straight to RotateToPosition.
								BattleGridHelper.RotateToPosition(combatants[i], pos, !this.blockDiagonalRotation);
							}
						}
						else
						{
							for (int i = 0; i < combatants.Count; ++i)
							{
								// Null users are skipped, so the other users in the list still
								// turn.
								if (combatants[i] != null)
								{
									if (this.useNearest)
									{
										var go = TransformHelper.GetNearest(
											combatants[i].GameObject, targets);
										
										// If no nearest target is found, this user keeps its
										// current orientation.
										if (go != null)
										{
											BattleGridHelper.RotateToPosition(
												combatants[i], go.transform.position,
												!this.blockDiagonalRotation);
										}
									}
									else
									{
										this.Rotate(combatants[i], targets);
									}
								}
							}
						}
					}
				}
			}
			
			// Always finishes, whether or not anything turned.
			schematic.NodeFinished(this.next);
		}
		
		/// <summary>
		/// Turns the user toward the first target that is not null; later targets are ignored.
		/// </summary>
		private void Rotate(Combatant user, List<GameObject> target)
		{
			for (int i = 0; i < target.Count; ++i)
			{
				if (target[i] != null)
				{
					BattleGridHelper.RotateToPosition(user, target[i].transform.position,
						!this.blockDiagonalRotation);
					
					return;
				}
			}
		}
		
		public override string GetNodeDetails()
		{
			return this.userObject + ": " + this.targetObject.ToString();
		}
	}
}
