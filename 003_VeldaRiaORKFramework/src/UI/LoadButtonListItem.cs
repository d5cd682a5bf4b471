using System;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Calls the load menu screen.
	/// <br/>Uses the load menu defined in the save game settings.
	/// </summary>
	[EditorSettingInfo("Load", "Calls the load menu defined in the save game settings.")]
	public class LoadButtonListItem : BaseButtonListItem
	{
		/// <summary>
		/// The menu screen is closed before opening the load menu.
		/// </summary>
		[EditorHelp("Close Screen", "The menu screen is closed before opening the load menu.")]
		public bool closeScreen = false;
		
		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return "Load";
		}
		
		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override void Selected(MenuScreen origin)
		{
			// Closing happens first, so the origin is hidden while the load menu is open.
			if (this.closeScreen) origin.Close();
			
			// Backing out of the load menu shows the origin screen again, even when closeScreen is
			// set.
			Maki.SaveGameSettings.loadMenu.Show(new Notify(origin.Show), null, origin.InputID);
		}
	}
}
