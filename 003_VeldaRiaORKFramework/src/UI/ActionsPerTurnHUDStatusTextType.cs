/*
 * Renders a combatant's actions per turn as HUD text during turn based or phase battles and keeps
 * that text refreshed. GetContent asks valueOrigin for the used value and the preview change, and
 * derives the remaining actions from the combatant's action bar. It then picks the normal text or
 * a preview text and fills its four placeholders using the same number format. Register and
 * Unregister attach and detach the notify callback on the combatant's action bar and battle state
 * events and on valueOrigin, so they must be called in matching pairs with the same call and
 * callback.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD combatant text element (status).
	/// </summary>
	[EditorSettingInfo("Actions Per Turn", "Displays a combatant's actions per turn (only in 'Turn Based' and 'Phase' type battles).")]
	public class ActionsPerTurnHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Passed straight to valueOrigin.GetActionsPerTurn, which decides how the used value comes
		/// out; nothing else in this class reads it.
		/// </summary>
		[EditorHelp("Invert Used Actions", "The used actions per turn will be inverted, i.e. instead of going from 0 to actions per turn, they'll go from actions per turn to 0.\n" +
			"E.g. if a combatant has 2 actions per turn and didn't use any action yet, the used actions per turn will be 2 instead of 0.", "")]
		public bool invertUsedActions = false;

		/// <summary>
		/// Numeric format string applied to all four placeholder values, e.g. "0.0" turns an action
		/// bar of 2 into 2.0, using the current culture's decimal separator.
		/// </summary>
		[EditorHelp("Format", "Define the format that will be used for the actions per turn (float value).\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string format = "0";

		[EditorSeparator]
		public HUDStatusOrigin valueOrigin = new HUDStatusOrigin();

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<value> = actions per turn, <valuemax> = max actions per turn (set at turn start)\n" +
			"<valueused> = used actions per turn, <valueremaining> = remaining actions per turn")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<value>");

		[EditorHelp("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorFoldout("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("<value> = actions per turn, <valuemax> = max actions per turn (set at turn start)\n" +
			"<valueused> = used actions per turn, <valueremaining> = remaining actions per turn")]
		[EditorLanguageExport("PositivePreviewText")]
		[EditorCondition("valueOrigin.origin", HUDStatusOriginType.Current)]
		[EditorElseCondition]
		public LanguageData<TextContent> positivePreviewText = new LanguageData<TextContent>("<value>");

		[EditorHelp("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorFoldout("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("<value> = actions per turn, <valuemax> = max actions per turn (set at turn start)\n" +
			"<valueused> = used actions per turn, <valueremaining> = remaining actions per turn")]
		[EditorLanguageExport("NegativePreviewText")]
		[EditorEndCondition]
		public LanguageData<TextContent> negativePreviewText = new LanguageData<TextContent>("<value>");


		/// <summary>
		/// Gets the text to format.
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				// Always the normal text in the current language, never one of the preview texts.
				return this.text.Current.text;
			}
		}


		/// <summary>
		/// Gets the text content.
		/// </summary>
		/// <returns>The text content.</returns>
		/// <param name="call">Call.</param>
		public override UIText GetContent(DataCall call)
		{
			// Checked on every call: outside turn based or phase battles, or when no battle is
			// running, the element shows nothing and null is returned.
			if ((ORK.Battle.IsTurnBased() || ORK.Battle.IsPhase()) && ORK.Battle.IsBattleRunning())
			{
				// A user that is not a combatant also falls through to the null return.
				Combatant combatant = call.User.ToCombatant();
				if (combatant != null)
				{
					int change = 0;
					float usedValue = 0f;
					bool isPreview = false;
					// When the origin reports no value, null is returned. On success, change
					// selects the preview text: above 0 picks positive, below 0 picks negative,
					// and 0 picks the normal text.
					if (this.valueOrigin.GetActionsPerTurn(combatant, this.invertUsedActions, ref change, ref usedValue, ref isPreview))
					{
						// Remaining is the current action bar minus the used value, e.g. an action
						// bar of 3 with 1 used gives 2, so with format "0" a text of
						// "<valueused>/<value>" reads 1/3.
						float remaining = combatant.Battle.ActionBar - usedValue;
						UIText txt = (change > 0 ? this.positivePreviewText.Current : change < 0 ? this.negativePreviewText.Current : this.text.Current);
						// <valuemax> comes from MaxActionBar while <value> comes from ActionBar,
						// so the two are read from separate properties.
						txt.Replace("<valuemax>", combatant.Battle.MaxActionBar.ToString(this.format));
						txt.Replace("<valueremaining>", remaining.ToString(this.format));
						txt.Replace("<valueused>", usedValue.ToString(this.format));
						txt.Replace("<value>", combatant.Battle.ActionBar.ToString(this.format));
						// Special text codes are resolved last, against the first variable handler
						// variableOrigin returns for this call.
						txt.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
						return txt;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Register the notify method.
		/// </summary>
		/// <param name="notify">Notify.</param>
		/// <param name="unregister">Unregister variable handlers.</param>
		/// <param name="isTimeUpdate">Is time update.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			// Base registration runs first; the subscriptions below are made only when the user is
			// a combatant, matching the check in GetContent.
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			Combatant com = call.User.ToCombatant();
			if (com != null)
			{
				// Both action bar changes and battle state changes trigger notify, so the text
				// refreshes when actions are used and when the combatant's battle state changes.
				com.Events.ActionBarChangedSimple += notify;
				com.Events.BattleStateChangedSimple += notify;
				this.valueOrigin.Register(notify);
			}
		}

		/// <summary>
		/// Unregister the notify method.
		/// </summary>
		/// <param name="notify">Notify.</param>
		/// <param name="unregister">Unregister variable handlers.</param>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Mirrors Register step for step with -= on the same events and origin, so the same
			// call and notify must be passed as at registration.
			base.Unregister(call, notify, ref unregisterHandlers);
			Combatant com = call.User.ToCombatant();
			if (com != null)
			{
				com.Events.ActionBarChangedSimple -= notify;
				com.Events.BattleStateChangedSimple -= notify;
				this.valueOrigin.Unregister(notify);
			}
		}
	}
}
