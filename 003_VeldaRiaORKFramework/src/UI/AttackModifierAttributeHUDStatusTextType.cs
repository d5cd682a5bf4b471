/*
 * Builds the HUD text for one attack modifier attribute, held in a
 * HUDAttackModifierAttributeWrapper, and picks between the normal text and the positive or
 * negative preview text. GetContent asks valueOrigin for the value and the preview state and can
 * run the value check. It then fills the name and icon codes from the wrapper before it fills
 * <value>, <change> and <changeabs> through GetCurrentValueText and GetChangeText. Those two
 * helpers try the attribute setting's own no-change text, then the global preview no-change text,
 * then a plain formatted number. Register and Unregister add and remove the same notify delegate
 * on the modifier's SimpleChanged event and on valueOrigin.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Attack Modifier Attribute", 
		"Displays the value of a combatant's attack modifier attribute.")]
	public class AttackModifierAttributeHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Only consulted when checkValue is set; with it off, GetContent never touches this field.
		/// </summary>
		[EditorCondition("checkValue", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ValueCheck<GameObjectSelection> check;
		
		[EditorHelp("Use Content Icon", 
			"Use the icon of the attack modifier attribute.")]
		public bool useContentIcon = true;

		[EditorHelp("Ignore Bestiary", 
			"Ignore if the combatant's bestiary information is known or not.")]
		public bool ignoreBestiary = false;

		[EditorHelp("Use Custom Format", 
			"Use a custom format for the attack modifier attribute values.\n" +
			"If disabled, uses the attack modifier attribute's or the default number format (text display settings).",
			"")]
		[EditorSeparator]
		public bool useCustomFormat = false;
	
		/// <summary>
		/// Passed to float.ToString, so .NET custom numeric format strings apply; for example
		/// 12.345 with 0.0 gives 12.3.
		/// </summary>
		[EditorHelp("Value Format", 
			"Define the format used for the '<value>' text code displaying the current value.\n" +
			"E.g. use 0 to not display decimal values, 0.0 to display 1 decimal, etc.",
			"")]
		[EditorCondition("useCustomFormat", true)]
		[EditorWidth(true)]
		public string valueFormat = "0";

		/// <summary>
		/// Used for both &lt;change&gt; and &lt;changeabs&gt;, in the unknown-bestiary branch of
		/// GetContent as well as in GetChangeText.
		/// </summary>
		[EditorHelp("Change Format", 
			"Define the format used for the '<change>' text code displaying the change value.\n" +
			"E.g. use 0 to not display decimal values, 0.0 to display 1 decimal, etc.",
			"")]
		[EditorEndCondition]
		[EditorWidth(true)]
		public string changeFormat = "0";

		/// <summary>
		/// GetContent goes on only when this origin's GetAttackModifierAttribute returns true, and
		/// the origin also decides whether the call counts as a preview.
		/// </summary>
		public HUDStatusOrigin valueOrigin = new HUDStatusOrigin();

		/// <summary>
		/// Honoured only in a preview where the preview value equals the current value, and the
		/// attribute setting's own flags can still decide that no replacement text is used.
		/// </summary>
		[EditorHelp("No Change Value Text", 
			"Display the 'No Change Value Text' of the attribute to replace the '<value>' text code when displaying a preview that doesn't change this attribute.",
			"")]
		[EditorCondition("valueOrigin.origin", HUDStatusOriginType.Current)]
		[EditorElseCondition]
		public bool previewUseNoChangeValueText = true;

		[EditorHelp("No Change Change Text", 
			"Display the 'No Change Change Text' of the attribute to replace the '<change>' text code when displaying a preview that doesn't change this attribute.",
			"")]
		[EditorEndCondition]
		public bool previewUseNoChangeChangeText = true;

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:\n" +
				"<name> = name, <shortname> = short name, " + 
				"<description> = description, <icon> = icon, " + 
				"<customcontent=KEY> = custom content 'KEY'\n" + 
				"<value> = current value\n" + 
				"<change> = change between current and preview value\n" +
				"<changeabs> = absolute change (i.e. no negative value)\n" + 
				"Parent Modifier:\n" + 
				"<typename> = parent name, <typeshortname> = parent short name, " + 
				"<typedescription> = parent description, <typeicon> = parent icon, " + 
				"<typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text =
			new LanguageData<TextContent>("<name> <value>");

		/// <summary>
		/// Chosen when the origin's integer changeValue is above zero; negativePreviewText is
		/// chosen below zero, and text at zero.
		/// </summary>
		[EditorHelp("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorFoldout("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:\n" +
				"<name> = name, <shortname> = short name, " + 
				"<description> = description, <icon> = icon, " + 
				"<customcontent=KEY> = custom content 'KEY'\n" + 
				"<value> = current value\n" + 
				"<change> = change between current and preview value\n" +
				"<changeabs> = absolute change (i.e. no negative value)\n" + 
				"Parent Modifier:\n" + 
				"<typename> = parent name, <typeshortname> = parent short name, " + 
				"<typedescription> = parent description, <typeicon> = parent icon, " + 
				"<typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("PositivePreviewText")]
		[EditorCondition("valueOrigin.origin", HUDStatusOriginType.Current)]
		[EditorElseCondition]
		public LanguageData<TextContent> positivePreviewText =
			new LanguageData<TextContent>("<name> <value>");

		[EditorHelp("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorFoldout("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:\n" +
				"<name> = name, <shortname> = short name, " + 
				"<description> = description, <icon> = icon, " + 
				"<customcontent=KEY> = custom content 'KEY'\n" + 
				"<value> = current value\n" + 
				"<change> = change between current and preview value\n" +
				"<changeabs> = absolute change (i.e. no negative value)\n" + 
				"Parent Modifier:\n" + 
				"<typename> = parent name, <typeshortname> = parent short name, " + 
				"<typedescription> = parent description, <typeicon> = parent icon, " + 
				"<typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("NegativePreviewText")]
		[EditorEndCondition]
		public LanguageData<TextContent> negativePreviewText =
			new LanguageData<TextContent>("<name> <value>");

		/// <summary>
		/// When set, an attribute whose value fails the check returns null from GetContent, so
		/// nothing is shown.
		/// </summary>
		[EditorHelp("Check Value", 
			"Check the value of the attribute.\n" + 
			"Only displays the attribute if it passes the check (e.g. value > 100 to show a weakness).",
			"")]
		[EditorSeparator]
		public bool checkValue = false;

		public AttackModifierAttributeHUDStatusTextType()
		{
		}
		
		/// <summary>
		/// Returns only the base text, never the preview variants.
		/// </summary>
		protected override string Text { get { return text.Current.text; } }

		/// <summary>
		/// Returns null for any user that isn't a HUDAttackModifierAttributeWrapper.
		/// </summary>
		public override UIText GetContent(DataCall call)
		{
			var wrapper = call.User as HUDAttackModifierAttributeWrapper;
			if (wrapper != null)
			{
				int changeValue = 0;
				float valueCheck = 0f;
				bool isPreview = false;

				// The origin fills changeValue, valueCheck and isPreview; the check runs on
				// valueCheck, so a failed origin or failed check returns null and the element
				// stays hidden.
				if (valueOrigin.GetAttackModifierAttribute(
						wrapper.Modifier, wrapper.SubIndex, 
						ref changeValue, ref valueCheck, ref isPreview) && 
					(!checkValue || check.Check(valueCheck, wrapper.Modifier.Owner.Call)))
				{
					// Preview value minus current value for this sub index; for example current
					// 1.0 and preview 1.5 give 0.5. Outside a preview it is zero, so <change>
					// shows a formatted zero.
					float change = isPreview ? 
						wrapper.Modifier.GetPreviewValue(wrapper.SubIndex) - 
						wrapper.Modifier.GetValue(wrapper.SubIndex) : 0f;

					// The text is picked by the sign of the integer changeValue from the origin,
					// not by the float change computed above.
					UIText content = 
							(changeValue > 0 ? positivePreviewText.Current : 
											changeValue < 0 ? negativePreviewText.Current :
											text.Current);

					// Name, description and icon codes are filled first; the Replace calls below
					// only handle the value tokens.
					content.ReplaceContent(wrapper);
					if (useContentIcon)
					{
						content.UseContentIcons(wrapper);
					}
					// With ignoreBestiary set the entry is treated as absent, which the next
					// condition counts as known.
					BestiaryEntry bestiary = ignoreBestiary
						? null
						: wrapper.Modifier.Owner.Bestiary;

					// Real values are shown when there is no entry, the entry is complete, or this
					// attribute of this modifier is recorded; the lookup indexes by modifier ID,
					// then by attribute ID.
					if (bestiary == null ||
						bestiary.IsComplete ||
						bestiary.status.attackModifier[wrapper.Modifier.ID].attribute[wrapper.ID])
					{
						// Both change tokens pass the preview flag so that the no-change texts can
						// apply when the preview equals the current value.
						content.Replace("<change>", GetChangeText(wrapper.Modifier, wrapper.SubIndex, change, isPreview));
						content.Replace("<changeabs>", GetChangeText(wrapper.Modifier, wrapper.SubIndex, Mathf.Abs(change), isPreview));
						content.Replace("<value>", GetCurrentValueText(wrapper.Modifier, wrapper.SubIndex, valueCheck, isPreview));
					}
					else
					{
						changeValue = 0;
						// For an unknown attribute the change numbers are still formatted
						// directly, without no-change texts, while <value> gets the bestiary's
						// unknown text.
						content.Replace("<change>", useCustomFormat ? 
							change.ToString(changeFormat) : 
							wrapper.Modifier.Setting.FormatChangeValue(change));
						content.Replace("<changeabs>", useCustomFormat ?
							Mathf.Abs(change).ToString(changeFormat) : 
							wrapper.Modifier.Setting.FormatChangeValue(Mathf.Abs(change)));
						content.Replace("<value>", 
							ORK.Game.Bestiary.Settings.attackModifier.unknownText.Current);
					}

					// Special codes are filled last, using the first variable handler from
					// variableOrigin for this call.
					content.ReplaceSpecials(variableOrigin.GetFirstHandler(call));
					return content;
				}
			}
			return null;
		}
		
		/// <summary>
		/// In a preview with equal preview and current values and previewUseNoChangeValueText on,
		/// the attribute setting decides. If it has its own no-change text, that text is used only
		/// when its use flag is set, and otherwise the plain number is used with no global
		/// fallback. If it has none, the global preview no-change text is used when enabled. Each
		/// no-change text gets its own &lt;value&gt; filled in.
		/// </summary>
		protected virtual string GetCurrentValueText(AttackModifierValues modifier, int subIndex, float value, bool isPreview)
		{
			// This is exact float equality, so a preview that changes the value by any amount
			// skips the no-change texts.
			if (isPreview && 
				previewUseNoChangeValueText &&
				modifier.GetPreviewValue(subIndex) == modifier.GetValue(subIndex))
			{
				if (modifier.Setting.previewOwnNoChangeValueText)
				{
					if (modifier.Setting.previewUseNoChangeValueText)
					{
						UIText content = modifier.Setting.previewNoChangeValueText.Current;
						content.Replace("<value>", useCustomFormat ?
							value.ToString(valueFormat) : 
							modifier.Setting.FormatValue(value));
						return content.Text;
					}
				}
				else if (ORK.TextDisplaySettings.preview.attackModifierUseNoChangeValueText)
				{
					UIText content =
						ORK.TextDisplaySettings.preview.attackModifierNoChangeValueText.Current;
					content.Replace("<value>", useCustomFormat ?
						value.ToString(valueFormat) :
						modifier.Setting.FormatValue(value));
					return content.Text;
				}
			}
			return useCustomFormat ? 
				value.ToString(valueFormat) : 
				modifier.Setting.FormatValue(value);
		}
		
		/// <summary>
		/// Works like GetCurrentValueText but fills &lt;change&gt; and &lt;changeabs&gt; inside the
		/// no-change text. The caller already passes the absolute value for &lt;changeabs&gt;, so
		/// Mathf.Abs here leaves that value as it is.
		/// </summary>
		protected virtual string GetChangeText(AttackModifierValues modifier, int subIndex, float value, bool isPreview)
		{
			if (isPreview && 
				previewUseNoChangeChangeText &&
				modifier.GetPreviewValue(subIndex) == modifier.GetValue(subIndex))
			{
				if (modifier.Setting.previewOwnNoChangeChangeText)
				{
					if (modifier.Setting.previewUseNoChangeChangeText)
					{
						UIText content = modifier.Setting.previewNoChangeChangeText.Current;
						content.Replace("<change>", useCustomFormat ?
							value.ToString(changeFormat) : 
							modifier.Setting.FormatChangeValue(value));
						content.Replace("<changeabs>", useCustomFormat ?
							Mathf.Abs(value).ToString(changeFormat) : 
							modifier.Setting.FormatChangeValue(Mathf.Abs(value)));
						return content.Text;
					}
				}
				else if (ORK.TextDisplaySettings.preview.attackModifierUseNoChangeChangeText)
				{
					UIText content = 
							ORK.TextDisplaySettings.preview.attackModifierNoChangeChangeText.Current;
					content.Replace("<change>", useCustomFormat ?
						value.ToString(changeFormat) : 
						modifier.Setting.FormatChangeValue(value));
					content.Replace("<changeabs>", useCustomFormat ?
						Mathf.Abs(value).ToString(changeFormat) : 
						modifier.Setting.FormatChangeValue(Mathf.Abs(value)));
					return content.Text;
				}
			}
			return useCustomFormat ? 
				value.ToString(changeFormat) : 
				modifier.Setting.FormatChangeValue(value);
		}

		/// <summary>
		/// Subscribes after the base registration, so the HUD refreshes when the modifier's values
		/// change or when valueOrigin reports a change; a user that isn't the wrapper gets only the
		/// base registration.
		/// </summary>
		public override void Register(DataCall call, Notify notify, 
			ref List<VariableHandler> unregisterHandlers,  
			ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			var wrapper = call.User as HUDAttackModifierAttributeWrapper;
			if (wrapper != null)
			{
				wrapper.Modifier.SimpleChanged += notify;
				
				valueOrigin.Register(notify);
			}
		}
		
		/// <summary>
		/// Must receive the same call and notify as Register so that the -= removes the delegates
		/// added there.
		/// </summary>
		public override void Unregister(DataCall call, Notify notify, 
			ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			var wrapper = call.User as HUDAttackModifierAttributeWrapper;
			if (wrapper != null)
			{
				wrapper.Modifier.SimpleChanged -= notify;

				valueOrigin.Unregister(notify);
			}
		}
	}
}
