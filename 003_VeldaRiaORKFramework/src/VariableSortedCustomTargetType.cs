/*
 * Orders candidate combatants by an object variable read under a key resolved with the action
 * user's Call, and picks a sorter class for each variableType; inverseOrder flips lowest-first to
 * highest-first. GetSingleTarget and GetGroupTarget repeat the same if/else chain, sort the
 * caller's list in place, and return its first entry or the whole list. A variableType outside the
 * six handled cases leaves the list unsorted.
 */
namespace VeldaRia.ORKFramework
{
	using System.Collections.Generic;
	using Makinom;
	[EditorSettingInfo("Variable Sorted", "The targets are sorted by a defined object variable value.\nSingle targeting uses the target with the lowest/highest value.")]
	public class VariableSortedCustomTargetType : BaseCustomTargetType
	{
		[EditorHelp("Variable Key", "Define the key of the variable that will be used.")]
		public StringValue<GameObjectSelection> variableKey = new StringValue<GameObjectSelection>();
		[EditorHelp("Variable Type", "Select the type of variable that will be used.")]
		public VariableType variableType = VariableType.Int;
		[EditorHelp("Axis", "Select the axis used for sorting.")]
		[EditorCondition("variableType", VariableType.Vector3Axis)]
		[EditorEndCondition()]
		public AxisType axisType;
		[EditorHelp("Inverse Order", "Inverse the sorting - sorts from highest to lowest value.", "")]
		public bool inverseOrder = false;
		public VariableSortedCustomTargetType()
		{
		}
		public override string ToString()
		{
			// The label joins the direction word, the key's string form and the variable type in
			// parentheses.
			return (this.inverseOrder ? "Highest " : "Lowest ") + this.variableKey + " (" + this.variableType + ")";
		}
		public override Combatant GetSingleTarget(BaseAction action, List<Combatant> targets)
		{
			if (targets.Count > 0)
			{
				// The key is resolved only inside the matching branch, so only one sorter is built
				// and only one key lookup happens per call.
				if (VariableType.Int == this.variableType)
				{
					targets.Sort(new IntVariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
				}
				else if (VariableType.Float == this.variableType)
				{
					targets.Sort(new FloatVariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
				}
				else if (VariableType.String == this.variableType)
				{
					targets.Sort(new StringVariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
				}
				else if (VariableType.Vector3 == this.variableType)
				{
					targets.Sort(new Vector3VariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
				}
				else if (VariableType.Vector3Axis == this.variableType)
				{
					// Vector3Axis is the only case that also passes axisType to its sorter.
					targets.Sort(new AxisVector3VariableSorter(this.variableKey.GetValue(action.User.Call), this.axisType, this.inverseOrder));
				}
				else if (VariableType.Bool == this.variableType)
				{
					targets.Sort(new BoolVariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
				}
				// Reached for every type, including unmatched ones, so with an unhandled type the
				// list's current first entry is returned.
				return targets[0];
			}
			return null;
		}
		public override List<Combatant> GetGroupTarget(BaseAction action, List<Combatant> targets)
		{
			// There is no count check here: an empty list sorts to nothing and comes back empty.
			if (VariableType.Int == this.variableType)
			{
				targets.Sort(new IntVariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
			}
			else if (VariableType.Float == this.variableType)
			{
				targets.Sort(new FloatVariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
			}
			else if (VariableType.String == this.variableType)
			{
				targets.Sort(new StringVariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
			}
			else if (VariableType.Vector3 == this.variableType)
			{
				targets.Sort(new Vector3VariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
			}
			else if (VariableType.Vector3Axis == this.variableType)
			{
				targets.Sort(new AxisVector3VariableSorter(this.variableKey.GetValue(action.User.Call), this.axisType, this.inverseOrder));
			}
			else if (VariableType.Bool == this.variableType)
			{
				targets.Sort(new BoolVariableSorter(this.variableKey.GetValue(action.User.Call), this.inverseOrder));
			}
			// Returns the caller's own list, reordered in place and not copied.
			return targets;
		}
	}
}
