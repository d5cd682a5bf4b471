using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using System;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD value bar, displays actions per turn (only in turn or phase based battle systems).
	/// </summary>
	[EditorSettingInfo("Actions Per Turn", "Displays a combatant's actions per turn (only in 'Turn Based' and 'Phase' type battles).")]
	public class ActionsPerTurnHUDValueBarType : BaseORKHUDValueBarType
	{
		#region Instance Fields
		/// <summary>
		/// Invert the used actions, i.e. count from the max down to 0.
		/// </summary>
		[EditorHelp("Invert Used Actions", "The used actions per turn will be inverted, i.e. instead of going from 0 to actions per turn, they'll go from actions per turn to 0.\nE.g. if a combatant has 2 actions per turn and didn't use any action yet, the used actions per turn will be 2 instead of 0.", "")]
		public bool invertUsedActions = false;
		/// <summary>
		/// Use the actions per turn as the bar's maximum value.
		/// </summary>
		[EditorHelp("Max Action Bar", "Use the maximum actions per turn as the value bar's maximum value.\nIf disabled, uses the current actions per turn as the value bar's maximum value.")]
		public bool useMax = false;

		/// <summary>
		/// The origin setting for the actions per turn.
		/// </summary>
		[EditorSeparator]
		public HUDStatusOrigin valueOrigin = new HUDStatusOrigin();
		#endregion

		#region Methods
		/// <summary>
		/// Updates the status value display.
		/// </summary>
		/// <returns><c>true</c>, if succeeded updating the status value display, <c>false</c> otherwise.</returns>
		/// <param name="valueBar">Value bar.</param>
		/// <param name="call">call</param>
		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			// Only applies to turn-based or phase battles that are running. The bar is left
			// unchanged when false is returned.
			if ((ORK.Battle.IsTurnBased() || ORK.Battle.IsPhase()) && ORK.Battle.IsBattleRunning())
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					int change = 0;
					float value = 0.0f;
					bool isPreview = false;
					if (this.valueOrigin.GetActionsPerTurn(combatant, this.invertUsedActions, ref change, ref value, ref isPreview))
					{
						// During a preview the bar's value is the current used or remaining
						// actions, while the displayed value is the previewed count. For example,
						// with 3 actions and 1 used, inverted, the value is 2.
						valueBar.UpdateContent(call,
						                       (isPreview)? ((this.invertUsedActions)? combatant.Battle.ActionBar - combatant.Battle.UsedActionBar : combatant.Battle.UsedActionBar) : value,
						                       value,
						                       0.0f,
						                       ((this.useMax)? combatant.Battle.MaxActionBar : combatant.Battle.ActionBar)
						                      );
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Gets the values used for the content display.
		/// </summary>
		/// <returns><c>true</c>, if values was gotten, <c>false</c> otherwise.</returns>
		/// <param name="call">call</param>
		/// <param name="value">Value.</param>
		/// <param name="displayedValue"> DisplayedValue.</param>
		/// <param name="minValue">Minimum value.</param>
		/// <param name="maxValue">Max value.</param>
		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			if ((ORK.Battle.IsTurnBased() || ORK.Battle.IsPhase()) && ORK.Battle.IsBattleRunning())
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					int change = 0;
					float usedValue = 0.0f;
					bool isPreview = false;
					if (this.valueOrigin.GetActionsPerTurn(combatant, this.invertUsedActions, ref change, ref usedValue, ref isPreview))
					{
						// This must use the same value rules as Update so the text and the bar
						// agree.
						value = (isPreview) ? ((this.invertUsedActions) ? combatant.Battle.ActionBar - combatant.Battle.UsedActionBar : combatant.Battle.UsedActionBar) : usedValue;
						displayedValue = usedValue;
						minValue = 0.0f;
						maxValue = ((this.useMax) ? combatant.Battle.MaxActionBar : combatant.Battle.ActionBar);
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region Register Methods
		/// <summary>
		/// Register call events.
		/// </summary>
		/// <param name="call">call</param>
		/// <param name="notify">notify method</param>
		/// <param name="handlers">handlers</param>
		public override void Register(DataCall call, Notify notify, ref System.Collections.Generic.List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				// Unlike the text types, this does not call base.Register; only these events drive
				// refreshes.
				combatant.Events.ActionBarChangedSimple += notify;
				combatant.Events.BattleStateChangedSimple += notify;
				this.valueOrigin.Register(notify);
			}
		}

		/// <summary>
		/// Unregister call events.
		/// </summary>
		/// <param name="call">call</param>
		/// <param name="notify">notify method</param>
		/// <param name="handlers">handlers</param>
		public override void Unregister(DataCall call, Notify notify, ref System.Collections.Generic.List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.ActionBarChangedSimple -= notify;
				combatant.Events.BattleStateChangedSimple -= notify;
				this.valueOrigin.Unregister(notify);
			}
		}
		#endregion
	}
}
