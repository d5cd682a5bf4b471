using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Float value source reading a defence modifier attribute of the selected combatant; it
	/// mirrors the attack modifier source.
	/// </summary>
	[EditorSettingInfo("Defence Modifier Attribute", "The value of a combatant's defence modifier attribute.",
		listName = "Combatant/Defence Modifier Attribute")]
	public class FloatValue_CombatantDefenceModifierAttributeType<T>: FloatValue_BaseType<T> where T: IObjectSelection, new()
	{
		/// <summary>
		/// Define the defence modifier attribute that will be used.
		/// </summary>
		public DefenceModifierAttributeSelection modifier = new DefenceModifierAttributeSelection();
		/// <summary>
		/// Select which value will be used.
		/// - Current Value: The current value of the attribute.
		/// - Base Value: The base value of the attribute (without bonuses).
		/// - Min Value: The minimum value of the attribute.
		/// - Max Value: The maximum value of the attribute.
		/// - Start Value: The start value of the attribute (i.e. the attribute's initial value).
		/// - Preview Value: The preview value, displaying changes when an equipment would be equipped.
		/// </summary>
		[EditorHelp("Used Value", "Select which value will be used:"+
			"\n- Current Value: The current value of the attribute.\n"+
			"- Base Value: The base value of the attribute (without bonuses).\n"+
			"- Min Value: The minimum value of the attribute.\n"+
			"- Max Value: The maximum value of the attribute.\n"+
			"- Start Value: The start value of the attribute (i.e. the attribute's initial value).\n"+
			"- Preview Value: The preview value, displaying changes when an equipment would be equipped.", "")]
		[EditorIndent]
		public ModifierGetValue getValue = ModifierGetValue.CurrentValue;
		/// <summary>
		/// The used combatant.
		/// </summary>
		public T usedObject = new T();

		public override float GetValue(IDataCall call)
		{
			Combatant combatant = usedObject.GetCombatant(call);
			// A missing combatant yields 0.
			return combatant != null ? modifier.GetValue(combatant, getValue) : 0f;
		}

		/// <summary>
		/// Only CurrentValue is redirected to PreviewValue; every other choice is read unchanged.
		/// </summary>
		public override float GetValuePreview(IDataCall call)
		{
			Combatant combatant = usedObject.GetCombatant(call);
			return combatant != null
				? modifier.GetValue(combatant, this.getValue == ModifierGetValue.CurrentValue
				? ModifierGetValue.PreviewValue : this.getValue) : 0f;
		}

		public override string ToString()
		{
			return "Defence Modifier("+this.usedObject.ToString()+", "+this.modifier.ToString()+", "+this.getValue+")";
		}
	}
}
