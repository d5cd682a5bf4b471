using System;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Calls the save menu screen.
	/// <br/>Uses the save menu defined in the save game settings.
	/// </summary>
	[EditorSettingInfo("Save", "Calls the save menu defined in the save game settings.")]
	public class SaveButtonListItem : BaseButtonListItem
	{
		/// <summary>
		/// The menu screen is closed before opening the save menu.
		/// </summary>
		[EditorHelp("Close Screen", "The menu screen is closed before opening the save menu.")]
		public bool closeScreen = false;
		/// <summary>
		/// The save point is closed after saving the game.
		/// <br />If disabled, saving the game returns to the save point choice.
		/// </summary>
		[EditorHelp("Close After Save", "The save point is closed after saving the game.\nIf disabled, saving the game returns to the save point choice.")]
		[EditorCondition("closeScreen", true)]
		[EditorEndCondition]
		public bool closeAfterSave = false;

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return "Save";
		}
		
		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override void Selected(MenuScreen origin)
		{
			// Closing happens first so the origin is hidden while the save menu is open.
			if (this.closeScreen) origin.Close();
			
			// The first callback returns to the origin on cancel. After a save, the origin is
			// skipped only when both closeScreen and closeAfterSave are set.
			Maki.SaveGameSettings.saveMenu.Show(new Notify(origin.Show),
												(this.closeScreen && this.closeAfterSave) ? null : new Notify(origin.Show),
												origin.InputID);
		}
	}
}
