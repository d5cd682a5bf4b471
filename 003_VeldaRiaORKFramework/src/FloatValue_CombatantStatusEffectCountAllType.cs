/*
 * Counts the status effects on the combatant picked by usedObject. addHidden decides whether
 * hidden effects are included, excluded or the only ones counted, and a missing combatant gives 0.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Status Effect Count (All)", "The number of all status effects applied to a combatant.",
		listName = "Combatant/Status Effect Count (All)")]
	public class FloatValue_CombatantStatusEffectCountAllType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Add Hidden Effects",
			"Select if hidden status effects will be included:\n- Yes: Hidden effects will be included.\n- No: Hidden effects will not be included.\n- Only: Only hidden effects will be used.", "")]
		public IncludeCheckType addHidden = IncludeCheckType.Yes;
		public T usedObject = new T();
		public override float GetValue(IDataCall call)
		{
			Combatant combatant = this.usedObject.GetCombatant(call);
			
			return (combatant != null ? combatant.Status.Effects.GetCount(this.addHidden) : 0);
		}
		
		public override string ToString()
		{
			// The text leaves out the addHidden choice, so two settings that differ only there
			// read the same.
			return "Status Effect(" + this.usedObject.ToString() + ", All Effects)";
		}
	}
}
