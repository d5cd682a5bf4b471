/*
 * Holds the localized templates for describing status value bonuses: negative, positive and
 * no-change texts, plus a flag for whether no-change entries are shown. It mirrors the first four
 * members of ModifierBonusTexts with the same export keys, but has no immunity or factor text.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value bonus texts.
	/// </summary>
	public class StatusValueBonusTexts : BaseData
	{
		/// <summary>
		/// The EditorCondition on noChange also reads this flag, so the zero-change template is
		/// only editable while it is true.
		/// </summary>
		[EditorHelp("Show No Value Change", "Show status values that don't get a bonus.", "")]
		[EditorSeparator]
		public bool showNoValueChange = false;

		/// <summary>
		/// No sign is added by the template, so any minus comes from the &lt;change&gt; value.
		/// &lt;changeabs&gt; gives the value without it.
		/// </summary>
		[EditorHelp("Negative Change", "The text used to display negative value changes.", "")]
		[EditorFoldout("Negative Change Text", "The text used to display negative value changes.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
			+ "<change> = value change, <changeabs> = absolute change (i.e. no negative value)")]
		[EditorLanguageExport("NegativeChange")]
		public LanguageData<TextContent> negativeChange
			= new LanguageData<TextContent>("<name> <change>");

		/// <summary>
		/// The '+' is literal in the template, so a change of 4 reads as the name followed by +4
		/// once it is filled in.
		/// </summary>
		[EditorHelp("Positive Change", "The text used to display positive value changes.", "")]
		[EditorFoldout("Positive Change Text", "The text used to display positive value changes.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
			+ "<change> = value change, <changeabs> = absolute change (i.e. no negative value)")]
		[EditorLanguageExport("PositiveChange")]
		public LanguageData<TextContent> positiveChange
			= new LanguageData<TextContent>("<name> +<change>");

		/// <summary>
		/// The default writes a literal 0 instead of &lt;change&gt;, so a customized template must
		/// add &lt;change&gt; itself if it wants the formatted value.
		/// </summary>
		[EditorHelp("No Value Change", "The text used to display no value changes.", "")]
		[EditorFoldout("No Value Change", "The text used to display no value changes.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
			+ "<change> = value change, <changeabs> = absolute change (i.e. no negative value)")]
		[EditorCondition("showNoValueChange", true)]
		[EditorEndCondition]
		[EditorLanguageExport("NoChange")]
		public LanguageData<TextContent> noChange
			= new LanguageData<TextContent>("<name> 0");
	}
}
