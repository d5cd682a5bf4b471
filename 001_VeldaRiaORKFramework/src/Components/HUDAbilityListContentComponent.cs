using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Lists a combatant's abilities, with an optional per-ability prefab chosen by the settings'
	/// UI key.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Ability List")]
	public class HUDAbilityListContentComponent : BaseHUDListContentComponent<HUDAbilityListSettings>
	{
		// MARK: BaseHUDListContentComponent
		public override void UpdateContent()
		{
			if(this.contentProvider == null)
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
				return;
			}
			// The provider's user is converted to a combatant; a null result hides the list.
			var combatant = ORKComponentHelper.ToCombatant(this.contentProvider.User);
			if(combatant != null)
			{
				if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
				var abilities = this.settings.setting.GetAbilities(combatant);
				// z counts prefab slots used, separate from i, because null entries are skipped
				// unless a default prefab exists.
				int z = 0;
				for(int i = 0; i < abilities.Count; i ++)
				{
					if(abilities[i] != null)
					{
						// The ability's own UI settings may supply a custom prefab for this UI
						// key; a non-GameObject result becomes null.
						var custom = abilities[i].GetUISettings().Get(this.settings.setting.uiKey).Get() as GameObject;
						this.CreatePrefab(z ++, custom, abilities[i]);
					}
					else if(this.settings.prefab != null)
					{
						z ++;
						this.CreatePrefab(z ++, null, abilities[i]);
					}
				}
				// Prefabs from index z onward are disabled, so z must match the slots actually
				// filled.
				this.DisablePrefabs(z);
			}
			else
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
			}
		}
	}
}
