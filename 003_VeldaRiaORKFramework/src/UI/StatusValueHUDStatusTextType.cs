using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using System;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD status value, displays a status value content.
	/// </summary>
	[EditorSettingInfo("Status Value", "Displays the value of a combatant's status value.")]
	public class StatusValueHUDStatusTextType : BaseHUDStatusTextType
	{
		#region Instance Fields
		/// <summary>
		/// Use the status value's icon.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the status value.")]
		public bool useContentIcon = true;
		/// <summary>
		/// Combatant's bestiary isn't used, the status value is always known.
		/// </summary>
		[EditorHelp("Ignore Bestiary", "Ignore if the combatant's bestiary information is known or not.")]
		public bool ignoreBestiary = false;
		/// <summary>
		/// The text used to replace the '<value>' text code for previews with a minimum and maximum current value.
		/// This is e.g. used for previewing abilities with random changes.
		/// </summary>
		[EditorHelp("Min/Max Current Text", "The text used to replace the '<value>' text code for previews with a minimum and maximum current value.\nThis is e.g. used for previewing abilities with random changes.", "")]
		[EditorFoldout("Preview Min/Max Value Text", "This text is used to replace the '<value>' text code for previews with a minimum and maximum current value.")]
		[EditorEndFoldout]
		[EditorLabel("<min> = minimum value, <max> = maximum value")]
		[EditorCondition("previewOwnMinMaxCurrentText", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("CurrentMinMax")]
		public LanguageData<TextContent> previewMinMaxCurrentText;
		/// <summary>
		/// The text used to replace the '<change>' text code for previews with a minimum and maximum change values value.
		/// This is e.g. used for previewing abilities with random changes.
		/// </summary>
		[EditorHelp("Min/Max Change Text", "The text used to replace the '<change>' and '<changeabs>' text code for previews with a minimum and maximum change values value.\nThis is e.g. used for previewing abilities with random changes.", "")]
		[EditorFoldout("Preview Min/Max Change Text", "This text is used to replace the '<change>' and '<changeabs>' text code for previews with a minimum and maximum change value.")]
		[EditorEndFoldout]
		[EditorLabel("<min> = minimum value, <max> = maximum value")]
		[EditorCondition("previewOwnMinMaxChangeText", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		[EditorLanguageExport("ChangeMinMax")]
		public LanguageData<TextContent> previewMinMaxChangeText;

		/// <summary>
		/// The origin setting for the status value.
		/// </summary>
		public HUDStatusOrigin valueOrigin = new HUDStatusOrigin();

		/// <summary>
		/// Use a custom number format for the percent value.
		/// </summary>
		[EditorHelp("Use Custom % Format", "Use a custom format for the percent values.\nIf disabled, uses the status value's percent or the default number format (text display settings).", "")]
		public bool useCustomFormat = false;
		/// <summary>
		/// Custom percent format.
		/// </summary>
		[EditorHelp("Percent Format", "Define the format that will be used for the percent value (<valuepercent>).\nE.g.: 0.0 will display one decimal.", "")]
		[EditorCondition("useCustomFormat")]
		[EditorEndCondition]
		[EditorWidth]
		public string percentFormat = "0.0";

		/// <summary>
		/// Status value check.
		/// </summary>
		[EditorCondition("checkValue")]
		[EditorEndCondition]
		[EditorAutoInit]
		public ValueCheck<GameObjectSelection> check;

		/// <summary>
		/// The content text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<value> = current value, <valuemax> = maximum value, <valuemin> = minimum value\n" +
			"<valuebase> = base value, <valuebonus> = bonus value (current - base), <valuereal> = real value\n" +
			"<change> = change between current and preview value, <changeabs> = absolute change (i.e. no negative value)\n" +
			"<lastchange> = last change, <lastchangecombined> = last combined change\n" +
			"<lastchangecombinedpositive> = last positive combined change, <lastchangecombinednegative> = last negative combined change" +
			"<tomax> = remaining value until maximum value (i.e. max - current)\n" +
			"<tomin> = remaining value until minimum value (i.e. current - min)\n" +
			"<valuepercent> = percent value")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<name> <value>");
		/// <summary>
		/// The content text for positive preview changes.
		/// </summary>
		[EditorHelp("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorFoldout("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<value> = current value, <valuemin> = minimum value, <valuemax> = maximum value\n" +
			"<valuebase> = base value, <valuebonus> = bonus value (current - base), <valuereal> = real value\n" +
			"<change> = change between current and preview value, <changeabs> = absolute change (i.e. no negative value)\n" +
			"<lastchange> = last change, <lastchangecombined> = last combined change\n" +
			"<lastchangecombinedpositive> = last positive combined change, <lastchangecombinednegative> = last negative combined change" +
			"<tomin> = remaining value until minimum value (i.e. current - min)\n" +
			"<tomax> = remaining value until maximum value (i.e. max - current)\n" +
			"<valuepercent> = percent value")]
		[EditorLanguageExport("PositivePreviewText")]
		[EditorCondition("valueOrigin.origin", HUDStatusOriginType.Current)]
		[EditorElseCondition]
		public LanguageData<TextContent> positivePreviewText = new LanguageData<TextContent>("<name> <value>");
		/// <summary>
		/// The content text for negative preview changes.
		/// </summary>
		[EditorHelp("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorFoldout("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<value> = current value, <valuemax> = maximum value, <valuemin> = minimum value\n" +
			"<valuebase> = base value, <valuebonus> = bonus value (current - base), <valuereal> = real value\n" +
			"<change> = change between current and preview value, <changeabs> = absolute change (i.e. no negative value)\n" +
			"<lastchange> = last change, <lastchangecombined> = last combined change\n" +
			"<lastchangecombinedpositive> = last positive combined change, <lastchangecombinednegative> = last negative combined change" +
			"<tomax> = remaining value until maximum value (i.e. max - current)\n" +
			"<tomin> = remaining value until minimum value (i.e. current - min)\n" +
			"<valuepercent> = percent value")]
		[EditorLanguageExport("NegativePreviewText")]
		public LanguageData<TextContent> negativePreviewText = new LanguageData<TextContent>("<name> <value>");

		/// <summary>
		/// Display the 'No Change Value Text' of the status value to replace
		/// the '<value>' text code when displaying a preview that doesn't change this status value.
		/// </summary>
		[EditorHelp("No Change Value Text", "Display the 'No Change Value Text' of the status value to replace the '<value>' text code when displaying a preview that doesn't change this status value.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Preview Settings")]
		public bool previewUseNoChangeValueText = true;
		/// <summary>
		/// Display the 'No Change Change Text' of the status value to replace
		/// the '<change>' and '<changeabs>' text code when displaying a preview that doesn't change this status value.
		/// </summary>
		[EditorHelp("No Change Change Text", "Display the 'No Change Change Text' of the status value to replace the '<change>' and '<changeabs>' text code when displaying a preview that doesn't change this status value.", "")]
		public bool previewUseNoChangeChangeText = true;
		/// <summary>
		/// Use the own minimum and maximum current value text defined by the status value 
		/// instead of the default setting defined in  the 'Text Display Settings' (Preview tab).
		/// </summary>
		[EditorHelp("Own Min/Max Current Text", "Override the default min/max range text (defined in 'UI > Text Display Settings').\nThe text used to replace the '<value>' text code for previews with a minimum and maximum current value.", "")]
		public bool previewOwnMinMaxCurrentText = false;
		/// <summary>
		/// Use the own minimum and maximum change value text defined by the status value
		/// instead of the default setting defined in the 'Text Display Settings' (Preview tab).
		/// </summary>
		[EditorHelp("Own Min/Max Change Text", "Override the default min/max range text (defined in 'UI > Text Diplay Settings').\nThe text used to replace the '<change>' and '<changeabs>' text code for previews with a minimum and maximum current value.", "")]
		public bool previewOwnMinMaxChangeText = false;
		/// <summary>
		/// Use the check.
		/// </summary>
		[EditorHelp("Check Value", "Check the value of the status values.\nOnly displays the status value if it passes the check.", "")]
		[EditorSeparator]
		public bool checkValue = false;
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
			// Resolves the status value from the call's user; if the user is not a status value,
			// or the origin or check rejects it, the method returns null and nothing is displayed.
			StatusValue value = ORKComponentHelper.ToStatusValue(call.User);
			if (value != null)
			{
				int originValue = value.GetValue();
				int setValue = 0;
				int previewValue = 0;
				int realValue = 0;
				int maxValue = 0;
				bool isPreview = false;
				//get values
				if (this.valueOrigin.GetStatusValue(value, originValue, ref setValue, ref previewValue, ref realValue, ref maxValue, ref isPreview))
				{
					// The check is run against the preview value, not the current one, so a
					// planned change can hide or show the display before it happens.
					if (!this.checkValue || this.check.Check(previewValue, value.Owner.Call))
					{
						int min = value.GetDisplayMinValue();

						// Both change bounds are measured from the current value. Outside a
						// preview they stay zero, so '<change>' shows a formatted zero.
						int change = (isPreview) ? (value.GetPreviewValue(false) - originValue) : 0;
						int changeMax = (isPreview) ? (value.GetPreviewValueMax(false) - originValue) : 0;

						// Orders the range so the change with the smaller magnitude comes first.
						// For example, changes of -30 and -10 become -10 to -30, which reads as
						// min to max of the effect's size.
						if (change != changeMax && Mathf.Abs(change) > Mathf.Abs(changeMax))
						{
							int temp = change;
							change = changeMax;
							changeMax = temp;
						}

						// Both distances use the current value, not the preview value. For
						// example, with min 0, max 100 and current 40, '<tomax>' is 60 and
						// '<tomin>' is 40.
						int toMax = maxValue - originValue;
						int toMin = originValue - min;
						// Percent is based on the preview value within the display range. For
						// example, preview 25 in 0..100 gives 25.0.
						float percent = ValueHelper.GetPercent((float)previewValue, (float)min, (float)maxValue) * 100.0f;

						UIText ctext = this.text.Current;

						// The sign of the set value selects the template. Zero keeps the normal
						// text, positive uses the positive preview text, and negative uses the
						// negative preview text.
						if (setValue > 0)
						{
							ctext = this.positivePreviewText.Current;
						}
						else if (setValue < 0)
						{
							ctext = this.negativePreviewText.Current;
						}

						// Name, icon and custom content codes are filled first, before the value
						// codes below.
						ctext.ReplaceContent(value.Setting);

						if (this.useContentIcon)
						{
							ctext.UseContentIcons(value.Setting);
						}

						//replace status value stats
						BestiaryEntry entry = (this.ignoreBestiary) ? null : value.Owner.Bestiary;
						// Numbers are shown when bestiary is ignored, when there is no entry, or
						// when the entry is complete or has status values unlocked. Otherwise
						// every value code shows the bestiary's unknown text.
						if (entry == null || entry.IsComplete || entry.status.statusValues)
						{
							ctext.Replace("<valuemin>", value.Setting.FormatValue(min));
							ctext.Replace("<valuemax>", value.Setting.FormatValue(maxValue));
							ctext.Replace("<valuebase>", value.Setting.FormatValue(value.GetBaseValue()));
							// The bonus uses the preview value, so during a preview it includes
							// the planned change.
							ctext.Replace("<valuebonus>", value.Setting.FormatValue(previewValue - value.GetBaseValue()));
							ctext.Replace("<valuereal>", value.Setting.FormatValue(value.RealValue));
							ctext.Replace("<tomin>", value.Setting.FormatValue(toMin));
							ctext.Replace("<tomax>", value.Setting.FormatValue(toMax));
							//replace '<value>'
							ctext.Replace("<value>", this.GetCurrentValueText(value, previewValue, realValue, isPreview));
						}
						else
						{
							string unknownText = ORK.Game.Bestiary.Settings.statusValue.unknownText.Current;
							ctext.Replace("<valuemin>", unknownText);
							ctext.Replace("<valuemax>", unknownText);
							ctext.Replace("<valuebase>", unknownText);
							ctext.Replace("<valuebonus>", unknownText);
							ctext.Replace("<valuereal>", unknownText);
							ctext.Replace("<tomin>", unknownText);
							ctext.Replace("<tomax>", unknownText);
							ctext.Replace("<value>", unknownText);
						}

						//replace '<change>' & '<changeabs>'
						ctext.Replace("<change>", this.GetChangeText(value, change, changeMax, isPreview));
						// The absolute variant takes the magnitude of each bound separately. For
						// example, -10..-30 becomes 10..30.
						ctext.Replace("<changeabs>", this.GetChangeText(value, Mathf.Abs(change), Mathf.Abs(changeMax), isPreview));

						//replace last change
						if (value.ChangedState != null)
						{
							ctext.Replace("<lastchange>", value.Setting.FormatValue(value.ChangedState.LastChangeValue));
							ctext.Replace("<lastchangecombined>", value.Setting.FormatValue(value.ChangedState.LastCombinedChangeValue));
							ctext.Replace("<lastchangecombinedpositive>", value.Setting.FormatValue(value.ChangedState.LastCombinedChangeValuePositive));
							ctext.Replace("<lastchangecombinednegative>", value.Setting.FormatValue(value.ChangedState.LastCombinedChangeValueNegative));
						}
						else
						{
							string changeText = value.Setting.FormatValue(0);
							ctext.Replace("<lastchange>", changeText);
							ctext.Replace("<lastchangecombined>", changeText);
							ctext.Replace("<lastchangecombinedpositive>", changeText);
							ctext.Replace("<lastchangecombinednegative>", changeText);
						}

						// The custom format bypasses the status value's own percent formatting.
						ctext.Replace("<valuepercent>", (this.useCustomFormat) ? percent.ToString(this.percentFormat) : value.Setting.FormatPercent(percent));

						// Special codes such as variables are replaced last, after all status
						// value codes.
						ctext.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

						return ctext;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Returns the status value current value text.
		/// </summary>
		/// <returns>The status value current value text.</returns>
		/// <param name="statusValue">Status value.</param>
		/// <param name="min">Minimum.</param>
		/// <param name="max">Maximum.</param>
		/// <param name="isPreview">Is preview.</param>
		protected virtual string GetCurrentValueText(StatusValue statusValue, int min, int max, bool isPreview)
		{
			// Equal bounds mean a single value. The no-change text only applies during a preview
			// whose preview value equals the current value.
			if (min == max)
			{
				// The status value's own setting overrides the global preview setting. If it owns
				// the setting but has it disabled, the plain number is shown and the global
				// setting is not used.
				if (isPreview && this.previewUseNoChangeValueText & statusValue.GetPreviewValue(false) == statusValue.GetValue())
				{
					if (statusValue.Setting.previewOwnNoChangeValueText)
					{
						if (statusValue.Setting.previewUseNoChangeValueText)
						{
							UIText result = statusValue.Setting.previewNoChangeValueText.Current;
							result.Replace("<value>", statusValue.Setting.FormatValue(min));
							return result.Text;
						}
					}
					else if (ORK.TextDisplaySettings.preview.svUseNoChangeValueText)
					{
						UIText result = ORK.TextDisplaySettings.preview.svNoChangeValueText.Current;
						result.Replace("<value>", statusValue.Setting.FormatValue(min));
						return result.Text;
					}
				}
				return statusValue.Setting.FormatValue(min);
			}
			else
			{
				// Uses this component's own range text when enabled, otherwise the shared text
				// from the display settings.
				UIText result = (this.previewOwnMinMaxCurrentText) ? this.previewMinMaxCurrentText.Current : ORK.TextDisplaySettings.preview.minMaxRangeText.Current;
				result.Replace("<min>", statusValue.Setting.FormatValue(min));
				result.Replace("<max>", statusValue.Setting.FormatValue(max));
				return result.Text;
			}
		}
		/// <summary>
		/// Returns the status value change text
		/// </summary>
		/// <returns>The status value change text.</returns>
		/// <param name="statusValue">Status value.</param>
		/// <param name="min">Minimum.</param>
		/// <param name="max">Maximum.</param>
		/// <param name="isPreview">Is preview.</param>
		protected virtual string GetChangeText(StatusValue statusValue, int min, int max, bool isPreview)
		{
			// Works like GetCurrentValueText, but fills both '<change>' and '<changeabs>' in the
			// no-change text.
			if (min == max)
			{
				// The no-change text is selected by comparing the preview value with the current
				// value, not by whether min is zero.
				if (isPreview && this.previewUseNoChangeChangeText & statusValue.GetPreviewValue(false) == statusValue.GetValue())
				{
					if (statusValue.Setting.previewOwnNoChangeChangeText)
					{
						if (statusValue.Setting.previewUseNoChangeChangeText)
						{
							UIText result = statusValue.Setting.previewNoChangeChangeText.Current;
							result.Replace("<change>", statusValue.Setting.FormatValue(min));
							result.Replace("<changeabs>", statusValue.Setting.FormatValue(Mathf.Abs(min)));
							return result.Text;
						}
					}
					else if (ORK.TextDisplaySettings.preview.svUseNoChangeChangeText)
					{
						UIText result = ORK.TextDisplaySettings.preview.svNoChangeChangeText.Current;
						result.Replace("<change>", statusValue.Setting.FormatValue(min));
						result.Replace("<changeabs>", statusValue.Setting.FormatValue(Mathf.Abs(min)));
						return result.Text;
					}
				}
				return statusValue.Setting.FormatValue(min);
			}
			else
			{
				UIText result = (this.previewOwnMinMaxChangeText) ? this.previewMinMaxChangeText.Current : ORK.TextDisplaySettings.preview.minMaxRangeText.Current;
				result.Replace("<min>", statusValue.Setting.FormatValue(min));
				result.Replace("<max>", statusValue.Setting.FormatValue(max));
				return result.Text;
			}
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
		
			StatusValue statusValue = ORKComponentHelper.ToStatusValue(call.User);
			if (statusValue != null)
			{
				statusValue.SimpleChanged += notify;
				this.valueOrigin.Register(notify);

				//simple changed state
				if (statusValue.ChangedState != null && this.text.Current.text.Contains("<lastchange"))
				{
					statusValue.ChangedState.SimpleLastValueChanged += notify;
				}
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

			StatusValue statusValue = ORKComponentHelper.ToStatusValue(call.User);
			if (statusValue != null)
			{
				statusValue.SimpleChanged -= notify;
				this.valueOrigin.Unregister(notify);

				//simple changed state
				if (statusValue.ChangedState != null && this.text.Current.text.Contains("<lastchange"))
				{
					statusValue.ChangedState.SimpleLastValueChanged -= notify;
				}
			}
		}
		#endregion
	}
}
