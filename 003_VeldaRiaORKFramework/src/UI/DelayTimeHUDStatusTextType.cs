/*
 * Builds a HUD text with a combatant's delay time, resolved from the call's user, and returns
 * content only while that delay time is above zero. The time can be shown counting down or,
 * inverted, counting up, with a percent and optional time formatting. Register and Unregister
 * attach the same notify to the combatant's DelayTimeChanged event so the text refreshes when the
 * delay changes.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;

	[EditorSettingInfo("Delay Time", "Displays a combatant's delay time (only while the time is running).")]
	public class DelayTimeHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Invert Time", "The delay time will be displayed reversed, i.e. the time will count up instead of down.", "")]
		public bool invertTime = false;

		[EditorHelp("Time Format", "Define the format that will be used for the time.\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string timeFormat = "0.0";

		[EditorHelp("Percent Format", "Define the format that will be used for the percent value (<timepercent>).\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string percentFormat = "0.0";

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<time> = delay time, <timeF> = time formatting" +
			"\n<timemax> = maximum delay time, <timemaxF> = time formatting" +
			"\n<timepercent> = percent value")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new TextContent("<time>");

		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		public override UIText GetContent(DataCall call)
		{
			var user = ORKComponentHelper.ToCombatant(call.User);
			// Returns null for a user that isn't a combatant and for a delay time of zero or less.
			if (user != null && user.Battle.DelayTime > 0f)
			{
				// Inverting counts up: with a maximum of 5 and 2 left, 3 is shown.
				float time = this.invertTime ? user.Battle.DelayTimeMax - user.Battle.DelayTime : user.Battle.DelayTime;
				// The percent uses the possibly inverted time, so it moves in the same direction
				// as <time>.
				float percent = ValueHelper.GetPercent(time, 0f, user.Battle.DelayTimeMax) * 100f;
				var newText = (UIText)this.text.Current;
				// The time-formatting codes are only replaced when the text contains an 'F>'
				// ending, skipping that formatting call for texts without them.
				if (newText.Contains("F>"))
				{
					newText.Replace("<timemaxF>", ORK.TextDisplaySettings.timeFormatting.Format(
						user.Battle.DelayTimeMax));
					newText.Replace("<timeF>", ORK.TextDisplaySettings.timeFormatting.Format(time));
				}
				newText.Replace("<timemax>", user.Battle.DelayTimeMax.ToString(this.timeFormat));
				newText.Replace("<timepercent>", percent.ToString(this.percentFormat));
				newText.Replace("<time>", time.ToString(this.timeFormat));
				newText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				return newText;
			}
			return null;
		}

		public override void Register(DataCall call, Notify notify,
			ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			var user = ORKComponentHelper.ToCombatant(call.User);
			if (user != null)
			{
				user.Events.DelayTimeChanged += notify;
			}
		}

		public override void Unregister(DataCall call, Notify notify,
			ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			var user = ORKComponentHelper.ToCombatant(call.User);
			if (user != null)
			{
				user.Events.DelayTimeChanged -= notify;
			}
		}
	}
}
