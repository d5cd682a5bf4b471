/*
 * Builds a HUD list from the AI behaviour slots of the combatant that is the parent content
 * provider's user, and hides this game object when there is no provider or no combatant. Each slot
 * takes the next running index, whether it is equipped or empty. Prefabs left over past the last
 * index are then disabled.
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
	/// HUD AI behaviour list content component for ORK Framework's UI.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD AI Behaviour List")]
	public class HUDAIBehaviourListContentComponent :
		BaseHUDListContentComponent<
		HUDAIBehaviourListSettings>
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
				var index = 0;
				for(int i = 0; i < slots.Count; ++i)
				{
					if(slots[i].Equipped == true)
					{
						// An equipped slot uses the prefab stored in its behaviour's UI settings
						// under the configured UI key, and shows the behaviour itself.
						var prefab = slots[i].AIBehaviour.GetUISettings().Get(
							this.settings.setting.uiKey).Get() as GameObject;
						this.CreatePrefab(
							index++,
							prefab,
							slots[i].AIBehaviour);
					}
					else
					{
						// An empty slot passes a null prefab and the slot as content, so it still
						// takes one index.
						this.CreatePrefab(
							index++,
							null,
							slots[i]);
					}
				}
				// Hides entries left from a longer earlier list. For example, 5 slots before and 3
				// now leaves entries 3 and 4 disabled.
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
