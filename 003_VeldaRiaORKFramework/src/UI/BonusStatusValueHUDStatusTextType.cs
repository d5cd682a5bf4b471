/*
 * Builds HUD text for a status value bonus held in a PreviewStatusValue. GetContent optionally
 * checks the preview's value and converts the total and compare modifiers into percent bonuses.
 * GetText then chooses the default, positive or negative text from the difference between the
 * preview and its compare data. Content codes and icons come from the status value setting, and
 * the value, percent and change modifier codes are formatted next. Special codes are resolved
 * last, and any other user, or a failed check, yields null.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Bonus Status Value
	/// </summary>
	[EditorSettingInfo("Bonus Status Value", 
		"Displays a status value bonus (e.g. from an equipment, class or passive ability).")]
	public class BonusStatusValueHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Entry check.
		/// </summary>
		[EditorCondition("checkValue", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ValueCheck<GameObjectSelection> check;
		
		[EditorHelp("Use Content Icon", "Use the icon of the status value.")]
		public bool useContentIcon = true;			

		/// <summary>
		/// Covers &lt;percent&gt;, &lt;percentabs&gt;, &lt;changemod+&gt; and &lt;changemod-&gt;;
		/// the &lt;value&gt; codes always use the setting's FormatValue.
		/// </summary>
		[EditorHelp("Use Custom % Format", 
			"Use a custom format for the percent values (used by percent bonus and positive/negative change modifiers)." +
			"\nIf disabled, uses the status value's percent or the default number format (text display settings).", "")]
		public bool useCustomFormat = false;

		/// <summary>
		/// The float.ToString format for all four percent codes; with "0.0" a percent bonus of
		/// 12.34 shows as "12.3".
		/// </summary>
		[EditorHelp("Percent Format", "Define the format that will be used for the percent value (<valuepercent>)." +
			"\nE.g.: 0.0 will display one decimal.", "")]
		[EditorCondition("useCustomFormat", true)]
		[EditorEndCondition]
		[EditorWidth(true)]
		public string percentFormat = "0.0";
		
		/// <summary>
		/// Read only in GetText; when false, a positive difference uses the default text.
		/// </summary>
		[EditorHelp("Use Positive Text", 
			"Use a separate text for positive value changes of the bonus.")]
		[EditorSeparator]
		public bool usePositiveText = false;
		
		/// <summary>
		/// Read only in GetText; when false, a negative difference uses the default text.
		/// </summary>
		[EditorHelp("Use Negative Text", 
			"Use a separate text for negative value changes of the bonus.")]
		public bool useNegativeText = false;
		
		/// <summary>
		/// Default text. It is used when there is no difference or when the matching positive or
		/// negative text is off, and the Text property returns it.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<value> = bonus value, <valueabs> = absolute bonus value (i.e. no negative value)" +
			"\n<percent> = percent bonus, <percentabs> = absolute percent bonus (i.e. no negative value)" +
			"\n<changemod+> = positive change modifier, <changemod-> = negative change modifier")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = 
			new LanguageData<TextContent>("<name> <value>");
		
		[EditorHelp("Positive Text", "The text that will be displayed for positive changes.")]
		[EditorFoldout("Positive Text", "The text that will be displayed for positive changes.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<value> = bonus value, <valueabs> = absolute bonus value (i.e. no negative value)" +
			"\n<percent> = percent bonus, <percentabs> = absolute percent bonus (i.e. no negative value)" +
			"\n<changemod+> = positive change modifier, <changemod-> = negative change modifier")]
		[EditorLanguageExport("HUDPositiveText")]
		[EditorCondition("usePositiveText", true)]
		[EditorEndCondition]
		public LanguageData<TextContent> positiveText = 
			new LanguageData<TextContent>("<name> <value>");
		
		[EditorHelp("Negative Text", "The text that will be displayed for negative changes.")]
		[EditorFoldout("Negative Text", "The text that will be displayed for negative changes.")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
			"\n<value> = bonus value, <valueabs> = absolute bonus value (i.e. no negative value)" +
			"\n<percent> = percent bonus, <percentabs> = absolute percent bonus (i.e. no negative value)" +
			"\n<changemod+> = positive change modifier, <changemod-> = negative change modifier")]
		[EditorLanguageExport("HUDNegativeText")]
		[EditorCondition("useNegativeText", true)]
		[EditorEndCondition]
		public LanguageData<TextContent> negativeText = 
			new LanguageData<TextContent>("<name> <value>");
		
		/// <summary>
		/// When true, preview.value itself must pass the check, not its difference to the compare
		/// value.
		/// </summary>
		[EditorHelp("Check Value", "Check the value of the status values.\nOnly displays the status value if it passes the check.", "")]
		[EditorSeparator]
		public bool checkValue = false;

		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				// Returns the default text's string, not the one GetText may choose.
				return this.text.Current.text;
			}
		}
		
		/// <summary>
		/// Gets the text
		/// </summary>
		/// <returns>The text to use.</returns>
		/// <param name="value">Value.</param>
		/// <param name="percentBonus">Percent bonus.</param>
		protected virtual UIText GetText(int value, float percentBonus)
		{
			// Both arguments are differences to compare data, so the choice reflects a change, not
			// the bonus itself. Positive is tested first, so a value gain of 3 with a percent loss
			// of 5 still picks the positive text.
			if (value > 0 || percentBonus > 0f) return (this.usePositiveText ? this.positiveText.Current : this.text.Current);
			// Reached when neither difference is above 0; a value difference of 0 with a percent
			// difference of -10 picks the negative text.
			if (value < 0 || percentBonus < 0f) return (this.useNegativeText ? this.negativeText.Current : this.text.Current);
			// Equal values and equal percents fall through to the default text.
			return this.text.Current;
		}
		
		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="call">Call.</param>
		public override UIText GetContent(DataCall call)
		{
			// Any other user type gives null here and ends in the null return.
			var preview = call.User as PreviewStatusValue;
			// The check sees preview.value. If it needs a call, it gets the active group leader's
			// call or a new DataCall when there is no leader; otherwise it gets null.
			if (preview != null && (!this.checkValue || 
				(this.check.NeedsCall ? this.check.Check(preview.value, 
					ORK.Game.ActiveGroup.Leader != null ? ORK.Game.ActiveGroup.Leader.Call : new DataCall()) :
				this.check.Check(preview.value, null))))
			{
				// Turns a multiplier into a percent: a total modifier of 1.25 becomes 25, 0.9
				// becomes about -10, and 1 gives 0. The math runs in double before the cast to
				// float.
				float percentBonus = (float)((preview.GetTotalModifier() - 1.0) * 100.0);
				float percentCompare = (float)((preview.GetTotalCompareModifier() - 1.0) * 100.0);
				// For example, a value of 50 against a compareValue of 40, with equal modifiers,
				// passes 10 and 0, so the positive text is chosen. <value> below still shows 50,
				// not the difference.
				UIText uiText = this.GetText(preview.value - preview.compareValue, percentBonus - percentCompare);
				// Content codes and icons come from the preview's setting, not from the preview
				// object.
				uiText.ReplaceContent(preview.setting);
				if (this.useContentIcon)
				{
					uiText.UseContentIcons(preview.setting);
				}
				uiText.Replace("<value>", preview.setting.FormatValue(preview.value));
				// value is an int, so a value of -15 is formatted as 15.
				uiText.Replace("<valueabs>", preview.setting.FormatValue(Mathf.Abs(preview.value)));
				uiText.Replace("<percent>", this.useCustomFormat ? percentBonus.ToString(this.percentFormat) : preview.setting.FormatPercent(percentBonus));
				// percentBonus is overwritten with its absolute value here. <percent> must
				// therefore be replaced before this line and <percentabs> after it.
				percentBonus = Mathf.Abs(percentBonus);
				uiText.Replace("<percentabs>", this.useCustomFormat ? percentBonus.ToString(this.percentFormat) : preview.setting.FormatPercent(percentBonus));
				// Both change modifiers are inserted as stored, with no percent conversion or
				// absolute value.
				uiText.Replace("<changemod+>", this.useCustomFormat ? preview.positiveChange.ToString(this.percentFormat) : preview.setting.FormatPercent(preview.positiveChange));
				uiText.Replace("<changemod->", this.useCustomFormat ? preview.negativeChange.ToString(this.percentFormat) : preview.setting.FormatPercent(preview.negativeChange));
				// Special codes are resolved last, with the first variable handler from
				// variableOrigin for this call.
				uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				return uiText;
			}
			// Reached when the user is not a PreviewStatusValue or the check fails.
			return null;
		}
	}
}
