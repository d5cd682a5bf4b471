/*
 * Opens a language-dependent URL in the system browser when the start menu option is accepted.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Open URL with a start menu option.
	/// </summary>
	[EditorSettingInfo("Open URL", "Opens a defined URL using the system's browser.")]
	public class OpenURLStartMenuOption : BaseStartMenuOption
	{
		[EditorHelp("Close Start Menu", "Close the start menu when opening the URL.")]
		public bool closeStartMenu = false;
		[EditorHelp("URL", "Define the URL that will be opened.\nE.g.: https://site.example", "")]
		[EditorFoldout("URL", "Define the URL that will be opened.\nYou can define " +
			"different URLs for different" +
			" languages.")]
		[EditorEndFoldout]
		public LanguageData<TextContent> url = new LanguageData<TextContent>();
		
		public OpenURLStartMenuOption()
		{
		}
		
		public OpenURLStartMenuOption(string name) : base(name)
		{
		}
		
		public override string ToString()
		{
			return "Open URL";
		}
		
		public override bool Accepted()
		{
			// The URL comes from url.Current cast to string and is opened on every accept.
			// closeStartMenu only decides the returned value, and this class gives no Use
			// override.
			Application.OpenURL((string)this.url.Current);
			return (this.closeStartMenu);
		}
	}
}
