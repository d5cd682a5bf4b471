using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Displays the reuse time.
	/// If no reuse time is available, nothing is displayed.
	/// </summary>
	[EditorSettingInfo("Reuse Time", "Displays the reuse time/turns of an ability or item.")]
	public class ReuseTimeHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Displayed text value.
		/// </summary>
		protected override string Text { get { return this.text.Current.text; } }

		/// <summary>
		/// Always display the reuse time.
		/// </summary>
		[EditorHelp("Always Display", "The reuse time will always be displayed, even if it's currently not running.\nIf disabled, only displayed while the reuse time/turns is active.")]
		public bool alwaysDisplay = false;

		/// <summary>
		/// Uses an icon of the shortcut
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the ability/item.")]
		public bool useContentIcon = true;

		/// <summary>
		/// Invert the current time value.
		/// </summary>
		[EditorHelp("Invert Time", "The reuse time/turns will be displayed reversed, i.e. the time will count up instead of down.", "")]
		public bool invertTime = false;

		/// <summary>
		/// The format that will be used for the time.
		/// </summary>
		[EditorHelp("Time Format", "Define the format that will be used for the time.\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string timeFormat = "0.0";

		/// <summary>
		/// The format that will be used for the turns.
		/// </summary>
		[EditorHelp("Turn Format", "Define the format that will be used for turns.\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string turnFormat = "0";

		/// <summary>
		/// The format that will be used for the percent.
		/// </summary>
		[EditorHelp("Percent Format", "Define the format that will be used for the percent value (<timepercent>).\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string percentFormat = "0.0";

		/// <summary>
		/// The text that will be displayed.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")] [EditorEndFoldout]
		[EditorLabel("<time> = reuse time, <timeF> = time formatted\n<timemax> = maximum reuse time, <timemaxF> = time formatted\n<timepercent> = percent value\nAction Content:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorLanguageExport("HUDText")]
        public Makinom.LanguageData<Makinom.TextContent> text = new Makinom.LanguageData<Makinom.TextContent>((Makinom.TextContent)"<time>");

		/// <summary>
		/// Returns the content of this data.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <returns>UIText with the content.</returns>
		public override UIText GetContent(DataCall call)
		{
			// Returns null, so nothing is shown, when the user isn't a shortcut with reuse time.
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			if (shortcut is IReuseTime)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant == null)
				{
					// Without a combatant, reuse time is read for the active group's leader.
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				IReuseTime reuseTime = (IReuseTime)shortcut;
				
				float time = reuseTime.GetReuseTime(combatant);
				// With alwaysDisplay off, an elapsed reuse time of 0 shows nothing.
				if (this.alwaysDisplay || time > 0)
				{
					float maxTime = reuseTime.GetMaxReuseTime(combatant);
					if (this.invertTime)
					{
						// Inverting counts up, e.g. max 10 and 3 remaining shows 7.
						time = maxTime - time;
					}
					// The percent runs from 0 to 100, e.g. 7 of 10 gives 70.
					float percent = ValueHelper.GetPercent(time, 0, maxTime) * 100;

					UIText rv = this.text.Current;
					rv.ReplaceContent(shortcut);

					if (this.useContentIcon)
					{
						rv.UseContentIcons(shortcut);
					}

					ReuseTime setting = reuseTime.GetReuseTimeSetting(combatant);
					if (setting != null && setting.reuse.type == ReuseType.Time)
					{
						// Formatted time is only computed when the text holds an "F>" tag,
						// skipping it for texts without one.
						if (rv.Contains("F>"))
						{
							// The F tags are replaced before their plain ones, since "<timemax>"
							// would otherwise be read first.
							rv.Replace("<timemaxF>", reuseTime.GetReuseTimeFormatted(maxTime));
							rv.Replace("<timeF>", reuseTime.GetReuseTimeFormatted(time));
						}
						rv.Replace("<timemax>", maxTime.ToString(this.timeFormat));
						rv.Replace("<timepercent>", percent.ToString(this.percentFormat));
						rv.Replace("<time>", time.ToString(this.timeFormat));
					}
					else if (setting != null && setting.reuse.type == ReuseType.Turn)
					{
						// For turns there is no time formatting, so the F tags use the turn format
						// like the plain ones.
						rv.Replace("<timemaxF>", maxTime.ToString(this.turnFormat));
						rv.Replace("<timemax>", maxTime.ToString(this.turnFormat));
						rv.Replace("<timepercent>", percent.ToString(this.percentFormat));
						rv.Replace("<timeF>", time.ToString(this.turnFormat));
						rv.Replace("<time>", time.ToString(this.turnFormat));
					}
					else
					{
						// Without a time or turn setting all tags are cleared, so no raw tags are
						// shown.
						rv.Replace("<timemaxF>", "");
						rv.Replace("<timemax>", "");
						rv.Replace("<timepercent>", "");
						rv.Replace("<timeF>", "");
						rv.Replace("<time>", "");
					}

					rv.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					return rv;
				}
			}
			return null;
		}

		/// <summary>
		/// Registers events for the data text.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notification.</param>
		/// <param name="unregisterHandlers">Handlers to unregister.</param>
		/// <param name="isTimeUpdate">Update is time update.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			if (shortcut is IReuseTime)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				// Without a combatant no event is registered, so a leader fallback text only
				// refreshes through the base registration.
				if (combatant != null)
				{
					combatant.Events.ReuseTimeChanged += notify;
				}
			}
		}

		/// <summary>
		/// Unregisters events for the data text.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notification.</param>
		/// <param name="unregisterHandlers">Handlers to unregister.</param>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// This mirrors Register, so the same handler that was added is removed.
			base.Unregister(call, notify, ref unregisterHandlers);
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			if (shortcut is IReuseTime)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					combatant.Events.ReuseTimeChanged -= notify;
				}
			}
		}
	}
}
