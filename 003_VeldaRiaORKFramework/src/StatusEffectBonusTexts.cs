/*
 * Holds one localized template used to name a status effect in bonus texts, and it defaults to the
 * plain name. Its label lists only name and type codes, so no change amount is offered for this
 * text.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status effect bonus texts.
	/// </summary>
	public class StatusEffectBonusTexts : BaseData
	{
		[EditorHelp("Status Effect", "The text used to display a status effect.", "")]
		[EditorFoldout("Status Effect Change Text", "The text used to display status effect.", "")]
		[EditorEndFoldout]
		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n"
			+ "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("StatusEffect")]
		public LanguageData<TextContent> statusEffectText
			= new LanguageData<TextContent>("<name>");
	}
}
