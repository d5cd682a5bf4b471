/*
 * Fills a HUD list with one prefab for each inventory entry of the combatant that the parent
 * content provider is using. The list setting's GetItems supplies the entries. Each entry that
 * implements IUIShortcut gets its prefab from its UI settings under uiKey and is wrapped with the
 * combatant in a DragShortcutWrapper. After the loop, DisablePrefabs receives the number of
 * prefabs created.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Inventory List")]
	public class HUDInventoryListContentComponent : BaseHUDListContentComponent<HUDInventoryListSettings>
	{
		public override void UpdateContent()
		{
			if (this.contentProvider == null)
			{
				if (this.gameObject.activeSelf)
				{
					this.gameObject.SetActive(false);
				}
				return;
			}
			var combatant = this.contentProvider.User.ToCombatant();
			if (combatant != null)
			{
				var inventory = this.settings.setting.GetItems(combatant);
				if (inventory != null)
				{
					if (!this.gameObject.activeSelf && this.contentProvider.CheckRootActivate(this.gameObject))
					{
						this.gameObject.SetActive(true);
					}

					// index counts only shortcut entries. With entries potion, null, sword,
					// prefabs 0 and 1 are filled and DisablePrefabs starts at 2.
					int index = 0;
					for (int i = 0; i < inventory.Count; i++)
					{
						if (inventory[i] != null && inventory[i] is IUIShortcut)
						{
							var uiPrefab = (((IUIShortcut)inventory[i]).GetUISettings().Get(this.settings.setting.uiKey).Get() as GameObject);
							this.CreatePrefab(index++, uiPrefab, new DragShortcutWrapper(inventory[i], combatant));
						}
					}
					this.DisablePrefabs(index);
				}
				else
				{
					if (this.gameObject.activeSelf)
					{
						this.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				if (this.gameObject.activeSelf)
				{
					this.gameObject.SetActive(false);
				}
			}
		}
	}
}
