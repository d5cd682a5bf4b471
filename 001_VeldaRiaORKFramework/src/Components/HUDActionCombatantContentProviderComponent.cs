/*
 * Resolves a combatant from the battle action that the parent content provider is using, through
 * the combatant settings' GetCombatant, and passes it to Init with the provider's input ID. The
 * object is reactivated only when CheckRootActivate allows it. It is deactivated when no provider,
 * action or combatant is found.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Content Provider/HUD Action Combatant (Content Provider)")]
	public class HUDActionCombatantContentProviderComponent : HUDSubContentProviderComponent<HUDActionCombatantContentProviderComponent.Settings>
	{
		/// <summary>Settings for getting a combatant from a battle action.</summary>
		public class Settings : BaseData
		{
			[Makinom.EditorLabel("Requires a battle action as the content provider's user.\nThis game object will be disabled when no battle action is found.")]
			public HUDActionCombatantSettings combatant = new HUDActionCombatantSettings();
		}


		/* public members */

		public override void UpdateContent()
		{
			var any = false;
			if (this.contentProvider != null)
			{
				// This is an as cast, so a user of any other type gives null and hides the object
				// rather than throwing.
				var action = this.contentProvider.User as BaseAction;
				if (action != null)
				{
					var combatant = this.settings.combatant.GetCombatant(action);
					if (combatant != null)
					{
						if (!this.gameObject.activeSelf && this.contentProvider.CheckRootActivate(this.gameObject))
						{
							this.gameObject.SetActive(true);
						}
						any = true;
						this.Init(combatant, this.contentProvider.InputID);
					}
				}
			}
			if (!any && this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}
