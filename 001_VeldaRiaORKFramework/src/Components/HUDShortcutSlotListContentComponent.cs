/*
 * Lists shortcut slots of the parent content provider's combatant as HUD entries, with one prefab
 * per slot returned by the settings. The game object is hidden while the provider or its combatant
 * is missing, and shown when a combatant is found.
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
	/// HUD shortcut slot list content component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Shortcut Slot List")]
	public class HUDShortcutSlotListContentComponent :
		BaseHUDListContentComponent<
		HUDShortcutSlotListSettings>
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
				
				var slots = this.settings.setting.GetSlots(
					combatant);
				for(int i = 0; i < slots.Count; ++i)
				{
					// Entry i gets a null prefab and the i-th slot as content, so empty slots keep
					// their place.
					this.CreatePrefab(
						i,
						null,
						slots[i]);
				}
				
				// Disables entries from the slot count upward. Dropping from 8 slots to 5 hides
				// entries 5 to 7.
				this.DisablePrefabs(slots.Count);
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
