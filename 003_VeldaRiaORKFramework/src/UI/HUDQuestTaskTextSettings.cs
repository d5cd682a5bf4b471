using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD quest task text settings.
	/// </summary>
	public class HUDQuestTaskTextSettings : BaseData, IHUDTextSettings
	{
		[EditorHelp("Show Inactive", "Inactive quest tasks will be displayed.", "")]
		public bool showInactive = false;

		[EditorHelp("Show Active", "Active quest tasks will be displayed.", "")]
		public bool showActive = true;

		[EditorHelp("Show Finished", "Finished quest tasks will be displayed.", "")]
		public bool showFinished = false;

		[EditorHelp("Show Failed", "Failed quest tasks will be displayed.", "")]
		public bool showFailed = false;

		[EditorHelp("Use Content Icon", "Use the icon of the reward.")]
		[EditorSeparator]
		public bool useContentIcon = true;

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorSeparator]
		[EditorLabel("Quest Task Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<name>");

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
		/// Method to check the given quest task.
		/// </summary>
		/// <returns><c>true</c>, if it should be displayed, <c>false</c> otherwise.</returns>
		/// <param name="task">Quest task.</param>
		protected virtual bool CheckQuestTask(QuestTask task)
		{
			// A task is shown if any enabled state flag matches its state. With the defaults, only
			// active tasks are shown.
			return (this.showInactive && task.IsInactive()) ||
				(this.showActive && task.IsActive()) ||
				(this.showFinished && task.IsFinished()) ||
				(this.showFailed && task.IsFailed());
		}

		/// <summary>
		/// Gets the text content.
		/// </summary>
		/// <returns>The text content.</returns>
		/// <param name="call">Call.</param>
		public virtual UIText GetContent(DataCall call)
		{
			// Returns null when the user isn't a QuestTask or the task's state isn't selected for
			// display.
			QuestTask task = call.User as QuestTask;
			if (task != null && this.CheckQuestTask(task))
			{
				UIText text = this.text.Current;
				text.ReplaceContent(task);
				if (this.useContentIcon)
				{
					text.UseContentIcons(task);
				}
				text.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				if (this.useContentIcon)
				{
					text.texture = task.GetIconTexture();
					text.sprite = task.GetIconSprite();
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
			// Variable handlers are collected only when the current text uses a variable text
			// code.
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
			List<VariableHandler> list = this.GetUsedHandlers(call);
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// The Contains check prevents a second subscription of the same handler when
					// several settings share unregisterHandlers.
					if (!unregisterHandlers.Contains(list[i]))
					{
						list[i].Changed += notify;
						unregisterHandlers.Add(list[i]);
					}
				}
				// The temporary list is returned to the pool, while the handlers themselves remain
				// tracked for Unregister.
				Maki.Pooling.VariableHandlerLists.Add(list);
			}
			// Quest changes refresh the text, because task state is held by the quests.
			ORK.Game.Quests.Changed += notify;
			if (this.HasTimeUpdate)
			{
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
				unregisterHandlers.Clear();
			}
			ORK.Game.Quests.Changed -= notify;
		}
	}
}
