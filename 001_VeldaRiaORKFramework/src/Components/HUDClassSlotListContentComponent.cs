/*
 * Creates one list entry per class slot of the combatant found in the content provider's user, and
 * hides itself when there is no provider or no combatant.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.Components
{
    /// <summary>
    /// Created prefab objects according to defined ui data setting.
    /// </summary>
    [AddComponentMenu("ORK Framework/UI/HUD/Status/HUD Class Slot List")]
    public class HUDClassSlotListContentComponent : BaseHUDListContentComponent<HUDClassSlotListSettings>
    {
        public override void UpdateContent()
        {
            if (contentProvider == null)
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                var content = ORKComponentHelper.ToCombatant(contentProvider.User);
                if (content != null)
                {
                    if (!gameObject.activeSelf && contentProvider.CheckRootActivate(gameObject))
                    {
                        gameObject.SetActive(true);
                    }
                    // The list setting decides which of the combatant's class slots are included.
                    var classSlots = settings.setting.GetClassSlots(content);
                    int cnt = 0;
                    for (int i = 0; i < classSlots.Count; ++i)
                    {
                        if (classSlots[i].Equipped)
                        {
                            // An equipped slot uses the prefab that its class's UI settings assign
                            // to uiKey, and gets the class as content.
                            var prefab = classSlots[i].Class.GetUISettings().Get(settings.setting.uiKey).Get() as GameObject;
                            CreatePrefab(cnt++, prefab, classSlots[i].Class);
                        }
                        else if (settings.prefab != null)
                        {
                            // An empty slot is listed only when a default prefab is set, and gets
                            // the slot itself as content. Otherwise it is skipped without using a
                            // position.
                            CreatePrefab(cnt++, null, classSlots[i]);
                        }
                    }
                    // cnt is the number of positions filled. For example, 5 slots with 3 equipped
                    // and no default prefab give cnt 3, and DisablePrefabs is called with 3.
                    DisablePrefabs(cnt);
                }
                else
                {
                    if (gameObject.activeSelf)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
