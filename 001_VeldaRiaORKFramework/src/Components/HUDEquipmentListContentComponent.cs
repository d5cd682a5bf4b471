/*
 * Builds a HUD list from the equipment slots of the parent content provider's combatant. Equipped
 * slots show their equipment with its own UI prefab. Empty slots are listed only when the settings
 * hold a prefab. A running index counts only the entries actually created, and every prefab past
 * it is disabled.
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
	/// HUD equipment list content component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Equipment List")]
	public class HUDEquipmentListContentComponent :
		BaseHUDListContentComponent<HUDEquipmentListSettings>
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
				
				var slots = this.settings.setting.GetEquipmentSlots(
					combatant);
				var index = 0;
				for(int i = 0; i < slots.Count; ++i)
				{
					if(slots[i].Equipped == true)
					{
						// The prefab comes from the equipment's UI settings under the configured
						// UI key.
						var prefab = slots[i].Equipment.GetUISettings().Get(
							this.settings.setting.uiKey).Get() as GameObject;
						this.CreatePrefab(
							index++,
							prefab,
							slots[i].Equipment);
					}
					else if(this.settings.prefab != null)
					{
						// With no prefab set, empty slots are skipped and take no index. For
						// example, 4 slots with 2 equipped give indices 0 and 1, and everything
						// from 2 up is disabled.
						this.CreatePrefab(
							index++,
							null,
							slots[i]);
					}
				}
				// Uses the created-entry count rather than the slot count, since skipped slots
				// leave no entry.
				this.DisablePrefabs(index);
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
