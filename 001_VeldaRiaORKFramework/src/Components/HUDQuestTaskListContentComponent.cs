/*
 * Lists the tasks of a quest as HUD prefabs and disables the leftovers. The quest comes from the
 * provider's DataCall user, not its plain user. The settings filter the tasks, and each fills the
 * prefab at its own index. A missing provider, or a user that is not a Quest, deactivates the game
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Quest/HUD Quest Task List")]
	public class HUDQuestTaskListContentComponent : BaseHUDListContentComponent<HUDQuestTaskListSettings>
	{
		// MARK: BaseHUDListContentComponent
		public override void UpdateContent()
		{
			if(this.contentProvider == null)
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
				return;
			}
			var quest = this.contentProvider.DataCall.User as Quest;
			if(quest != null)
			{
				if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
				var tasks = this.settings.setting.GetQuestTasks(quest);
				for(int i = 0; i < tasks.Count; i ++)
				{
					this.CreatePrefab(i, null, tasks[i]);
				}
				this.DisablePrefabs(tasks.Count);
			}
			else
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
			}
		}
	}
}
