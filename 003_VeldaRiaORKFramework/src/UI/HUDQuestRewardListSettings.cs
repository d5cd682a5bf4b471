/*
 * Turns a quest reward into a list of HUD reward entries. Experience entries come first, then
 * normal status values, then items; each group is added only when its flag is set. Values and
 * quantities are computed with the active group leader's call and stored as formatted text.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	public class HUDQuestRewardListSettings : BaseData
	{
		[EditorHelp("Add Experience", "Experience rewards will be added to the list.")]
		[EditorLabel("Displays rewards of a HUD content's quest or quest task.")]
		public bool addExperience = true;
		
		[EditorHelp("Add Normal SV", "Normal status value rewards will be added to the list.")]
		public bool addNormalSV = true;
		
		[EditorHelp("Add Items", "Item rewards will be added to the list.")]
		public bool addItems = true;
		
		public HUDQuestRewardListSettings()
		{
		}

		public virtual List<HUDQuestRewardWrapper> GetQuestRewards(QuestReward reward)
		{
			List<HUDQuestRewardWrapper> list = new List<HUDQuestRewardWrapper>();
			// The leader's call is the context for every reward value and item quantity below, so
			// an active group leader must exist.
			Combatant combatant = ORK.Game.ActiveGroup.Leader;

			if (this.addExperience)
			{
				for (int n = 0; n < reward.experience.Length; n++)
				{
					// Experience and status value entries without a stored asset are skipped; item
					// entries have no such check.
					if (reward.experience[n].status.StoredAsset != null)
					{
						StatusValueSetting setting = reward.experience[n].status.StoredAsset.Settings;
						// The reward value is cast to int before formatting, so fractions are
						// dropped. For example, 12.7 is shown as 12.
						list.Add(new HUDQuestRewardWrapper(setting, setting.FormatValue((int)reward.experience[n].rewardValue.GetValue(combatant.Call)), HUDQuestRewardWrapper.RewardType.Experience));
					}
				}
			}
			if (this.addNormalSV)
			{
				for (int n = 0; n < reward.normalSV.Length; n++)
				{
					if (reward.normalSV[n].status.StoredAsset != null)
					{
						StatusValueSetting setting = reward.normalSV[n].status.StoredAsset.Settings;
						list.Add(new HUDQuestRewardWrapper(setting, setting.FormatValue((int)reward.normalSV[n].rewardValue.GetValue(combatant.Call)), HUDQuestRewardWrapper.RewardType.NormalSV));
					}
				}
			}
			if (this.addItems)
			{
				for (int n = 0; n < reward.item.Length; n++)
				{
					list.Add(new HUDQuestRewardWrapper(reward.item[n].item, reward.item[n].item.FormatQuantity(reward.item[n].GetQuantity(combatant.Call)), HUDQuestRewardWrapper.RewardType.Item));
				}
			}

			return list;
		}
	}
}
