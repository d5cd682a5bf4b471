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
				// index counts prefab slots used, separate from i, because null entries are skipped
				// unless a default prefab exists.
				int index = 0;
				for(int i = 0; i < abilities.Count; i ++)
				{
					if(abilities[i] != null)
					{
						// The ability's own UI settings may supply a custom prefab for this UI
						// key; a non-GameObject result becomes null.
						var custom = abilities[i].GetUISettings().Get(this.settings.setting.uiKey).Get() as GameObject;
						this.CreatePrefab(index ++, custom, abilities[i]);
					}
					else if(this.settings.prefab != null)
					{
						this.CreatePrefab(index ++, null, abilities[i]);
					}
				}
				// Prefabs from index onward are disabled, so index must match the slots actually
				// filled.
				this.DisablePrefabs(index);
			}
			else
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
			}
		}
	}
}
