/*
 * Holds the localized text templates that describe a modifier's effect on attributes: one each for
 * negative, positive and zero changes, plus an immunity text and a factor text. The class does no
 * replacement itself; it only stores the templates with their placeholder codes and one flag. The
 * flag also controls whether the zero-change template is shown in the editor.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Modifier bonus texts.
	/// </summary>
	public class ModifierBonusTexts : BaseData
	{
		/// <summary>
		/// The EditorCondition on noChange reads this flag, so the zero-change template can only be
		/// edited in the editor while it is true.
		/// </summary>
		[EditorHelp("Show No Value Change", "Show attributes that don't get a bonus.", "")]
		[EditorSeparator]
		public bool showNoValueChange = false;

		/// <summary>
		/// The default template puts no sign before &lt;change&gt;, unlike positiveChange, so any
		/// minus must be part of the value written into &lt;change&gt;. &lt;changeabs&gt; lets a
		/// template show the magnitude alone with its own sign text.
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
		/// The template itself adds a literal '+', so a change of 5 reads as the name followed by
		/// +5 once it is filled in.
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
		/// Only editable while showNoValueChange is true. The default writes a literal 0 instead of
		/// using &lt;change&gt;.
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

		/// <summary>
		/// The label lists only name and type codes, with no change or factor code, matching the
		/// immunity case of a factor of 0.
		/// </summary>
		[EditorHelp("Immunity Text", "The text used to display an immunity due to an attribute factor of 0.", "")]
		[EditorFoldout("Immunity Text", "The text used to display an immunity due to an attribute factor of 0.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("Immunity")]
		public LanguageData<TextContent> immunity
			= new LanguageData<TextContent>("<name> immune");

		/// <summary>
		/// Used for factors other than 1. The default puts a literal 'x' before &lt;factor&gt;, so
		/// a factor shown as 2 reads as the name followed by x2. The export keys here match those
		/// in StatusValueBonusTexts for the first three texts.
		/// </summary>
		[EditorHelp("Factor Value", "The text used to display factor changes other than 1.", "")]
		[EditorFoldout("Factor Value Text", "The text used to display factor changes other than 1.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n"
			+ "<factor> = factor value")]
		[EditorLanguageExport("FactorValue")]
		public LanguageData<TextContent> factorValue
			= new LanguageData<TextContent>("<name> x<factor>");
	}
}
