/*
 * Shows one selected status effect of the parent provider's combatant. The effect is looked up in
 * the combatant's status effects by the asset's settings. If it is found, the game object is
 * activated and initialised with it and the parent's input ID. If there is no provider, no
 * selected asset or no combatant, or the combatant lacks the effect, isActive stays false and the
 * object is deactivated.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Combatant Status Effect (Content Provider)")]
	public class HUDCombatantStatusEffectContentProviderComponent : HUDSubContentProviderComponent<HUDCombatantStatusEffectContentProviderComponent.Settings>
	{
		// MARK: HUDSubContentProviderComponent
		public override void UpdateContent()
		{
			bool isActive = false;
			if(this.contentProvider != null
				&& this.settings.effect.StoredAsset != null)
			{
				var combatant = ORKComponentHelper.ToCombatant(this.contentProvider.User);
				if(combatant != null)
				{
					// A null result is treated as the combatant not having this effect, which
					// hides the object.
					var effect = combatant.Status.Effects.Get(this.settings.effect.StoredAsset.Settings);
					if(effect != null)
					{
						if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
						isActive = true;
						this.Init(effect, this.contentProvider.InputID);
					}
				}
			}
			if(isActive == false)
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
			}
		}
		
		
		[Serializable]
		public class Settings : BaseData
		{
			[EditorLabel("Requires a combatant as the content provider's user.\nThis game object will be disabled when no combatant is found.")]
			[EditorHelp("Status Effect", "Select the status effect that will be used as content.", "")]
			public AssetSelection<StatusEffectAsset> effect = new AssetSelection<StatusEffectAsset>();
		}
	}
}
