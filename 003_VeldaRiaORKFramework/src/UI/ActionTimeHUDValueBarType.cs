using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using System;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD value bar for action time (only in rounds battle systems).
	/// </summary>
	[EditorSettingInfo("Action Time", "Displays a combatant's action time (only in 'Turn Based' and 'Phase' type battles).")]
	public class ActionTimeHUDValueBarType : BaseORKHUDValueBarType
	{
		#region Instance Fields
		/// <summary>
		/// Invert the action time, i.e. count from the maximum time down to 0.
		/// </summary>
		[EditorHelp("Invert Time", "The action time will be inverted, counting upwards (from 0 to max time) instead of down (from max time to 0).", "")]
		public bool invertTime = false;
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
			// Shows only while a running battle uses action time.
			if (ORK.Battle.IsBattleRunning() && ORK.Battle.UseActionTime)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					// When inverted, the bar shows time used. For example, max 10 and remaining 7
					// displays 3.
					float time = (this.invertTime) ? combatant.Battle.ActionTimeMax - combatant.Battle.ActionTime : combatant.Battle.ActionTime;

					valueBar.UpdateContent(call,
					                       time,
					                       time,
					                       0.0f,
					                       combatant.Battle.ActionTimeMax
					                      );
					return true;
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
			if (ORK.Battle.IsBattleRunning() && ORK.Battle.UseActionTime)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					// This must match Update's inversion so the content values agree with the bar.
					value = (this.invertTime) ? combatant.Battle.ActionTimeMax - combatant.Battle.ActionTime : combatant.Battle.ActionTime;
					displayedValue = value;
					minValue = 0.0f;
					maxValue = combatant.Battle.ActionTimeMax;
					return true;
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
				// Battle state changes are also watched, so the bar refreshes when a battle starts
				// or ends.
				combatant.Events.ActionTimeChanged += notify;
				combatant.Events.BattleStateChangedSimple += notify;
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
				combatant.Events.ActionTimeChanged -= notify;
				combatant.Events.BattleStateChangedSimple -= notify;
			}
		}
		#endregion
	}
}
