/*
 * Lists one prefab per reward wrapper built from the reward of a quest or quest task held by the
 * provider's data call user. The object is hidden when there is no provider or no reward.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// HUD quest reward list content.
	/// </summary>
	[AddComponentMenu("ORK Framework/UI/HUD/Quest/HUD Quest Reward List")]
	public class HUDQuestRewardListContentComponent : BaseHUDListContentComponent<UI.HUDQuestRewardListSettings>
	{
		/// <summary>
		/// Updates the content.
		/// </summary>
		public override void UpdateContent()
		{
			if (this.contentProvider == null)
			{
				if (this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive(false);
				}
				return;
			}
			QuestReward reward = null;
			// A quest is checked first, so the task branch only runs when the user is not a Quest.
			Quest quest = this.contentProvider.DataCall.User as Quest;
			if (quest != null)
			{
				reward = quest.Setting.reward;
			}
			else
			{
				QuestTask task = this.contentProvider.DataCall.User as QuestTask;
				if (task != null)
				{
					reward = task.Setting.reward;
				}
			}
			// Stays null when the user is neither type or its setting's reward is null, and both
			// cases hide the object.
			if (reward != null)
			{
				if (this.gameObject.activeSelf == false && this.contentProvider.CheckRootActivate(this.gameObject) == true)
				{
					this.gameObject.SetActive(true);
				}
				List<UI.HUDQuestRewardWrapper> questRewards = this.settings.setting.GetQuestRewards(reward);
				for (int i = 0; i < questRewards.Count; i++)
				{
					this.CreatePrefab(i, null, questRewards[i]);
				}
				// Runs after the loop with the wrapper count, e.g. 4 after indices 0 to 3 were
				// filled.
				this.DisablePrefabs(questRewards.Count);
			}
			else
			{
				if (this.gameObject.activeSelf == true)
				{
					this.gameObject.SetActive(false);
				}
			}
		}
	}
}
