/*
 * Lists the research items of the parent content provider's combatant as HUD entries, with one
 * prefab per item. The game object is hidden while there is no provider or no combatant, and shown
 * again when a combatant is found.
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
	/// HUD research item list content component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Research Item List")]
	public class HUDResearchItemListContentComponent :
		BaseHUDListContentComponent<HUDResearchItemListSettings>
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
				
				var researchItems = this.settings.setting.GetResearchItems(
					combatant);
				for(int i = 0; i < researchItems.Count; ++i)
				{
					// Entry i gets a null prefab and the i-th research item as content.
					this.CreatePrefab(
						i,
						null,
						researchItems[i]);
				}
				// Entries at or above the count are disabled. Shrinking from 6 items to 4 hides
				// entries 4 and 5, and an empty list hides all of them.
				this.DisablePrefabs(researchItems.Count);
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
