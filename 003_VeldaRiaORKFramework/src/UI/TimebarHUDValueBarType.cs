/*
 * Shows a combatant's timebar, or the part of it already claimed by chosen actions, while an
 * active time battle is running. For every combatant the bar spans 0 to the battle system's
 * TimebarMax. Outside such a battle, Update and GetValues return false and leave the bar alone.
 * Register hooks the combatant's action bar and battle state events plus the global battle start
 * and end events, so the bar appears and clears as battles begin and end.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Timbar HUD ValueBar type.
	/// </summary>
	[EditorSettingInfo("Timebar", "Displays the timebar or used timebar value of a combatant (only in 'Active Time' type battles).")]
	public class TimebarHUDValueBarType : BaseORKHUDValueBarType
	{
		/// <summary>
		/// Switches the value from ActionBar to UsedActionBar and leaves the range unchanged.
		/// </summary>
		[EditorHelp("Used Timebar", "The used timebar will be displayed - it's used to display how much of the timebar will be used by already selected actions." +
			"\nIf disabled, the actual timebar will be displayed.", "")]
		public bool usedTimebar = false;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.TimebarHUDValueBarType"/> class.
		/// </summary>
		public TimebarHUDValueBarType()
		{
		}

		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			// Both checks are needed, because the battle type alone does not mean that a battle is
			// in progress.
			if (ORK.Battle.IsActiveTime() && ORK.Battle.IsBattleRunning())
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					float value = (this.usedTimebar ? combatant.Battle.UsedActionBar : combatant.Battle.ActionBar);
					valueBar.UpdateContent(call, value, value, 0f, ORK.Battle.System.settings.TimebarMax);
					return true;
				}
			}
			return false;
		}

		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			if (ORK.Battle.IsActiveTime() && ORK.Battle.IsBattleRunning())
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					value = (this.usedTimebar ? combatant.Battle.UsedActionBar : combatant.Battle.ActionBar);
					displayedValue = value;
					minValue = 0f;
					maxValue = ORK.Battle.System.settings.TimebarMax;
					return true;
				}
			}
			return false;
		}

		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.ActionBarChangedSimple += notify;
				combatant.Events.BattleStateChangedSimple += notify;

				// Battle start and end are global events, so each registered bar adds its own
				// handler and must remove it in Unregister.
				ORK.Battle.BattleStarted += notify;
				ORK.Battle.BattleEnded += notify;
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.ActionBarChangedSimple -= notify;
				combatant.Events.BattleStateChangedSimple -= notify;

				ORK.Battle.BattleStarted -= notify;
				ORK.Battle.BattleEnded -= notify;
			}
		}
	}
}
