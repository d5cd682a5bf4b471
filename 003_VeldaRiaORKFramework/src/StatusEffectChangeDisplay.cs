/*
 * Builds the text that lists status effect changes from localized templates. Both GetEffectText
 * overloads start the result with the info text and append one filled effect template per list
 * entry. Once the result is non-empty, each new entry is preceded by a newline or the separation
 * text. The first overload takes plain effect settings and blanks out the hit chance tags. The
 * second takes pairs of setting and hit chance and writes the chance with zero, one or two
 * decimals.
 */
using VeldaRia.Makinom;
using System.Collections.Generic;
using System.Text;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Status effect change display.
    /// </summary>
    public class StatusEffectChangeDisplay : BaseData
    {
        /// <summary>
        /// Determines whether the text is displayed, even when there is no change.
        /// </summary>
        [EditorHelp("Show No Change", "Show the status effect change text even if no status effect is changed." +
            "\nIf disabled, the status effect change text will only be displayed if at least 1 status effect is changed.",
            "")]
        public bool showNoChange = false;

        /// <summary>
        /// The text displayed above the status effect change list.
        /// </summary>
        [EditorFoldout("Info Text", "The text displayed above the status effect change list.")]
        [EditorHelp("Info Text", "The text displayed above the status effect change list.", "")]
        [EditorEndFoldout]
        public LanguageData<TextContent> infoText = new LanguageData<TextContent>();

        /// <summary>
        /// Determines whether each status effect change is displayed in its own line.
        /// </summary>
        [EditorSeparator]
        [EditorHelp("Line Separation", "Each status effect change will be in its own line." +
            "\nIf disabled, a separation text will be used.",
             "")]
        public bool lineSeparation = true;

        /// <summary>
        /// The text used to separate status effect changes.
        /// </summary>
        [EditorCondition("lineSeparation", false)]
        [EditorHelp("Separation", "The text used to separate status effect changes.", "")]
        [EditorEndCondition]
        public string separation = " ";

        /// <summary>
        /// The text used to display status effect changes.
        /// </summary>
        [EditorFoldout("Status Effect Change Text", "The text used to display status effect changes.")]
        [EditorHelp("Status Effect Change", "The text used to display status effect changes.", "")]
        [EditorEndFoldout]
        [EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'" +
            "\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'" +
            "\nHit Chance (only add effect):" +
            "\n<hitchance> = hit chance (0), <hitchance1> = hit chance (0.0), <hitchance2> = hit chance (0.00)")]
        public LanguageData<TextContent> effectText = new LanguageData<TextContent>("<name>");


        /// <summary>
        /// Gets the status effect change text.
        /// </summary>
        /// <param name="statusEffect">Status effect.</param>
        public string GetEffectText(List<StatusEffectSetting> statusEffect)
        {
            // A null list returns an empty string, and so does an empty list when showNoChange is
            // off; with showNoChange on, an empty list yields only the info text.
            if (statusEffect != null &&
                (statusEffect.Count > 0 || this.showNoChange))
            {
                UIText infoText = this.infoText.Current;
                // The info text seeds the builder, so the first entry is separated from it
                // whenever the info text isn't empty.
                StringBuilder builder = new StringBuilder(infoText.Text);
                for (int i = 0; i < statusEffect.Count; ++i)
                {
                    // Checking the builder length rather than the index keeps a leading separator
                    // off the first entry when the info text is empty: info "Effects:" with Poison
                    // and Stun gives Effects:, Poison and Stun on three lines, while empty info
                    // gives just Poison and Stun on two.
                    if (builder.Length > 0)
                    {
                        builder.Append(this.lineSeparation ? "\n" : this.separation);
                    }
                    // The template is fetched from the current language for every entry, and its
                    // placeholders are then filled from that entry's setting.
                    UIText effectText = this.effectText.Current;
                    effectText.ReplaceContent(statusEffect[i]);
                    // Plain settings carry no hit chance, so all three hit chance tags are
                    // removed; the full tag with brackets is matched, so <hitchance> does not
                    // touch <hitchance1> or <hitchance2>.
                    effectText.Replace("<hitchance>", "");
                    effectText.Replace("<hitchance1>", "");
                    effectText.Replace("<hitchance2>", "");
                    builder.Append(effectText.Text);
                }
                return builder.ToString();
            }
            return "";
        }

        /// <summary>
        /// Gets the status effect change text.
        /// </summary>
        /// <param name="statusEffect">Status effect.</param>

        public string GetEffectText(List<KeyValuePair<StatusEffectSetting, float>> statusEffect)
        {
            if (statusEffect != null &&
                (statusEffect.Count > 0 || this.showNoChange))
            {
                UIText infoText = this.infoText.Current;
                StringBuilder builder = new StringBuilder(infoText.Text);
                for (int i = 0; i < statusEffect.Count; ++i)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(this.lineSeparation ? "\n" : this.separation);
                    }
                    UIText effectText = this.effectText.Current;
                    // Name, description, icon and type placeholders come from the pair's key, the
                    // effect setting.
                    effectText.ReplaceContent(statusEffect[i].Key);
                    // The value is formatted per tag: a hit chance of 12.34 gives 12 for
                    // <hitchance>, 12.3 for <hitchance1> and 12.34 for <hitchance2>.
                    effectText.Replace("<hitchance>", statusEffect[i].Value.ToString("0"));
                    effectText.Replace("<hitchance1>", statusEffect[i].Value.ToString("0.0"));
                    effectText.Replace("<hitchance2>", statusEffect[i].Value.ToString("0.00"));
                    builder.Append(effectText.Text);
                }
                return builder.ToString();
            }
            return "";
        }
    }
}
