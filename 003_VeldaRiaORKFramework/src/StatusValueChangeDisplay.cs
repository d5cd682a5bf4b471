/*
 * Turns status value changes into display text for a combatant, using templates for negative,
 * positive and zero changes, each in a single-value and a range form. GetValueText walks every
 * status value index and picks a template by whether min and max change differ and by the sign of
 * the min. It hands that template to AddText or AddTextRange, which fill in placeholders and
 * append to one shared StringBuilder seeded with the info text. For bestiary text, the current,
 * new, minimum and maximum values are replaced by an unknown text, while the change itself stays
 * visible.
 */
using VeldaRia.Makinom;
using System.Text;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Status value change display.
    /// </summary>
    public class StatusValueChangeDisplay : BaseData
    {
        /// <summary>
        /// Determines whether the text is displayed, even when there is no change.
        /// </summary>
        [EditorHelp("Show No Change", "Show the status value change text even if no status value is changed." +
            "\nIf disabled, the status value change text will only be displayed if at least 1 status value is changed.",
            "")]
        public bool showNoChange = false;

        /// <summary>
        /// The text displayed above the status value change list.
        /// </summary>
        [EditorFoldout("Info Text", "The text displayed above the status value change list.")]
        [EditorHelp("Info Text", "The text displayed above the status value change list.", "")]
        [EditorEndFoldout]
        public LanguageData<TextContent> infoText = new LanguageData<TextContent>();

        /// <summary>
        /// Determines whether each value change is displayed in its own line.
        /// </summary>
        [EditorSeparator]
        [EditorHelp("Line Separation", "Each status value change will be in its own line." +
            "\nIf disabled, a separation text will be used.",
             "")]
        public bool lineSeparation = true;

        /// <summary>
        /// The text used to separate status value changes.
        /// </summary>
        [EditorCondition("lineSeparation", false)]
        [EditorHelp("Separation", "The text used to separate status value changes.", "")]
        [EditorEndCondition]
        public string separation = ", ";

        /// <summary>
        /// Determines whether status values that aren't changed are displayed.
        /// </summary>
        [EditorSeparator]
        [EditorHelp("Show No Value Change", "Show status values that aren't changed.", "")]
        public bool showNoValueChange = false;


        /// <summary>
        /// Determines whether negative change values are displayed as positive values.
        /// </summary>
        [EditorFoldout("Negative Change Text", "The text used to display negative value changes.")]
        [EditorHelp("Absolute Values", "Negative value changes will be displayed as positive values.", "")]
        public bool negativeChangeAbsolute = false;

        /// <summary>
        /// The text used to display negative value changes.
        /// </summary>
        [EditorHelp("Negative Change", "The text used to display negative value changes.", "")]
        [EditorEndFoldout]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
            "\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
            "\n<value> = current value, <change> = value change, <newvalue> = new value" +
            "\n<maxvalue> = maximum value, <minvalue> = minimum value")]
        public LanguageData<TextContent> negativeChange = new LanguageData<TextContent>("<name> <change>");


        /// <summary>
        /// Determines whether negative change values are displayed as positive values.
        /// </summary>
        [EditorFoldout("Negative Change Range Text", "The text used to display negative value change ranges with a minimum and maximum value instead of a single value.")]
        [EditorHelp("Absolute Values", "Negative value changes will be displayed as positive values.", "")]
        public bool negativeChangeRangeAbsolute = false;

        /// <summary>
        /// The text used to display negative value change ranges with a minimum and maximum value instead of a single value.
        /// </summary>
        [EditorHelp("Negative Change Range", "The text used to display negative value change ranges with a minimum and maximum value instead of a single value.", "")]
        [EditorEndFoldout]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
            "\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
            "\n<value> = current value" +
            "\n<changemin> = value change (minimum), <newmin> = new value (minimum)" +
            "\n<changemax> = value change (maximum), <newmax> = new value(maximum)" +
            "\n<maxvalue> = maximum value, <minvalue> = minimum value")]
        public LanguageData<TextContent> negativeChangeRange = new LanguageData<TextContent>("<name> <changemin> ~ <changemax>");


        /// <summary>
        /// The text used to display positive value changes.
        /// </summary>
        [EditorHelp("Positive Change", "The text used to display positive value changes.", "")]
        [EditorFoldout("Positive Change Text", "The text used to display positive value changes.")]
        [EditorEndFoldout]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
            "\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
            "\n<value> = current value, <change> = value change, <newvalue> = new value" +
            "\n<maxvalue> = maximum value, <minvalue> = minimum value")]
        public LanguageData<TextContent> positiveChange = new LanguageData<TextContent>("<name> +<change>");


        /// <summary>
        /// The text used to display positive value change ranges with a minimum and maximum value instead of a single value.
        /// </summary>
        [EditorHelp("Positive Change Range", "The text used to display positive value change ranges with a minimum and maximum value instead of a single value.", "")]
        [EditorFoldout("Positive Change Range Text", "The text used to display positive value change ranges with a minimum and maximum value instead of a single value.")]
        [EditorEndFoldout]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
            "\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
            "\n<value> = current value" +
            "\n<changemin> = value change (minimum), <newmin> = new value (minimum)" +
            "\n<changemax> = value change (maximum), <newmax> = new value (maximum)" +
            "\n<maxvalue> = maximum value, <minvalue> = minimum value")]
        public LanguageData<TextContent> positiveChangeRange = new LanguageData<TextContent>("<name> +<changemin> ~ +<changemax>");


        /// <summary>
        /// The text used to display no value change.
        /// </summary>
        [EditorHelp("No Value Change", "The text used to display no value changes.", "")]
        [EditorFoldout("No Value Change", "The text used to display no value changes.")]
        [EditorEndFoldout]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
            "\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
            "\n<value> = current value, <change> = value change, <newvalue> = new value" +
            "\n<maxvalue> = maximum value, <minvalue> = minimum value")]
        [EditorCondition("showNoValueChange", true)]
        [EditorEndCondition]
        public LanguageData<TextContent> noChange = new LanguageData<TextContent>("<name> 0");


        /// <summary>
        /// Gets the text for the given information.
        /// </summary>
        /// <returns>The value text.</returns>
        /// <param name="combatant">Combatant.</param>
        /// <param name="info">Information.</param>
        /// <param name="isBestiary">Determines whether it's the bestiary text.</param>
        public string GetValueText(Combatant combatant, StatusChangeInformation.Changes info, bool isBestiary)
        {
            // Returns an empty string when info is null, or when nothing changed and showNoChange
            // is off; with showNoChange on and no changes, the result can be just the info text.
            if (info != null &&
                (this.showNoChange || info.HasStatusValueChanges))
            {
                UIText infoText = this.infoText.Current;
                // The info text seeds the builder, so any entry appended below is separated from
                // it unless the info text is empty.
                StringBuilder builder = new StringBuilder(infoText.Text);
                // The loop reads info.statusValueMax and combatant.Status with the same index as
                // statusValueMin, so both must have at least as many entries as statusValueMin.
                for (int i = 0; i < info.statusValueMin.Length; ++i)
                {
                    // Differing min and max make the change a range, for example min -5 and max
                    // -2, which uses a range template; equal values mean a single change.
                    if (info.statusValueMin[i] != info.statusValueMax[i])
                    {
                        // Both new values are taken from info for this combatant and index, and
                        // they are passed on as they are; AddTextRange does not reorder them along
                        // with the change values.
                        int newValueMin = info.GetStatusValueMin(combatant, i);
                        int newValueMax = info.GetStatusValueMax(combatant, i);
                        // The sign of the minimum alone picks the template, so min -4 with max 6
                        // still counts as negative and uses the negative range text with its
                        // absolute setting.
                        if (info.statusValueMin[i] < 0)
                        {
                            // Negative ranges pass negativeChangeRangeAbsolute, which lets the
                            // template show magnitudes; AddTextRange may still reorder the two
                            // ends.
                            this.AddTextRange(
                                builder,
                                this.negativeChangeRange.Current,
                                combatant.Status[i],
                                info.statusValueMin[i],
                                info.statusValueMax[i],
                                newValueMin,
                                newValueMax,
                                this.negativeChangeRangeAbsolute,
                                isBestiary);
                        }
                        else if (info.statusValueMin[i] >= 0)
                        {
                            // This branch is reached whenever the minimum is zero or above;
                            // positive ranges never get the absolute conversion, so false is
                            // passed.
                            this.AddTextRange(
                                builder,
                                this.positiveChangeRange.Current,
                                combatant.Status[i],
                                info.statusValueMin[i],
                                info.statusValueMax[i],
                                newValueMin,
                                newValueMax,
                                false,
                                isBestiary);
                        }
                    }
                    else
                    {
                        // With min equal to max, only the minimum is needed, both for the change
                        // and for the new value.
                        int newValue = info.GetStatusValueMin(combatant, i);
                        // A negative change uses the negative template and a positive one the
                        // positive template. An exact zero only produces text when
                        // showNoValueChange is on; otherwise that status value adds nothing, not
                        // even a separator.
                        if (info.statusValueMin[i] < 0)
                        {
                            // Single negative changes follow negativeChangeAbsolute.
                            this.AddText(
                                builder,
                                this.negativeChange.Current,
                                combatant.Status[i],
                                info.statusValueMin[i],
                                newValue,
                                this.negativeChangeAbsolute,
                                isBestiary);
                        }
                        else if (info.statusValueMin[i] > 0)
                        {
                            this.AddText(
                                builder,
                                this.positiveChange.Current,
                                combatant.Status[i],
                                info.statusValueMin[i],
                                newValue,
                                false,
                                isBestiary);
                        }
                        else if (this.showNoValueChange)
                        {
                            // Zero is passed as the change, which matches the statusValueMin value
                            // that brought control here.
                            this.AddText(
                                builder,
                                this.noChange.Current,
                                combatant.Status[i],
                                0,
                                newValue,
                                false,
                                isBestiary);
                        }
                    }
                }
                // If no entry was added and the info text is empty, the result is an empty string
                // even though the condition above passed.
                return builder.ToString();
            }
            return "";
        }

        /// <summary>
        /// Adds value changes to the builder.
        /// </summary>
        /// <param name="builder">Builder.</param>
        /// <param name="text">Text.</param>
        /// <param name="sv">Status Value.</param>
        /// <param name="changeValue">Change value.</param>
        /// <param name="newValue">New value.</param>
        /// <param name="absolute">Determines whether to remove negative values.</param>
        /// <param name="isBestiary">The the generated text is for the bestiary.</param>
        private void AddText(StringBuilder builder, UIText text, StatusValue sv,
            int changeValue, int newValue, bool absolute, bool isBestiary)
        {
            // Only a negative change is flipped when absolute is set: -12 becomes 12, so a
            // template such as "<name> <change>" shows 12 instead of -12.
            if (absolute && changeValue < 0)
            {
                changeValue = Mathf.Abs(changeValue);
            }

            // The separator only goes in once the builder holds text, so the first entry after an
            // empty info text gets no leading newline or separation.
            if (builder.Length > 0)
            {
                builder.Append(this.lineSeparation ? "\n" : this.separation);
            }
            // The unknown text is read from the bestiary settings on every call, even when
            // isBestiary is false and it goes unused.
            string unkownText = ORK.Game.Bestiary.Settings.statusValue.unknownText.Current;
            // Name, description, icon and type placeholders are filled from the status value's
            // setting before the numeric tags.
            text.ReplaceContent(sv.Setting);
            // Each tag is matched with its brackets, so <value> does not match inside <newvalue>,
            // <minvalue> or <maxvalue>, and the order of these calls doesn't change the result.
            text.Replace("<newvalue>", isBestiary ? unkownText : sv.Setting.FormatValue(newValue));
            // The change is never hidden in bestiary text, only the values that describe the
            // combatant's state.
            text.Replace("<change>", sv.Setting.FormatValue(changeValue));
            // Minimum, maximum and current value are read from the StatusValue sv, not from the
            // change information.
            text.Replace("<minvalue>", isBestiary ? unkownText : sv.Setting.FormatValue(sv.GetMinValue()));
            text.Replace("<maxvalue>", isBestiary ? unkownText : sv.Setting.FormatValue(sv.GetMaxValue()));
            text.Replace("<value>", isBestiary ? unkownText : sv.Setting.FormatValue(sv.GetValue()));
            builder.Append(text.Text);
        }

        /// <summary>
        /// Adds value changes to the builder.
        /// </summary>
        /// <param name="builder">Builder.</param>
        /// <param name="text">Text.</param>
        /// <param name="sv">Status Value.</param>
        /// <param name="changeValueMin">Change value (minimum).</param>
        /// <param name="changeValueMax">Change value (maximum).</param>
        /// <param name="newValueMin">New value (minimum).</param>
        /// <param name="newValueMax">New value (maximum).</param>
        /// <param name="absolute">Determines whether to remove negative values.</param>
        /// <param name="isBestiary">The the generated text is for the bestiary.</param>
        private void AddTextRange(StringBuilder builder, UIText text, StatusValue sv,
            int changeValueMin, int changeValueMax, int newValueMin, int newValueMax, bool absolute, bool isBestiary)
        {
            // With absolute set, both ends become non-negative and are then put in ascending
            // order: min -8 and max -3 become 8 and 3, then swap to 3 ~ 8.
            if (absolute)
            {
                if (changeValueMin < 0)
                {
                    changeValueMin = Mathf.Abs(changeValueMin);
                }
                if (changeValueMax < 0)
                {
                    changeValueMax = Mathf.Abs(changeValueMax);
                }
                // Ordering after the sign flip keeps the smaller magnitude first; without this
                // step, -8 ~ -3 would read 8 ~ 3.
                if (changeValueMin > changeValueMax)
                {
                    // A temporary variable holds the old minimum while the two ends swap.
                    int change = changeValueMin;
                    changeValueMin = changeValueMax;
                    changeValueMax = change;
                }
            }
            else if (Mathf.Abs(changeValueMin) > Mathf.Abs(changeValueMax))
            {
                // Without absolute, the end with the smaller magnitude goes first while the signs
                // stay. Min -8 and max -3 swap to -3 ~ -8, and min -10 and max 5 become 5 ~ -10.
                int change = changeValueMin;
                changeValueMin = changeValueMax;
                changeValueMax = change;
            }

            // The same separator rule as in AddText applies, so no separator goes in before the
            // first text in the builder.
            if (builder.Length > 0)
            {
                builder.Append(this.lineSeparation ? "\n" : this.separation);
            }
            // The unknown text is read on every call, whether or not this is bestiary text.
            string unkownText = ORK.Game.Bestiary.Settings.statusValue.unknownText.Current;
            text.ReplaceContent(sv.Setting);
            // Only the change values were reordered above, while newValueMin and newValueMax keep
            // the order GetValueText passed. After a swap, <changemin> and <newmin> can therefore
            // refer to different ends of the range.
            text.Replace("<newmin>", isBestiary ? unkownText : sv.Setting.FormatValue(newValueMin));
            text.Replace("<newmax>", isBestiary ? unkownText : sv.Setting.FormatValue(newValueMax));
            // Both change ends are shown even in bestiary text.
            text.Replace("<changemin>", sv.Setting.FormatValue(changeValueMin));
            text.Replace("<changemax>", sv.Setting.FormatValue(changeValueMax));
            // Minimum, maximum and current value come from sv and are replaced by the unknown text
            // for the bestiary, as in AddText.
            text.Replace("<minvalue>", isBestiary ? unkownText : sv.Setting.FormatValue(sv.GetMinValue()));
            text.Replace("<maxvalue>", isBestiary ? unkownText : sv.Setting.FormatValue(sv.GetMaxValue()));
            text.Replace("<value>", isBestiary ? unkownText : sv.Setting.FormatValue(sv.GetValue()));
            builder.Append(text.Text);
        }
    }
}
