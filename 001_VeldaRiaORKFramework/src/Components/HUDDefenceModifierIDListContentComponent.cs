/*
 * Lists the defence modifier IDs of the parent content provider's combatant as HUD entries, with
 * one prefab per ID. The object is hidden while there is no provider or no combatant, and shown
 * again when one is found.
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
	/// HUD defence modifier ID list content component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Defence Modifier ID List")]
	public class HUDDefenceModifierIDListContentComponent :
		BaseHUDListContentComponent<HUDDefenceModifierIDListSettings>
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
				
				var list = this.settings.setting.GetDefenceModifierIDs(
					combatant);
				for(int i = 0; i < list.Count; ++i)
				{
					// Entry i gets a null prefab and the i-th ID as content.
					this.CreatePrefab(
						i,
						null,
						list[i]);
				}
				// Entries from the count upward are disabled. Going from 3 IDs to 1 hides entries
				// 1 and 2, and an empty list hides everything.
				this.DisablePrefabs(list.Count);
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
