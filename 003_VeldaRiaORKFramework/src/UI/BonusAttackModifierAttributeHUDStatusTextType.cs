/*
 * Turns one attack modifier attribute bonus into HUD text. GetContent only acts when the call's
 * user is a HUDPreviewAttackModifierAttributeWrapper. It can first run the value check on the
 * bonus at the wrapper's subIndex. GetText then picks the default, positive or negative text from
 * that bonus and its factor. Next the name and icon codes are filled from the wrapper and <value>,
 * <valueabs> and <factor> are formatted, with special codes resolved last. Any other user, or a
 * failed check, yields null.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Bonus Attack Modifier Attribute
	/// </summary>
	[EditorSettingInfo(

		"Bonus Attack Modifier Attribute", 
		"Displays an attack modifier attribute bonus (e.g. from an equipment, class or passive ability).")]
	public class BonusAttackModifierAttributeHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Entry check.
		/// </summary>
		[EditorCondition("checkValue", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ValueCheck<GameObjectSelection> check;

		/// <summary>
		/// When true, GetContent passes the wrapper to UseContentIcons after the content codes are
		/// replaced; when false that step is skipped.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the attack modifier attribute.")]
		public bool useContentIcon = true;	

		/// <summary>
		/// Decides how all three numeric codes are formatted. When on, the two format strings below
		/// are used. When off, the bonus goes through the modifier setting's FormatChangeValue and
		/// the factor through the global number formatting.
		/// </summary>
		[EditorHelp("Use Custom Format", "Use a custom format for the attack modifier attribute values." +
			"\nIf disabled, uses the attack modifier attribute's or the default number format (text display settings).", "")]
		[EditorSeparator]
		public bool useCustomFormat = false;

		/// <summary>
		/// A numeric format string passed to float.ToString for both &lt;value&gt; and
		/// &lt;valueabs&gt;; with "0" a bonus of 12.4 shows as "12". Separators follow the current
		/// culture.
		/// </summary>
		[EditorHelp("Value Format", "Define the format used for the '<value>' text code displaying the current value." +
			"\nE.g. use 0 to not display decimal values, 0.0 to display 1 decimal, etc.", "")]
		[EditorCondition("useCustomFormat", true)]
		[EditorWidth(true)]
		public string valueFormat = "0";
		
		/// <summary>
		/// Used for &lt;factor&gt; only while custom formatting is on; with "0.0" a factor of 1.24
		/// shows as "1.2".
		/// </summary>
		[EditorHelp("Factor Format", 
            "Define the format used for the '<factor>' text code displaying the factor value." +
			"\nE.g. use 0 to not display decimal values, 0.0 to display 1 decimal, etc.", "")]
		[EditorEndCondition]
		[EditorWidth(true)]
		public string factorFormat = "0.0";

		/// <summary>
		/// Read only in GetText; when false, a positive bonus or factor falls back to the default
		/// text.
		/// </summary>
		[EditorHelp("Use Positive Text", 
			"Use a separate text for positive value changes of the bonus.")]
		[EditorSeparator]
		public bool usePositiveText = false;

		/// <summary>
		/// Read only in GetText; when false, a negative bonus or factor falls back to the default
		/// text.
		/// </summary>
		[EditorHelp("Use Negative Text", 
			"Use a separate text for negative value changes of the bonus.")]
		public bool useNegativeText = false;

		/// <summary>
		/// Default text. GetText returns it for a neutral bonus or when the matching positive or
		/// negative text is switched off, and the Text property always returns it.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<value> = bonus value, <valueabs> = absolute bonus value (i.e. no negative value)" +
			"\n<factor> = factor value" +
			"\nParent Modifier:" +
			"\n<typename> = parent name, <typeshortname> = parent short name, <typedescription> = parent description, <typeicon> = parent icon, <typecustomcontent=KEY> = parent custom content 'KEY'")]

		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = 
			new LanguageData<TextContent>("<name> <value>");
		
		/// <summary>
		/// Chosen only when usePositiveText is set and the bonus is above 0 or the factor is above
		/// 1.
		/// </summary>
		[EditorHelp("Positive Text", "The text that will be displayed for positive changes.")]
		[EditorFoldout("Positive Text", "The text that will be displayed for positive changes.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<value> = bonus value, <valueabs> = absolute bonus value (i.e. no negative value)" +
			"\n<factor> = factor value" +
			"\nParent Modifier:" +
			"\n<typename> = parent name, <typeshortname> = parent short name, <typedescription> = parent description, <typeicon> = parent icon, <typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("HUDPositiveText")]
		[EditorCondition("usePositiveText", true)]
		[EditorEndCondition]
		public LanguageData<TextContent> positiveText = 
			new LanguageData<TextContent>("<name> <value>");
		
		/// <summary>
		/// Chosen only when useNegativeText is set, the positive test has failed, and the bonus is
		/// below 0 or the factor is below 1.
		/// </summary>
		[EditorHelp("Negative Text", "The text that will be displayed for negative changes.")]
		[EditorFoldout("Negative Text", "The text that will be displayed for negative changes.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:" +
			"\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<value> = bonus value, <valueabs> = absolute bonus value (i.e. no negative value)" +
			"\n<factor> = factor value" +
			"\nParent Modifier:" +
			"\n<typename> = parent name, <typeshortname> = parent short name, <typedescription> = parent description, <typeicon> = parent icon, <typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("HUDNegativeText")]
		[EditorCondition("useNegativeText", true)]
		[EditorEndCondition]
		public LanguageData<TextContent> negativeText = 
			new LanguageData<TextContent>("<name> <value>");
		
		/// <summary>
		/// Gates the check field. When false, every matching wrapper is displayed; when true,
		/// GetContent only builds text if the bonus passes the check.
		/// </summary>
		[EditorHelp("Check Value", "Check the value of the attribute.\nOnly displays the attribute if it passes the check (e.g. value > 100 to show a weakness).", "")]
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
				// Always the default text's string, whatever GetText would pick for a given bonus.
				return this.text.Current.text;
			}
		}

		/// <summary>
		/// Gets the text
		/// </summary>
		/// <returns>The text to use.</returns>
		/// <param name="value">Value.</param>
		/// <param name="factor">Factor.</param>
		protected virtual UIText GetText(float value, float factor)
		{
			// The positive test runs first, so mixed input counts as positive: a bonus of -5 with
			// a factor of 1.5 picks the positive text.
			if (value > 0 || factor > 1f) return (this.usePositiveText ? this.positiveText.Current : this.text.Current);
			// Reached only when the bonus is not above 0 and the factor is not above 1; for
			// example, a bonus of 0 with a factor of 0.8 picks the negative text.
			if (value < 0f || factor < 1f) return (this.useNegativeText ? this.negativeText.Current : this.text.Current);
			// A bonus of exactly 0 with a factor of exactly 1 means no change, so the default text
			// is used.
			return this.text.Current;
		}
		
		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="call">Call.</param>
		public override UIText GetContent(DataCall call)
		{
			// The as cast gives null for any other user type, which sends GetContent straight to
			// the null return.
			var preview = call.User as HUDPreviewAttackModifierAttributeWrapper;
			// With checkValue off the check is skipped. Otherwise the bonus at subIndex is
			// checked. A check that needs a call gets the active group leader's call, or a new
			// empty DataCall when there is no leader; any other check gets null.
			if (preview != null && (!this.checkValue || 
				(this.check.NeedsCall ? this.check.Check(preview.modifier.bonus[preview.subIndex], 
					ORK.Game.ActiveGroup.Leader != null ? ORK.Game.ActiveGroup.Leader.Call : new DataCall()) :
				this.check.Check(preview.modifier.bonus[preview.subIndex], null))))
			{
				// Text selection uses the bonus and factor at the same subIndex as the values
				// displayed below.
				UIText uiText = this.GetText(preview.modifier.bonus[preview.subIndex], preview.modifier.factor[preview.subIndex]);
				// Content codes such as <name> are filled from the wrapper before any numeric code
				// is replaced.
				uiText.ReplaceContent(preview);
				if (this.useContentIcon)
				{
					uiText.UseContentIcons(preview);
				}
				// "<value>" does not occur inside "<valueabs>", so replacing it first leaves the
				// absolute code intact.
				uiText.Replace("<value>", this.useCustomFormat ?
					preview.modifier.bonus[preview.subIndex].ToString(this.valueFormat) : 
					preview.modifier.setting.FormatChangeValue(preview.modifier.bonus[preview.subIndex]));
				// Mathf.Abs strips the sign before formatting, so a bonus of -7 is formatted as 7
				// in either branch.
				uiText.Replace("<valueabs>", this.useCustomFormat ?
					Mathf.Abs(preview.modifier.bonus[preview.subIndex]).ToString(this.valueFormat) :
					preview.modifier.setting.FormatChangeValue(Mathf.Abs(preview.modifier.bonus[preview.subIndex])));
				// The factor is never made absolute. Without custom formatting it uses the global
				// text display number formatting, not the modifier's setting.
				uiText.Replace("<factor>", this.useCustomFormat ? 
					preview.modifier.factor[preview.subIndex].ToString(this.factorFormat) : 
					ORK.TextDisplaySettings.numberFormatting.FormatFloat(preview.modifier.factor[preview.subIndex]));
				// Special codes are resolved last, with the first variable handler that
				// variableOrigin returns for the call.
				uiText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				return uiText;
			}
			// Reached when the user is not this wrapper type or the value check fails.
			return null;
		}
	}
}
