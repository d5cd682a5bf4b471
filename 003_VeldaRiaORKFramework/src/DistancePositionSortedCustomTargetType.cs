/*
 * Custom target type that orders candidate combatants by their distance to a position resolved
 * with the action user's Call, nearest first unless inverseOrder is set. Both entry points sort
 * the caller's list in place, and the single-target path then takes its first element.
 */
namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using Makinom;
	[EditorSettingInfo("Distance Sorted (Position)", "The targets are sorted by the distance to a defined position.\nSingle targeting uses the nearest/farthest target.")]
	public class DistancePositionSortedCustomTargetType : BaseCustomTargetType
	{
		[EditorTitleLabel("Position")]
		public Vector3Value<GameObjectSelection> position = new Vector3Value<GameObjectSelection>();
		[EditorHelp("Ignore Distance", "Enable the axes that will be ignored for the distance check.")]
		public AxisBool ignoreDistance = new AxisBool();
		[EditorHelp("Inverse Order", "Inverse the sorting - sorts from farthest to nearest.", "")]
		public bool inverseOrder = false;
		public DistancePositionSortedCustomTargetType()
		{
		}
		public override string ToString()
		{
			return (this.inverseOrder ? "Farthest from " : "Nearest to ") + this.position;
		}
		public override Combatant GetSingleTarget(BaseAction action, List<Combatant> targets)
		{
			// An empty list returns null, because targets[0] would throw.
			if (targets.Count > 0)
			{
				targets.Sort(new CombatantPositionDistanceSorter(this.position.GetValue(action.User.Call), this.ignoreDistance, this.inverseOrder));
				return targets[0];
			}
			return null;
		}
		public override List<Combatant> GetGroupTarget(BaseAction action, List<Combatant> targets)
		{
			// No count check is needed here: sorting an empty list does nothing, and the empty
			// list is returned.
			targets.Sort(new CombatantPositionDistanceSorter(this.position.GetValue(action.User.Call), this.ignoreDistance, this.inverseOrder));
			return targets;
		}
	}
}
