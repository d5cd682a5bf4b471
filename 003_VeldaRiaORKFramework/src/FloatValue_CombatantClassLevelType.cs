/*
 * Returns the level of a combatant's current class as a float, with the combatant picked through
 * the generic object selection.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Class Level (Single)", "The class level of a combatant (current single-class).",
		listName = "Combatant/Class Level (Single)")]
	public class FloatValue_CombatantClassLevelType<T>: FloatValue_BaseType<T> where T: IObjectSelection, new()
	{
		/// <summary>
		/// The used combatant.
		/// </summary>
		public T usedObject = new T();

		public override float GetValue(IDataCall call)
		{
			Combatant combatant = usedObject.GetCombatant(call);
			// If no combatant is found, the value is 0 and no class is read.
			return combatant != null ? combatant.Class.Level : 0;
		}

		public override string ToString()
		{
			return "Class Level("+this.usedObject.ToString()+")";
		}
	}
}
