/*
 * Fills a HUD value bar with a combatant's cast progress, either for any cast or only while the
 * bar's user is a shortcut that the combatant is casting right now. Update pushes the numbers into
 * the bar, and GetValues hands back the same figures through ref parameters. Both return true only
 * while a matching cast is running. Register and Unregister attach the bar's notify callback to
 * the combatant's cast time and casting state events, so a change to either redraws the bar. Both
 * must resolve the same combatant from the call, or the handlers will not be removed.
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
	/// Cast time HUD ValueBar type.
	/// </summary>
	[EditorSettingInfo("Cast Time", "Displays the cast time of a combatant currently casting an action (only while casting).\nCan also be used to display the cast time of a shortcut.")]
	public class CastTimeHUDValueBarType : BaseORKHUDValueBarType
	{
		/// <summary>
		/// When set, call.User must resolve to both a shortcut that implements ICastTime and a
		/// combatant, and the bar only fills while that combatant is casting this exact shortcut.
		/// </summary>
		[EditorHelp("Is Shortcut", "Use the cast time of a shortcut instead of a combatant.\nE.g. use this option to display the cast time of an action on it's shortcut slot.")]
		public bool isShortcut = false;

		/// <summary>
		/// Inverting shows the remaining time instead of the elapsed time: with CastTimeMax 2 and
		/// CastTime 0.5 the bar value is 1.5 instead of 0.5.
		/// </summary>
		[EditorHelp("Invert Time", "The cast time will be displayed reversed, i.e. the time will count down instead of up.", "")]
		public bool invertTime = false;

		[EditorHelp("Unused Filling", "Select how the bar is filled when no cast time is used:" +
			"\n- Auto: Automatically fills the bar based in the 'Invert Time' setting (inverted: full, otherwise empty)." +
			"\n- Empty: Empty bar." +
			"\n- Full: Full bar.")]
		public ValueBarUnusedFillType unusedFilling = ValueBarUnusedFillType.Auto;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.CastTimeHUDValueBarType"/> class.
		/// </summary>
		public CastTimeHUDValueBarType()
		{
		}

		/// <summary>
		/// Returns false when nothing matching is being cast, but still writes the unused filling
		/// into the bar so that it does not keep the last cast's numbers.
		/// </summary>
		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			if (this.isShortcut)
			{
				IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				// The ICastTime test also rules out a null shortcut, because an is test never
				// matches a null reference.
				if (shortcut is ICastTime
					&& combatant != null && combatant.Actions.IsCastingShortcut(shortcut))
				{
					float timeMax = combatant.Actions.CastTimeMax;
					float time = (this.invertTime ? timeMax - combatant.Actions.CastTime : combatant.Actions.CastTime);
					valueBar.UpdateContent(call, time, time, 0f, timeMax);
					return true;
				}
				else
				{
					// Unused bars get a fixed 0 to 1 range, and GetUnusedFilling receives the
					// unusedFilling setting plus the invert-based value, which is 1 when inverted
					// and 0 otherwise.
					float time = this.GetUnusedFilling(this.unusedFilling, (this.invertTime ? 1 : 0));
					valueBar.UpdateContent(call, time, time, 0f, 1f);
					return false;
				}
			}
			else
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null && combatant.Actions.IsCasting)
				{
					float timeMax = combatant.Actions.CastTimeMax;
					float time = (this.invertTime ? timeMax - combatant.Actions.CastTime : combatant.Actions.CastTime);
					valueBar.UpdateContent(call, time, time, 0f, timeMax);
					return true;
				}
				else
				{
					float time = this.GetUnusedFilling(this.unusedFilling, (this.invertTime ? 1 : 0));
					valueBar.UpdateContent(call, time, time, 0f, 1f);
					return false;
				}
			}
		}
		
		/// <summary>
		/// Follows the same branches as Update, but the unused case reports 1 when inverted and 0
		/// otherwise, without reading unusedFilling.
		/// </summary>
		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			if (this.isShortcut)
			{
				IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (shortcut is ICastTime
					&& combatant != null && combatant.Actions.IsCastingShortcut(shortcut))
				{
					float timeMax = combatant.Actions.CastTimeMax;
					value = (this.invertTime ? timeMax - combatant.Actions.CastTime : combatant.Actions.CastTime);
					displayedValue = value;
					minValue = 0f;
					maxValue = timeMax;
					return true;
				}
				else
				{
					value = (this.invertTime ? 1 : 0);
					displayedValue = value;
					minValue = 0f;
					maxValue = 1f;
					return false;
				}
			}
			else
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null && combatant.Actions.IsCasting)
				{
					float timeMax = combatant.Actions.CastTimeMax;
					value = (this.invertTime ? timeMax - combatant.Actions.CastTime : combatant.Actions.CastTime);
					displayedValue = value;
					minValue = 0f;
					maxValue = timeMax;
					return true;
				}
				else
				{
					value = (this.invertTime ? 1 : 0);
					displayedValue = value;
					minValue = 0f;
					maxValue = 1f;
					return false;
				}
			}
		}

		/// <summary>
		/// Subscribes through the combatant even in shortcut mode, because the cast time and
		/// casting state events are on the combatant. Nothing is hooked when call.User does not
		/// resolve to a combatant.
		/// </summary>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.CastingTimeChanged += notify;
				combatant.Events.CastingStateChangedSimple += notify;
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.CastingTimeChanged -= notify;
				combatant.Events.CastingStateChangedSimple -= notify;
			}
		}
	}
}
