/*
 * Returns a combatant's description as a string value. Equality depends only on the object
 * selection that picks the combatant.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Combatant Description", "The description of a combatant.",
		listName = "Combatant/Combatant Description")]
	public class StringValue_CombatantDescriptionType<T>: StringValue_BaseType<T> where T: IObjectSelection, new()
	{
		/// <summary>
		/// The used combatant
		/// </summary>
		public T usedObject = new T();

		public override bool Equals(object obj)
		{
			// Null or an object of another type fails the cast and compares unequal.
			var other = obj as StringValue_CombatantDescriptionType<T>;
			if(other != null)
			{
				return this.usedObject.Equals(other.usedObject);
			}
			return false;
		}

		public override string GetValue(IDataCall call)
		{
			Combatant combatant = usedObject.GetCombatant(call);
			// If no combatant is found, the result is an empty string, not null.
			return combatant != null ? combatant.GetDescription() : "";
		}

		public override string ToString()
		{
			return "Description("+this.usedObject.ToString()+")";
		}
	}
}
