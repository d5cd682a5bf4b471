/*
 * Holds the menu screen settings: a list of menu screen assets, plus whether the previous and next
 * menu keys switch between called screens, those keys (with cursor audio), and backgrounds shown
 * behind every screen. The constructor loads the project before creating the GUID lookup.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for menu screens.
	/// </summary>
	public class MenuScreensSettings : GenericAssetListSettings<MenuScreenAsset, MenuScreen>
	{
		[EditorHelp("Allow Menu Change", "The previous and next menu keys change between the called menu screens.", "")]
		public bool allowMenuChange = false;

		[EditorFoldout("Next Menu Key", "The key to change to the next menu screen.", "")]
		[EditorEndFoldout]
		public AudioInputSelection nextMenuKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		[EditorFoldout("Previous Menu Key", "The key to change to the previous menu screen.", "")]
		[EditorEndFoldout]
		public AudioInputSelection previousMenuKey = new AudioInputSelection(UIBoxAudioType.Cursor);

		/// <summary>
		/// Starts as an empty array, so no general background is shown until one is added.
		/// </summary>
		[EditorArray("Add Background", "Adds a background shown behind every menu screen.", "",
			"Remove", "Removes this background.", "")]
		[EditorFoldout("General Menu Backgrounds", "Backgrounds shown while any menu screen is open.", "")]
		[EditorEndFoldout]
		public UIBackgroundSettings[] generalMenuBG = new UIBackgroundSettings[0];

		public override string Filename
		{
			get { return "Menu Screens"; }
		}

		public MenuScreensSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			// Called after LoadProject, so the lookup is created once the project's entries are
			// loaded.
			this.CreateGUIDLookup();
		}
	}
}
