/*
 * Reaction portrait that is active while its chosen status effect is applied to the combatant, and
 * that asks the combatant's UI to refresh the reaction portrait whenever status effects change.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Displays a portrait while a status effect is applied.
	/// </summary>
	[EditorSettingInfo("Status Effect", "Shown while a defined status effect is applied.")]
	public class StatusEffectCombatantReactionPortrait : BaseCombatantReactionPortrait
	{
		[EditorHelp("Status Effect", "Select the status effect that must be applied.", "")]
		public AssetSelection<StatusEffectAsset> statusEffect = new AssetSelection<StatusEffectAsset>();
		
	#region Implemented methods
		public override string ToString()
		{
			return statusEffect.ToString();
		}
		
		public override bool IsActive(Combatant combatant)
		{
			return (this.statusEffect.StoredAsset != null &&
				combatant.Status.Effects.IsApplied(this.statusEffect.StoredAsset.Settings));
		}
		
		public override void Register(Combatant combatant)
		{
			// If either the portrait type or the status effect is unset, no handler is attached,
			// and status effect changes will not mark the portrait for update.
			if (this.portraitType.StoredAsset != null && this.statusEffect.StoredAsset != null)
			{
				combatant.Events.StatusEffectsChanged += combatant.UI.MarkChangeReactonPortrait;
			}
		}
	#endregion
	}
}
