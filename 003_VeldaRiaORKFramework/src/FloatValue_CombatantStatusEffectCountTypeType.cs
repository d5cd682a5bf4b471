/*
 * Counts the status effects of one selected status effect type applied to the combatant picked by
 * usedObject, with addHidden including, excluding or restricting to hidden effects. Unlike the
 * single-effect count, GetTypeAppliedCount receives the type asset itself rather than its
 * Settings. Anything missing returns 0.
 */
using System;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Status Effect Count (Type)", "The number of status effects of a defined status effect type applied to a combatant.",
		listName = "Combatant/Status Effect Count (Type)")]
	public class FloatValue_CombatantStatusEffectCountTypeType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Status Effect Type", "Select the status effect type that will be used.")]
		public AssetSelection<StatusEffectTypeAsset> statusEffectType = new AssetSelection<StatusEffectTypeAsset>();
		[EditorHelp("Add Hidden Effects", "Select if hidden status effects will be included:\n- Yes: Hidden effects will be included.\n- No: Hidden effects will not be included.\n- Only: Only hidden effects will be used.", "")]
		public IncludeCheckType addHidden = IncludeCheckType.Yes;
		public T usedObject = new T();
		public override float GetValue(IDataCall call)
		{
			// This check comes before the combatant lookup, so an unset type never calls
			// GetCombatant.
			if (this.statusEffectType.StoredAsset != null)
			{
				Combatant combatant = this.usedObject.GetCombatant(call);
				
				return (combatant != null ? combatant.Status.Effects.GetTypeAppliedCount(this.statusEffectType.StoredAsset, this.addHidden) : 0);
			}
			
			return 0;
		}
		
		public override string ToString()
		{
			return "Status Effect Type(" + this.usedObject.ToString() + ", " + this.statusEffectType.ToString() + ")";
		}
	}
}
