/*
 * Shows one UI prefab per status effect that the list settings return for the provider's
 * combatant. The object hides itself when there is no provider or no combatant. Each effect's
 * prefab comes from the effect's own UI if it has one, then its type's UI, then the default status
 * effect UI, each looked up by the list's uiKey. Prefabs are placed by index through CreatePrefab,
 * and DisablePrefabs then receives the number of effects shown.
 */
using System.Collections.Generic;
using UnityEngine;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu ("ORK Framework/UI/HUD/Status/HUD Status Effect List")]
	public class HUDStatusEffectListContentComponent : BaseHUDListContentComponent<HUDStatusEffectListSettings>
	{
		public override void UpdateContent ()
		{
			if (this.contentProvider == null)
			{
				if (this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive (false);
				}
				return;
			}
			Combatant combatant = ORKComponentHelper.ToCombatant (this.contentProvider.User);
			if (combatant == null)
			{
				if (this.gameObject.activeSelf)
				{
					this.gameObject.SetActive (false);
				}
				return;
			}
			if (this.gameObject.activeSelf == false)
			{
				this.gameObject.SetActive (true);
			}
			List<StatusEffect> statusEffects = this.settings.setting.GetStatusEffects (combatant);
			for (int i=0;i<statusEffects.Count ;i++)
			{
				GameObject prefab = null;
				if (statusEffects[i] != null)
				{
					if (statusEffects[i].Setting.ownEffectUI == true)
					{
						prefab = statusEffects[i].Setting.effectUI.Get (this.settings.setting.uiKey).Get () as GameObject;
					}
					// The type's UI is tried only when the effect's own UI is off or returns no
					// prefab for the key.
					if (prefab == null && statusEffects[i].Setting.TypeData != null && statusEffects[i].Setting.TypeData.ownEffectUI)
					{
						prefab = statusEffects[i].Setting.TypeData.effectUI.Get (this.settings.setting.uiKey).Get () as GameObject;
					}
				}
				if (prefab == null)
				{
					// A null entry in the list also falls through to the default UI and is passed
					// on to CreatePrefab as a null effect.
					prefab = ORK.UISettings.defaultStatusEffectUI.Get (this.settings.setting.uiKey).Get () as GameObject;
				}
				this.CreatePrefab (i, prefab, statusEffects[i]);
			}
			this.DisablePrefabs (statusEffects.Count);
		}
	}
}
