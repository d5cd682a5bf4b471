using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A quest is checked before a quest task; when the user is neither, reward stays null.
	/// </summary>
	[EditorSettingInfo("Quest Reward", "Checks if the HUD user is a quest or quest task with rewards (requires a quest or quest task).")]
	public class QuestRewardHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// Are the checks combined by OR or AND
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the checks must be valid.")]
		public Needed needed = Needed.All;
		
		/// <summary>
		/// The experience reward check state.
		/// </summary>
		[EditorHelp("Has Experience", "Select if the user needs to have experience rewards:\n" +
		                              "- Yes: The HUD user is a quest task with experience rewards.\n" +
		                              "- No: The HUD user is a quest task without experience rewards.\n" +
		                              "- Ignore: Ignores this condition.")]
		[EditorSeparator]
		public Consider hasExperience = Consider.Ignore;
		/// <summary>
		/// The normal SV reward check state.
		/// </summary>
		[EditorHelp("Has Normal SV", "Select if the user needs to have normal status value rewards:\n" +
		                             "- Yes: The HUD user is a quest task with normal status value rewards.\n" +
		                             "- No: The HUD user is a quest task without normal status value rewards.\n" +
		                             "- Ignore: Ignores this condition.")]
		public Consider hasNormalSV = Consider.Ignore;
		/// <summary>
		/// The item reward check state.
		/// </summary>
		[EditorHelp("Has Items", "Select if the user needs to have item rewards:\n" +
		                         "- Yes: The HUD user is a quest task with item rewards.\n" +
		                         "- No: The HUD user is a quest task without item rewards.\n" +
		                         "- Ignore: Ignores this condition.")]
		public Consider hasItems = Consider.Ignore;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Quest Reward";
		}
		/// <summary>
		/// Checks the HUD condition.
		/// Called at the time required for a check on the HUD condition.
		/// Might not be called if <see cref="BaseHUDCondition.Register"/> was used to call another function.
		/// </summary>
		/// <param name="call">
		/// The call making the check.
		/// It can be changed later on to send the HUD item to be checked to the action as an item.
		/// </param>
		/// <returns>Returns if this HUD condition is valid.</returns>
		public override bool Check(DataCall call)
		{
			// Null means the user is neither a quest nor a quest task.
			QuestReward reward = null;
			
			Quest quest = call.User as Quest;

			if (quest != null)
			{
				reward = quest.Setting.reward;
			}
			else
			{
				QuestTask questTask = call.User as QuestTask;

				if (questTask != null)
				{
					reward = questTask.Setting.reward;
				}
			}
			
			if (this.needed == Needed.All)
			{
				if (reward != null)
				{
					// Each check is given the length of its own reward list, e.g. 2 experience
					// rewards and 0 items.
					return this.CheckReward(reward, reward.experience.Length, this.hasExperience) &&
					       this.CheckReward(reward, reward.normalSV.Length, this.hasNormalSV) &&
					       this.CheckReward(reward, reward.item.Length, this.hasItems);
				}
				else
				{
					// With no reward, Yes and No both fail and only Ignore passes, so All passes
					// only if every check is Ignore.
					return this.CheckReward(null, 0, this.hasExperience) &&
					       this.CheckReward(null, 0, this.hasNormalSV) &&
					       this.CheckReward(null, 0, this.hasItems);
				}
			}
			else
			{
				if (reward != null)
				{
					// Any is satisfied by a single passing check, and Ignore always passes, so Any
					// with one Ignore always passes.
					return this.CheckReward(reward, reward.experience.Length, this.hasExperience) ||
					       this.CheckReward(reward, reward.normalSV.Length, this.hasNormalSV) ||
					       this.CheckReward(reward, reward.item.Length, this.hasItems);
				}
				else
				{
					// Without a reward, Any passes only if at least one check is Ignore.
					return this.CheckReward(null, 0, this.hasExperience) ||
					       this.CheckReward(null, 0, this.hasNormalSV) ||
					       this.CheckReward(null, 0, this.hasItems);
				}
			}
		}
		/// <summary>
		/// Checks the reward.
		/// </summary>
		/// <returns><c>true</c>, if reward was checked, <c>false</c> otherwise.</returns>
		/// <param name="reward">The reward checked.</param>
		/// <param name="count">The element count.</param>
		/// <param name="consider">Which check is done.</param>
		protected bool CheckReward(QuestReward reward, int count, Consider consider)
		{
			// Returns whether this one reward list meets its consider setting; a missing reward
			// fails both Yes and No.
			if (consider == Consider.Yes)
			{
				return reward != null && count > 0;
			}
			else if (Consider.No == consider)
			{
				// An empty list counts as no reward of that kind.
				return reward != null && count <= 0;
			}
			return true;
		}

		/// <summary>
		/// Registers anything needed to this HUD condition for the live update.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		/// <param name="unregisterHandlers">The unregister handlers to store unregister functions.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Any quest change triggers a recheck, since rewards belong to quests and tasks.
			ORK.Game.Quests.Changed += notify;
		}
		/// <summary>
		/// Unregisters the notify callback of this HUD condition.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			ORK.Game.Quests.Changed -= notify;
		}
	}
}
