/*
 * Lists the defence modifiers of the parent content provider's combatant as HUD entries, with one
 * prefab per modifier. The game object is deactivated without a provider or combatant, and
 * reactivated when a combatant is found.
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
	/// HUD defence modifier list content component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Defence Modifier List")]
	public class HUDDefenceModifierListContentComponent :
		BaseHUDListContentComponent<HUDDefenceModifierListSettings>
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
				
				var defenceModifiers = this.settings.setting.GetDefenceModifiers(
					combatant);
				for(int i = 0; i < defenceModifiers.Count; ++i)
				{
					// Entry i gets a null prefab and the i-th modifier, so each modifier keeps its
					// list position.
					this.CreatePrefab(
						i,
						null,
						defenceModifiers[i]);
				}
				// Disables entries left over from a longer earlier list. With 2 modifiers now and
				// 5 before, entries 2 to 4 are hidden.
				this.DisablePrefabs(defenceModifiers.Count);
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
