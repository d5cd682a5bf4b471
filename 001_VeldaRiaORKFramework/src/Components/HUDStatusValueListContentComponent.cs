/*
 * Shows one UI prefab per status value that the list settings return for the provider's combatant.
 * The object hides itself when there is no provider or no combatant. A value with its own UI
 * enabled uses its statusValueUI entry for uiKey; otherwise, or when that entry is empty, the
 * default status value UI is used.
 */
using System.Collections.Generic;
using UnityEngine;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu ("ORK Framework/UI/HUD/Status/HUD Status Value List")]
	public class HUDStatusValueListContentComponent : BaseHUDListContentComponent<HUDStatusValueListSettings>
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
			List<StatusValue> statusValues = this.settings.setting.GetStatusValues (combatant);
			for (int i=0;i<statusValues.Count ;i++)
			{
				GameObject prefab = null;
				if (statusValues[i] != null && statusValues[i].Setting.ownStatusValueUI == true)
				{
					prefab = statusValues[i].Setting.statusValueUI.Get (this.settings.setting.uiKey).Get () as GameObject;
				}
				if (prefab == null)
				{
					prefab = ORK.UISettings.defaultStatusValueUI.Get (this.settings.setting.uiKey).Get () as GameObject;
				}
				// When the list setting's own ownStatusValueUI is enabled, null is passed instead
				// of the resolved prefab.
				this.CreatePrefab (i, this.settings.setting.ownStatusValueUI == true ? null : prefab, statusValues[i]);
			}
			// Receives the number of values shown, after all indices up to it have been filled.
			this.DisablePrefabs (statusValues.Count);
		}
	}
}
