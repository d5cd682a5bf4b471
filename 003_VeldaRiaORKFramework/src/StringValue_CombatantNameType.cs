/*
 * Returns a combatant's full name as a string value. Two instances are equal when their object
 * selections are equal.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Combatant Name", "The name of a combatant.",
		listName = "Combatant/Combatant Name")]
	public class StringValue_CombatantNameType<T>: StringValue_BaseType<T> where T: IObjectSelection, new()
	{
		/// <summary>
		/// The used combatant
		/// </summary>
		public T usedObject = new T();

		public override bool Equals(object obj)
		{
			// Null or another type fails the cast, so the result is false.
			var other = obj as StringValue_CombatantNameType<T>;
			if(other != null)
			{
				return this.usedObject.Equals(other.usedObject);
			}
			return false;
		}

		public override string GetValue(IDataCall call)
		{
			Combatant combatant = usedObject.GetCombatant(call);
			// If the selection finds no combatant, an empty string is returned.
			return combatant != null ? combatant.GetName() : "";
		}

		public override string ToString()
		{
			return "Name("+this.usedObject.ToString()+")";
		}
	}
}
