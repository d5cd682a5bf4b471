/*
 * Shows one ability of the parent provider's combatant, chosen by HUDAbilitySettings. The ability
 * and the combatant are wrapped together in a DragShortcutWrapper. That wrapper becomes the
 * content, with the parent's input ID. The isActive flag records whether every step succeeded, and
 * any failure leaves the game object deactivated.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Combatant Ability (Content Provider)")]
	public class HUDCombatantAbilityContentProviderComponent : HUDSubContentProviderComponent<HUDCombatantAbilityContentProviderComponent.Settings>
	{
		// MARK: HUDSubContentProviderComponent
		public override void UpdateContent()
		{
			bool isActive = false;
			if(this.contentProvider != null)
			{
				var combatant = ORKComponentHelper.ToCombatant(this.contentProvider.User);
				if(combatant != null)
				{
					var ability = this.settings.ability.GetAbility(combatant);
					if(ability != null)
					{
						var data = new DragShortcutWrapper(ability, combatant);
						if(data != null)
						{
							if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
							isActive = true;
							this.Init(data, this.contentProvider.InputID);
						}
					}
				}
			}
			// Each failing branch leaves isActive false, so this one spot hides the object for all
			// of them.
			if(isActive == false)
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
			}
		}
		
		[Serializable]
		public class Settings : BaseData
		{
			[EditorLabel("Requires a combatant as the content provider's user.\nThis game object will be disabled when no combatant is found.")]
			public HUDAbilitySettings ability = new HUDAbilitySettings();
		}
	}
}
