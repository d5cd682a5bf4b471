/*
 * Returns how many stacks of one selected status effect the combatant picked by usedObject
 * carries, using GetStackedCount. With no effect selected, the combatant is never looked up and 0
 * is returned.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Status Effect Count", "The number of a defined status effect applied to a combatant.",
		listName = "Combatant/Status Effect Count")]
	public class FloatValue_CombatantStatusEffectCountType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Status Effect", "Select the status effect that will be used.")]
		public AssetSelection<StatusEffectAsset> statusEffect = new AssetSelection<StatusEffectAsset>();
		public T usedObject = new T();
		public override float GetValue(IDataCall call)
		{
			if (this.statusEffect.StoredAsset != null)
			{
				Combatant combatant = this.usedObject.GetCombatant(call);
				
				// A missing combatant also yields 0, the same result as an effect that is not
				// applied.
				return (combatant != null ? combatant.Status.Effects.GetStackedCount(this.statusEffect.StoredAsset.Settings) : 0);
			}
			
			return 0;
		}
		
		public override string ToString()
		{
			return "Status Effect(" + this.usedObject.ToString() + ", " + this.statusEffect.ToString() + ")";
		}
	}
}
