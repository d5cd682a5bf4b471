/*
 * Shows one action of the parent provider's combatant, chosen by HUDCombatantActionSettings. The
 * content is the action's shortcut, wrapped with the combatant in a DragShortcutWrapper. If there
 * is no provider, no combatant, no action or no shortcut, isActive stays false and the game object
 * is deactivated.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Combatant Action (Content Provider)")]
	public class HUDCombatantActionContentProviderComponent : HUDSubContentProviderComponent<HUDCombatantActionContentProviderComponent.Settings>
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
					var action = this.settings.action.GetAction(combatant);
					// An action without a shortcut cannot be wrapped, so it counts as no content
					// rather than an empty entry.
					if(action != null
						&& action.Shortcut != null)
					{
						var data = new DragShortcutWrapper(action.Shortcut, combatant);
						if(data != null)
						{
							if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
							isActive = true;
							this.Init(data, this.contentProvider.InputID);
						}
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
			public HUDCombatantActionSettings action = new HUDCombatantActionSettings();
		}
	}
}
