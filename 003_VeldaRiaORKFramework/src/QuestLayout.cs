/*
 * Holds the editor-set texts for a quest dialogue and turns one quest into a title and a message
 * by filling in placeholders. GetContent is the entry point. It builds the title and the message,
 * then replaces each task and reward placeholder with a list. GetTaskListText builds the task
 * lists and calls GetRequirementListText for finish requirements and GetRewardListText for each
 * task's own rewards. Each list helper joins its entries with a newline or the matching separator
 * string, uses a per-status or per-category text where that use flag is on, and fills in name and
 * quantity placeholders. The combatant passed in is used only to work out reward values and
 * quantities.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.UI;
	using System.Collections.Generic;

	/// <summary>
	/// Settings for showing dialogues triggered by quests.
	/// </summary>
	public class QuestLayout : BaseData
	{
		/// <summary>
		/// Show a title in the window.
		/// </summary>
		[EditorHelp("Show Title", "Display a title in the title box of the used UI box.", "")]
		[EditorSeparator]
		public bool useTitle = false;
		/// <summary>
		/// The title content.
		/// </summary>
		[EditorHelp("Title Content", "The title content of the box.", "")]
		[EditorFoldout("Title Content", "The title content of the box.", "")]
		[EditorLanguageExport("Title")]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]

		[EditorCondition("useTitle", true)]
		[EditorAutoInit]
		[EditorEndCondition]
		[EditorEndFoldout]
		public Content title;

		/// <summary>
		/// The message content.
		/// </summary>
		[EditorHelp("Message Content", "The content displayed in the dialogue.", "")]
		[EditorFoldout("Message Content", "The content displayed in the dialogue.\n" +
						"You can add a HUD for more complex layouts - the quest is the HUD's user.", "")]
		[EditorLanguageExport("Message")]
		[EditorLabel("Quest:\n" +
					 "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					 "<text> = quest text\n" +
					 "Tasks:\n" +
					 "<tasksall> = all tasks, <tasksactive> = active tasks, <tasksinactive> = inactive tasks\n" +
					 "<tasksfinished> = finished tasks, <tasksfailed> = failed tasks\n" +
					 "Rewards:\n" +
					 "<rewardsall> = all rewards, <rewardsexp> = experience rewards, <rewardsstatus> = normal status value rewards, <rewardsitem> = item rewards")]
		[EditorEndFoldout]
		public ContentWithHUD message = new ContentWithHUD("<name>\n<description>\n\nTasks\n<tasksactive>\n\nRewards\n<rewardsall>");

		/// <summary>
		/// Show rewards in a separate line.
		/// </summary>
		[EditorHelp("Line Separation", "Rewards will be in separate lines.\n" +
						"If disabled, you can define a separator.", "")]
		[EditorFoldout("Reward Settings", "The text that will be used to display a reward.\n"+
						"This text will be added for each reward of a quest - rewards from quest tasks are not included.", "")]
		public bool rewardSepLine = true;
		/// <summary>
		/// The reward text separator.
		/// </summary>
		[EditorHelp("Separator", "Define the separator between two rewards.", "")]
		[EditorWidth(true)]
		[EditorCondition("rewardSepLine", false)]
		[EditorEndCondition]
		public string rewardSeparator = ", ";
		/// <summary>
		/// The reward text.
		/// </summary>
		[EditorHelp("Reward Text", "The text that will be used to display a reward.\n" +
					"This text will be added for each reward of a quest - rewards from quest tasks are not included.", "")]
		[EditorFoldout("Reward Text", "The text that will be used to display a reward.\n" +
					"This text will be added for each reward of a quest - rewards from quest tasks are not included.", "")]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					"<quantity> = quantity")]
		[EditorEndFoldout]
		public LanguageData<TextContent> rewardText = new LanguageData<TextContent>("<name> (<quantity>)");
		/// <summary>
		/// Use a different text to display normal status value rewards.
		/// </summary>
		[EditorHelp("Use Normal SV Text", "Use a different text to display normal status value rewards.", "")]
		[EditorFoldout("Normal SV Reward Text", "The text that will be used to display a normal status value reward.\n" +
						"This text will be added for each normal status value reward of a quest.", "")]
		public bool useNormalSVReward = false;
		/// <summary>
		/// The normal status value reward text.
		/// </summary>
		[EditorHelp("Normal SV Reward Text", "The text that will be used to display a normal status value reward.\n" +
						"This text will be added for each normal status value reward of a quest.", "")]
		[EditorCondition("useNormalSVReward", true)]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
						"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
						"<quantity> = quantity")]
		[EditorAutoInit]
		[EditorEndCondition]
		[EditorEndFoldout]
		public LanguageData<TextContent> normalSVRewardText;
		/// <summary>
		/// Use a different text to display item rewards.
		/// </summary>
		[EditorHelp("Use Item Text", "Use a different text to display item rewards.", "")]
		[EditorFoldout("Item Reward Text", "The text that will be used to display an item reward.\n" +
						"This text will be added for each item reward of a quest.", "")]
		public bool useItemReward = false;
		/// <summary>
		/// The item reward text.
		/// </summary>
		[EditorHelp("Item Reward Text", "The text that will be used to display an item reward.\n" +
						"This text will be added for each item reward of a quest.", "")]
		[EditorCondition("useItemReward", true)]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
						"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
						"<quantity> = quantity")]
		[EditorAutoInit]
		[EditorEndCondition]
		[EditorEndFoldout(2)]
		public LanguageData<TextContent> itemRewardText;

		/// <summary>
		/// Show tasks in a separate line.
		/// </summary>
		[EditorHelp("Line Separation", "Tasks will be in separate lines.\n" +
						"If disabled, you can define a separator.", "")]
		[EditorFoldout("Task Settings", "The text that will be used to display a task.\n" +
						"This text will be added for each task of a quest - you can use different texts for inactive, active, finished ans failed tasks.", "")]
		public bool taskSepLine = true;
		/// <summary>
		/// The task text separator.
		/// </summary>
		[EditorHelp("Separator", "Define the separator between two tasks.", "")]
		[EditorWidth(true)]
		[EditorCondition("taskSepLine", false)]
		[EditorEndCondition]
		public string taskSeparator = ", ";
		/// <summary>
		/// The task text.
		/// </summary>
		[EditorHelp("Task Text", "The text that will be used to display a task.\n" +
					 "This text will be added for each task of a quest.", "")]
		[EditorFoldout("Task Text", "The text that will be used to display a task.\n" +
					"This text will be added for each task of a quest.", "")]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					"<finish> = finish requirements\n" +
					"Rewards:\n" +
					"<rewardsall> = all rewards, <rewardsexp> = experience rewards, <rewardsstatus> = normal status value rewards, <rewardsitem> = item rewards")]
		[EditorEndFoldout]
		public LanguageData<TextContent> taskText = new LanguageData<TextContent>("<name>");
		/// <summary>
		/// Use a different text to display inactive tasks.
		/// </summary>
		[EditorHelp("Use Inactive Text", "Use a different text to display inactive tasks.", "")]
		[EditorFoldout("Inactive Task Text", "The text that will be used to display an inactive task.\n" +
						"This text will be added for each inactive task of a quest.", "")]
		public bool useInactive = false;
		/// <summary>
		/// The inactive task text.
		/// </summary>
		[EditorHelp("Inactive Task Text", "The text that will be used to display an inactive task.\n" +
						"This text will be added for each inactive task of a quest.", "")]
		[EditorCondition("useInactive", true)]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					 "<finish> = finish requirements\n" +
					 "Rewards:\n" +
					 "<rewardsall> = all rewards, <rewardsexp> = experience rewards, <rewardsstatus> = normal status value rewards, <rewardsitem> = item rewards")]
		[EditorAutoInit]
		[EditorEndCondition]
		[EditorEndFoldout]
		public LanguageData<TextContent> inactiveText;
		/// <summary>
		/// Use a different text to display finished tasks.
		/// </summary>
		[EditorHelp("Use Finished Text", "Use a different text to display finished tasks.", "")]
		[EditorFoldout("Finished Task Text", "The text that will be used to display a finished task.\n" +
						"This text will be added for each finished task of a quest.", "")]
		public bool useFinished = false;
		/// <summary>
		/// The finished task text.
		/// </summary>
		[EditorHelp("Finished Task Text", "The text that will be used to display a finished task.\n" +
						"This text will be added for each finished task of a quest.", "")]
		[EditorCondition("useFinished", true)]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					 "<finish> = finish requirements\n" +
					 "Rewards:\n" +
					 "<rewardsall> = all rewards, <rewardsexp> = experience rewards, <rewardsstatus> = normal status value rewards, <rewardsitem> = item rewards")]
		[EditorAutoInit]
		[EditorEndCondition]
		[EditorEndFoldout]
		public LanguageData<TextContent> finishedText;
		/// <summary>
		/// Use a different text to display failed tasks.
		/// </summary>
		[EditorHelp("Use Failed Text", "Use a different text to display failed tasks.", "")]
		[EditorFoldout("Failed Task Text", "The text that will be used to display a failed task.\n" +
						"This text will be added for each failed task of a quest.", "")]
		public bool useFailed = false;
		/// <summary>
		/// The failed task text.
		/// </summary>
		[EditorHelp("Failed Task Text", "The text that will be used to display a failed task.\n" +
						"This text will be added for each failed task of a quest.", "")]
		[EditorCondition("useFailed", true)]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					 "<finish> = finish requirements\n" +
					 "Rewards:\n" +
					 "<rewardsall> = all rewards, <rewardsexp> = experience rewards, <rewardsstatus> = normal status value rewards, <rewardsitem> = item rewards")]
		[EditorAutoInit]
		[EditorEndCondition]
		[EditorEndFoldout(2)]
		public LanguageData<TextContent> failedText;

		/// <summary>
		/// Show requirements in a separate line.
		/// </summary>
		[EditorHelp("Line Separation", "Requirements will be in separate lines.\n" +
						"If disabled, you can define a separator.", "")]
		[EditorFoldout("Requirement Settings", "The text that will be used to display a task's finish requirements.\n" +
						"This text will be added for each finish requirement (items and enemy kills) of a task.", "")]
		public bool reqSepLine = true;
		/// <summary>
		/// The requirement text separator.
		/// </summary>
		[EditorHelp("Separator", "Define the separator between two requirements.", "")]
		[EditorWidth(true)]
		[EditorCondition("reqSepLine", false)]
		[EditorEndCondition]
		public string reqSeparator = ", ";
		/// <summary>
		/// The requirement text.
		/// </summary>
		[EditorHelp("Requirement Text", "The text that will be used to display a finish requirement.\n" +
					 "This text will be added for each finish requirement (items and enemy kills) of a task.", "")]
		[EditorFoldout("Requirement Text", "The text that will be used to display a finish requirement.\n" +
					 "This text will be added for each finish requirement (items and enemy kills) of a task.", "")]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					 "<quantity> = quantity, <quantitymax> = needed quantity")]
		[EditorEndFoldout(2)]
		public LanguageData<TextContent> reqText = new LanguageData<TextContent>("<name> <quantity>/<quantitymax>");

		/// <summary>
		/// Gets the layout's content.
		/// </summary>
		/// <param name="combatant">The charge combatant.</param>
		/// <param name="quest">The shown quest.</param>
		/// <param name="title">The resulting title content.</param>
		/// <param name="content">The resulting dialogue content.</param>
		public void GetContent(Combatant combatant, Quest quest, out UIContent title, out UIContent content)
		{
			// Both outputs start as null. With a null quest they stay null, and the title also
			// stays null whenever useTitle is off, so callers must handle a null title.
			title = null;
			content = null;

			if (quest != null)
			{
				IContent type = quest.GetTypeContent();

				if (this.useTitle)
				{
					// The title only gets the quest's own content placeholders. The text, task and
					// reward placeholders below are applied to the message alone.
					title = this.title.GetContent();
					title.ReplaceContent(quest);
				}

				// The quest is passed both to the message's GetContent and to ReplaceContent. The
				// more specific placeholders below are then replaced on the content that results.
				content = this.message.GetContent(quest);
				content.ReplaceContent(quest);

				// The quest's own text fills in the text placeholder.
				content.Replace("<text>", quest.GetText());
				// Every task list is built by GetTaskListText whether or not its placeholder
				// appears in the message. <tasksall> takes all tasks and the other four take only
				// the tasks in one status. A status with no tasks becomes an empty string.
				content.Replace("<tasksall>", this.GetTaskListText(combatant, quest.GetTasks()));
				content.Replace("<tasksactive>", this.GetTaskListText(combatant, quest.GetTasks(QuestStatusType.Active)));
				content.Replace("<tasksinactive>", this.GetTaskListText(combatant, quest.GetTasks(QuestStatusType.Inactive)));
				content.Replace("<tasksfinished>", this.GetTaskListText(combatant, quest.GetTasks(QuestStatusType.Finished)));
				content.Replace("<tasksfailed>", this.GetTaskListText(combatant, quest.GetTasks(QuestStatusType.Failed)));

				// Only the quest's own reward feeds these four placeholders; task rewards appear
				// only through task texts. The three flags select experience, normal status value
				// and item rewards, so <rewardsall> joins all three in that order.
				content.Replace("<rewardsall>", this.GetRewardListText(combatant, quest.Setting.reward, true, true, true));
				content.Replace("<rewardsexp>", this.GetRewardListText(combatant, quest.Setting.reward, true, false, false));
				content.Replace("<rewardsstatus>", this.GetRewardListText(combatant, quest.Setting.reward, false, true, false));
				content.Replace("<rewardsitem>", this.GetRewardListText(combatant, quest.Setting.reward, false, false, true));
			}
		}

		/// <summary>
		/// Gets the task list text.
		/// </summary>
		/// <param name="tasks">The tasks.</param>
		/// <returns>The task list text.</returns>
		protected string GetTaskListText(Combatant combatant, List<QuestTask> tasks)
		{
			// Tasks are joined with a newline when taskSepLine is on, and otherwise with
			// taskSeparator. The separator goes only between entries, so with ", " the tasks A, B
			// and C give "A, B, C", and an empty task list gives an empty string.
			string result = "";
			for (int i = 0; i < tasks.Count; i++)
			{
				if (i > 0)
				{
					result += (this.taskSepLine == true) ? "\n" : this.taskSeparator;
				}

				UIText text = null;
				// Status texts are checked in order: inactive, then finished, then failed. The
				// first one whose use flag is on and whose status matches is used. Any other task
				// falls back to taskText, including active tasks and tasks whose status text is
				// switched off.
				if (this.useInactive == true && tasks[i].IsInactive() == true)
				{
					text = this.inactiveText.Current;
				}
				else if (this.useFinished == true && tasks[i].IsFinished() == true)
				{
					text = this.finishedText.Current;
				}
				else if (this.useFailed == true && tasks[i].IsFailed() == true)
				{
					text = this.failedText.Current;
				}
				else
				{
					text = this.taskText.Current;
				}

				// The task's name, type and custom content placeholders are filled in before the
				// list placeholders.
				text.ReplaceContent(tasks[i]);

				// The requirement list is built only when the chosen text asks for it.
				if (text.Contains("<finish>") == true)
				{
					text.Replace("<finish>", this.GetRequirementListText(tasks[i]));
				}
				// This prefix test matches any of the four reward placeholders, so a text that
				// uses none of them never builds reward lists. Each placeholder that is present
				// gets the task's own reward, filtered the same way as in GetContent.
				if (text.Contains("<rewards") == true)
				{
					text.Replace("<finish>", this.GetRequirementListText(tasks[i]));
					text.Replace("<rewardsall>", this.GetRewardListText(combatant, tasks[i].Setting.reward, true, true, true));
					text.Replace("<rewardsexp>", this.GetRewardListText(combatant, tasks[i].Setting.reward, true, false, false));
					text.Replace("<rewardsstatus>", this.GetRewardListText(combatant, tasks[i].Setting.reward, false, true, false));
					text.Replace("<rewardsitem>", this.GetRewardListText(combatant, tasks[i].Setting.reward, false, false, true));
				}

				// Only the finished text string is appended to the result.
				result += text.Text;
			}

			// The result is the joined texts of all tasks, in the order the list gives them.
			return result;
		}

		/// <summary>
		/// Gets the task finish requirement list text.
		/// </summary>
		/// <param name="task">The task.</param>
		/// <returns>The task finish requirement list text.</returns>
		protected string GetRequirementListText(QuestTask task)
		{
			// Requirements are listed in a fixed order: items, then enemy kills, then scene object
			// counts. All three use reqText and the same separator rule, a newline when reqSepLine
			// is on and otherwise reqSeparator.
			string result = "";

			// items
			for (int i = 0; i < task.Setting.finishRequirements.item.Length; i++)
			{
				// Items come first, so an item entry needs a separator only when it is not the
				// first item.
				if (i > 0)
				{
					result += (this.reqSepLine == true) ? "\n" : this.reqSeparator;
				}

				// Each item entry takes its placeholders from the required item. <quantitymax> is
				// the needed amount from the settings and <quantity> is the task's current count
				// at the same index, both formatted by the item. With the default text, 3
				// collected out of 5 needed shows as the item name followed by 3/5 under plain
				// formatting.
				UIText text = this.reqText.Current;
				text.ReplaceContent(task.Setting.finishRequirements.item[i].item);
				text.Replace("<quantitymax>", task.Setting.finishRequirements.item[i].item.
							 FormatQuantity(task.Setting.finishRequirements.item[i].quantity));
				text.Replace("<quantity>", task.Setting.finishRequirements.item[i].item.FormatQuantity(task.finishRequirements.item[i]));
				result += text.Text;
			}

			// enemy kills
			for (int i = 0; i < task.Setting.finishRequirements.enemyKill.Length; i++)
			{
				IContent content = null;
				// The shown content is the combatant type when the requirement counts a type, and
				// otherwise the chosen combatant's settings. When neither is available, the
				// requirement is left out of the list.
				if (task.Setting.finishRequirements.enemyKill[i].useCombatantType == true)
				{
					content = task.Setting.finishRequirements.enemyKill[i].CombatantType;
				}
				else if (task.Setting.finishRequirements.enemyKill[i].combatant.StoredAsset != null)
				{
					content = task.Setting.finishRequirements.enemyKill[i].combatant.StoredAsset.Settings;
				}

				if (content != null)
				{
					// A separator is added when text already exists or this is not the loop's
					// first entry, so kill entries that follow item entries are separated from
					// them.
					if (i > 0 || result != "")
					{
						result += (this.reqSepLine == true) ? "\n" : this.reqSeparator;
					}

					UIText text = this.reqText.Current;
					text.ReplaceContent(content);
					// Kill counts are integers formatted with the global number formatting.
					// <quantitymax> comes from the settings and <quantity> from the task's tally
					// at the same index.
					text.Replace("<quantitymax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(task.Setting.finishRequirements.enemyKill[i].quantity));
					text.Replace("<quantity>", ORK.TextDisplaySettings.numberFormatting.FormatInt(task.finishRequirements.enemyKill[i]));
					result += text.Text;
				}
			}

			// scene object count
			for (int i = 0; i < task.Setting.finishRequirements.count.Length; i++)
			{
				// A scene object count whose stored asset is missing is skipped. Otherwise the
				// asset's settings supply the name placeholders.
				SceneObjectAsset asset = task.Setting.finishRequirements.count[i].sceneObject.StoredAsset;
				if (asset != null)
				{
					// The same separator rule as for enemy kills applies, so these entries follow
					// earlier requirement text with a separator.
					if (i > 0 || result != "")
					{
						result += (this.reqSepLine == true) ? "\n" : this.reqSeparator;
					}

					UIText text = this.reqText.Current;
					text.ReplaceContent(asset.Settings);
					// The target count and the task's current count at the same index are
					// formatted the same way as the kill counts.
					text.Replace("<quantitymax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(task.Setting.finishRequirements.count[i].targetCount));
					text.Replace("<quantity>", ORK.TextDisplaySettings.numberFormatting.FormatInt(task.finishRequirements.count[i]));
					result += text.Text;
				}
			}

			// A task with no listed requirements gives an empty string.
			return result;
		}

		/// <summary>
		/// Gets the reward list text.
		/// </summary>
		/// <param name="reward">The reward.</param>
		/// <param name="addExp">If set to <c>true</c> add experience.</param>
		/// <param name="addNormalSV">If set to <c>true</c> add normal status values.</param>
		/// <param name="addItem">If set to <c>true</c> add items.</param>
		/// <returns>The reward list text.</returns>
		protected string GetRewardListText(Combatant combatant, QuestReward reward, bool addExp, bool addNormalSV, bool addItem)
		{
			// The three flags switch whole categories on or off. Within a category, entries keep
			// their configured order, and the categories are appended as experience, then normal
			// status values, then items.
			string result = "";
			
			if (addExp == true)
			{
				// Experience rewards whose status value asset is missing are skipped, and
				// experience always uses rewardText.
				for (int i = 0; i < reward.experience.Length; i++)
				{
					if (reward.experience[i].status.StoredAsset != null)
					{
						// Experience is the first category, so its separator check looks only at
						// the index.
						if (i > 0)
						{
							result += (this.rewardSepLine == true) ? "\n" : this.rewardSeparator;
						}

						// The status value's settings supply the name placeholders and also format
						// the number.
						var setting = reward.experience[i].status.StoredAsset.Settings;
						UIText text = this.rewardText.Current;
						text.ReplaceContent(setting);
						// The reward value is worked out through the combatant's Call, and any
						// fractional part is dropped by the int cast, so 12.7 shows as 12.
						text.Replace("<quantity>", setting.FormatValue((int)reward.experience[i].rewardValue.
							GetValue(combatant.Call)));
						result += text.Text;
					}
				}
			}

			if (addNormalSV == true)
			{
				for (int i = 0; i < reward.normalSV.Length; i++)
				{
					if (reward.normalSV[i].status.StoredAsset != null)
					{
						// From here on, a separator is also needed when an earlier category
						// already wrote text. For example, with ", " an experience reward of 100
						// and a status reward of 5 give "<exp name> (100), <status name> (5)".
						if (i > 0 || result != "")
						{
							result += (this.rewardSepLine == true) ? "\n" : this.rewardSeparator;
						}

						var setting = reward.normalSV[i].status.StoredAsset.Settings;
						// normalSVRewardText replaces rewardText only while useNormalSVReward is
						// on.
						UIText text = this.useNormalSVReward == true ? this.normalSVRewardText.Current : this.rewardText.Current;
						text.ReplaceContent(setting);
						text.Replace("<quantity>", setting.FormatValue((int)reward.normalSV[i].rewardValue.
							GetValue(combatant.Call)));
						result += text.Text;
					}
				}
			}

			if (addItem == true)
			{
				// Item rewards have no asset check, so every entry is listed.
				for (int i = 0; i < reward.item.Length; i++)
				{
					if (i > 0 || result != "")
					{
						result += (this.rewardSepLine == true) ? "\n" : this.rewardSeparator;
					}

					// itemRewardText replaces rewardText only while useItemReward is on.
					UIText text = this.useItemReward == true ? this.itemRewardText.Current : this.rewardText.Current;
					text.ReplaceContent(reward.item[i].item);
					// The quantity is worked out for the combatant and formatted by the item
					// itself.
					text.Replace("<quantity>", reward.item[i].item.FormatQuantity(reward.item[i].GetQuantity(combatant.Call)));
					result += text.Text;
				}
			}

			// With all flags off, or no rewards in the chosen categories, the result is an empty
			// string.
			return result;
		}
	}
}
