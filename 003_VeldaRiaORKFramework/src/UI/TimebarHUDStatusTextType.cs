using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using System;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD status value, displays the timebar or used timebar of a combatant.
	/// </summary>
	[EditorSettingInfo("Timebar", "Displays the timebar or used timebar value of a combatant (only in 'Active Time' type battles).")]
	public class TimebarHUDStatusTextType : BaseHUDStatusTextType
	{
		#region Instance Fields
		/// <summary>
		/// If <c>true</c>, the used timebar is used, otherwise the actual timebar.
		/// </summary>
		[EditorHelp("Used Timebar", "The used timebar will be displayed - it's used to display how much of the timebar will be used by already selected actions.\nIf disabled, the actual timebar will be displayed.", "")]
		public bool usedTimebar = false;
		/// <summary>
		/// Number format.
		/// </summary>
		[EditorHelp("Time Format", "Define the format that will be used for the time.\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth]
		public string timeFormat = "0.0";
		/// <summary>
		/// Percent format.
		/// </summary>
		[EditorHelp("Percent Format", "Define the format that will be used for the percent value (<timepercent>).\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth]
		public string percentFormat = "0.0";

		/// <summary>
		/// The content text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<time> = current timebar, <timemax> = maximum timebar, <timepercent> = percent value")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<time>");
		#endregion

		#region Properties
		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns the UI text.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="call">call</param>
		public override UIText GetContent(DataCall call)
		{
			// Produces text only while an active-time battle is running; otherwise it returns
			// null.
			if (ORK.Battle.IsActiveTime() && ORK.Battle.IsBattleRunning())
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					// The used timebar shows how much the already selected actions will consume;
					// otherwise the actual gauge is shown.
					float time = (this.usedTimebar) ? combatant.Battle.UsedActionBar : combatant.Battle.ActionBar;
					// Percent runs from 0 to the system's maximum timebar. For example, 50 of 200
					// gives 25.0.
					float percent = ValueHelper.GetPercent(time, 0.0f, ORK.Battle.System.settings.TimebarMax) * 100.0f;

					UIText ctext = this.text.Current;

					ctext.Replace("<timemax>", ORK.Battle.System.settings.TimebarMax.ToString(this.timeFormat));
					ctext.Replace("<timepercent>", percent.ToString(this.percentFormat));
					ctext.Replace("<time>", time.ToString(this.timeFormat));

					ctext.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

					return ctext;
				}
			}
			return null;
		}
		#endregion

		#region Register Methods
		/// <summary>
		/// Register object's events for updating.
		/// </summary>
		/// <param name="call">call</param>
		/// <param name="notify">notify method</param>
		/// <param name="unregisterHandlers">unregister handlers</param>
		/// <param name="isTimeUpdate">Update on time change.</param>
		public override void Register(DataCall call, Notify notify, ref System.Collections.Generic.List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.ActionBarChangedSimple += notify;
				combatant.Events.BattleStateChangedSimple += notify;
				// Battle start and end are watched because GetContent depends on whether a battle
				// is running.
				ORK.Battle.BattleStarted += notify;
				ORK.Battle.BattleEnded += notify;
			}
		}

		/// <summary>
		/// Unregister object's events.
		/// </summary>
		/// <param name="call">call</param>
		/// <param name="notify">notify method</param>
		/// <param name="unregisterHandlers">unregister handlers</param>
		public override void Unregister(DataCall call, Notify notify, ref System.Collections.Generic.List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.ActionBarChangedSimple -= notify;
				combatant.Events.BattleStateChangedSimple -= notify;
				ORK.Battle.BattleStarted -= notify;
				ORK.Battle.BattleEnded -= notify;
			}
		}
		#endregion
	}
}
