/*
 * Tests whether the grid path mover crosses the use range of the selected combatants between its
 * current position and one or more path cells, and branches to In Range or Out Of Range. Execute
 * first filters the users with a range check against the mover's current game object. It then runs
 * the same check from the chosen path cell or cells, over only the users that passed. The test
 * succeeds when at least one user passes both steps, and those users can also be written into
 * selected data.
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
	[EditorHelp("Grid Move Out Of Range", "Checks if the grid path mover is moving out of use range of a combatant's " +
		"base/counter attack, ability, class ability, item shortcut slot (assigned with an ability or item), " +
		"battle range template or a custom battle range.\n" +
		"Moving out of range means that the current position is within use range, but the next or last cell of the " +
		"grid path is outside of use range.\n" +
		"Optionally store the combatants the mover is moving out of range from into selected data.\n" +
		"This node is only performed by actions that have a grid path.\n" +
		"If the check is valid, 'In Range' will be executed, otherwise 'Out Of Range'.\n" +
		"The schematic must be started by a battle action to use this node.", "")]
	[NodeInfo("Battle/Grid Path", "Check/Battle")]
	public class GridMoveOutOfRangeNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Has no initializer and carries EditorAutoInit instead; it is only read when storeUsers
		/// is on.
		/// </summary>
		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", ""), EditorEndFoldout]
		[EditorCondition("storeUsers", true), EditorEndCondition, EditorAutoInit]
		public SelectedDataChange<SchematicObjectSelection> dataChange;

		[EditorHelp("Move In Range", "Check if the grid path mover is moving into use range into range.\n" +
			"Moving into range means that the current position is out of range, but the next/last cell of the " +
			"grid path is in range.\n" +
			"If disabled, moving out of range is checked (i.e. currently in range, moving out of range).", "")]
		public bool checkMoveInRange = false;

		[EditorHelp("Cell Selection", "Select which cell will be checked:\n- Next: The next cell of the path.\n- Last: The last cell of the path.\n\n- All: All cells of the path.", "")]
		public GridPathCellSelection cellSelection = GridPathCellSelection.Last;

		[EditorSeparator]
		public UseRangeCheck<SchematicObjectSelection> useRangeCheck = new UseRangeCheck<SchematicObjectSelection>();

		[EditorSeparator, EditorTitleLabel("User (Combatant)")]
		public SchematicObjectSelection userObject = new SchematicObjectSelection();

		[EditorHelp("Store Users", "Store all users with a valid condition (i.e. mover moving out of range from) into selected data.", ""), EditorSeparator]
		public bool storeUsers = false;

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic that executes the node.</param>
		public override void Execute(Schematic schematic)
		{
			bool success = false;
			BaseAction baction = schematic.GetBattleAction();
			// Without an action, a path, a path user or that user's game object, success stays
			// false and nothing is stored, so the node goes to Out Of Range.
			if (baction != null && baction.GridPath != null &&
				baction.GridPath.User != null && baction.GridPath.User.GameObject != null)
			{
				// users
				List<Combatant> users = this.userObject.GetCombatants(schematic);
				List<Combatant> outList = new List<Combatant>();
				// First step: the flag passed here is the inverse of checkMoveInRange. With the
				// default false, the mover's current object is checked with true and the path
				// cells below with false, matching the help text's in range now, out of range on
				// the path.
				this.useRangeCheck.CheckGetUsers(users, baction.GridPath.User.GameObject,
					ref outList, !this.checkMoveInRange, schematic);
				if (outList.Count > 0)
				{
					// Only the users that passed the first step are checked against the path, and
					// outList is replaced so that it collects only the second step's result.
					users = outList;
					outList = new List<Combatant>();
					if (GridPathCellSelection.All == this.cellSelection)
					{
						List<BattleGridCellComponent> cells = baction.GridPath.GetRemainingPath(false);
						if (cells != null)
						{
							// Each non-null remaining cell adds its passing users to the same
							// outList, so one cell that meets the condition is enough for success.
							for (int i = 0; i < cells.Count; i++)
							{
								if (cells[i] != null)
								{
									this.useRangeCheck.CheckGetUsers(users, cells[i].gameObject,
										ref outList, this.checkMoveInRange, schematic);
								}
							}
							if (outList.Count > 0)
							{
								success = true;
							}
						}
					}
					else
					{
						// Stays null for any selection other than Next or Last, which leaves
						// success false.
						BattleGridCellComponent cell = null;
						if (GridPathCellSelection.Next == this.cellSelection)
						{
							cell = baction.GridPath.GetNextPathCell(false);
						}
						else if (GridPathCellSelection.Last == this.cellSelection)
						{
							cell = baction.GridPath.GetLastPathCell(false);
						}
						if (cell != null)
						{
							this.useRangeCheck.CheckGetUsers(users, cell.gameObject,
								ref outList, this.checkMoveInRange, schematic);
							if (outList.Count > 0)
							{
								success = true;
							}
						}
					}
				}
				// store
				if (this.storeUsers == true)
				{
					// With a clear change, selected data is cleared whatever the range result was.
					if (this.dataChange.IsClear)
					{
						this.dataChange.Change(null, schematic);
					}
					else
					{
						// Collects the game objects of the users that passed both steps; outList
						// is empty whenever success is false, so a failed check passes an empty
						// list to Change.
						List<GameObject> list = Pooling.GameObjectLists.Get();
						for (int i = 0; i < outList.Count; i++)
						{
							if (outList[i] != null && outList[i].GameObject != null)
							{
								list.Add(outList[i].GameObject);
							}
						}
						// change
						this.dataChange.Change(list, schematic);
						// The pooled list goes back to the pool right after Change, so it must not
						// be used past this line.
						Pooling.GameObjectLists.Add(list);
					}
				}
			}
			// go to node
			if (success == true)
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Gets the name for the index.
		/// </summary>
		/// <param name="index">The next index.</param>
		/// <returns></returns>
		public override string GetNextName(int index)
		{
			// Names the two outputs; any other index yields an empty string.
			if (index == 0)
			{
				return "In Range";
			}
			else if (index == 1)
			{
				return "Out Of Range";
			}
			return "";
		}

		/// <summary>
		/// Gets the node's description.
		/// </summary>
		/// <returns></returns>
		public override string GetNodeDetails()
		{
			return this.userObject.ToString() + ": " + this.useRangeCheck.ToString();
		}
	}
}
