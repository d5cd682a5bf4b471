/*
 * Lists the requirements of a quest task as HUD prefabs and disables the leftovers. The task is
 * read from the provider's DataCall user, and the settings choose the requirements, each filling
 * the prefab at its own index. Without a provider, or when that user is not a QuestTask, the game
 * object is deactivated.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Components
{
	[AddComponentMenu("ORK Framework/UI/HUD/Quest/HUD Quest Task Requirement List")]
	public class HUDQuestTaskRequirementListContentComponent : BaseHUDListContentComponent<HUDQuestTaskRequirementListSettings>
	{
		// MARK: BaseHUDListContentComponent
		public override void UpdateContent()
		{
			if(this.contentProvider == null)
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
				return;
			}
			var task = this.contentProvider.DataCall.User as QuestTask;
			if(task != null)
			{
				if(!this.gameObject.activeSelf) this.gameObject.SetActive(true);
				var requirements = this.settings.setting.GetQuestTaskRequirements(task);
				for(int i = 0; i < requirements.Count; i ++)
				{
					this.CreatePrefab(i, null, requirements[i]);
				}
				this.DisablePrefabs(requirements.Count);
			}
			else
			{
				if(this.gameObject.activeSelf) this.gameObject.SetActive(false);
			}
		}
	}
}
