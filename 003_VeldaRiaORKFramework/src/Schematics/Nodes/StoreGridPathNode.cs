/*
 * Writes the game objects of grid path cells, or of the combatants standing on them, into selected
 * data, and can remove those cells from the path at the same time. A clear change empties the
 * selected data without needing a battle action. Any other change gathers objects from the
 * action's grid path according to cellSelection, storeCombatant and ignoreUser, and passes them to
 * dataChange. In every case the schematic continues to the next node.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using static VeldaRia.Makinom.Maki;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Store Grid Path", "Stores the game objects of the action's grid path cells or combatants placed on those cells into selected data.\n" +
		"The schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Grid Path")]
	public class StoreGridPathNode : BaseSchematicNode
	{
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", ""), EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>("cell");

		[EditorSeparator, EditorTitleLabel("Grid Path Settings")]
		[EditorHelp("Cell Selection", "Select which cell will be stored:\n- Next: The next cell of the path.\n- Last: The last cell of the path.\n\n- All: All cells of the path.", "")]
		[EditorCondition("dataChange.changeType", ListChangeType.Clear), EditorElseCondition]
		public GridPathCellSelection cellSelection = GridPathCellSelection.Next;
		[EditorHelp("Store Combatant", "Store the combatants placed on the cell(s) instead of the cell itself.", "")]
		public bool storeCombatant = false;
		/// <summary>
		/// Passed to the combatant getters, so that the path's own mover is left out of the stored
		/// combatants.
		/// </summary>
		[EditorHelp("Ignore User", "The user of the path will not be stored.", ""), EditorIndent]
		[EditorCondition("storeCombatant", true), EditorEndCondition]
		public bool ignoreUser = true;
		/// <summary>
		/// Every path getter below receives this flag, so reading a cell and removing it happen in
		/// the same call; with All, each remaining cell read here is also removed.
		/// </summary>
		[EditorHelp("Remove Cell", "Removes the stored cell(s) from the remaining path.", ""), EditorEndCondition]
		public bool removeFromPath = false;

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that executes the node.</param>
		public override void Execute(Schematic schematic)
		{
			// Clear
			if (this.dataChange.IsClear)
			{
				this.dataChange.Change(null, schematic);
			}
			else
			{
				BaseAction baction = schematic.GetBattleAction();
				// Without an action or a path, the selected data is left as it is, not cleared.
				if (baction != null && baction.GridPath != null)
				{
					// Taken from the pool and handed back after Change. It may stay empty, for
					// example when the chosen cell is null, and is still passed to Change.
					List<GameObject> list = Pooling.GameObjectLists.Get();
					if (this.storeCombatant)
					{
						// combatant
						List<Combatant> cl = null;
						if (GridPathCellSelection.Next == this.cellSelection)
						{
							cl = baction.GridPath.GetNextPathCellCombatants(this.ignoreUser, this.removeFromPath);
						}
						else if (GridPathCellSelection.Last == this.cellSelection)
						{
							cl = baction.GridPath.GetLastPathCellCombatants(this.ignoreUser, this.removeFromPath);
						}
						else if (GridPathCellSelection.All == this.cellSelection)
						{
							cl = baction.GridPath.GetRemainingPathCombatants(this.ignoreUser, this.removeFromPath);
						}
						if (cl != null)
						{
							for (int i = 0; i < cl.Count; i++)
							{
								// Null combatants and combatants without a game object are dropped
								// from the stored list.
								if (cl[i] != null && cl[i].GameObject != null)
								{
									list.Add(cl[i].GameObject);
								}
							}
						}
					}
					else
					{
						// cells
						if (GridPathCellSelection.Next == this.cellSelection)
						{
							BattleGridCellComponent cell = baction.GridPath.GetNextPathCell(this.removeFromPath);
							if (cell != null)
							{
								list.Add(cell.gameObject);
							}
						}
						else if (GridPathCellSelection.Last == this.cellSelection)
						{
							BattleGridCellComponent cell = baction.GridPath.GetLastPathCell(this.removeFromPath);
							if (cell != null)
							{
								list.Add(cell.gameObject);
							}
						}
						else if (GridPathCellSelection.All == this.cellSelection)
						{
							List<BattleGridCellComponent> cells = baction.GridPath.GetRemainingPath(
								this.removeFromPath
							);
							if (cells != null)
							{
								for (int i = 0; i < cells.Count; i++)
								{
									if (cells[i] != null)
									{
										list.Add(cells[i].gameObject);
									}
								}
							}
						}
					}
					// change
					this.dataChange.Change(list, schematic);
					Pooling.GameObjectLists.Add(list);
				}
			}
			// Reached on every path, so this node has no fail branch.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node's description.
		/// </summary>
		/// <returns></returns>
		public override string GetNodeDetails()
		{
			return this.dataChange.ToString() + " " + this.cellSelection.ToString() +
				(this.removeFromPath == true ? " (remove)" : "");
		}
	}
}
