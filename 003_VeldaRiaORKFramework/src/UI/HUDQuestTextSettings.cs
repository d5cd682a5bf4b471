using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD quest text settings.
	/// </summary>
	public class HUDQuestTextSettings : BaseData, IHUDTextSettings
	{
		[EditorHelp("Show Inactive", "Inactive quests will be displayed.", "")]
		public bool showInactive = false;

		[EditorHelp("Show Active", "Active quests will be displayed.", "")]
		public bool showActive = true;

		[EditorHelp("Show Finished", "Finished quests will be displayed.", "")]
		public bool showFinished = false;

		[EditorHelp("Show Failed", "Failed quests will be displayed.", "")]
		public bool showFailed = false;

		[EditorHelp("Use Content Icon", "Use the icon of the reward.")]
		[EditorSeparator]
		public bool useContentIcon = true;

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorSeparator]
		[EditorLabel("Quest Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<text> = quest text")]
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
		/// Method to check the given quest.
		/// </summary>
		/// <returns><c>true</c>, if it should be displayed, <c>false</c> otherwise.</returns>
		/// <param name="quest">Quest.</param>
		protected virtual bool CheckQuest(Quest quest)
		{
			// A quest is shown when any enabled flag matches its state. With the defaults, only
			// active quests are shown.
			return (this.showInactive && quest.IsInactive()) ||
				(this.showActive && quest.IsActive()) ||
				(this.showFinished && quest.IsFinished()) ||
				(this.showFailed && quest.IsFailed());
		}

		/// <summary>
		/// Gets the text content.
		/// </summary>
		/// <returns>The text content.</returns>
		/// <param name="call">Call.</param>
		public virtual UIText GetContent(DataCall call)
		{
			// Returns null when the user isn't a Quest or its state is filtered out.
			Quest quest = call.User as Quest;
			if (quest != null && this.CheckQuest(quest))
			{
				UIText text = this.text.Current;
				text.ReplaceContent(quest);
				if (this.useContentIcon)
				{
					text.UseContentIcons(quest);
				}
				// The <text> code is replaced after the content codes, with the quest's text.
				text.Replace("<text>", quest.GetText());
				text.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				if (this.useContentIcon)
				{
					text.texture = quest.GetIconTexture();
					text.sprite = quest.GetIconSprite();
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
			// Handlers are gathered only if the current language's text contains a variable text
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
					// Skipping handlers already tracked avoids double subscriptions and duplicate
					// notify calls.
					if (!unregisterHandlers.Contains(list[i]))
					{
						list[i].Changed += notify;
						unregisterHandlers.Add(list[i]);
					}
				}
				// The temporary handler list goes back to the pool after its handlers are
				// recorded.
				Maki.Pooling.VariableHandlerLists.Add(list);
			}
			// Quest changes refresh the display regardless of variable use.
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
