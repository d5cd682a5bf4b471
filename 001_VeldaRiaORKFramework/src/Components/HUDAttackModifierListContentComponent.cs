/*
 * Shows the attack modifiers of the parent content provider's combatant as a HUD list, with one
 * prefab entry per modifier. The game object is deactivated while the provider or its combatant is
 * missing, and activated again once a combatant is found.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD attack modifier list content component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Attack Modifier List")]
	public class HUDAttackModifierListContentComponent :
		BaseHUDListContentComponent<HUDAttackModifierListSettings>
	{
		#region methods
		public override void UpdateContent()
		{
			if(this.contentProvider == null)
			{
				if(this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive(false);
				}
				
				return;
			}
			
			var combatant = ORKComponentHelper.ToCombatant(this.contentProvider.User);
			if(combatant != null)
			{
				if(this.gameObject.activeSelf == false)
				{
					this.gameObject.SetActive(true);
				}
				
				var attackModifiers = this.settings.setting.GetAttackModifiers(
					combatant);
				for(int i = 0; i < attackModifiers.Count; ++i)
				{
					// Entry i gets a null prefab and the i-th modifier as content, so list
					// position and entry index match.
					this.CreatePrefab(
						i,
						null,
						attackModifiers[i]);
				}
				// Entries at or above the count are disabled. A drop from 4 to 2 modifiers hides
				// entries 2 and 3, and an empty list hides all of them.
				this.DisablePrefabs(attackModifiers.Count);
			}
			else
			{
				if(this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive(false);
				}
			}
		}
		#endregion
	}
}
