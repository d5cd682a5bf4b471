/*
 * Defines a console type as named language data that carries a text added before each console line
 * and a text added after it. The TextCode attribute registers codes such as <consoletype.name= so
 * other texts can show this type's name, short name, description, icon or custom content. By its
 * help text, the before text comes ahead of the console settings' own before text.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Console type class.
	/// </summary>
	[TextCode(typeof(ConsoleTypeAsset), 
		"Console Type", 
		"<consoletype.", 
		new string[]{"<consoletype.name=", "<consoletype.shortname=", "<consoletype.description=", "<consoletype.icon=",
			"<consoletype.custom guid=\""}, 
		new string[]{"Name", "Short Name", "Description", "Icon", "Custom Content"})]
    [EditorLanguageExport("ConsoleType")]
	public class ConsoleType : BaseLanguageData
	{
		/// <summary>
		/// Before Line Text
		/// </summary>
		[EditorHelp("Before Line Text", "Text added before each console line.\nThis text will be added before the 'Before Line Text' of the console settings.", "")]
		[EditorFoldout("Before Line Text", "Text added before each console line.\nThis text will be added before the 'Before Line Text' of the console settings.", "")]
		[EditorEndFoldout]
		public LanguageData<TextContent> beforeLineText = new LanguageData<TextContent>();
		
		/// <summary>
		/// After Line Text
		/// </summary>
		[EditorHelp("After Line Text", "Text added after each console line.", "")]
		[EditorFoldout("After Line Text", "Text added after each console line.", "")]
		[EditorEndFoldout]
		public LanguageData<TextContent> afterLineText = new LanguageData<TextContent>();
		
		// Leaves both line texts at their empty defaults.
		public ConsoleType()
		{}
		
		// Hands the name to the base language data; the before and after texts stay empty.
		public ConsoleType(string name) : base(name)
		{
		}
		
    }
}
