/*
 * Shows the cast time of the action a combatant is casting. It does this either for the combatant
 * itself or, with isShortcut, only on the shortcut that is being cast. Both branches of GetContent
 * work out the elapsed or remaining time and a percentage of the maximum, fill the action content
 * and icon from a shortcut, then replace the time codes. Register hooks the combatant's cast time
 * and casting state events so the text refreshes as casting moves on and ends; Unregister removes
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Cast Time", 
		"Displays the cast time of a combatant currently casting an action (only while casting).\n" +
		"Can also be used to display the cast time of a shortcut.")]
	public class CastTimeHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Is Shortcut", 
			"Use the cast time of a shortcut instead of a combatant.\n" +
			"E.g. use this option to display the cast time of an action on it's shortcut slot.")]
		public bool isShortcut = false;

		[EditorHelp("Use Content Icon", 
			"Use the icon of the casting action.")]
		public bool useContentIcon = true;

		[EditorHelp("Invert Time", 
			"The cast time will be displayed reversed, i.e. the time will count down instead of up.", 
			"")]
		public bool invertTime = false;
		
		/// <summary>
		/// Used for &lt;time&gt; and &lt;timemax&gt;; &lt;timeF&gt; and &lt;timemaxF&gt; use the
		/// global time formatting instead.
		/// </summary>
		[EditorHelp("Time Format", 
			"Define the format that will be used for the time.\n" +
			"E.g.: 0.0 will display one decimal.", 
			"")]
		[EditorWidth(true)]
		public string timeFormat = "0.0";
		
		/// <summary>
		/// Applied to the percentage after it has been multiplied by 100.
		/// </summary>
		[EditorHelp("Percent Format", 
			"Define the format that will be used for the percent value (<timepercent>).\n" +
			"E.g.: 0.0 will display one decimal.", 
			"")]
		[EditorWidth(true)]
		public string percentFormat = "0.0";

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<time> = cast time, <timeF> = time formatting\n" + 
				"<timemax> = maximum cast time, <timemaxF> = time formatting\n" + 
				"<timepercent> = percent value\n" + 
				"Action Content:\n" + 
				"<name> = name, <shortname> = short name, " + 
				"<description> = description, <icon> = icon, " + 
				"<customcontent=KEY> = custom content 'KEY'\n" + 
				"<typename> = type name, <typeshortname> = type short name, " + 
				"<typedescription> = type description, <typeicon> = type icon, " +
				"<typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text =
			new LanguageData<TextContent>("<time>");

		public CastTimeHUDStatusTextType()
		{	
		}
		
		protected override string Text { get { return text.Current.text; } }

		/// <summary>
		/// Returns null, which hides the text, when the combatant isn't casting. In shortcut mode
		/// it also returns null when the shortcut has no cast time or isn't the one being cast.
		/// </summary>
		public override UIText GetContent(DataCall call)
		{
			if (isShortcut)
			{
				// The same user is read both as a shortcut and as a combatant, and both must
				// resolve for this branch to show anything.
				IShortcut shortcut = call.User.ToShortcut();
				Combatant combatant = call.User.ToCombatant();
				if (shortcut is ICastTime && 
					combatant != null && 
					combatant.Actions.IsCastingShortcut(shortcut))
				{
					float castTimeMax = combatant.Actions.CastTimeMax;
					// With invertTime the remaining time is shown; for example max 3 and elapsed 1
					// give 2. The percentage is then based on the remaining time as well.
					float castTime = invertTime ? castTimeMax - combatant.Actions.CastTime : 
						combatant.Actions.CastTime;
					// The helper's result is multiplied by 100 so that <timepercent> reads as a
					// percentage.
					float castPercent = (ValueHelper.GetPercent(castTime, 0f, castTimeMax)) * 100f;
					
					UIText content = text.Current;
					content.ReplaceContent(shortcut);
					if (useContentIcon)
					{
						content.UseContentIcons(shortcut);
					}
					// The check skips the time-formatting calls when the text has no F-suffixed
					// code.
					if (content.Contains("F>"))
					{
						content.Replace("<timemaxF>", ORK.TextDisplaySettings.timeFormatting.Format(castTimeMax));
						content.Replace("<timeF>", ORK.TextDisplaySettings.timeFormatting.Format(castTime));
					}
					// <timemax> doesn't occur inside <timemaxF>, and <time> doesn't occur inside
					// <timeF>, so these plain replacements leave the F codes alone.
					content.Replace("<timemax>", castTimeMax.ToString(timeFormat));
					content.Replace("<timepercent>", castPercent.ToString(percentFormat));
					content.Replace("<time>", castTime.ToString(timeFormat));

					content.ReplaceSpecials(variableOrigin.GetFirstHandler(call));
					
					return content;
				}
			}
			else
			{
				Combatant combatant = call.User.ToCombatant();
				if (combatant != null && combatant.Actions.IsCasting)
				{
					float castTimeMax = combatant.Actions.CastTimeMax;
					float castTime = invertTime ? castTimeMax - combatant.Actions.CastTime : 
						combatant.Actions.CastTime;
					float castPercent = (ValueHelper.GetPercent(castTime, 0f, castTimeMax)) * 100f;
	
					UIText content = text.Current;
					// Content and icon come from the shortcut of the action being cast.
					var casting = combatant.Actions.GetCastingAction();
					var shortcut = casting.Shortcut;
					content.ReplaceContent(shortcut);
					if (useContentIcon)
					{
						content.UseContentIcons(shortcut);
					}
					if (content.Contains("F>"))
					{
						content.Replace("<timemaxF>", ORK.TextDisplaySettings.timeFormatting.Format(castTimeMax));
						content.Replace("<timeF>", ORK.TextDisplaySettings.timeFormatting.Format(castTime));
					}
					content.Replace("<timemax>", castTimeMax.ToString(timeFormat));
					content.Replace("<timepercent>", castPercent.ToString(percentFormat));
					content.Replace("<time>", castTime.ToString(timeFormat));

					content.ReplaceSpecials(variableOrigin.GetFirstHandler(call));
					
					return content;
				}
			}
			return null;
		}

		/// <summary>
		/// Subscribes for any user that resolves to a combatant, in both modes.
		/// </summary>
		public override void Register(DataCall call, Notify notify, 
			ref List<VariableHandler> unregisterHandlers,  
			ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			
			Combatant combatant = call.User.ToCombatant();
			if (combatant != null)
			{
				// Time changes drive the running count, and the state event makes the text appear
				// and disappear when casting starts or stops.
				combatant.Events.CastingTimeChanged += notify;
				combatant.Events.CastingStateChangedSimple += notify;
			}
		}
		
		public override void Unregister(DataCall call, Notify notify, 
			ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			Combatant combatant = call.User.ToCombatant();
			if (combatant != null)
			{
				combatant.Events.CastingTimeChanged -= notify;
				combatant.Events.CastingStateChangedSimple -= notify;
			}
		}
	}
}
