/*
 * Orders candidates by grid distance to the action's user through CombatantGridDistanceSorter; the
 * two flags change how cells are counted, and inverseOrder puts the farthest first. The passed
 * list is sorted in place and returned, and GetSingleTarget takes index 0, or null when the list
 * is empty.
 */
namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using Makinom;
	[EditorSettingInfo("Grid Distance Sorted (User)", "The targets are sorted by the grid distance to the user.\nSingle targeting uses the nearest/farthest target.")]
	public class GridDistanceUserSortedCustomTargetType : BaseCustomTargetType
	{
		[EditorHelp("Block Diagonal Distance 1", "Diagonal cells in square grids will have a distance of 2 instead of 1 (when 'Diagonal Distance 1' is enabled in the grid settings).", "")]
		public bool blockDiagonalDistance1 = false;
		[EditorHelp("Ignore Size Cells", "Ignore the grid size cells of the combatants.\nThis will only use the combatant's origin cell (i.e. the cell the combatant is actually placed on).", "")]
		public bool ignoreSizeCells = false;
		[EditorHelp("Inverse Order", "Inverse the sorting - sorts from farthest to nearest.", "")]
		public bool inverseOrder = false;
		public GridDistanceUserSortedCustomTargetType()
		{
		}
		public override string ToString()
		{
			return this.inverseOrder ? "Farthest from user on grid" : "Nearest to user on grid";
		}
		public override Combatant GetSingleTarget(BaseAction action, List<Combatant> targets)
		{
			if (targets.Count > 0)
			{
				// A fresh sorter is built on each call from the current action's user, so nothing
				// is kept between calls.
				targets.Sort(new CombatantGridDistanceSorter(action.User, this.blockDiagonalDistance1, this.ignoreSizeCells, this.inverseOrder));
				return targets[0];
			}
			return null;
		}
		public override List<Combatant> GetGroupTarget(BaseAction action, List<Combatant> targets)
		{
			// Unlike the single path there is no count check, so an empty list just comes back
			// empty.
			targets.Sort(new CombatantGridDistanceSorter(action.User, this.blockDiagonalDistance1, this.ignoreSizeCells, this.inverseOrder));
			return targets;
		}
	}
}
