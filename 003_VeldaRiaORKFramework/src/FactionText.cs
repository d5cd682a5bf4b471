/*
 * Holds one faction text as TextContent defined per language.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Faction text.
	/// </summary>
	public class FactionText : BaseData
	{
		[EditorHelp("Text", "Define this faction text.", "")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();
	}
}
