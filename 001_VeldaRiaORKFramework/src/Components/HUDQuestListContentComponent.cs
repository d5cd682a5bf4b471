/*
 * Lists quests as HUD prefabs, one per quest at its index, and disables the prefabs left over. The
 * provider's user is not read: the provider only has to exist, and the quest list comes from the
 * settings alone.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Quest/HUD Quest List")]
	public class HUDQuestListContentComponent : BaseHUDListContentComponent<HUDQuestListSettings>
	{
		// MARK: BaseHUDListContentComponent
		public override void UpdateContent()
		{
			if(this.contentProvider == null)
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
				return;
			}
			if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
			var quests = this.settings.setting.GetQuests();
			for(int i = 0; i < quests.Count; i ++)
			{
				this.CreatePrefab(i, null, quests[i]);
			}
			// Passing quests.Count disables prefabs left from a longer earlier list.
			this.DisablePrefabs(quests.Count);
		}
	}
}
