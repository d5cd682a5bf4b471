/*
 * Lists one prefab per action that the list settings return for the combatant taken from the
 * content provider's user, and hides the object when there is no provider or no combatant.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD combatant action list content.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/HUD Combatant Action List")]
	public class HUDCombatantActionListContentComponent : BaseHUDListContentComponent<UI.HUDCombatantActionListSettings>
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
			Combatant combatant = this.contentProvider.User.ToCombatant();
			if (combatant != null)
			{
				// Activation needs an inactive object and CheckRootActivate's approval, but the
				// list below is rebuilt even when the object stays hidden.
				if (this.gameObject.activeSelf == false && this.contentProvider.CheckRootActivate(this.gameObject) == true)
				{
					this.gameObject.SetActive(true);
				}
				List<BaseAction> actions = this.settings.setting.GetActions(combatant);
				for (int i = 0; i < actions.Count; i++)
				{
					this.CreatePrefab(i, null, actions[i]);
				}
				// Runs after the loop with the entry count, e.g. 2 after indices 0 and 1 were
				// filled.
				this.DisablePrefabs(actions.Count);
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
