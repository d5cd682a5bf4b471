/*
 * Orders candidate combatants by their distance to the action's user, optionally ignoring height
 * and radius, nearest first unless inverseOrder flips it. Both methods reorder the passed list in
 * place rather than a copy, so the caller sees the new order, and GetSingleTarget returns its
 * first entry.
 */
namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using Makinom;
	[EditorSettingInfo("Distance Sorted (User)", "The targets are sorted by the distance to the user.\nSingle targeting uses the nearest/farthest target.")]
	public class DistanceUserSortedCustomTargetType : BaseCustomTargetType
	{
		[EditorHelp("Ignore Height Distance", "Height differences between user and targets are ignored when calculating the distance.\nDepending on the 'Horizontal Plane' defined in the game settings, this either ignores the Y-axis (XZ plane, 3D) or the Z-axis (XY plane, 2D).", "")]
		public bool ignoreHeightDistance = false;
		[EditorHelp("Ignore Radius", "The radius of the combatants will be ignored when calculating the distance (radius is defined by 'Radius' components).", "")]
		public bool ignoreRadius = false;
		[EditorHelp("Inverse Order", "Inverse the sorting - sorts from farthest to nearest.", "")]
		public bool inverseOrder = false;
		public DistanceUserSortedCustomTargetType()
		{
		}
		public override string ToString()
		{
			return this.inverseOrder ? "Farthest from user" : "Nearest to user";
		}
		public override Combatant GetSingleTarget(BaseAction action, List<Combatant> targets)
		{
			// With no candidates there is nothing to pick, so null is returned instead of indexing
			// an empty list.
			if (targets.Count > 0)
			{
				targets.Sort(new CombatantDistanceSorter(action.User, this.ignoreHeightDistance, this.ignoreRadius, this.inverseOrder));
				return targets[0];
			}
			return null;
		}
		public override List<Combatant> GetGroupTarget(BaseAction action, List<Combatant> targets)
		{
			// Uses the same sorter settings as the single path, so for the same list the group's
			// first member is the single target.
			targets.Sort(new CombatantDistanceSorter(action.User, this.ignoreHeightDistance, this.ignoreRadius, this.inverseOrder));
			return targets;
		}
	}
}
