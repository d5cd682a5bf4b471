/*
 * Reads how long a selected status effect lasts on the combatant picked by usedObject. It returns
 * either the current Duration or, with useMaxDuration, the DurationMax the effect recorded when
 * applied or reapplied. Each lookup step falls through to 0 when its object is missing, so an
 * effect that is not applied reads as 0.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Status Effect Duration", "The duration of a defined status effect applied to a combatant.",
		listName = "Combatant/Status Effect Duration")]
	public class FloatValue_CombatantStatusEffectDurationType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Status Effect", "Select the status effect that will be used.")]
		public AssetSelection<StatusEffectAsset> statusEffect = new AssetSelection<StatusEffectAsset>();
		[EditorHelp("Use Max Duration", "Use the maximum duration the status effect had when it was applied/reapplied.")]
		public bool useMaxDuration = false;
		public T usedObject = new T();
		public override float GetValue(IDataCall call)
		{
			if (this.statusEffect.StoredAsset != null)
			{
				Combatant combatant = this.usedObject.GetCombatant(call);
				
				if (combatant != null)
				{
					StatusEffect effect = combatant.Status.Effects.Get(this.statusEffect.StoredAsset.Settings);
					
					if (effect != null)
					{
						// Both values are returned as floats with no rounding, unlike the count
						// value types.
						return (this.useMaxDuration ? effect.DurationMax : effect.Duration);
					}
				}
			}
			
			return 0;
		}
		
		public override string ToString()
		{
			return "Status Effect Duration(" + this.usedObject.ToString() + ", " + this.statusEffect.ToString() + ")";
		}
	}
}
