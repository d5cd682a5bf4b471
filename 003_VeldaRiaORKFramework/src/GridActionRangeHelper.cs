using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle rnage helper class to check/get combatants in range based on a grid battle setting,
	/// checking and including grid movement.
	/// </summary>
	public static class GridActionRangeHelper
	{
		/// <summary>
		/// Checks if a target cell in grid battle is in range of a battle range setting,
		/// optionally including grid movement.
		/// <para>This includes moving to a cell that is in range of a combatant's attack.</para>
		/// </summary>
		/// <param name="moveRangeType">The range to move.</param>
		/// <param name="gridMoveSelectionAware">Is this used for actions when the user selects a move path
		/// (e.g. in auto battles)? If true, occupied cells that are not considered by the currently configured
		/// move settings for the user are not blocked (e.g. consider canMoveThrough combatants and grid move
		/// waypoints).
		/// If false, those cells are blocked as the user can't use those cells as additional move targets.</param>
		/// <param name="user">The combatant used for the check.
		/// <para>If null, this will return false.</para></param>
		/// <param name="range">The range settings to use.
		/// When using the real combatant cell in grid battle, consider to check grid range settings
		/// to always exclude the user cell.</param>
		/// <param name="target">The target cell to check.</param>
		/// <returns>True if the target cell is in range.</returns>
		public static bool InRange(MoveRangeType moveRangeType,
			bool gridMoveSelectionAware,
			Combatant user,
			BattleRangeSetting range,
			BattleGridCellComponent target)
		{
			// Any missing piece (no user, user not on a cell, no range setting or no target)
			// returns false without building a move path.
			if (user != null && user.Grid.Cell != null && range != null && target != null)
			{
				// Checking from the user's current cell first avoids the cost of building a move
				// range when no movement is needed.
				if (range.InRange(user, target))
				{
					return true;
				}
				// A fresh path finder is built on each call, so the move range always reflects the
				// user's state at call time.
				GridPathFinder path = new GridPathFinder();
				if (gridMoveSelectionAware)
				{
					path.SetGridMoveSelectionAware();
				}
				path.CreateMoveRange(user, moveRangeType);
				// Any move range type other than Current or Max keeps the full GridMoveRangeMax as
				// the split distance.
				float distance = user.Battle.GridMoveRangeMax;
				if (moveRangeType == MoveRangeType.Current)
				{
					// Half the move range acts as the split point for the search order; e.g.
					// GridMoveRange 6 gives 3, so a target 4 cells away counts as far.
					distance = user.Battle.GridMoveRange / 2f;
				}
				else if (MoveRangeType.Max == moveRangeType)
				{
					distance = user.Battle.GridMoveRangeMax / 2f;
				}
				// This only picks the scan direction. A far target scans reachable cells from the
				// end of the list, a near one from the start. Both loops cover every cell, so the
				// result is the same; only the time to the first hit changes.
				if (user.Grid.Cell.CubeCoord.Distance(target.CubeCoord) > distance)
				{
					for (int i = path.availableTargets.Count - 1; i >= 0; i--)
					{
						if (range.InRange(user, path.availableTargets[i], target))
						{
							return true;
						}
					}
				}
				else
				{
					for (int i = 0; i < path.availableTargets.Count; i++)
					{
						if (range.InRange(user, path.availableTargets[i], target))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if any target cell of list in grid battle is in range of a battle range setting,
		/// optionally including grid movement.
		/// <para>This includes moving to a cell that is in range of a combatant's attack.</para>
		/// </summary>
		/// <param name="moveRangeType">The range to move.</param>
		/// <param name="gridMoveSelectionAware">Is this used for actions when the user selects a move path
		/// (e.g. in auto battles)? If true, occupied cells that are not considered by the currently configured
		/// move settings for the user are not blocked (e.g. consider canMoveThrough combatants and grid move
		/// waypoints).
		/// If false, those cells are blocked as the user can't use those cells as additional move targets.</param>
		/// <param name="user">The combatant used for the check.
		/// <para>If null, this will return false.</para></param>
		/// <param name="range">The range settings to use.
		/// When using the real combatant cell in grid battle, consider to check grid range settings
		/// to always exclude the user cell.</param>
		/// <param name="target">The cells to check.</param>
		/// <returns>True if any of the cells is in range.</returns>
		public static bool InRange(MoveRangeType moveRangeType,
			bool gridMoveSelectionAware,
			Combatant user,
			BattleRangeSetting range,
			List<BattleGridCellComponent> target)
		{
			// The target list is dereferenced here without a null check, so a null list throws
			// instead of returning false. An empty list returns false.
			if (user != null && user.Grid.Cell != null && range != null && target.Count > 0)
			{
				// Any target already in range from the current cell ends the check before a move
				// range is built.
				for (int i = 0; i < target.Count; i++)
				{
					if (range.InRange(user, target[i]))
					{
						return true;
					}
				}
				GridPathFinder path = new GridPathFinder();
				if (gridMoveSelectionAware)
				{
					path.SetGridMoveSelectionAware();
				}
				path.CreateMoveRange(user, moveRangeType);
				float distance = user.Battle.GridMoveRangeMax;
				if (moveRangeType == MoveRangeType.Current)
				{
					distance = user.Battle.GridMoveRange / 2f;
				}
				else if (MoveRangeType.Max == moveRangeType)
				{
					distance = user.Battle.GridMoveRangeMax / 2f;
				}
				// The same split distance is reused for every target, while the scan direction is
				// picked per target.
				for (int i = 0; i < target.Count; i++)
				{
					if (user.Grid.Cell.CubeCoord.Distance(target[i].CubeCoord) > distance)
					{
						for (int j = path.availableTargets.Count - 1; j >= 0; j--)
						{
							if (range.InRange(user, path.availableTargets[j], target[i]))
							{
								return true;
							}
						}
					}
					else
					{
						for (int j = 0; j < path.availableTargets.Count; j++)
						{
							if (range.InRange(user, path.availableTargets[j], target[i]))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if a target cell of list in grid battle is in range of a battle range setting,
		/// optionally including grid movement.
		/// <para>This includes moving to a cell that is in range of a combatant's attack.</para>
		/// </summary>
		/// <param name="path">A valid and generated move path for the combatant (e.g. GridPathFinder pathFinder =
		/// user.Grid.GetNewMovePath(moveRangeType[, gridMoveSelectionAware, moveThroughCells]);).</param>
		/// <param name="moveRangeCheck">The range in grid cells that can be traveled (minus the action cost already used
		/// for the current action). Can usually be gotton using user.Battle.GridMoveRange / 2.</param>
		/// <param name="user">The combatant used for the check.
		/// <para>If null, this will return false.</para></param>
		/// <param name="range">The range settings to use.
		/// When using the real combatant cell in grid battle, consider to check grid range settings
		/// to always exclude the user cell.</param>
		/// <param name="target">The cell to check.</param>
		/// <returns>True if the target cell is in range.</returns>
		public static bool InRange(GridPathFinder path,
			float moveRangeCheck,
			Combatant user,
			BattleRangeSetting range,
			BattleGridCellComponent target)
		{
			// The caller's path is not null-checked and must already be created for this user,
			// because its availableTargets is read directly.
			if (user != null && user.Grid.Cell != null && range != null && target != null)
			{
				if (range.InRange(user, target))
				{
					return true;
				}
				// moveRangeCheck only picks the scan direction over reachable cells, not whether a
				// cell counts; e.g. 3 for GridMoveRange 6.
				if (user.Grid.Cell.CubeCoord.Distance(target.CubeCoord) > moveRangeCheck)
				{
					for (int i = path.availableTargets.Count - 1; i >= 0; i--)
					{
						if (range.InRange(user, path.availableTargets[i], target))
						{
							return true;
						}
					}
				}
				else
				{
					for (int i = 0; i < path.availableTargets.Count; i++)
					{
						if (range.InRange(user, path.availableTargets[i], target))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a group of combatants in grid battle with a battle range setting, including other combatants
		/// in range that could move to a cell in range to attack.
		/// </summary>
		/// <param name="moveRangeType">The range to move.</param>
		/// <param name="gridMoveSelectionAware">Is this used for actions when the user selects a move path
		/// (e.g. in auto battles)? If true, occupied cells that are not considered by the currently configured
		/// move settings for the user are not blocked (e.g. consider canMoveThrough combatants and grid move
		/// waypoints).
		/// If false, those cells are blocked as the user can't use those cells as additional move targets.</param>
		/// <param name="user">The combatant used as a base.
		/// <para>If null, nothing will be added.</para></param>
		/// <param name="range">The battle range setting used for the combatant.</param>
		/// <param name="list">Output: The list for the combatants in range.</param>
		/// <param name="isEnemy">How to check if the combatants are enemies.</param>
		/// <param name="isDead">How to check if the combatants are dead.</param>
		/// <param name="inBattle">How to check if the combatants are participating in the battle.</param>
		public static void GetInRange(MoveRangeType moveRangeType,
			bool gridMoveSelectionAware,
			Combatant user,
			BattleRangeSetting range,
			ref List<Combatant> list,
			Consider isEnemy,
			Consider isDead,
			Consider inBattle)
		{
			// Results are appended to list and nothing is cleared, so the caller owns the list's
			// contents. A null user, cell or range leaves it untouched.
			if (user != null && user.Grid.Cell != null && range != null)
			{
				// Combatants reachable from the user's current cell are collected before any
				// moved-to cells.
				range.gridSettings.GetCellCombatantsFromCell(user, user.Grid.Cell, ref list, null, isEnemy, isDead, inBattle);
				GridPathFinder path = new GridPathFinder();
				if (gridMoveSelectionAware)
				{
					path.SetGridMoveSelectionAware();
				}
				path.CreateMoveRange(user, moveRangeType);
				// Every reachable cell is scanned with no early exit, so larger move ranges cost
				// more.
				for (int i = 0; i < path.availableTargets.Count; i++)
				{
					range.gridSettings.GetCellCombatantsFromCell(user, path.availableTargets[i], ref list, null, isEnemy, isDead, inBattle);
				}
			}
		}

		/// <summary>
		/// Gets a group of combatants in a list in grid battle with a battle range setting,
		/// optinally including other combatants in range that could move to a cell in range to attack.
		/// </summary>
		/// <param name="moveRangeType">The range to move.</param>
		/// <param name="gridMoveSelectionAware">Is this used for actions when the user selects a move path
		/// (e.g. in auto battles)? If true, occupied cells that are not considered by the currently configured
		/// move settings for the user are not blocked (e.g. consider canMoveThrough combatants and grid move
		/// waypoints).
		/// If false, those cells are blocked as the user can't use those cells as additional move targets.</param>
		/// <param name="user">The combatant used as a base.
		/// <para>If null, this will return false.</para></param>
		/// <param name="range">The battle range setting used for the combatant.</param>
		/// <param name="availableTargets">Input: The list of combatants to check for distance.</param>
		/// <param name="list">Output: Combatants in range will be added.
		/// The list for the combatants in range.
		/// Will only be changed if true is returned.</param>
		/// <returns>True if any combatant was found in range and added to the list parameter.</returns>
		public static bool GetInRange(MoveRangeType moveRangeType,
			bool gridMoveSelectionAware,
			Combatant user,
			BattleRangeSetting range,
			List<Combatant> availableTargets,
			ref List<Combatant> list)
		{
			// changed only becomes true when something is added, so list is unchanged whenever
			// false is returned.
			bool changed = false;
			if (user != null && user.Grid.Cell != null && range != null && availableTargets.Count > 0)
			{
				// The set seeds from entries already in list. Its count is compared to
				// availableTargets.Count as a shortcut for "every target found", so extra entries
				// in list that are not targets can skew that comparison.
				HashSet<Combatant> set = new HashSet<Combatant>(list);
				// The first pass is skipped when the counts already match.
				if (set.Count != availableTargets.Count)
				{
					for (int j = 0; j < availableTargets.Count; j++)
					{
						// Combatants already in list are skipped, so no duplicates are added.
						if (!list.Contains(availableTargets[j]) && range.InRange(user, availableTargets[j]))
						{
							changed = true;
							list.Add(availableTargets[j]);
							set.Add(availableTargets[j]);
						}
					}
				}
				// A move range is only built when some targets are still missing after the
				// current-cell pass.
				if (set.Count != availableTargets.Count)
				{
					GridPathFinder path = new GridPathFinder();
					if (gridMoveSelectionAware)
					{
						path.SetGridMoveSelectionAware();
					}
					path.CreateMoveRange(user, moveRangeType);
					float distance = user.Battle.GridMoveRangeMax;
					if (moveRangeType == MoveRangeType.Current)
					{
						distance = user.Battle.GridMoveRange / 2f;
					}
					else if (MoveRangeType.Max == moveRangeType)
					{
						distance = user.Battle.GridMoveRangeMax / 2f;
					}
					for (int i = 0; i < availableTargets.Count; i++)
					{
						// Each target combatant must have a grid cell, because Grid.Cell.CubeCoord
						// is dereferenced without a check.
						if (user.Grid.Cell.CubeCoord.Distance(availableTargets[i].Grid.Cell.CubeCoord) > distance)
						{
							for (int j = path.availableTargets.Count - 1; j >= 0; j--)
							{
								if (!list.Contains(availableTargets[i]) &&
									range.InRange(user, path.availableTargets[j], availableTargets[i].Grid.Cell))
								{
									changed = true;
									list.Add(availableTargets[i]);
									set.Add(availableTargets[i]);
									// The method returns as soon as the count shows every target
									// has been found.
									if (set.Count == availableTargets.Count)
									{
										return changed;
									}
								}
							}
						}
						else
						{
							for (int j = 0; j < path.availableTargets.Count; j++)
							{
								if (!list.Contains(availableTargets[i]) &&
									range.InRange(user, path.availableTargets[j], availableTargets[i].Grid.Cell))
								{
									changed = true;
									list.Add(availableTargets[i]);
									set.Add(availableTargets[i]);
									if (set.Count == availableTargets.Count)
									{
										return changed;
									}
								}
							}
						}
					}
				}
			}
			return changed;
		}

		/// <summary>
		/// Gets a group of combatants in a list in grid battle with a battle range setting,
		/// optionally including other combatants in range that could move to a cell in range to attack.
		/// </summary>
		/// <param name="moveRangeType">The range to move.</param>
		/// <param name="gridMoveSelectionAware">Is this used for actions when the user selects a move path
		/// (e.g. in auto battles)? If true, occupied cells that are not considered by the currently configured
		/// move settings for the user are not blocked (e.g. consider canMoveThrough combatants and grid move
		/// waypoints).
		/// If false, those cells are blocked as the user can't use those cells as additional move targets.</param>
		/// <param name="user">The combatant used as a base.
		/// <para>If null, this will return false.</para></param>
		/// <param name="range">The battle range setting used for the combatant.</param>
		/// <param name="availableTargets">Input: The list of cells to check for distance.</param>
		/// <param name="list">Output: Cells in range will be added.
		/// The list for the combatants in range.
		/// Will only be changed if true is returned.</param>
		/// <returns>True if any cell was found in range and added to the list parameter.</returns>
		public static bool GetInRange(MoveRangeType moveRangeType,
			bool gridMoveSelectionAware,
			Combatant user,
			BattleRangeSetting range,
			List<BattleGridCellComponent> availableTargets,
			ref List<BattleGridCellComponent> list)
		{
			bool changed = false;
			if (user != null && user.Grid.Cell != null && range != null && availableTargets.Count > 0)
			{
				// The count rules here match the combatant overload: list entries seed the set,
				// and equal counts stop the search early.
				HashSet<BattleGridCellComponent> set = new HashSet<BattleGridCellComponent>(list);
				if (set.Count != availableTargets.Count)
				{
					for (int j = 0; j < availableTargets.Count; j++)
					{
						if (!list.Contains(availableTargets[j]) && range.InRange(user, availableTargets[j]))
						{
							changed = true;
							list.Add(availableTargets[j]);
							set.Add(availableTargets[j]);
						}
					}
				}
				if (set.Count != availableTargets.Count)
				{
					GridPathFinder path = new GridPathFinder();
					if (gridMoveSelectionAware)
					{
						path.SetGridMoveSelectionAware();
					}
					path.CreateMoveRange(user, moveRangeType);
					float distance = user.Battle.GridMoveRangeMax;
					if (moveRangeType == MoveRangeType.Current)
					{
						distance = user.Battle.GridMoveRange / 2f;
					}
					else if (MoveRangeType.Max == moveRangeType)
					{
						distance = user.Battle.GridMoveRangeMax / 2f;
					}
					for (int i = 0; i < availableTargets.Count; i++)
					{
						// Cell targets are measured directly by their CubeCoord. No combatant
						// lookup is involved.
						if (user.Grid.Cell.CubeCoord.Distance(availableTargets[i].CubeCoord) > distance)
						{
							for (int j = path.availableTargets.Count - 1; j >= 0; j--)
							{
								if (!list.Contains(availableTargets[i]) &&
									range.InRange(user, path.availableTargets[j], availableTargets[i]))
								{
									changed = true;
									list.Add(availableTargets[i]);
									set.Add(availableTargets[i]);
									if (set.Count == availableTargets.Count)
									{
										return changed;
									}
								}
							}
						}
						else
						{
							for (int j = 0; j < path.availableTargets.Count; j++)
							{
								if (!list.Contains(availableTargets[i]) &&
									range.InRange(user, path.availableTargets[j], availableTargets[i]))
								{
									changed = true;
									list.Add(availableTargets[i]);
									set.Add(availableTargets[i]);
									if (set.Count == availableTargets.Count)
									{
										return changed;
									}
								}
							}
						}
					}
				}
			}
			return changed;
		}
	}
}
