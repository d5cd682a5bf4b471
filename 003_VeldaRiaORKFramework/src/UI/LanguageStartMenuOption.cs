/*
 * Opens a language selection dialogue from the start menu.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Language start menu option.
	/// </summary>
	[EditorSettingInfo("Language", "Shows a language selection dialogue.")]
	public class LanguageStartMenuOption : BaseStartMenuOption
	{
		[EditorFoldout("Language Dialogue", "Define the language selection dialogue."), 
			EditorEndFoldout]
		public LanguageControl languageMenu = new LanguageControl();
		
		public LanguageStartMenuOption()
		{
		}
		
		public LanguageStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Language";
		}
		
		public override void Use()
		{
			// Both Notify callbacks given to the dialogue point at ORK.StartMenu.menu.Show, so
			// whichever of the two the dialogue invokes, control goes back to the start menu.
			this.languageMenu.Show(new Notify(ORK.StartMenu.menu.Show), 
			                       new Notify(ORK.StartMenu.menu.Show), 
			                       Maki.Control.InputID);
		}
	}
}
