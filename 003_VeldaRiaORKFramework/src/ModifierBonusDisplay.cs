/*
 * Turns a StatusPreviewInformation into display text for attack and defence modifier bonuses and,
 * through BonusDisplay, into the whole '<bonus>' text. BonusDisplay.GetText builds every sub-list
 * and substitutes it into its template: value, percent and combined status values, attack and
 * defence modifiers, and auto-added and auto-removed effects. The list builders walk the info
 * arrays by index and look up the setting at the same index in ORK's registries, so those arrays
 * must line up with the registered settings. Per-entry texts come from the shared display or from
 * a per-setting override. Separators and the info text always come from the display that builds
 * the list.
 */
using System.Text;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// General displaying information used for modifier bonuses.
	/// </summary>
	public class ModifierBonusDisplay : ModifierBonusTexts
	{
		/// <summary>
		/// Prefixed to the finished list only when the list is not empty, with nothing between it
		/// and the first entry, so any break after it has to be part of this text.
		/// </summary>
		[EditorHelp("Info Text", "The text displayed above the status value bonus list.", "")]
		[EditorFoldout("Info Text", "The text displayed above the status value bonus list.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("Info")]
		/// <summary>
		/// The info text above the modifier bonus list.
		/// </summary>
		public LanguageData<TextContent> infoText = new LanguageData<TextContent>();

		/// <summary>
		/// Appended only between two modifier groups, never before the first one: 2 ends the last
		/// entry's line and leaves one empty line before the next header, while 0 places the next
		/// header directly after the last entry.
		/// </summary>
		[EditorHelp("Line Breaks",
			"Define the number of line breaks between two modifier lists." +
			"\nE.g. 1 will start the next list in a new line, 2 will add an empty line between lists.", "")]
		[EditorTitleLabel("Modifier Separation")]
		[EditorLimit(0, false)]
		/// <summary>
		/// The number line breaks used to separate modifier groups.
		/// </summary>
		public int lineBreaks = 2;
		/// <summary>
		/// Written once at the start of each listed modifier group, with its codes filled from that
		/// modifier's setting; an empty text writes no header.
		/// </summary>
		[EditorHelp("Modifier Header", "The text used to display a new modifier list.", "")]
		[EditorFoldout("Modifier Header", "The text used to display a new modifier list.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("ModifierHeader")]
		/// <summary>
		/// The modifier header.
		/// </summary>
		public LanguageData<TextContent> modifierHeader = new LanguageData<TextContent>("<name>");

		/// <summary>
		/// Also decides the separator written right after a modifier header, because any text
		/// already in the builder triggers one; a per-attribute override does not change it.
		/// </summary>
		[EditorHelp("Line Separation",
			"Each modifier attribute bonus will be in its own line." +
			"\nIf disabled, a separation text will be used.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Attribute Separation")]
		/// <summary>
		/// Renders each attribute bonus in its own line.
		/// </summary>
		public bool lineSeparation = true;
		/// <summary>
		/// Used in place of a line break when lineSeparation is off, both between entries and right
		/// after a header.
		/// </summary>
		[EditorHelp("Separation", "The text used to separate modifier attribute bonuses.", "")]
		[EditorCondition("lineSeparation", false)]
		[EditorEndCondition]
		public string separation = " ";

		/// <summary>
		/// Returns the attack modifer text bonus.
		/// </summary>
		/// <returns>The attack text.</returns>
		/// <param name="info">Information.</param>
		public string GetAttackText(StatusPreviewInformation info)
		{
			// The builder's length serves as the "something was already written" check for every
			// separator and group break below.
			StringBuilder b = new StringBuilder();
			// Index i is both the position in info.attackModifier and the ID passed to
			// ORK.AttackModifiers.Get, so the two must stay aligned.
			for (int i = 0; i < info.attackModifier.Length; ++i)
			{
				// A modifier is listed when it has a bonus or when this display's
				// showNoValueChange is set; with that flag on, a modifier without bonuses still
				// gets its header (if the header text is not empty) even when none of its
				// attributes writes a line.
				if (this.showNoValueChange == true || info.attackModifier[i].HasBonus() == true)
				{
					AttackModifierSetting setting = ORK.AttackModifiers.Get(i);
					UIText text;
					if (b.Length > 0)
					{
						// Group break only when earlier content exists: with lineBreaks 2 and
						// three listed modifiers, two breaks go before the second group and two
						// before the third, provided the earlier groups wrote something.
						for (int j = 0; j < this.lineBreaks; ++j)
						{
							b.Append("\n");
						}
					}
					text = this.modifierHeader.Current;
					if (text.IsEmpty == false)
					{
						text.ReplaceContent(setting);
						b.Append(text.Text);
					}
					// Bonus index j is also used to pick setting.attribute[j], so the bonus array
					// is expected to follow the setting's attribute order.
					for (int j = 0; j < info.attackModifier[i].bonus.Length; ++j)
					{
						// An attribute with ownBonusDisplay set supplies its own change texts and
						// showNoValueChange, but separators, group breaks and the info text still
						// come from this display.
						ModifierBonusTexts bonusTexts = setting.attribute[j].ownBonusDisplay ? setting.attribute[j].bonusDisplay : this;
						// The sign picks the text: below zero uses negativeChange, above zero
						// positiveChange, and zero reaches noChange only if the chosen texts allow
						// it; an empty text skips the attribute without writing a separator.
						if (info.attackModifier[i].bonus[j] < 0)
						{
							// negative change
							text = bonusTexts.negativeChange.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							// For a bonus of -5, <change> receives the formatted -5 and
							// <changeabs> the formatted 5, both through the setting's
							// FormatChangeValue.
							text.Replace("<change>", setting.FormatChangeValue(info.attackModifier[i].bonus[j]));
							text.Replace("<changeabs>", setting.FormatChangeValue(Mathf.Abs(info.attackModifier[i].bonus[j])));
							b.Append(text.Text);
							continue;
						}
						if (info.attackModifier[i].bonus[j] > 0)
						{
							// positive change
							text = bonusTexts.positiveChange.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							text.Replace("<change>", setting.FormatChangeValue(info.attackModifier[i].bonus[j]));
							text.Replace("<changeabs>", setting.FormatChangeValue(Mathf.Abs(info.attackModifier[i].bonus[j])));
							b.Append(text.Text);
							continue;
						}
						// A zero bonus is shown only if the selected texts, own or this display's,
						// have showNoValueChange set, with both codes formatted from 0.
						if (bonusTexts.showNoValueChange == true)
						{
							// no change
							text = bonusTexts.noChange.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							text.Replace("<change>", setting.FormatChangeValue(0));
							text.Replace("<changeabs>", setting.FormatChangeValue(0));
							b.Append(text.Text);
						}
					}
					// Factors are written after all bonuses of the same modifier, again indexed
					// against setting.attribute[j].
					for (int j = 0; j < info.attackModifier[i].factor.Length; ++j)
					{
						ModifierBonusTexts bonusTexts = setting.attribute[j].ownBonusDisplay ? setting.attribute[j].bonusDisplay : this;
						// A factor of exactly 0 counts as immunity and is tested first, so it
						// never reaches the factor text; the immunity text gets no value code.
						if (info.attackModifier[i].factor[j] == 0f)
						{
							// immunity
							text = bonusTexts.immunity.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							b.Append(text.Text);
							continue;
						}
						// A factor of 1 leaves the attribute unchanged and writes nothing; any
						// other factor, e.g. 0.5 or 2, goes into <factor> through the global
						// number formatting.
						if (info.attackModifier[i].factor[j] != 1)
						{
							// factor
							text = bonusTexts.factorValue.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							text.Replace("<factor>", ORK.TextDisplaySettings.numberFormatting.FormatFloat(info.attackModifier[i].factor[j]));
							b.Append(text.Text);
						}
					}
				}
			}
			// With no listed content the result is an empty string and the info text is left out.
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
		/// Returns the defense modifer text.
		/// </summary>
		/// <returns>The defence text.</returns>
		/// <param name="info">Information.</param>
		public string GetDefenceText(StatusPreviewInformation info)
		{
			// Mirrors GetAttackText step for step, but reads info.defenceModifier and looks
			// settings up in ORK.DefenceModifiers.
			StringBuilder b = new StringBuilder();
			// Index i must match the defence modifier ID passed to ORK.DefenceModifiers.Get.
			for (int i = 0; i < info.defenceModifier.Length; ++i)
			{
				if (this.showNoValueChange == true || info.defenceModifier[i].HasBonus() == true)
				{
					DefenceModifierSetting setting = ORK.DefenceModifiers.Get(i);
					UIText text;
					if (b.Length > 0)
					{
						for (int j = 0; j < this.lineBreaks; ++j)
						{
							b.Append("\n");
						}
					}
					text = this.modifierHeader.Current;
					if (text.IsEmpty == false)
					{
						text.ReplaceContent(setting);
						b.Append(text.Text);
					}
					for (int j = 0; j < info.defenceModifier[i].bonus.Length; ++j)
					{
						// Same override rule as for attack: the attribute's own texts if it has
						// them, this display's otherwise.
						ModifierBonusTexts bonusTexts = setting.attribute[j].ownBonusDisplay ? setting.attribute[j].bonusDisplay : this;
						if (info.defenceModifier[i].bonus[j] < 0)
						{
							// negative change
							text = bonusTexts.negativeChange.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							text.Replace("<change>", setting.FormatChangeValue(info.defenceModifier[i].bonus[j]));
							text.Replace("<changeabs>", setting.FormatChangeValue(Mathf.Abs(info.defenceModifier[i].bonus[j])));
							b.Append(text.Text);
							continue;
						}
						if (info.defenceModifier[i].bonus[j] > 0)
						{
							// positive change
							text = bonusTexts.positiveChange.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							text.Replace("<change>", setting.FormatChangeValue(info.defenceModifier[i].bonus[j]));
							text.Replace("<changeabs>", setting.FormatChangeValue(Mathf.Abs(info.defenceModifier[i].bonus[j])));
							b.Append(text.Text);
							continue;
						}
						if (bonusTexts.showNoValueChange == true)
						{
							// no change
							text = bonusTexts.noChange.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							text.Replace("<change>", setting.FormatChangeValue(0));
							text.Replace("<changeabs>", setting.FormatChangeValue(0));
							b.Append(text.Text);
						}
					}
					// Factor pass: 0 means immunity, 1 writes nothing, and any other value is
					// formatted into <factor>.
					for (int j = 0; j < info.defenceModifier[i].factor.Length; ++j)
					{
						ModifierBonusTexts bonusTexts = setting.attribute[j].ownBonusDisplay ? setting.attribute[j].bonusDisplay : this;
						if (info.defenceModifier[i].factor[j] == 0f)
						{
							// immunity
							text = bonusTexts.immunity.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							b.Append(text.Text);
							continue;
						}
						if (info.defenceModifier[i].factor[j] != 1)
						{
							// factor
							text = bonusTexts.factorValue.Current;
							if (text.IsEmpty == true)
								continue;
							if (b.Length > 0)
							{
								b.Append(lineSeparation ? "\n" : separation);
							}
							text.ReplaceContent(setting.attribute[j]);
							text.Replace("<factor>", ORK.TextDisplaySettings.numberFormatting.FormatFloat(info.defenceModifier[i].factor[j]));
							b.Append(text.Text);
						}
					}
				}
			}
			// The info text is prefixed only when something was listed.
			if (b.Length > 0)
			{
				// insert info
				UIText infoText = this.infoText.Current;
				if (infoText.IsEmpty == false)
				{
					b.Insert(0, infoText.Text);
				}
			}
			return b.ToString();
		}
	}

	/// <summary>
	/// General displaying information used for bonus.
	/// </summary>
	public class BonusDisplay : BaseData
	{
		/// <summary>
		/// Template for the '&lt;bonus&gt;' code; its default lists value and percent status
		/// bonuses and both modifier lists, one per line, and leaves out the combined and effect
		/// codes.
		/// </summary>
		[EditorHelp("Bonus Text",
			"The text used to display bonuses when using the '<bonus>' text code in the descriptions of status effects, equipment, passive abilities, classes and combatants.", "")]
		[EditorFoldout("Bonus Text",
			"The text used to display bonuses when using the '<bonus>' text code in the descriptions of status effects, equipment, passive abilities, classes and combatants.", "")]
		[EditorEndFoldout]
		[EditorLabel("<status> = status value bonuses (value), <statuspercent> = status value bonuses (percent)\n" +
			"<statuscombined> = status value bonuses (value and percent)\n" +
			"<attackmodifier> = attack modifier bonuses, <defencemodifier> = defence modifier bonuses\n" +
			"<effectadd> = status effect auto add, <effectremove> = status effect auto remove")]
		/// <summary>
		/// The text with the '<bonus>' text code usage.
		/// </summary>
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<status>\n<statuspercent>\n<attackmodifier>\n<defencemodifier>");

		/// <summary>
		/// The status value bonus display for the '<status>' text code.
		/// This display is used by value status bonuses.
		/// </summary>
		[EditorFoldout("Status Value Bonus Display (Value)",
			"Define how status value bonuses will be displayed when using the '<status>' text code in the bonus text." +
			"\nIndividual status values can optionally override the change texts.", "")]
		[EditorEndFoldout]
		public StatusValueBonusDisplay svBonusDisplay = new StatusValueBonusDisplay();

		/// <summary>
		/// The status value bonus display for the '<statuspercent>' text code.
		/// This display is used by percent status bonuses.
		/// </summary>
		[EditorFoldout("Status Value Bonus Display (Percent)",
			"Define how percent status value bonuses will be displayed when using the '<statuspercent>' text code in bonus text." +
			"\nIndividual status values can optionally override the change texts.", "")]
		[EditorEndFoldout]
		public StatusValueBonusDisplay svBonusPercentDisplay = new StatusValueBonusDisplay();
		/// <summary>
		/// Prefixed to the combined list only when that list is not empty.
		/// </summary>
		[EditorFoldout("Status Value Bonus Display (Combined)",
			"Define how combined value and percent status value bonuses will be displayed when using the '<statuscombined>' text code in bonus text." +
			"\nThe combined display will list the value and percent bonuses of a status value before displaying the next status value." +
			" The change texts of the 'Value' and 'Percent' settings (or the status value overrides) are used to display the content per status value.", "",
			new string[] { "Info Text", "The text displayed above the status value bonus list.", "" })]
		[EditorEndFoldout]
		[EditorHelp("Info Text", "The text displayed above the status value bonus list.", "")]
		[EditorLanguageExport("Info")]
		/// <summary>
		/// The info text above the combined status value bonus list.
		/// </summary>
		public LanguageData<TextContent> svCombinedInfoText = new LanguageData<TextContent>();
		/// <summary>
		/// Separator choice for GetCombinedValueText only; the value and percent displays keep
		/// their own line settings when they are used on their own.
		/// </summary>
		[EditorHelp("Line Separation", 
			"Each status value bonus will be in its own line." +
			"\nIf disabled, a separation text will be used.", "")]
		[EditorSeparator]
		/// <summary>
		/// Renders each combined value and percent status value bonus in its own line.
		/// </summary>
		public bool svCombinedLineSeparation = true;

		/// <summary>
		/// Used between combined entries when svCombinedLineSeparation is off, including between a
		/// status value's value part and its percent part.
		/// </summary>
		[EditorHelp("Separation", "The text used to separate status value bonuses.", "")]
		[EditorCondition("svCombinedLineSeparation", false)]
		[EditorEndCondition]
		[EditorEndFoldout]
		/// <summary>
		/// The text used when line separation is disabled.
		/// </summary>
		public string svCombinedSeparation = " ";
		
		/// <summary>
		/// Builds the list for '&lt;attackmodifier&gt;'; its own separators, group breaks and info
		/// text apply to that list.
		/// </summary>
		[EditorFoldout("Attack Modifier Bonus Display",
			"Define how attack modifier bonuses will be displayed when using the '<attackmodifier>' text code in the bonus text.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The modifier bonus display for the '<attackmodifier>' text code.
		/// </summary>
		public ModifierBonusDisplay attackModifierBonusDisplay = new ModifierBonusDisplay();

		/// <summary>
		/// Builds the list for '&lt;defencemodifier&gt;' with its own separators, group breaks and
		/// info text.
		/// </summary>
		[EditorFoldout("Defence Modifier Bonus Display",
			"Define how defence modifier bonuses will be displayed when using the '<defencemodifier>' text code in the bonus text.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The modifier bonus display for the '<defencemodifier>' text code.
		/// </summary>
		public ModifierBonusDisplay defenceModifierBonusDisplay = new ModifierBonusDisplay();

		/// <summary>
		/// Given info.effectAuto to build the '&lt;effectadd&gt;' list.
		/// </summary>
		[EditorFoldout("Status Effect Auto Add Display",
			"Define how status effects that will be automatically applied will be displayed when using the '<effectadd>' text code in the bonus text.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The status effect bonus display for the '<effectadd>' text code.
		/// </summary>
		public StatusEffectBonusDisplay effectAutoAddDisplay = new StatusEffectBonusDisplay();

		/// <summary>
		/// Given info.effectImmunity to build the '&lt;effectremove&gt;' list.
		/// </summary>
		[EditorFoldout("Status Effect Auto Remove Display",
			"Define how status effects that will be automatically removed will be displayed when using the '<effectremove>' text code in the bonus text.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The status effect bonus display for the '<effectremove>' text code.
		/// </summary>
		public StatusEffectBonusDisplay effectAutoRemoveDisplay = new StatusEffectBonusDisplay();

		/// <summary>
		/// Returns the complete bonus text.
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="info">Information.</param>
		public string GetText(StatusPreviewInformation info)
		{
			// Every sub-list below is built on each call, whether or not its code appears in the
			// template, because each argument is evaluated before its Replace runs.
			UIText text = this.text.Current;
			text.Replace("<statuspercent>", this.svBonusPercentDisplay.GetPercentText(info));
			text.Replace("<status>", this.svBonusDisplay.GetValueText(info));
			text.Replace("<statuscombined>", this.GetCombinedValueText(info));
			text.Replace("<attackmodifier>", this.attackModifierBonusDisplay.GetAttackText(info));
			text.Replace("<defencemodifier>", this.defenceModifierBonusDisplay.GetDefenceText(info));
			text.Replace("<effectadd>", this.effectAutoAddDisplay.GetTextAdd(info.effectAuto));
			text.Replace("<effectremove>", this.effectAutoRemoveDisplay.GetTextRemove(info.effectImmunity));
			return text.Text;
		}

		/// <summary>
		/// Returns the combined value and percent text.
		/// </summary>
		/// <returns>The combined value text.</returns>
		/// <param name="info">Info.</param>
		public string GetCombinedValueText(StatusPreviewInformation info)
		{
			// Lists each status value's value change followed by its percent change, using the
			// separators from this BonusDisplay rather than those of the sub-displays.
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < info.statusValue.Length; ++i)
			{
				StatusValueSetting setting = ORK.StatusValues.Get(i);
				// With ownBonusDisplay set, the status value's own value and percent texts replace
				// svBonusDisplay and svBonusPercentDisplay; otherwise both shared displays are
				// used.
				StatusValueBonusTexts bonusTexts = setting.ownBonusDisplay ? setting.bonusDisplay : this.svBonusDisplay;
				StatusValueBonusTexts bonusPercentTexts = setting.ownBonusDisplay ? setting.bonusPercentDisplay : this.svBonusPercentDisplay;
				// Value part: negative, positive, or zero when showNoValueChange is set; an empty
				// text here skips only the value part, so the percent part still runs.
				if (info.statusValue[i].value < 0)
				{
					// negative value change
					if (setting.hidden == true)
					{
						// This continue ends the whole iteration, so a hidden status value shows
						// neither a value entry nor a percent entry.
						continue;
					}
					UIText text = bonusTexts.negativeChange.Current;
					if (text.IsEmpty == false)
					{
						if (b.Length > 0)
						{
							b.Append(this.svCombinedLineSeparation ? "\n" : this.svCombinedSeparation);
						}
						text.ReplaceContent(setting);
						// Only <change> is filled in the combined list, formatted through the
						// setting's FormatValue.
						text.Replace("<change>", setting.FormatValue(info.statusValue[i].value));
						b.Append(text.Text);
					}
				}
				else if (info.statusValue[i].value > 0)
				{
					// positive value change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusTexts.positiveChange.Current;
					if (text.IsEmpty == false)
					{
						if (b.Length > 0)
						{
							b.Append(this.svCombinedLineSeparation ? "\n" : this.svCombinedSeparation);
						}
						text.ReplaceContent(setting);
						text.Replace("<change>", setting.FormatValue(info.statusValue[i].value));
						b.Append(text.Text);
					}
				}
				else if (bonusTexts.showNoValueChange == true)
				{
					// no value change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusTexts.noChange.Current;
					if (text.IsEmpty == false)
					{
						if (b.Length > 0)
						{
							b.Append(this.svCombinedLineSeparation ? "\n" : this.svCombinedSeparation);
						}
						text.ReplaceContent(setting);
						text.Replace("<change>", setting.FormatValue(0));
						b.Append(text.Text);
					}
				}
				// Percent part: a total modifier of 1.25 gives 0.25 and a displayed 25, 0.8 gives
				// -0.2 and -20, and 1.0 counts as no change.
				double val = info.statusValue[i].GetTotalModifier() - 1.0;
				if (val < 0)
				{
					// negative value change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusPercentTexts.negativeChange.Current;
					if (text.IsEmpty == true)
						continue;
					if (b.Length > 0)
					{
						b.Append(this.svCombinedLineSeparation ? "\n" : this.svCombinedSeparation);
					}
					text.ReplaceContent(setting);
					// val * 100f is computed as a double and then cast to float for FormatPercent.
					text.Replace("<change>", setting.FormatPercent((float)(val * 100f)));
					b.Append(text.Text);
				}
				else if (val > 0)
				{
					// positive value change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusPercentTexts.positiveChange.Current;
					if (text.IsEmpty == true)
						continue;
					if (b.Length > 0)
					{
						b.Append(this.svCombinedLineSeparation ? "\n" : this.svCombinedSeparation);
					}
					text.ReplaceContent(setting);
					text.Replace("<change>", setting.FormatPercent((float)(val * 100f)));
					b.Append(text.Text);
				}
				else if (bonusPercentTexts.showNoValueChange == true)
				{
					// no value change
					if (setting.hidden == true)
					{
						continue;
					}
					UIText text = bonusPercentTexts.noChange.Current;
					if (text.IsEmpty == true)
						continue;
					if (b.Length > 0)
					{
						b.Append(this.svCombinedLineSeparation ? "\n" : this.svCombinedSeparation);
					}
					text.ReplaceContent(setting);
					text.Replace("<change>", setting.FormatPercent(0f));
					b.Append(text.Text);
				}
			}
			// An empty combined list returns an empty string without the info text.
			if (b.Length > 0)
			{
				// insert info text
				UIText infoText = this.svCombinedInfoText.Current;
				if (infoText.IsEmpty == false)
				{
					b.Insert(0, infoText.Text);
				}
			}
			return b.ToString();
		}
	}
}
