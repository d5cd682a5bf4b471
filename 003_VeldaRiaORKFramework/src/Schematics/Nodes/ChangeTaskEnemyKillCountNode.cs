using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Change Task Enemy Kill Count schematic node.
	/// </summary>
	[EditorHelp("Change Task Enemy Kill Count", "Changes the current value of a task's enemy kill requirements.\n" +
		"Which requirements are changed depends on the state of the task - inactive tasks will change their activate " +
		"requirements, active tasks their finish and fail requirements.\n" +
		"The quest has to be in the player's quest list.",
		"")]
	[NodeInfo("Game/Quest")]
	public class ChangeTaskEnemyKillCountNode : BaseSchematicNode
	{
		/// <summary>
		/// The task.
		/// </summary>
		public QuestTaskSelection taskSelection = new QuestTaskSelection();

		[EditorSeparator]
		/// <summary>
		/// Flag for changing all combatant types.
		/// </summary>
		[EditorHelp("All Combatants", "The count for all enemy kills will be changed.\n" +
			"If disabled, only the count for a defined combatant will be changed.")]
		public bool allCombatants = false;

		/// <summary>
		/// The combatant.
		/// </summary>
		[EditorHelp("Combatant", "Select the combatant that will be changed.\n" +
			"Only enemy kills for a matching combatant will be changed.")]
		[EditorCondition("allCombatants", false)]
		[EditorEndCondition]
		public AssetSelection<CombatantAsset> combatant = new AssetSelection<CombatantAsset>();

		[EditorSeparator]
		/// <summary>
		/// The value.
		/// </summary>
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>(1);
		public FloatOperator countOperator = new FloatOperator();

		/// <summary>
		/// Executes this node.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The float value is cast to int, which truncates toward zero: 2.7 becomes 2 and -1.5
			// becomes -1. It is read once, so every selected task gets the same change.
			int change = (int)value.GetValue(schematic);
			if (this.taskSelection.IsSingleTask)
			{
				this.UseTask(this.taskSelection.GetSingleTask(), change);
			}
			else
			{
				List<QuestTask> tasks = taskSelection.GetTasks();
				for (int i = 0; i < tasks.Count; i++)
				{
					this.UseTask(tasks[i], change);
				}
			}
			// The schematic continues even when no task was found or changed.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Modifies the task.
		/// </summary>
		/// <param name="task">The task.</param>
		/// <param name="change">The change.</param>
		protected virtual void UseTask(QuestTask task, int change)
		{
			if (task != null)
			{
				if (this.allCombatants)
				{
					// Passing null instead of a combatant applies the change to all enemy kill
					// requirements of the task.
					task.ChangeEnemyKillCount(null, change, this.countOperator);
				}
				else if (this.combatant.StoredAsset != null)
				{
					task.ChangeEnemyKillCount(this.combatant.StoredAsset.Settings, change, this.countOperator);
				}
				// Runs for every non-null task, even when no count was changed.
				task.CheckFinish();
			}
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			return this.taskSelection + ": " + (this.allCombatants ? "All" : this.combatant.ToString()) + " " 
				+ this.countOperator + " " + this.value;
		}
	}
}
