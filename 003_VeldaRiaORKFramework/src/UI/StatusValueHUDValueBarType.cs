/*
 * Shows a status value on a bar that runs from the value's display minimum to a maximum supplied
 * by a HUDStatusOrigin, optionally narrowed to a sub-range. The origin computes the shown value
 * and the maximum, and it can reject the bar. An optional value check and the owner's bestiary
 * entry can also hide the bar. Update writes to the bar and GetValues returns the same numbers
 * through ref parameters, and both return false whenever the bar is hidden. Register hooks
 * ValueBarChanged and lets the origin attach its own sources to the same notify.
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
	/// Status value HUD ValueBar type.
	/// </summary>
	[EditorSettingInfo("Status Value", "Displays the value of a combatant's status value.")]
	public class StatusValueHUDValueBarType : BaseORKHUDValueBarType
	{
		/// <summary>
		/// Only used when checkValue is set, and then it tests the origin's computed value against
		/// the owner's call.
		/// </summary>
		[EditorCondition("checkValue", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ValueCheck<GameObjectSelection> check;

		/// <summary>
		/// When set, the bestiary entry is treated as missing, so the bestiary never hides the bar.
		/// </summary>
		[EditorHelp("Ignore Bestiary", "Ignore if the combatant's bestiary information is known or not.")]
		public bool ignoreBestiary = false;

		[EditorSeparator]
		public HUDStatusOrigin valueOrigin = new HUDStatusOrigin();

		/// <summary>
		/// The limits are applied after the origin has produced the maximum, and they change only
		/// the bar's minimum and maximum, never the value.
		/// </summary>
		[EditorHelp("Limit Bar Display", "The value range displayed by the bar will be limited." +
			"\nE.g. display only 0 to 50 % of the value range." +
			"\nIf dislabed, the whole value range will be displayed.", "")]
		[EditorSeparator]
		public bool limitBarDisplay = false;

		[EditorHelp("Minimum Limit", "The minimum value of the limited bar.", "")]
		[EditorCondition("limitBarDisplay", true)]
		public float barLimitMin = 0f;

		[EditorHelp("Maximum Limit", "The maximum value of the limited bar", "")]
		public float barLimitMax = 100;

		/// <summary>
		/// Percent maps both limits onto the span between the minimum and the maximum, while Value
		/// uses them as absolute numbers.
		/// </summary>
		[EditorHelp("Limit In", "The minimum and maximum limit are either defined in percent or absolute values.", "")]
		[EditorEndCondition]
		public ValueSetter limitIn = ValueSetter.Percent;

		[EditorHelp("Check Value", "Check the value of the status values." +
			"\nOnly displays the status value if it passes the check.", "")]
		[EditorSeparator]
		public bool checkValue = false;


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.StatusValueHUDValueBarType"/> class.
		/// </summary>
		public StatusValueHUDValueBarType()
		{
		}

		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			StatusValue sv = ORKComponentHelper.ToStatusValue(call.User);
			if (sv != null)
			{
				int intValue = sv.GetValue();
				int tmpMax = 0;
				float tmpValue = 0f;
				int calcMax = 0;
				bool useCurrent = false;
				// GetStatusValueForBar fills tmpValue, calcMax and useCurrent, and tmpMax is not
				// read afterwards.
				if (this.valueOrigin.GetStatusValueForBar(sv, intValue, ref tmpMax, ref tmpValue, ref calcMax, ref useCurrent)
					&& (!this.checkValue || this.check.Check(tmpValue, sv.Owner.Call))
					)
				{
					int calcMin = sv.GetDisplayMinValue();
					
					BestiaryEntry entry = this.ignoreBestiary ? null : sv.Owner.Bestiary;
					
					// The bar is shown for an owner with no entry, a complete entry, an entry with
					// known status values, or when the bestiary settings do not forbid value bars.
					if (entry == null || entry.IsComplete || entry.status.statusValues || !ORK.Game.Bestiary.Settings.statusValue.noValueBars)
					{
						if (this.limitBarDisplay)
						{
							if (this.limitIn == ValueSetter.Percent)
							{
								// Example: with a minimum of 0, a maximum of 200 and limits of 0
								// and 50 percent, the bar runs from 0 to 100. Both results are
								// truncated to int.
								int maxValue2 = calcMax - calcMin;
								calcMax = (int)(calcMin + (maxValue2 / 100f * this.barLimitMax));
								calcMin = (int)(calcMin + (maxValue2 / 100f * this.barLimitMin));
							}
							else if (ValueSetter.Value == this.limitIn)
							{
								// In Value mode the minimum is always replaced, but the maximum
								// can only be lowered: a maximum of 200 with barLimitMax 300 stays
								// at 200.
								calcMin = (int)(this.barLimitMin);
								if (this.barLimitMax < calcMax)
								{
									calcMax = (int)(this.barLimitMax);
								}
							}
						}
						// useCurrent swaps the two slots, so tmpValue becomes the bar value and
						// RealValue the displayed value. Otherwise it is the other way round.
						valueBar.UpdateContent(call, (useCurrent ? tmpValue : sv.RealValue),
							(useCurrent ? sv.RealValue : tmpValue), calcMin, calcMax);
						return true;
					}
				}
			}
			return false;
		}
		
		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			StatusValue sv = ORKComponentHelper.ToStatusValue(call.User);
			if (sv != null)
			{
				int intValue = sv.GetValue();
				int tmpMax = 0;
				float tmpValue = 0f;
				int calcMax = 0;
				bool useCurrent = false;
				if (this.valueOrigin.GetStatusValueForBar(sv, intValue, ref tmpMax, ref tmpValue, ref calcMax, ref useCurrent)
					&& (!this.checkValue || this.check.Check(tmpValue, sv.Owner.Call))
					)
				{
					int calcMin = sv.GetDisplayMinValue();
					
					BestiaryEntry entry = this.ignoreBestiary ? null : sv.Owner.Bestiary;
					
					if (entry == null || entry.IsComplete || entry.status.statusValues || !ORK.Game.Bestiary.Settings.statusValue.noValueBars)
					{
						if (this.limitBarDisplay)
						{
							if (this.limitIn == ValueSetter.Percent)
							{
								int maxValue2 = calcMax - calcMin;
								calcMax = (int)(calcMin + (maxValue2 / 100f * this.barLimitMax));
								calcMin = (int)(calcMin + (maxValue2 / 100f * this.barLimitMin));
							}
							else if (ValueSetter.Value == this.limitIn)
							{
								calcMin = (int)(this.barLimitMin);
								if (this.barLimitMax < calcMax)
								{
									calcMax = (int)(this.barLimitMax);
								}
							}
						}
						
						value = (useCurrent ? tmpValue : sv.RealValue);
						displayedValue = (useCurrent ? sv.RealValue : tmpValue);
						minValue = calcMin;
						maxValue = calcMax;
						return true;
					}
				}
			}
			return false;
		}

		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			StatusValue sv = ORKComponentHelper.ToStatusValue(call.User);
			if (sv != null)
			{
				sv.ValueBarChanged += notify;

				this.valueOrigin.Register(notify);
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			StatusValue sv = ORKComponentHelper.ToStatusValue(call.User);
			if (sv != null)
			{
				sv.ValueBarChanged -= notify;

				this.valueOrigin.Unregister(notify);
			}
		}
	}
}
