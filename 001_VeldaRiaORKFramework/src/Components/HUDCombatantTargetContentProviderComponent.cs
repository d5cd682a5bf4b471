/*
 * Shows a target of the parent provider's combatant, chosen by HUDCombatantTargetSettings. When a
 * target is found, the game object is activated and initialised with it and the parent's input ID.
 * If there is no provider, no combatant or no target, isActive stays false and the object is
 * deactivated at the end.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Combatant Target (Content Provider)")]
	public class HUDCombatantTargetContentProviderComponent : HUDSubContentProviderComponent<HUDCombatantTargetContentProviderComponent.Settings>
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
					// The settings decide which target is taken; a null result means nothing is
					// shown.
					var target = this.settings.target.GetTarget(combatant);
					if(target != null)
					{
						if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
						isActive = true;
						this.Init(target, this.contentProvider.InputID);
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
			public HUDCombatantTargetSettings target = new HUDCombatantTargetSettings();
		}
	}
}
