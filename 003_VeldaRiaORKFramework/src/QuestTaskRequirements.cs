using System.Linq;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// All quest task requirements.
	/// </summary>
	public class QuestTaskRequirements : BaseData
	{
		/// <summary>
		/// Gets or sets the finished tasks needed option.
		/// </summary>
		/// <value>The finished tasks needed.</value>
		[EditorHelp("Needed", "Either all or only one of the quest tasks must be finished.", "")]
		[EditorFoldout("Finished Tasks", "A quest task can be made dependent on other tasks (also from other quests) to be finished.", "")]
		public Needed finishedTasksNeeded = Needed.All;
		/// <summary>
		/// The finished tasks if more than one must be finished.
		/// </summary>
		[EditorHelp("Finished Task", "Select the quest task that must be finished.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Quest Task", "Adds a quest task that must be finished.",
			"", "Remove", "Removes this quest task.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {"Quest Task", "Select the quest task that will be used.", ""})]
		public AssetSelection<QuestTaskAsset>[] finishedTask = new AssetSelection<QuestTaskAsset>[0];

		/// <summary>
		/// Gets or sets the item needed option.
		/// </summary>
		/// <value>The item needed.</value>
		[EditorHelp("Needed", "Either all or only one of the item requirements must be valid.", "")]
		[EditorFoldout("Items", "A quest task can be made dependent on items in the player's inventory or newly collected by the player.", "")]
		public Needed itemsNeeded = Needed.All;
		/// <summary>
		/// The required items.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Item", "Adds a new item requirement.",
			"", "Remove", "Removes this item requirement.", "",
			foldout = true, foldoutText = new string[] {"Item Requirement", "Define the needed item and quantity.", ""})]
		public QuestItemRequirement[] item = new QuestItemRequirement[0];

		/// <summary>
		/// Gets or sets the enemy kill needed option.
		/// </summary>
		/// <value>The enemy kill needed.</value>
		[EditorHelp("Needed", "Either all or only one of the kill requirements must be valid.", "")]
		[EditorFoldout("Enemy Kills", "A quest task can be made dependent on enemies killed by the player.", "")]
		public Needed enemyKillsNeeded = Needed.All;
		/// <summary>
		/// EditorEndFoldout closes the "Enemy Kills" foldout opened on enemyKillsNeeded, so that
		/// option and this array appear together. Each entry brings its own quantity and type or
		/// combatant selection, and enemyKillsNeeded decides whether all entries or any one of them
		/// must be met.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Enemy Kill", "Adds a new enemy kill requirement.",
			"", "Remove", "Removes this enemy kill requirement.", "",
			foldout = true, foldoutText = new string[] {"Kill Requirement", "Define the enemy and quantity that must be killed.", ""})]
		public QuestEnemyKillRequirement[] enemyKill = new QuestEnemyKillRequirement[0];

		/// <summary>
		/// Gets or sets the count needed option.
		/// </summary>
		/// <value>The count needed.</value>
		[EditorHelp("Needed", "Either all or only one of the count requirements must be valid.", "")]
		[EditorFoldout("Count", "A quest task can be made dependent on a counter.", "")]
		public Needed countsNeeded = Needed.All;
		/// <summary>
		/// Closes the "Count" foldout opened on countsNeeded. An empty array adds no count
		/// requirement; whether all entries or any one of them must be met follows countsNeeded.
		/// </summary>
		[EditorEndFoldout]
		[EditorArray("Add Count", "Adds a new count requirement.",
			"", "Remove", "Removes this count requirement.", "",
			foldout = true, foldoutText = new string[] {"Count Requirement", "Define the tag and target count that must be reached.", ""})]
		public QuestCountRequirement[] count = new QuestCountRequirement[0];

		/// <summary>
		/// Gets or sets the conditions.
		/// </summary>
		[EditorFoldout("Conditions", "A quest task can be made available based on valid conditions, "
			+ "e.g. the player's combatant status or variable conditions.\n"
			+ "Uses the player combatant for the checks.", "")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.QuestTaskRequirements"/> class.
		/// </summary>
		public QuestTaskRequirements() : base()
		{
		}

		/// <summary>
		/// Checks if the requirements has any requirements.
		/// </summary>
		/// <returns><c>true</c>, if requirements were set, <c>false</c> otherwise.</returns>
		public bool HasRequirements()
		{
			// Only reports whether anything is configured; the Needed options are ignored here.
			// Conditions count through Has rather than an array length. With every array empty and
			// no conditions, the task has no requirements.
			return this.finishedTask.Length > 0 || 
				this.item.Length > 0 || 
				this.enemyKill.Length > 0 || 
				this.conditions.Has || 
				this.count.Length > 0;
		}
	}
}
