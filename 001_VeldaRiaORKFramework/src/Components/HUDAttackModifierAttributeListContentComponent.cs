/*
 * Lists the attack modifier attributes of the parent provider's user as prefabs. The user must
 * itself be AttackModifierValues, not a combatant. The settings turn it into a content list, and
 * each entry fills the prefab at its own index. A missing provider or another user type
 * deactivates the game object.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Attack Modifier Attribute List")]
	public class HUDAttackModifierAttributeListContentComponent : BaseHUDListContentComponent<HUDAttackModifierAttributeListSettings>
	{
		// MARK: BaseHUDListContentComponent
		public override void UpdateContent()
		{
			if(this.contentProvider == null)
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
				return;
			}
			var attributes = this.contentProvider.User as AttackModifierValues;
			if(attributes != null)
			{
				if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
				var content = this.settings.setting.GetAttackModifierAttributes(attributes);
				for(int i = 0; i < content.Count; i ++)
				{
					this.CreatePrefab(i, null, content[i]);
				}
				// Passing content.Count disables leftovers from a longer earlier list; e.g. 5
				// entries before and 3 now disables prefabs 3 and 4.
				this.DisablePrefabs(content.Count);
			}
			else
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
			}
		}
	}
}
