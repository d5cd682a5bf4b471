/*
 * Checks a status condition against a combatant picked through the generic object selection and
 * returns the result as a bool for the data call.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Combatant Status Condition", "The result of a combatant's status condition check.")]
	public class BoolValue_CombatantStatusConditionType<T>: BoolValue_BaseType<T> where T: IObjectSelection, new()
	{
		/// <summary>
		/// The status condition, that will be used.
		/// </summary>
		public StatusCondition condition = new StatusCondition();
		/// <summary>
		/// The used combatant.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Combatant")]
		public T usedObject = new T();

		public override bool GetValue(IDataCall call)
		{
			Combatant combatant = usedObject.GetCombatant(call);
			// If the selection finds no combatant, the result is false and the condition is never
			// run.
			return combatant != null ? condition.Check(combatant) : false;
		}

		public override string ToString()
		{
			return "Status Condition("+this.usedObject.ToString()+")";
		}
	}
}
