/*
 * Shows a combatant's AI ruleset slots as a list of HUD prefabs. UpdateContent turns the content
 * provider's user into a combatant, gets the slots from the settings and creates one prefab per
 * slot, then disables any prefabs left over. The game object is deactivated when there is no
 * content provider or the user is not a combatant.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD AI Ruleset List")]
	public class HUDAIRulesetListContentComponent : BaseHUDListContentComponent<HUDAIRulesetListSettings>
	{
		// MARK: BaseHUDListContentComponent
		public override void UpdateContent()
		{
			if(this.contentProvider == null)
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
				return;
			}
			var combatant = ORKComponentHelper.ToCombatant(this.contentProvider.User);
			if(combatant != null)
			{
				if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
				// Every slot fills one prefab, so index ends equal to slots.Count.
				var slots = this.settings.setting.GetSlots(combatant);
				int index = 0;
				for(int i = 0; i < slots.Count; i ++)
				{
					if(slots[i].Equipped == true)
					{
						// The ruleset's UI settings are looked up by the list's uiKey, and the
						// 'as' cast yields null when the stored value is not a GameObject.
						var custom = slots[i].AIRuleset.GetUISettings().Get(this.settings.setting.uiKey).Get() as GameObject;
						this.CreatePrefab(index ++, custom, slots[i].AIRuleset);
					}
					else
					{
						// An unequipped slot still takes a prefab, with the slot itself as content
						// instead of a ruleset, so empty slots keep their place in the list.
						this.CreatePrefab(index ++, null, slots[i]);
					}
				}
				this.DisablePrefabs(index);
			}
			else
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
			}
		}
	}
}
