/*
 * Turns a chance value into localized text, or into nothing when it should stay hidden.
 * GetValueText and GetText run the same steps: show only if a chance is used or showNoChance is
 * set, clamp to the optional minimum and then the optional maximum, and fill three placeholders at
 * 0, 1 and 2 decimal places. They differ only in their result: a plain string (empty when hidden)
 * or the UIText object (null when hidden).
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class ChanceDisplay : BaseData
	{
		#region variables
		[EditorHelp("Show No Chance", "Show the chance text even if no chance is used (e.g. displaying 100 % hit chance).\n" +
			"If disabled, the chance text will only be displayed if the chance is actually used (e.g. hit chance, critical chance).", "")]
		public bool showNoChance = false;

		[EditorHelp("Use Min Chance", "Limit the displayed chance to a minimum value (e.g. 0 %).", "")]
		[EditorSeparator]
		public bool useMinChance = false;
		[EditorHelp("Minimum Chance", "The minimum chance value that will be displayed.", "")]
		[EditorCondition("useMinChance", true)]
		[EditorEndCondition]
		[EditorIndent]
		public float minChance = 0;

		[EditorHelp("Use Max Chance", "Limit the displayed chance to a maximum value (e.g. 100 %).", "")]
		[EditorSeparator]
		public bool useMaxChance = false;
		[EditorHelp("Maximum Chance", "The maximum chance value that will be displayed.", "")]
		[EditorLimit("minChance", false)]
		[EditorCondition("useMaxChance", true)]
		[EditorEndCondition]
		[EditorIndent]
		public float maxChance = 100;

		[EditorHelp("Info Text", "The text displayed for the chance.", "")]
		[EditorSeparator]
		[EditorLabel("<chance> = chance (0), <chance1> = chance (0.0), <chance2> = chance (0.00)")]
		public LanguageData<TextContent> infoText = new LanguageData<TextContent>();
		#endregion

		#region constructors

		public ChanceDisplay()
		{
			
		}
		/// <summary>
		/// Seeds the info text with the given template, for example one containing &lt;chance&gt;.
		/// </summary>
		public ChanceDisplay(string text)
		{
			this.infoText = new LanguageData<TextContent>(text);
		}
		#endregion
		#region functions

		public virtual string GetValueText(bool hasChance, float chance)
		{
			// A chance that is not used is hidden unless showNoChance forces the text.
			if (hasChance == true || this.showNoChance == true)
			{
				// The minimum is applied before the maximum, so if minChance is above maxChance
				// the value ends at maxChance.
				if (this.useMinChance == true && chance < this.minChance)
				{
					chance = this.minChance;
				}
				// For example, a chance of 150 with the maximum enabled at 100 is shown as 100.
				if (this.useMaxChance == true && chance > this.maxChance)
				{
					chance = this.maxChance;
				}
				// The replacements below edit this UIText object.
				var text = (UIText)this.infoText.Current;
				// A chance of 12.34 fills "12", "12.3" and "12.34". "<chance>" is not part of
				// "<chance1>" or "<chance2>", so these three replacements can run in any order.
				text.Replace("<chance>", chance.ToString("0"));
				text.Replace("<chance1>", chance.ToString("0.0"));
				text.Replace("<chance2>", chance.ToString("0.00"));

				return text.Text;
			}
			// An empty string means no chance text is shown.
			return "";
		}

		/// <summary>
		/// Same steps as GetValueText, but returns the UIText itself.
		/// </summary>
		public virtual UIText GetText(bool hasChance, float chance)
		{
			if (hasChance == true || this.showNoChance == true)
			{
				if (this.useMinChance == true && chance < this.minChance)
				{
					chance = this.minChance;
				}
				if (this.useMaxChance == true && chance > this.maxChance)
				{
					chance = this.maxChance;
				}
				var text = (UIText)this.infoText.Current;
				text.Replace("<chance>", chance.ToString("0"));
				text.Replace("<chance1>", chance.ToString("0.0"));
				text.Replace("<chance2>", chance.ToString("0.00"));

				return text;
			}
			// Returns null when hidden, so callers must check for null.
			return null;
		}
		#endregion
	}
}
