/*
 * Builds the value list and the percent list of status value bonuses from a
 * StatusPreviewInformation, one entry for each visible status value whose change has a text to
 * show. Both methods walk info.statusValue by index and fetch the setting at the same index from
 * ORK.StatusValues. They use that setting's own texts when it has ownBonusDisplay set and this
 * display's inherited texts otherwise. Separators and the info text always come from this display,
 * and the info text is prefixed only when at least one entry was written.
 */
using System;
using System.Text;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// General displaying information used for status value bonuses.
	/// </summary>
	public class StatusValueBonusDisplay : StatusValueBonusTexts
	{
		/// <summary>
		/// Prefixed with no separator, and only to a non-empty list.
		/// </summary>
		[EditorHelp("Info Text", "The text displayed above the status value bonus list.", "")]
		[EditorFoldout("Info Text", "The text displayed above the status value bonus list.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("Info")]
		/// <summary>
		/// The info text above the status value bonus list.
		/// </summary>
		public LanguageData<TextContent> infoText = new LanguageData<TextContent>();

		/// <summary>
		/// Applies between entries only; nothing goes before the first entry, since the builder is
		/// still empty then.
		/// </summary>
		[EditorHelp("Line Separation", 
			"Each status value bonus will be in its own line." +
			"\nIf disabled, a separation text will be used.", "")]
		[EditorSeparator]
		/// <summary>
		/// Renders each status value bonus in its own line.
		/// </summary>
		public bool lineSeparation = true;
		/// <summary>
		/// Used between entries in place of a line break when lineSeparation is off.
		/// </summary>
		[EditorHelp("Separation", "The text used to separate status value bonuses.", "")]
		[EditorCondition("lineSeparation", false)]
		[EditorEndCondition]
		public string separation = " ";

		/// <summary>
		/// Returns the bonus text.
		/// </summary>
		/// <returns>The bonus text.</returns>
		/// <param name="info">Information.</param>
		public string GetValueText(StatusPreviewInformation info)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < info.statusValue.Length; ++i)
			{
				StatusValueSetting setting = ORK.StatusValues.Get(i);
				// Overrides come from the setting's bonusDisplay here, while GetPercentText uses
				// its bonusPercentDisplay.
				StatusValueBonusTexts bonusTexts = setting.ownBonusDisplay ? setting.bonusDisplay : this;
				// A raw value of -3 picks negativeChange and fills <change> with the formatted -3
				// and <changeabs> with 3; hidden status values are skipped in every branch.
				if (info.statusValue[i].value < 0)
				{
					// negative value change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusTexts.negativeChange.Current;
					if (text.IsEmpty == true)
						continue;
					if (b.Length > 0)
					{
						b.Append(lineSeparation ? "\n" : separation);
					}
					text.ReplaceContent(setting);
					text.Replace("<change>", setting.FormatValue(info.statusValue[i].value));
					text.Replace("<changeabs>", setting.FormatValue(Mathf.Abs(info.statusValue[i].value)));
					b.Append(text.Text);
					continue;
				}
				if (info.statusValue[i].value > 0)
				{
					// positive value change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusTexts.positiveChange.Current;
					if (text.IsEmpty == true)
						continue;
					if (b.Length > 0)
					{
						b.Append(lineSeparation ? "\n" : separation);
					}
					text.ReplaceContent(setting);
					text.Replace("<change>", setting.FormatValue(info.statusValue[i].value));
					text.Replace("<changeabs>", setting.FormatValue(Mathf.Abs(info.statusValue[i].value)));
					b.Append(text.Text);
					continue;
				}
				// Zero values are listed only when the selected texts have showNoValueChange set.
				if (bonusTexts.showNoValueChange == true)
				{
					// no value change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusTexts.noChange.Current;
					if (text.IsEmpty == true)
						continue;
					if (b.Length > 0)
					{
						b.Append(lineSeparation ? "\n" : separation);
					}
					text.ReplaceContent(setting);
					text.Replace("<change>", setting.FormatValue(0));
					text.Replace("<changeabs>", setting.FormatValue(0));
					b.Append(text.Text);
				}
			}
			// An empty result stays empty, without the info text.
			if (b.Length > 0)
			{
				// insert info text
				UIText infoText = this.infoText.Current;
				if (infoText.IsEmpty == false)
				{
					b.Insert(0, infoText.Text);
				}
			}
			return b.ToString();
		}

		/// <summary>
		/// Returns the bonus text for percent changes.
		/// </summary>
		/// <param name="info">Info.</param>
		public string GetPercentText(StatusPreviewInformation info)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < info.statusValue.Length; ++i)
			{
				StatusValueSetting setting = ORK.StatusValues.Get(i);
				// Percent overrides come from bonusPercentDisplay, so a status value can override
				// its value texts and its percent texts separately.
				StatusValueBonusTexts bonusTexts = setting.ownBonusDisplay ? setting.bonusPercentDisplay : this;
				// A total modifier of 1.1 gives about 10 and 0.75 gives -25; exactly 1.0 gives 0
				// and falls through to the no-change branch.
				float val = (float)((info.statusValue[i].GetTotalModifier() - 1.0) * 100.0);
				if (val < 0)
				{
					// negative change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusTexts.negativeChange.Current;
					if (text.IsEmpty == true)
						continue;
					if (b.Length > 0)
					{
						b.Append(lineSeparation ? "\n" : separation);
					}
					text.ReplaceContent(setting);
					text.Replace("<change>", setting.FormatPercent(val));
					text.Replace("<changeabs>", setting.FormatPercent(Mathf.Abs(val)));
					b.Append(text.Text);
					continue;
				}
				if (val > 0)
				{
					// positive change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusTexts.positiveChange.Current;
					if (text.IsEmpty == true)
						continue;
					if (b.Length > 0)
					{
						b.Append(lineSeparation ? "\n" : separation);
					}
					text.ReplaceContent(setting);
					text.Replace("<change>", setting.FormatPercent(val));
					text.Replace("<changeabs>", setting.FormatPercent(Mathf.Abs(val)));
					b.Append(text.Text);
					continue;
				}
				// No-change entries need showNoValueChange on the chosen texts, with both codes
				// formatted from 0.
				if (bonusTexts.showNoValueChange == true)
				{
					// no change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusTexts.noChange.Current;
					if (text.IsEmpty == true)
						continue;
					if (b.Length > 0)
					{
						b.Append(lineSeparation ? "\n" : separation);
					}
					text.ReplaceContent(setting);
					text.Replace("<change>", setting.FormatPercent(0));
					text.Replace("<changeabs>", setting.FormatPercent(0));
					b.Append(text.Text);
				}
			}
			if (b.Length > 0)
			{
				// insert info text
				UIText infoText = this.infoText.Current;
				if (infoText.IsEmpty == false)
				{
					b.Insert(0, infoText.Text);
				}
			}
			return b.ToString();
		}
	}
}
