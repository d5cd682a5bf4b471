/*
 * Schematic check node that measures the grid distance between two sets of battle grid cells,
 * taken from two object selections, and branches to 'Success' or 'Failed'. Each cell of the first
 * set is compared with each cell of the second set. When 'Check Cell Combatant' is enabled for a
 * side, that side is measured through its occupant's combatant grid data instead of the bare cell.
 * 'Needed' decides whether one passing pair is enough or every compared pair must pass.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Grid Distance", "The distance between two grid cells is checked against a value."
	            + "\nIf the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
	[NodeInfo("Battle/Grid", "Check/Battle")]
	public class CheckGridDistanceNode : BaseSchematicCheckNode
	{
		[EditorTitleLabel("Cell Object")]
		public SchematicObjectSelection cellObject = new SchematicObjectSelection("cell", SelectedDataOriginType.OriginWriteable);

		[EditorHelp("Check Cell Combatant", "The distance check uses the combatant placed on the cell, taking the combatant's size cells into account."
		            + "\nThe check fails if no combatant is on the cell.", "")]
		public bool checkCellCombatant = false;

		[EditorSeparator]
		[EditorTitleLabel("Cell Object 2")]
		public SchematicObjectSelection cellObject2 = new SchematicObjectSelection("cell2", SelectedDataOriginType.OriginWriteable);

		[EditorHelp("Check Cell Combatant", "The distance check uses the combatant placed on the cell, taking the combatant's size cells into account."
			+ "\nThe check fails if no combatant is on the cell.", "")]
		public bool checkCellCombatant2 = false;

		[EditorHelp("Block Diagonal Distance 1", "Diagonal cells in square grids will have a distance of 2 instead of 1 (when 'Diagonal Distance 1' is enabled in the grid settings).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Check")]
		public bool blockDiagonalDistance1 = false;
		[EditorHelp("Needed", "Either all or only one of the objects must match the defined check.", "")]
		public Needed needed = Needed.All;
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		public CheckGridDistanceNode()
		{
		}

		/// <summary>
		/// Execute the node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			if (this.DoCheck(schematic) == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		private bool DoCheck(Schematic schematic)
		{
			// Both cell lists come from the selected objects, and the comparison is a nested loop,
			// so 3 and 2 cells give up to 6 pairs.
			var cells = BattleGridHelper.GetCells(this.cellObject.GetObjects(schematic));
			var cells2 = BattleGridHelper.GetCells(this.cellObject2.GetObjects(schematic));
			
			bool returnValue = false;
			
			for (int i = 0; i < cells.Count; i++)
			{
				// Null cells, and cells without an occupant when the combatant option is on, are
				// skipped rather than counted as failures. If every pair is skipped, the result
				// stays false.
				if (cells[i] != null && (this.checkCellCombatant == false || cells[i].HasOccupant))
				{
					// Only used when checkCellCombatant is true, in which case HasOccupant was
					// just checked.
					var combatant = cells[i].MainOccupant;
					for (int j = 0; j < cells2.Count; j++)
					{
						if (cells2[j] != null && (this.checkCellCombatant2 == false || cells2[j].HasOccupant))
						{
							bool valid = false;

							if (this.checkCellCombatant == true)
							{
								if (this.checkCellCombatant2 == true)
								{
									// The check's first and second values are re-evaluated for
									// every pair and cast to int, and a missing second value is
									// passed as 0.
									if (combatant.Grid.CheckDistance(cells2[j].MainOccupant, this.blockDiagonalDistance1, 
									                                 (int)this.check.value.GetValue(schematic), 
																	 (int)(this.check.value2 != null ? this.check.value2.GetValue(schematic) : 0), this.check.type))
									{
										valid = true;
									}
								}
								else if (combatant.Grid.CheckDistance(cells2[j], this.blockDiagonalDistance1,
																	  (int)this.check.value.GetValue(schematic),
																	 (int)(this.check.value2 != null ? this.check.value2.GetValue(schematic) : 0), this.check.type))
								{
									valid = true;
								}
							}
							else if (this.checkCellCombatant2 == true)
							{
								// With only the second side using its combatant, the measurement
								// runs from that combatant to the first cell.
								if (cells2[j].MainOccupant.Grid.CheckDistance(cells[i], this.blockDiagonalDistance1,
									(int)this.check.value.GetValue(schematic),
																	 (int)(this.check.value2 != null ? this.check.value2.GetValue(schematic) : 0), this.check.type))
								{
									valid = true;
								}
							}
							else if (this.check.Check(cells[i].CubeCoord.Distance(cells2[j].CubeCoord, this.blockDiagonalDistance1), schematic))
							{
								valid = true;
							}

							// Needed.One returns on the first passing pair, and Needed.All returns
							// false on the first failing pair. With All, if pairs 1 and 2 pass and
							// pair 3 fails, the result is false.
							if (valid == true)
							{
								if (Needed.One == this.needed)
								{
									return true;
								}
								returnValue = true;
							}
							else if (this.needed == Needed.All)
							{
								return false;
							}
						}
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Gets the node's details.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.cellObject + ": " + this.cellObject2;
		}
	}
}
