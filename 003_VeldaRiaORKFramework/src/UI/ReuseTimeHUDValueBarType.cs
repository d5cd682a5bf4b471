/*
 * Shows the reuse time or turns left on a shortcut that implements IReuseTime. The time is
 * measured for the combatant in call.User or, when there is none, for the active group's leader.
 * While the time is above zero, or at all times when alwaysDisplay is set, the bar spans 0 to the
 * shortcut's maximum reuse time. Otherwise an unused filling on 0 to 1 is shown and false is
 * returned. Register only subscribes when call.User resolves to a combatant, so bars that rely on
 * the leader fallback get no event-driven refresh.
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
	/// Reuse time HUD ValueBar type.
	/// </summary>
	[EditorSettingInfo("Reuse Time", "Displays the reuse time/turns of an ability or item.\nOnly displayed while the reuse time/turns is active.")]
	public class ReuseTimeHUDValueBarType : BaseORKHUDValueBarType
	{
		/// <summary>
		/// With this set, a reuse time of 0 still uses the real 0 to max range, so the bar shows as
		/// empty, or full when inverted.
		/// </summary>
		[EditorHelp("Always Display", "The reuse time will always be displayed, even if it's currently not running." +
			"\nIf disabled, only displayed while the reuse time/turns is active.")]
		public bool alwaysDisplay = false;

		[EditorHelp("Invert Time", "The reuse time/turns will be displayed reversed, i.e. the time will count up instead of down.", "")]
		public bool invertTime = false;

		[EditorHelp("Unused Filling", "Select how the bar is filled when no reuse time is used:" +
			"\n- Auto: Automatically fills the bar based in the 'Invert Time' setting (inverted: full, otherwise empty)." +
			"\n- Empty: Empty bar." +
			"\n- Full: Full bar.")]
		public ValueBarUnusedFillType unusedFilling = ValueBarUnusedFillType.Auto;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ReuseTimeHUDValueBarType"/> class.
		/// </summary>
		public ReuseTimeHUDValueBarType()
		{
		}

		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			if (shortcut is IReuseTime)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant == null)
				{
					// Falls back to the active group's leader so that a shortcut without an owner
					// still reports a reuse time.
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				
				IReuseTime rt = (IReuseTime)shortcut;

				float time = rt.GetReuseTime(combatant);
				if (this.alwaysDisplay || time > 0f)
				{
					float timeMax = rt.GetMaxReuseTime(combatant);
					if (this.invertTime)
					{
						// Example: with a maximum of 5 turns and 2 left, the inverted bar shows 3.
						time = timeMax - time;
					}

					valueBar.UpdateContent(call, time, time, 0f, timeMax);
					return true;
				}
				else
				{
					time = this.GetUnusedFilling(this.unusedFilling, (this.invertTime ? 1 : 0));
					valueBar.UpdateContent(call, time, time, 0f, 1f);
					return false;
				}
			}
			return false;
		}

		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			if (shortcut is IReuseTime)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				
				IReuseTime rt = (IReuseTime)shortcut;

				float time = rt.GetReuseTime(combatant);
				if (this.alwaysDisplay || time > 0f)
				{
					float timeMax = rt.GetMaxReuseTime(combatant);
					if (this.invertTime)
					{
						time = timeMax - time;
					}

					value = time;
					displayedValue = time;
					minValue = 0f;
					maxValue = timeMax;
					return true;
				}
				else
				{
					// Matches the Auto filling, 0 on a 0 to 1 range or 1 when inverted, and does
					// not read unusedFilling.
					time = 0f;
					float timeMax = 1f;
					if (this.invertTime)
					{
						time = timeMax;
					}
					value = time;
					displayedValue = time;
					minValue = 0f;
					maxValue = timeMax;
					return false;
				}
			}
			return false;
		}

		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			if (shortcut is IReuseTime)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					combatant.Events.ReuseTimeChanged += notify;
				}
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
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
