/*
 * Swaps a status effect for a configured replacement as it is about to be applied, optionally
 * gated by a chance roll. The caller passes the effect by reference and reads the returned flag.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status effect replacements.
	/// </summary>
	public class StatusEffectReplacement : BaseData
	{
		#region Fields
		/// <summary>
		/// Evaluated with the combatant's data call, and only when useChance is on.
		/// </summary>
		[EditorHelp("Chance (%)", "The chance that will be used.")]
		[EditorCondition("useChance", true)] [EditorEndCondition] [EditorAutoInit]
		public FloatValue<GameObjectSelection> chance;

		[EditorHelp("Status Effect", "Select the status effect that will be replaced when applied to a combatant.", "")]
		public AssetSelection<StatusEffectAsset> effect = new AssetSelection<StatusEffectAsset>();

		[EditorHelp("Replacement Status Effect", "Select the status effect that will replace the status effect.\nPlease note that this only happens when applying a status effect and doesn't affect already applied status effects of a combatant.\nIf no status effect is selected, replacement will be ignored and the original status effect will be used.", "")]
		public AssetSelection<StatusEffectAsset> replacementEffect = new AssetSelection<StatusEffectAsset>();

		[EditorHelp("Use Chance", "A chance is used to determine if the status effect is replaced.", "")]
		[EditorSeparator]
		public bool useChance = false;
		#endregion
		#region Constructors
		public StatusEffectReplacement()
		{
		}
		#endregion
		#region Methods
		#region public virtual bool IsReplacementEffect(Combatant combatant, ref StatusEffectSetting effect)
		/// <summary>
		/// Conditions are checked in order: a non-null effect, a selected replacement, a match with
		/// the configured effect, then the chance roll, so the random check only happens for a
		/// matching effect. On success the reference is overwritten with the replacement's
		/// settings; on failure it is left untouched.
		/// </summary>
		public virtual bool IsReplacementEffect(Combatant combatant, ref StatusEffectSetting effect)
		{
			// if set and is defined effect and a replacement effect is defined
			if (effect != null && this.replacementEffect.StoredAsset != null && this.effect.Is(effect) && 
				(!this.useChance || Maki.GameSettings.CheckRandom(this.chance.GetValue(combatant.Call))))
			{
				// replace effect
				effect = this.replacementEffect.StoredAsset.Settings;
				return true;
			}
			return false;
		}
		#endregion
		#endregion
	}
}
