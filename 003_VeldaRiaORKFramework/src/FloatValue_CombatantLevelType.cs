/*
 * Returns a combatant's status level as a float for the data call.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Level", "The level of a combatant.", listName = "Combatant/Level")]
	public class FloatValue_CombatantLevelType<T>: FloatValue_BaseType<T> where T: IObjectSelection, new()
	{
		/// <summary>
		/// The used combatant.
		/// </summary>
		public T usedObject = new T();

		public override float GetValue(IDataCall call)
		{
			Combatant combatant = usedObject.GetCombatant(call);
			// If the selection finds no combatant, the value is 0 instead of a level.
			return combatant != null ? combatant.Status.Level : 0;
		}

		public override string ToString()
		{
			return "Level("+this.usedObject.ToString()+")";
		}
	}
}
