/*
 * Shows a combatant's delay time on a bar from 0 to DelayTimeMax while that time is above zero,
 * and an unused filling on a 0 to 1 range otherwise. Update writes into the bar and GetValues
 * returns the same figures through ref parameters. Both return true only while the delay is
 * running. The bar refreshes through the combatant's delay time changed event, which Register
 * hooks and Unregister removes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Delay time HUD ValueBar type.
	/// </summary>
	[EditorSettingInfo("Delay Time", "Displays a combatant's delay time (only while the time is running).")]
	public class DelayTimeHUDValueBarType : BaseORKHUDValueBarType
	{
		/// <summary>
		/// Inverted, the bar shows the elapsed delay: DelayTimeMax 3 and DelayTime 1 give a value
		/// of 2.
		/// </summary>
		[EditorHelp("Invert Time", "The delay time will be displayed reversed, i.e. the time will count up instead of down.", "")]
		public bool invertTime = false;

		[EditorHelp("Unused Filling", "Select how the bar is filled when no delay time is used:" +
			"\n- Auto: Automatically fills the bar based in the 'Invert Time' setting (inverted: full, otherwise empty)." +
			"\n- Empty: Empty bar." +
			"\n- Full: Full bar.")]
		public ValueBarUnusedFillType unusedFilling = ValueBarUnusedFillType.Auto;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.DelayTimeHUDValueBarType"/> class.
		/// </summary>
		public DelayTimeHUDValueBarType()
		{
		}

		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				// A delay of exactly zero counts as not running, so the bar switches to the unused
				// filling.
				if (combatant.Battle.DelayTime > 0f)
				{
					float value = (this.invertTime ? combatant.Battle.DelayTimeMax - combatant.Battle.DelayTime : combatant.Battle.DelayTime);
					valueBar.UpdateContent(call, value, value, 0f, combatant.Battle.DelayTimeMax);
					return true;
				}
				else
				{
					float value = this.GetUnusedFilling(this.unusedFilling, (this.invertTime ? 1 : 0));
					valueBar.UpdateContent(call, value, value, 0f, 1f);
					return false;
				}
			}
			// Without a combatant the bar is not written to and keeps whatever it showed before.
			return false;
		}

		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				if (combatant.Battle.DelayTime > 0f)
				{
					value = (this.invertTime ? combatant.Battle.DelayTimeMax - combatant.Battle.DelayTime : combatant.Battle.DelayTime);
					displayedValue = value;
					minValue = 0f;
					maxValue = combatant.Battle.DelayTimeMax;
					return true;
				}
				else
				{
					// This branch does not read unusedFilling: it reports 1 when inverted and 0
					// otherwise.
					value = (this.invertTime ? 1 : 0);
					displayedValue = value;
					minValue = 0f;
					maxValue = 1f;
					return false;
				}
			}
			return false;
		}

		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.DelayTimeChanged += notify;
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.DelayTimeChanged -= notify;
			}
		}
	}
}
