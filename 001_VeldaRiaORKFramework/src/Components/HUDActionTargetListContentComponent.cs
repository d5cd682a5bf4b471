/*
 * Lists one prefab per combatant that the list settings return for the content provider user's
 * action, and hides the object when there is no provider or the user is not an action.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD action target list content.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/HUD Action Target List")]
	public class HUDActionTargetListContentComponent : BaseHUDListContentComponent<UI.HUDActionTargetListSettings>
	{
		/// <summary>
		/// Updates the content.
		/// </summary>
		public override void UpdateContent()
		{
			if (this.contentProvider == null)
			{
				if (this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive(false);
				}
				return;
			}
			BaseAction action = this.contentProvider.User as BaseAction;
			if (action != null)
			{
				// Activation needs an inactive object and CheckRootActivate's approval, but the
				// list below is rebuilt even when the object stays hidden.
				if (this.gameObject.activeSelf == false && this.contentProvider.CheckRootActivate(this.gameObject) == true)
				{
					this.gameObject.SetActive(true);
				}
				List<Combatant> combatants = this.settings.setting.GetCombatants(action);
				for (int i = 0; i < combatants.Count; i++)
				{
					this.CreatePrefab(i, null, combatants[i]);
				}
				// Runs after the loop with the entry count, e.g. 3 after indices 0, 1 and 2 were
				// filled.
				this.DisablePrefabs(combatants.Count);
			}
			else
			{
				if (this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive(false);
				}
			}
		}
	}
}
