/*
 * Shows the remaining duration of a status effect passed directly as call.User, on a bar from 0 to
 * DurationMax. An effect whose DurationMax is zero or less counts as having no duration and gets
 * the unused filling on a 0 to 1 range. Refreshes come from the effect target's effect time
 * changed event. Register only hooks that event for effects that have a duration.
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
	/// Status effect duration HUD ValueBar type.
	/// </summary>
	[EditorSettingInfo("Status Effect Duration", "The duration (remaining time/turns) of a status effect, only shown when the effect uses a duration.")]
	public class StatusEffectDurationHUDValueBarType : BaseORKHUDValueBarType
	{
		[EditorHelp("Invert Duration", "The duration will be displayed reversed, i.e. the time/turns will count up instead of down.", "")]
		public bool invertDuration = false;

		[EditorHelp("Unused Filling", "Select how the bar is filled when no duration is used:" +
			"\n- Auto: Automatically fills the bar based in the 'Invert Duration' setting (inverted: full, otherwise empty)." +
			"\n- Empty: Empty bar." +
			"\n- Full: Full bar.")]
		public ValueBarUnusedFillType unusedFilling = ValueBarUnusedFillType.Auto;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.StatusEffectDurationHUDValueBarType"/> class.
		/// </summary>
		public StatusEffectDurationHUDValueBarType()
		{
		}

		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			// Only a StatusEffect user is accepted, and any other user makes the method return
			// false without touching the bar.
			StatusEffect effect = call.User as StatusEffect;

			if (effect != null)
			{
				if (effect.DurationMax > 0f)
				{
					// Inverted, the bar shows the elapsed duration: DurationMax 10 and Duration 4
					// give a value of 6.
					float time = (this.invertDuration ? effect.DurationMax - effect.Duration : effect.Duration);
					valueBar.UpdateContent(call, time, time, 0f, effect.DurationMax);
					return true;
				}
				else
				{
					float time = this.GetUnusedFilling(this.unusedFilling, (this.invertDuration ? 1 : 0));
					valueBar.UpdateContent(call, time, time, 0f, 1f);
					return false;
				}
			}
			return false;
		}

		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			StatusEffect effect = call.User as StatusEffect;
			
			if (effect != null)
			{
				if (effect.DurationMax > 0f)
				{
					float time = (this.invertDuration ? effect.DurationMax - effect.Duration : effect.Duration);
					value = time;
					displayedValue = time;
					minValue = 0f;
					maxValue = effect.DurationMax;
					return true;
				}
				else
				{
					// This branch reports 1 when inverted and 0 otherwise, does not read
					// unusedFilling, and returns true.
					float time = (this.invertDuration ? 1 : 0);
					value = time;
					displayedValue = time;
					minValue = 0f;
					maxValue = 1f;
					return true;
				}
			}
			return false;
		}

		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			StatusEffect effect = call.User as StatusEffect;
			
			// Uses the same condition as Unregister so that each subscription has a matching
			// removal.
			if (effect != null && effect.DurationMax > 0f)
			{
				effect.Target.Events.EffectTimeChanged += notify;
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			StatusEffect effect = call.User as StatusEffect;
			
			if (effect != null && effect.DurationMax > 0f)
			{
				effect.Target.Events.EffectTimeChanged -= notify;
			}
		}
	}
}
