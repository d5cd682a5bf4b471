using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Only quest tasks are matched; a quest itself is treated like a missing user.
	/// </summary>
	[EditorSettingInfo("Quest Task Requirement", "Checks if the HUD user is a quest task with finish requirements (requires a quest task).")]
	public class QuestTaskRequirementHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// Are the checks combined by OR or AND
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the checks must be valid.")]
		public Needed needed = Needed.All;
		
		/// <summary>
		/// The finished task requirement check state.
		/// </summary>
		[EditorHelp("Has Finished Tasks", "Select if the user needs to have finished task requirements:\n" +
		                                  "- Yes: The HUD user is a quest task with finished task requirements.\n" +
		                                  "- No: The HUD user is a quest task without finished task requirements.\n" +
		                                  "- Ignore: Ignores this condition.")]
		[EditorSeparator]
		public Consider hasFinishedTasks = Consider.Ignore;
		/// <summary>
		/// Select if item objectives are checked.
		/// </summary>
		[EditorHelp("Has Items", "Select if the user needs to have item requirements:\n" +
		                         "- Yes: The HUD user is a quest task with item requirements.\n" +
		                         "- No: The HUD user is a quest task without item requirements.\n" +
		                         "- Ignore: Ignores this condition.")]
		public Consider hasItems = Consider.Ignore;
		/// <summary>
		/// Select if enemy kill objectives are checked.
		/// </summary>
		[EditorHelp("Has Enemy Kills", "Select if the user needs to have enemy kill requirements:\n" +
		                               "- Yes: The HUD user is a quest task with enemy kill requirements.\n" +
		                               "- No: The HUD user is a quest task without enemy kill requirements.\n" +
		                               "- Ignore: Ignores this condition.")]
		public Consider hasEnemyKills = Consider.Ignore;
		/// <summary>
		/// Select if count objectives are checked.
		/// </summary>
		[EditorHelp("Has Counts", "Select if the user needs to have count requirements:\n" +
		                          "- Yes: The HUD user is a quest task with count requirements.\n" +
		                          "- No: The HUD user is a quest task without count requirements.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider hasCounts = Consider.Ignore;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Quest Task Requirement";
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
			QuestTask questTask = call.User as QuestTask;
			
			if (this.needed == Needed.All)
			{
				if (questTask != null)
				{
					// Each requirement kind is given its own element count; All needs every check
					// to pass.
					return this.CheckTask(questTask, questTask.Setting.finishRequirements.finishedTask.Length, this.hasFinishedTasks) &&
					       this.CheckTask(questTask, questTask.Setting.finishRequirements.item.Length, this.hasItems) &&
					       this.CheckTask(questTask, questTask.Setting.finishRequirements.enemyKill.Length, this.hasEnemyKills) &&
					       this.CheckTask(questTask, questTask.Setting.finishRequirements.count.Length, this.hasCounts);
				}
				else
				{
					// With no task, only Ignore passes, so All passes only when every check is
					// Ignore.
					return this.CheckTask(null, 0, this.hasFinishedTasks) &&
					       this.CheckTask(null, 0, this.hasItems) &&
					       this.CheckTask(null, 0, this.hasEnemyKills) &&
					       this.CheckTask(null, 0, this.hasCounts);
				}
			}
			else
			{
				if (questTask != null)
				{
					// Any passes on the first matching check; an Ignore check makes the whole
					// result true.
					return this.CheckTask(questTask, questTask.Setting.finishRequirements.finishedTask.Length, this.hasFinishedTasks) ||
					       this.CheckTask(questTask, questTask.Setting.finishRequirements.item.Length, this.hasItems) ||
					       this.CheckTask(questTask, questTask.Setting.finishRequirements.enemyKill.Length, this.hasEnemyKills) ||
					       this.CheckTask(questTask, questTask.Setting.finishRequirements.count.Length, this.hasCounts);
				}
				else
				{
					// Without a task, Any passes only if some check is set to Ignore.
					return this.CheckTask(null, 0, this.hasFinishedTasks) ||
					       this.CheckTask(null, 0, this.hasItems) ||
					       this.CheckTask(null, 0, this.hasEnemyKills) ||
					       this.CheckTask(null, 0, this.hasCounts);
				}
			}
		}
		/// <summary>
		/// Checks the task.
		/// </summary>
		/// <returns><c>true</c>, if task was checked, <c>false</c> otherwise.</returns>
		/// <param name="task">The task to be checked.</param>
		/// <param name="count">The requirement element count.</param>
		/// <param name="consider">Which check is done.</param>
		protected bool CheckTask(QuestTask task, int count, Consider consider)
		{
			// Returns whether one requirement list meets its consider setting; a missing task
			// fails both Yes and No.
			if (consider == Consider.Yes)
			{
				return task != null && count > 0;
			}
			else if (Consider.No == consider)
			{
				// A count of zero means that requirement kind is absent.
				return task != null && count <= 0;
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
			// A recheck runs on any quest change, which covers task state changes.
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
