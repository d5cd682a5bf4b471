/*
 * Builds the list of finish requirements a HUD shows for one quest task, wrapping each in a
 * HUDQuestTaskRequirementWrapper with its type, displayed content, current progress and target.
 * Requirements are added in a fixed order: finished tasks, items, enemy kills, then counts, and
 * each group is gated by its flag. Configured requirements come from task.Setting, while progress
 * comes from task.finishRequirements at the same index, so those progress arrays must be at least
 * as long as the configured ones.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD quest task requirement list settings.
	/// </summary>
	public class HUDQuestTaskRequirementListSettings : BaseData
	{
		[EditorHelp("Add Finished Tasks", "Finished task requirements will be added to the list.", "")]
		[EditorLabel("Shows the 'Finish Requirements' of a quest task.")]
		public bool addFinishedTasks = true;
		
		[EditorHelp("Add Items", "Item requirements will be added to the list.", "")]
		public bool addItems = true;

		[EditorHelp("Add Enemy Kills", "Enemy kill requirements will be added to the list.", "")]
		public bool addEnemyKills = true;

		[EditorHelp("Add Counts", "Count requirements will be added to the list.", "")]
		public bool addCounts = true;


		/// <summary>
		/// Gets the HUDQuestTaskRequirementWrapper list.
		/// </summary>
		/// <returns>The quest task requirement.</returns>
		/// <param name="task">Quest task.</param>
		public virtual List<HUDQuestTaskRequirementWrapper> GetQuestTaskRequirements(QuestTask task)
		{
			List<HUDQuestTaskRequirementWrapper> list = new List<HUDQuestTaskRequirementWrapper>();
			if (this.addFinishedTasks)
			{
				// Entries without a stored task asset are skipped, but the index still advances,
				// keeping settings and progress aligned.
				for (int i = 0; i < task.Setting.finishRequirements.finishedTask.Length; i++)
				{
					if (task.Setting.finishRequirements.finishedTask[i].StoredAsset != null)
					{
						// A finished task is a yes/no requirement, so progress is 1 or 0 against a
						// target of 1, and it shows as 1/1 once done.
						list.Add(new HUDQuestTaskRequirementWrapper(task, QuestTaskRequirementType.FinishedTask, task.Setting.finishRequirements.finishedTask[i].StoredAsset.Settings, task.finishRequirements.finishedTask[i] ? 1 : 0, 1));
					}
				}
			}
			if (this.addItems)
			{
				for (int j = 0; j < task.Setting.finishRequirements.item.Length; j++)
				{
					// Item entries whose item ID is -1 are left out of the list.
					if (task.Setting.finishRequirements.item[j].item.ID != -1)
					{
						list.Add(new HUDQuestTaskRequirementWrapper(task, QuestTaskRequirementType.Item, task.Setting.finishRequirements.item[j].item, task.finishRequirements.item[j], task.Setting.finishRequirements.item[j].quantity));
					}
				}
			}
			if (this.addEnemyKills)
			{
				for (int k = 0; k < task.Setting.finishRequirements.enemyKill.Length; k++)
				{
					IContent content = null;
					// A combatant type takes precedence over a specific combatant; an entry that
					// yields neither content is skipped.
					if (task.Setting.finishRequirements.enemyKill[k].useCombatantType)
					{
						content = task.Setting.finishRequirements.enemyKill[k].CombatantType;
					}
					else if (task.Setting.finishRequirements.enemyKill[k].combatant.StoredAsset != null)
					{
						content = task.Setting.finishRequirements.enemyKill[k].combatant.StoredAsset.Settings;
					}
					if (content != null)
					{
						list.Add(new HUDQuestTaskRequirementWrapper(task, QuestTaskRequirementType.EnemyKill, content, task.finishRequirements.enemyKill[k], task.Setting.finishRequirements.enemyKill[k].quantity));
					}
				}
			}
			if (this.addCounts)
			{
				for (int l = 0; l < task.Setting.finishRequirements.count.Length; l++)
				{
					SceneObjectAsset sceneObjectAsset = task.Setting.finishRequirements.count[l].sceneObject.StoredAsset;
					if (sceneObjectAsset != null)
					{
						// For counts the target comes from targetCount rather than a quantity
						// field.
						list.Add(new HUDQuestTaskRequirementWrapper(task, QuestTaskRequirementType.Count, sceneObjectAsset.Settings, task.finishRequirements.count[l], task.Setting.finishRequirements.count[l].targetCount));
					}
				}
			}
			// Empty when every flag is off or no configured entry qualifies; never null.
			return list;
		}
	}
}
