/*
 * Turns a list of status effects into one display text for effects being added or removed. For
 * each effect that is not hidden, it takes the effect's own add or remove display settings if it
 * has them, or this object's settings otherwise. It fills that text with the effect and joins the
 * results with a newline or the separation string. The info text is then put in front, but only
 * when something was produced.
 */
using System.Collections.Generic;
using System.Text;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	public class StatusEffectBonusDisplay : StatusEffectBonusTexts
	{
		[EditorHelp("Info Text", "The text displayed above the status effects.", "")]
		[EditorFoldout("Info Text", "The text displayed above the status effects.", "")]
		[EditorEndFoldout]
		[EditorLanguageExport("Info")]
		public LanguageData<TextContent> infoText = new LanguageData<TextContent>();
		
		[EditorHelp("Line Separation", "Each status effect will be in its own line.\nIf disabled, a separation text will be used.", "")]
		[EditorSeparator]
		public bool lineSeparation = true;
		
		[EditorHelp("Separation", "The text used to separate status effects.", "")]
		[EditorCondition("lineSeparation", false)]
		[EditorEndCondition]
		public string separation = " ";
		
		public string GetTextAdd(List<StatusEffectSetting> effects)
		{
			var builder = new StringBuilder();

			for (int i = 0; i < effects.Count; i++) {
				if (!effects[i].hidden) {
					var settings = effects[i].ownBonusDisplay ? effects[i].bonusDisplayAutoAdd : this;
					var text = (UIText)settings.statusEffectText.Current;
					if (!text.IsEmpty) {
						// Separators go only between entries, so two effects give the first text,
						// one separator and the second text, with nothing leading or trailing.
						if (builder.Length > 0) {
							// The separator always comes from this object, even when the effect
							// uses its own display settings.
							builder.Append(this.lineSeparation ? "\n" : this.separation);
						}
						text.ReplaceContent(effects[i]);
						builder.Append(text.Text);
					}
				}
			}

			// The info text is added only if at least one effect produced text, so an empty or
			// all-hidden list returns an empty string.
			if (builder.Length > 0) {
				var infoText = (UIText)this.infoText.Current;
				if (!infoText.IsEmpty) {
					builder.Insert(0, infoText.Text);
				}
			}

			return builder.ToString();
		}
		
		public string GetTextRemove(List<StatusEffectSetting> effects)
		{
			var builder = new StringBuilder();

			for (int i = 0; i < effects.Count; i++) {
				if (!effects[i].hidden) {
					// Works like GetTextAdd, except that effects with their own display use
					// bonusDisplayAutoRemove.
					var settings = effects[i].ownBonusDisplay ? effects[i].bonusDisplayAutoRemove : this;
					var text = (UIText)settings.statusEffectText.Current;
					if (!text.IsEmpty) {
						if (builder.Length > 0) {
							builder.Append(this.lineSeparation ? "\n" : this.separation);
						}
						text.ReplaceContent(effects[i]);
						builder.Append(text.Text);
					}
				}
			}

			if (builder.Length > 0) {
				var infoText = (UIText)this.infoText.Current;
				if (!infoText.IsEmpty) {
					builder.Insert(0, infoText.Text);
				}
			}

			return builder.ToString();
		}
	}
}
