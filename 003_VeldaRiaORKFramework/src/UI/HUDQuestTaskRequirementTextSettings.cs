/*
 * Formats the HUD text for one quest task requirement wrapper and keeps it refreshed. GetContent
 * filters the wrapper by requirement type and fills the requirement's own content codes, then the
 * task's codes under a task prefix, then the current and target counts, then special codes. It can
 * also take the requirement's icon. Register subscribes the notify callback to every variable
 * handler the text uses and to quest changes, and records the handlers in unregisterHandlers so
 * Unregister can detach them later; both calls share that list and must be made in pairs.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD quest task requirement text settings.
	/// </summary>
	public class HUDQuestTaskRequirementTextSettings : BaseData, IHUDTextSettings
	{
		[EditorHelp("Show Finished Tasks", "Finished task requirements will be displayed.", "")]
		public bool showFinishedTasks = true;

		[EditorHelp("Show Items", "Item requirements will be displayed.", "")]
		public bool showItems = true;

		[EditorHelp("Show Enemy Kills", "Enemy kill requirements will be displayed.", "")]
		public bool showEnemyKills = true;

		[EditorHelp("Show Counts", "Count requirements will be displayed.", "")]
		public bool showCounts = true;

		[EditorHelp("Use Content Icon", "Use the icon of the task requirement.")]
		[EditorSeparator]
		public bool useContentIcon = true;

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorSeparator]
		[EditorLabel("Requirement Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<count> = current count/quantity, <countmax> = max count/needed quantity\n" +
			"Quest Task Content:\n" +
			"<taskname> = name, <taskshortname> = short name, <taskdescription> = description, <taskicon> = icon, <taskcustomcontent=KEY> = custom content 'KEY'\n" +
			"<tasktypename> = type name, <tasktypeshortname> = type short name, <tasktypedescription> = type description, <tasktypeicon> = type icon, <tasktypecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<name> <count>/<countmax>");

		[EditorHelp("Use Time Update", "Automatically update the content in regular intervals.\nE.g. enable this to update displayed game time via text code.")]
		[EditorSeparator]
		public bool useTimeUpdate = false;

		[EditorHelp("Update Every (s)", "The time in seconds between updates to the text.")]
		[EditorLimit(0)]
		[EditorIndent]
		[EditorCondition("useTimeUpdate", true)]
		[EditorEndCondition]
		public float updateEvery = 0.1f;

		[EditorSeparator]
		[EditorTitleLabel("Variable Origin")]
		public VariableOrigin<GameObjectSelection> variableOrigin = new VariableOrigin<GameObjectSelection>();


		/// <summary>
		/// Gets a value indicating whether this instance has a time update.
		/// </summary>
		/// <value><c>true</c> if this instance has time update; otherwise, <c>false</c>.</value>
		public virtual bool HasTimeUpdate
		{
			get
			{
				return this.useTimeUpdate;
			}
		}

		/// <summary>
		/// Gets the time in seconds between updates.
		/// </summary>
		/// <value>The update every.</value>
		public virtual float UpdateEvery
		{
			get
			{
				return this.updateEvery;
			}
		}


		/// <summary>
		/// Method to check the given quest task requirement.
		/// </summary>
		/// <returns><c>true</c>, if it should be displayed, <c>false</c> otherwise.</returns>
		/// <param name="taskReq">Task req.</param>
		protected virtual bool CheckRequirement(HUDQuestTaskRequirementWrapper taskReq)
		{
			// Only the four known types can pass, and each only when its flag is on; anything else
			// makes GetContent return null.
			return (this.showFinishedTasks && taskReq.Type == QuestTaskRequirementType.FinishedTask) ||
				(this.showItems && taskReq.Type == QuestTaskRequirementType.Item) ||
				(this.showEnemyKills && taskReq.Type == QuestTaskRequirementType.EnemyKill) ||
				(this.showCounts && taskReq.Type == QuestTaskRequirementType.Count);
		}

		/// <summary>
		/// Gets the text content.
		/// </summary>
		/// <returns>The text content.</returns>
		/// <param name="call">Call.</param>
		public virtual UIText GetContent(DataCall call)
		{
			// A user that is not a requirement wrapper makes the cast null, so null is returned.
			HUDQuestTaskRequirementWrapper taskReq = call.User as HUDQuestTaskRequirementWrapper;
			if (taskReq != null && this.CheckRequirement(taskReq))
			{
				// When the requirement content is a shortcut, its own quantity formatting is used
				// for both counts; otherwise the global integer format applies, e.g. 3 of 5 items
				// with the default text gives the item name followed by 3/5.
				IShortcut shortcut = taskReq.Content as IShortcut;
				UIText text = this.text.Current;
				text.ReplaceContent(taskReq);
				// The task fills only the prefixed codes listed here, which keeps its values apart
				// from the requirement's plain codes.
				text.ReplaceContent(taskReq.Task,
					"<taskname>",
					"<taskshortname>",
					"<taskdescription>",
					"<taskicon>",
					"<taskcustomcontent=",
					"<tasktypename>",
					"<tasktypeshortname>",
					"<tasktypedescription>",
					"<tasktypeicon>",
					"<tasktypecustomcontent=");
				if (this.useContentIcon)
				{
					text.UseContentIcons(taskReq);
				}
				text.Replace("<count>", shortcut != null ? shortcut.FormatQuantity(taskReq.Count) : ORK.TextDisplaySettings.numberFormatting.FormatInt(taskReq.Count));
				text.Replace("<countmax>", shortcut != null ? shortcut.FormatQuantity(taskReq.MaxCount) : ORK.TextDisplaySettings.numberFormatting.FormatInt(taskReq.MaxCount));
				text.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				// Texture and sprite are set after all text replacement and are taken from the
				// requirement, not the task.
				if (this.useContentIcon)
				{
					text.texture = taskReq.GetIconTexture();
					text.sprite = taskReq.GetIconSprite();
				}
				return text;
			}
			return null;
		}

		/// <summary>
		/// Gets all used variable handlers.
		/// </summary>
		/// <returns>All variable handlers.</returns>
		/// <param name="call">Call.</param>
		public virtual List<VariableHandler> GetUsedHandlers(DataCall call)
		{
			// Handlers are gathered only when the current text contains a variable code, so a
			// plain text subscribes to no variable handlers.
			if (this.text.Current.text.Contains(TextCode.Variable))
			{
				return this.variableOrigin.GetHandlers(call);
			}
			return null;
		}

		/// <summary>
		/// Register the notify method.
		/// </summary>
		/// <param name="notify">Notify.</param>
		/// <param name="unregister">Unregister variable handlers.</param>
		/// <param name="isTimeUpdate">Is time update.</param>
		public virtual void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			// When handlers are found, unregisterHandlers is used without a null check, so callers
			// must pass a list.
			List<VariableHandler> list = this.GetUsedHandlers(call);
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// Handlers already in the list are skipped, so this method attaches notify at
					// most once per handler even when several settings share the list.
					if (!unregisterHandlers.Contains(list[i]))
					{
						list[i].Changed += notify;
						unregisterHandlers.Add(list[i]);
					}
				}
				// The list from GetUsedHandlers goes back to the pool once its handlers have been
				// copied into unregisterHandlers, so it must not be used after this.
				Maki.Pooling.VariableHandlerLists.Add(list);
			}
			// Quest changes always trigger notify, whether or not the text uses variables.
			ORK.Game.Quests.Changed += notify;
			if (this.HasTimeUpdate)
			{
				// Only ever set to true and never reset here, so the flag stays on if any
				// registered setting asks for time updates.
				isTimeUpdate = true;
			}
		}

		/// <summary>
		/// Unregister the notify method.
		/// </summary>
		/// <param name="notify">Notify.</param>
		/// <param name="unregister">Unregister variable handlers.</param>
		public virtual void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			if (unregisterHandlers != null)
			{
				for (int i = 0; i < unregisterHandlers.Count; i++)
				{
					unregisterHandlers[i].Changed -= notify;
				}
				// Cleared so the next Register can fill the list again without duplicates.
				unregisterHandlers.Clear();
			}
			// Detached outside the null check, matching the unconditional subscription in
			// Register.
			ORK.Game.Quests.Changed -= notify;
		}
	}
}
