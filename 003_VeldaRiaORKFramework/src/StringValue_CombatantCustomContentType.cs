/*
 * Returns a combatant's custom content text for a set key, with the combatant picked through the
 * generic object selection. The result is an empty string when no combatant is found.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Combatant Custom Content", "A custom content of a combatant.",
		listName = "Combatant/Combatant Custom Content")]
	public class StringValue_CombatantCustomContentType<T>: StringValue_BaseType<T> where T: IObjectSelection, new()
	{
		/// <summary>
		/// The key of the custom content, that will be used
		/// </summary>
		[EditorHelp("Content Key", "Define the key of the custom content that will be used.")]
		[EditorWidth(true)]
		public string contentKey = "";
		/// <summary>
		/// The used combatant
		/// </summary>
		public T usedObject = new T();

		public override bool Equals(object obj)
		{
			// The cast gives null for null or any other type, and those cases return false.
			var other = obj as StringValue_CombatantCustomContentType<T>;
			if(other != null)
			{
				// Two instances are equal only when both the key and the object selection are
				// equal.
				return contentKey == other.contentKey && this.usedObject.Equals(other.usedObject);
			}
			return false;
		}

		public override string GetValue(IDataCall call)
		{
			Combatant combatant = usedObject.GetCombatant(call);
			return combatant != null ? combatant.GetCustomContent(this.contentKey) : "";
		}

		public override string ToString()
		{
			return "Custom Content("+this.usedObject.ToString()+")";
		}
	}
}
