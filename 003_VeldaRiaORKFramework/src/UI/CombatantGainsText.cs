/*
 * Builds the victory gains text for a single combatant from editable, language-dependent
 * templates. GetExperienceText and GetNormalStatusValueText each fill one status value line from
 * the status setting, formatted numbers and combatant, and return "" for hidden status values.
 * GetGainText takes already built experience and status value strings, plus optional level-up
 * content, and places them into one of two combatant templates. Every method fills the combatant's
 * level and class level tags, and uses empty strings for them when the combatant is null. All
 * three methods are virtual, so subclasses can replace how any part is built.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant gains text.
	/// </summary>
	public class CombatantGainsText : BaseData
    {
		/// <summary>
		/// Combines the combatant gains and level up dialogue.
		/// </summary>
		[EditorHelp("Combine Level Ups", "The combatant's victory gains will be combined with the combatant's level up texts.\n" +
				  "The 'Total Gains Text' will be displayed when the combatant didn't level up, the 'Total Level Up Gains' text will be displayed when the combatant did level up.\n" +
				  "The 'Level Up Notification' isn't displayed separately.\n" +
				  "If disabled, the combatant gains and level up notification are displayed separately.", "")]
		public bool combineLevelUps = false;
		/// <summary>
		/// The box settings for the combatant's victory dialogue.
		/// </summary>
		[EditorFoldout("Dialogue Settings", "Define the used UI box and other settings of the combatant's victory gains dialogue.", "")]
		[EditorEndFoldout]
		public CombatantBoxSettings box = new CombatantBoxSettings();

		/// <summary>
		/// The content used to display all victory gains of a combatant.
		/// </summary>
		[EditorHelp("Total Gains Content", "The content used to display all victory gains of a combatant.\n" +
				  "This content uses the other gain texts to display experience and status values gained from a battle/enemy.", "")]
		[EditorFoldout("Total Gains Content", "The content used to display all victory gains of a combatant.\n"+
				  "This content uses the other gain texts to display experience and status values gained from a battle/enemy.", "")]
		[EditorEndFoldout]
		[EditorLabel("<experience> = experience text, <normal> = normal status value text\n" +
							  "Combatant:\n" +
							  "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
							  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
							  "<level> = level, <classlevel> = class level")]
		public ContentWithHUD gainContent = new ContentWithHUD("<name>:\n<experience>\n<normal>");
		/// <summary>
		/// The content used to display all victory gains of a combatant that leveled up.
		/// </summary>
		[EditorHelp("Total Level Up Gains Content", "The content used to display all victory gains of a combatant.\n" +
				  "This content uses the other gain texts to display experience and status values gained from a battle/enemy.", "")]
		[EditorFoldout("Total Level Up Gains Content", "The content used to display all victory gains of a combatant.\n" +
				  "This content uses the other gain texts to display experience and status values gained from a battle/enemy.", "")]
		[EditorEndFoldout]
		[EditorLabel("<experience> = experience text, <normal> = normal status value text, <levelup> = level up text\n" +
					 "Combatant:\n" +
					 "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					 "<level> = level, <classlevel> = class level")]
		[EditorCondition("combineLevelUps", true)]
		[EditorEndCondition]
		public ContentWithHUD gainLevelUpContent = new ContentWithHUD("<name>:\n<experience>\n<normal>\n\n<levelup>");
		/// <summary>
		/// The text used to display the experience gained.
		/// </summary>
		[EditorHelp("Experience Text", "The text used to display the experience gained.", "")]
		[EditorFoldout("Experience Text", "The text used to display the experience gained.", "")]
		[EditorEndFoldout]
		[EditorLabel("Status Value:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
						  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY't\n" +
						  "<value> = value change, <oldvalue> = old value, <newvalue> = new value\n" +
						  "Combatant:\n" +
						  "<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n" +
						  "<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY\n" +
						  "<level> = level, <classlevel> = class level")]
		public LanguageData<TextContent> experienceText = new LanguageData<TextContent>("Received <value> <name>!");
		/// <summary>
		/// The text used to display the 'Normal' status values gained.
		/// </summary>
		[EditorHelp("Normal Status Value Text", "The text used to display the 'Normal' status values gained.", "")]
		[EditorFoldout("Normal Status Value Text", "The text used to display the 'Normal' status values gained.", "")]
		[EditorEndFoldout]
		[EditorLabel("Status Value:<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
						  "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
						  "<value> = value change, <oldvalue> = old value, <newvalue> = new value\n" +
						  "<oldbase> = old base value, <newbase> = new base value\n" +
						  "Combatant:\n" +
						  "<combatantname> = name, <combatantshortname> = short name, <combatantdescription> = description, <combatanticon> = icon, <combatantcustomcontent=KEY> = custom content 'KEY'\n" +
						  "<combatanttypename> = type name, <combatanttypeshortname> = type short name, <combatanttypedescription> = type description, <combatanttypeicon> = type icon, <combatanttypecustomcontent=KEY> = type custom content 'KEY\n" +
						  "<level> = level, <classlevel> = class level")]
		public LanguageData<TextContent> normalSVText = new LanguageData<TextContent>("Received <value> <name>!");

		/// <summary>
		/// Gets the gain text.
		/// </summary>
		/// <returns>The gain text.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="expGains">EXP gains text.</param>
		/// <param name="statusValueGains">Status value gains text.</param>
		/// <param name="levelUpContent">The level up text.</param>
		public virtual UIContent GetGainText(Combatant combatant, string expGains, string statusValueGains, UIContent levelUpContent)
		{
			// The level-up template is used only when combineLevelUps is on and levelUpContent is
			// non-null, so passing null selects the plain template even with combining enabled.
			if (this.combineLevelUps && levelUpContent != null)
			{
				UIContent uiContent = this.gainLevelUpContent.GetContent(combatant);
				uiContent.Replace("<experience>", expGains);
				uiContent.Replace("<normal>", statusValueGains);
				// This Replace overload takes a UIContent rather than a string, so the level-up
				// content is inserted as content.
				uiContent.Replace("<levelup>", levelUpContent);
				// Without a tag list, the unprefixed tags such as <name> and <icon> are filled
				// from the combatant. This runs after the gain strings are inserted, so any such
				// tag still left inside them is filled from the combatant as well.
				uiContent.ReplaceContent(combatant);
				// A null combatant produces empty level texts instead of a lookup. Replacing
				// <level> first cannot damage <classlevel>, because "<classlevel>" does not
				// contain the substring "<level>".
				uiContent.Replace("<level>", combatant != null ? combatant.Status.LevelFormatted : "");
				uiContent.Replace("<classlevel>", combatant != null ? combatant.Class.LevelFormatted : "");
				return uiContent;
			}
			else
			{
				// On this path levelUpContent is ignored even when it is non-null, which happens
				// when combineLevelUps is off.
				UIContent uiContent = this.gainContent.GetContent(combatant);
				uiContent.Replace("<experience>", expGains);
				uiContent.Replace("<normal>", statusValueGains);
				// The same combatant tags and level tags are filled as on the level-up path, so
				// both templates accept the same combatant placeholders.
				uiContent.ReplaceContent(combatant);
				uiContent.Replace("<level>", combatant != null ? combatant.Status.LevelFormatted : "");
				uiContent.Replace("<classlevel>", combatant != null ? combatant.Class.LevelFormatted : "");
				return uiContent;
			}
		}

		/// <summary>
		/// Gets the experience text.
		/// </summary>
		/// <returns>The exp text.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="status">Status to change.</param>
		/// <param name="change">Status value change.</param>
		/// <param name="oldValue">Old value.</param>
		/// <param name="newValue">New value.</param>
		public virtual string GetExperienceText(Combatant combatant, StatusValueSetting status, int change, int oldValue, int newValue)
		{
			// A hidden status value returns "" before any template work, so the caller receives an
			// empty string for it.
			if (status.hidden)
			{
				return "";
			}
			// Current gives the text entry of the language data that is active when the call is
			// made.
			UIText uiText = this.experienceText.Current;
			// The unprefixed tags such as <name> are filled from the status value, while the
			// combatant uses the "combatant"-prefixed tags below. Because "<combatantname>" does
			// not contain "<name>", the two sets cannot overwrite each other in either order.
			uiText.ReplaceContent(status);
			// Every number goes through status.FormatValue, so all three use the status value's
			// own formatting. For example, change 50, oldValue 100 and newValue 150 give three
			// separately formatted numbers. The method does not check that they add up.
			uiText.Replace("<value>", status.FormatValue(change));
			uiText.Replace("<oldvalue>", status.FormatValue(oldValue));
			uiText.Replace("<newvalue>", status.FormatValue(newValue));
			// The tag names are passed explicitly so the combatant's data lands in the prefixed
			// tags. The custom content tags end with "=" because a KEY and closing bracket follow
			// in the template.
			uiText.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>", "<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
										"<combatanttypename>", "<combatanttypeshortname>", "<combatanttypedescription>", "<combatanttypeicon>", "<combatanttypecustomcontent=");
			// These are the combatant's level tags, with the same null handling as in GetGainText,
			// so a null combatant leaves them empty.
			uiText.Replace("<level>", combatant != null ? combatant.Status.LevelFormatted : "");
			uiText.Replace("<classlevel>", combatant != null ? combatant.Class.LevelFormatted : "");

			// The result is a plain string, matching the expGains parameter of GetGainText.
			return uiText.Text;
		}

		/// <summary>
		/// Gets the the normal SV text for the single combatat gains text.
		/// </summary>
		/// <returns>The status value text.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="status">Status to change.</param>
		/// <param name="change">Value change.</param>
		/// <param name="oldValue">Old value.</param>
		/// <param name="newValue">New value.</param>
		/// <param name="oldBaseValue">Old base value.</param>
		/// <param name="newBaseValue">New base value.</param>
		public virtual string GetNormalStatusValueText(Combatant combatant, StatusValueSetting status, int change, int oldValue, int newValue,
																				int oldBaseValue, int newBaseValue)
		{
			// As with experience, a hidden status value yields "" before any replacement.
			if (status.hidden)
			{
				return "";
			}
			// This template is separate from experienceText, so normal status values can be worded
			// differently.
			UIText uiText = this.normalSVText.Current;
			uiText.ReplaceContent(status);
			// The value change and the old and new values are formatted with the status value's
			// own formatting, as in GetExperienceText.
			uiText.Replace("<value>", status.FormatValue(change));
			uiText.Replace("<oldvalue>", status.FormatValue(oldValue));
			uiText.Replace("<newvalue>", status.FormatValue(newValue));
			// The old and new base values are filled only here; the experience text has no base
			// value tags.
			uiText.Replace("<oldbase>", status.FormatValue(oldBaseValue));
			uiText.Replace("<newbase>", status.FormatValue(newBaseValue));
			// The combatant fills only the prefixed tags, leaving the status value's unprefixed
			// <name> tags set above untouched.
			uiText.ReplaceContent(combatant, "<combatantname>", "<combatantshortname>", "<combatantdescription>", "<combatanticon>", "<combatantcustomcontent=",
										"<combatanttypename>", "<combatanttypeshortname>", "<combatanttypedescription>", "<combatanttypeicon>", "<combatanttypecustomcontent=");
			// The level and class level tags resolve to "" when the combatant is null.
			uiText.Replace("<level>", combatant != null ? combatant.Status.LevelFormatted : "");
			uiText.Replace("<classlevel>", combatant != null ? combatant.Class.LevelFormatted : "");

			// The returned string matches the statusValueGains parameter of GetGainText.
			return uiText.Text;
		}
	}
}
