/*
 * Builds a HUD text for one attribute of a combatant's defence modifier, taking the
 * HUDDefenceModifierAttributeWrapper passed as the call's user. GetContent asks valueOrigin for
 * three things: the value, an integer change and whether a preview is active. It drops the text if
 * the optional value check fails, then picks the normal, positive or negative text by the change's
 * sign and fills its codes. When the bestiary doesn't know the attribute, <value> becomes the
 * bestiary's unknown text. GetCurrentValueText and GetChangeText format the numbers and may swap
 * in no-change texts during a preview. Register and Unregister attach the same notify delegate to
 * the modifier and the value origin.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Defence Modifier Attribute", "Displays the value of a combatant's defence modifier attribute.")]
	public class DefenceModifierAttributeHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Applied to the attribute's value, with the modifier owner's Call as context, only while
		/// checkValue is on; a failing check makes GetContent return null.
		/// </summary>
		[EditorCondition("checkValue", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ValueCheck<GameObjectSelection> check;

		[EditorHelp("Use Content Icon", "Use the icon of the defence modifier attribute.")]
		public bool useContentIcon = true;

		[EditorHelp("Ignore Bestiary", "Ignore if the combatant's bestiary information is known or not.")]
		public bool ignoreBestiary = false;

		/// <summary>
		/// When on, valueFormat and changeFormat are passed to float.ToString; when off, the
		/// modifier setting's FormatValue and FormatChangeValue are used instead.
		/// </summary>
		[EditorHelp("Use Custom Format", "Use a custom format for the defence modifier attribute values." +
			"\nIf disabled, uses the defence modifier's or the default number format (text display settings).",
			"")]
		public bool useCustomFormat = false;

		[EditorHelp("Value Format", "Define the format used for the '<value>' text code displaying the " +
			"current value.\nE.g. use 0 to not display decimal values, 0.0 to display 1 decimal, etc.",
			"")]
		[EditorCondition("useCustomFormat", true)]
		[EditorWidth(true)]
		public string valueFormat = "0";

		[EditorHelp("Change Format", "Define the format used for the '<change>' text code displaying the " +
			"change value.\nE.g. use 0 to not display decimal values, 0.0 to display 1 decimal, etc.",
			"")]
		[EditorEndCondition]
		[EditorWidth(true)]
		public string changeFormat = "0";

		/// <summary>
		/// In GetContent it supplies the shown value, an integer change whose sign selects the
		/// text, and whether a preview is active.
		/// </summary>
		public HUDStatusOrigin valueOrigin = new HUDStatusOrigin();

		/// <summary>
		/// Only read by GetCurrentValueText, and only matters while a preview is active and the
		/// modifier's preview value equals its current value.
		/// </summary>
		[EditorHelp("No Change Value Text", "Display the 'No Change Value Text' of the attribute to " +
			"replace the '<value>' text code when displaying a preview that doesn't change this attribute.",
			"")]
		[EditorCondition("valueOrigin.origin", HUDStatusOriginType.Current)]
		[EditorElseCondition]
		public bool previewUseNoChangeValueText = true;

		[EditorHelp("No Change Change Text", "Display the 'No Change Change Text' of the attribute to " +
			"replace the '<change>' text code when displaying a preview that doesn't change this attribute.",
			"")]
		[EditorEndCondition]
		public bool previewUseNoChangeChangeText = true;

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:" +
			"\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<value> = current value\n<change> = change between current and preview value" +
			"\n<changeabs> = absolute change (i.e. no negative value)" +
			"\nParent Modifier:\n<typename> = parent name, <typeshortname> = parent short name, <typedescription> = parent description, " +
			"<typeicon> = parent icon, <typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new TextContent("<name> <value>");

		/// <summary>
		/// Chosen instead of text when the origin reports a change above zero; negativePreviewText
		/// is chosen below zero.
		/// </summary>
		[EditorHelp("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorFoldout("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:" +
			"\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<value> = current value\n<change> = change between current and preview value" +
			"\n<changeabs> = absolute change (i.e. no negative value)" +
			"\nParent Modifier:\n<typename> = parent name, <typeshortname> = parent short name, <typedescription> = parent description, " +
			"<typeicon> = parent icon, <typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("PositivePreviewText")]
		[EditorCondition("valueOrigin.origin", HUDStatusOriginType.Current)]
		[EditorElseCondition]
		public LanguageData<TextContent> positivePreviewText = new TextContent("<name> <value>");

		[EditorHelp("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorFoldout("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("Attribute:" +
			"\n<name> = name, <shortname> = short name, <description> = description, " +
			"<icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
			"\n<value> = current value\n<change> = change between current and preview value" +
			"\n<changeabs> = absolute change (i.e. no negative value)" +
			"\nParent Modifier:\n<typename> = parent name, <typeshortname> = parent short name, <typedescription> = parent description, " +
			"<typeicon> = parent icon, <typecustomcontent=KEY> = parent custom content 'KEY'")]
		[EditorLanguageExport("NegativePreviewText")]
		[EditorEndCondition]
		public LanguageData<TextContent> negativePreviewText = new TextContent("<name> <value>");

		[EditorHelp("Check Value", "Check the value of the attribute." +
			"\nOnly displays the attribute if it passes the check (e.g. value > 100 to show a weakness).",
			"")]
		[EditorSeparator]
		public bool checkValue = false;

		/// <summary>
		/// Returns only the main text in the current language; the preview texts are not part of
		/// it.
		/// </summary>
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		/// <summary>
		/// Returns null when the user isn't an attribute wrapper, when the origin call returns
		/// false, or when an enabled value check fails.
		/// </summary>
		public override UIText GetContent(DataCall call)
		{
			var defenceModifierWrapper = call.User as HUDDefenceModifierAttributeWrapper;
			if (defenceModifierWrapper != null)
			{
				int change = 0;
				float value = 0f;
				bool isPreview = false;
				if (this.valueOrigin.GetDefenceModifierAttribute(defenceModifierWrapper.Modifier,
					defenceModifierWrapper.SubIndex, ref change, ref value,ref isPreview) &&
					(!this.checkValue || this.check.Check(value, defenceModifierWrapper.Modifier.Owner.Call)))
				{
					// change
					float changeValue = isPreview
						? defenceModifierWrapper.Modifier.GetPreviewValue(defenceModifierWrapper.SubIndex)
							- defenceModifierWrapper.Modifier.GetValue(defenceModifierWrapper.SubIndex)
						: 0f;
					// The sign of change picks the text: above zero the positive text, below zero
					// the negative text, zero the normal text.
					UIText newText = (change > 0 ? this.positivePreviewText.Current :
						change < 0 ? this.negativePreviewText.Current : this.text.Current);
					// fill in content
					newText.ReplaceContent(defenceModifierWrapper);
					if (this.useContentIcon)
					{
						newText.UseContentIcons(defenceModifierWrapper);
					}
					// check bestiary
					var bestiary = this.ignoreBestiary
						? null : defenceModifierWrapper.Modifier.Owner.Bestiary;
					// The attribute counts as known when the bestiary is ignored or the owner has
					// none, when it is complete, or when its entry for this modifier's ID flags
					// this attribute's ID; both IDs index the bestiary's arrays, so they must be
					// in range.
					if (bestiary == null || bestiary.IsComplete
						|| bestiary.status.defenceModifier[defenceModifierWrapper.Modifier.ID]
							.attribute[defenceModifierWrapper.ID])
					{
						// content known
						newText.Replace("<change>", this.GetChangeText(defenceModifierWrapper.Modifier,
							defenceModifierWrapper.SubIndex, changeValue,
							isPreview));
						// Uses the absolute difference: a preview going from 12 to 8 passes -4 for
						// <change> and 4 here to the formatting.
						newText.Replace("<changeabs>", this.GetChangeText(defenceModifierWrapper.Modifier,
							defenceModifierWrapper.SubIndex, Mathf.Abs(changeValue),
							isPreview));
						// Formats the origin's value through GetCurrentValueText, which may
						// replace it with a no-change text during a preview.
						newText.Replace("<value>", this.GetCurrentValueText(defenceModifierWrapper.Modifier,
							defenceModifierWrapper.SubIndex, value,
							isPreview));
					}
					else
					{
						change = 0;
						// content not known
						newText.Replace("<change>", this.useCustomFormat
							? changeValue.ToString(this.changeFormat)
							: defenceModifierWrapper.Modifier.Setting.FormatChangeValue(changeValue));
						newText.Replace("<changeabs>", this.useCustomFormat
							? Mathf.Abs(changeValue).ToString(this.changeFormat)
							: defenceModifierWrapper.Modifier.Setting.FormatChangeValue(Mathf.Abs(changeValue)));
						// Only <value> is masked with the unknown text; <change> and <changeabs>
						// are still filled with formatted numbers, without the no-change preview
						// texts.
						newText.Replace("<value>", ORK.Game.Bestiary.Settings.defenceModifier.unknownText.Current);
					}
					// fill in special content
					newText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					return newText;
				}
			}

			return null;
		}

		/// <summary>
		/// Formats the &lt;value&gt; text. During a preview where the modifier's preview and
		/// current values for subIndex are exactly equal and previewUseNoChangeValueText is on, it
		/// uses a no-change text whose own &lt;value&gt; code gets the formatted value. That text
		/// is the setting's own when the setting owns one and enables it, or the global preview
		/// text when the setting owns none. If the setting owns the text but disables it, the plain
		/// number is returned. E.g. both values at 10 with custom format "0" puts "10" into the
		/// no-change text.
		/// </summary>
		protected virtual string GetCurrentValueText(DefenceModifierValues modifier, int subIndex, float value, bool isPreview)
		{
			if (isPreview && this.previewUseNoChangeValueText
				&& modifier.GetPreviewValue(subIndex) == modifier.GetValue(subIndex))
			{
				if (modifier.Setting.previewOwnNoChangeValueText)
				{
					if (modifier.Setting.previewUseNoChangeValueText)
					{
						var newText = (UIText)modifier.Setting.previewNoChangeValueText.Current;
						newText.Replace("<value>", this.useCustomFormat
							? value.ToString(this.valueFormat)
							: modifier.Setting.FormatValue(value));
						return newText.Text;
					}
				}
				else if (ORK.TextDisplaySettings.preview.defenceModifierUseNoChangeValueText)
				{
					var newText = (UIText)ORK.TextDisplaySettings.preview.defenceModifierNoChangeValueText.Current;
					newText.Replace("<value>", this.useCustomFormat
						? value.ToString(this.valueFormat)
						: modifier.Setting.FormatValue(value));
					return newText.Text;
				}
			}

			return this.useCustomFormat
				? value.ToString(this.valueFormat)
				: modifier.Setting.FormatValue(value);
		}

		/// <summary>
		/// Same choice as GetCurrentValueText for the change texts, filling both &lt;change&gt; and
		/// &lt;changeabs&gt; inside the chosen no-change text. GetContent passes preview minus
		/// current here, so whenever the no-change branch runs that value is 0 and both codes show
		/// a formatted zero.
		/// </summary>
		protected virtual string GetChangeText(DefenceModifierValues modifier, int subIndex, float value, bool isPreview)
		{
			if (isPreview && this.previewUseNoChangeChangeText
				&& modifier.GetPreviewValue(subIndex) == modifier.GetValue(subIndex))
			{
				if (modifier.Setting.previewOwnNoChangeChangeText)
				{
					if (modifier.Setting.previewUseNoChangeChangeText)
					{
						var newText = (UIText)modifier.Setting.previewNoChangeChangeText.Current;
						newText.Replace("<change>", this.useCustomFormat
							? value.ToString(this.changeFormat)
							: modifier.Setting.FormatChangeValue(value));
						newText.Replace("<changeabs>", this.useCustomFormat
							? Mathf.Abs(value).ToString(this.changeFormat)
							: modifier.Setting.FormatChangeValue(Mathf.Abs(value)));
						return newText.Text;
					}
				}
				else if (ORK.TextDisplaySettings.preview.defenceModifierUseNoChangeChangeText)
				{
					var newText = (UIText)ORK.TextDisplaySettings.preview.defenceModifierNoChangeChangeText.Current;
					newText.Replace("<change>", this.useCustomFormat
						? value.ToString(this.changeFormat)
						: modifier.Setting.FormatChangeValue(value));
					newText.Replace("<changeabs>", this.useCustomFormat
						? Mathf.Abs(value).ToString(this.changeFormat)
						: modifier.Setting.FormatChangeValue(Mathf.Abs(value)));
					return newText.Text;
				}
			}

			return this.useCustomFormat
				? value.ToString(this.changeFormat)
				: modifier.Setting.FormatChangeValue(value);
		}

		/// <summary>
		/// Must be paired with Unregister using the same notify delegate, because the -= there only
		/// removes a handler equal to the one added here; otherwise the modifier and the origin
		/// keep holding it.
		/// </summary>
		public override void Register(DataCall call, Notify notify,
			ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			var defenceModifierWrapper = call.User as HUDDefenceModifierAttributeWrapper;
			if (defenceModifierWrapper != null)
			{
				defenceModifierWrapper.Modifier.SimpleChanged += notify;
				this.valueOrigin.Register(notify);
			}
		}

		public override void Unregister(DataCall call, Notify notify,
			ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			var defenceModifierWrapper = call.User as HUDDefenceModifierAttributeWrapper;
			if (defenceModifierWrapper != null)
			{
				defenceModifierWrapper.Modifier.SimpleChanged -= notify;
				this.valueOrigin.Unregister(notify);
			}
		}
	}
}
