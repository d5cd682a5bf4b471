using System;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Exits the game and returns to the start menu.
	/// <br />Dispalys the exit game question defined in 'UI > UI Settings' if enabled.
	/// </summary>
	[EditorSettingInfo("Exit Game", "Exits to the start menu or displays the 'Exit Game Question' (defined in 'UI > UI Settings').")]
	public class ExitGameButtonListItem : BaseButtonListItem
	{
		/// <summary>
		/// Show the exit game question (defined in 'UI > UI Settings').
		/// </summary>
		[EditorHelp("Show Exit Question", "Show the exit game question (defined in 'UI > UI Settings').")]
		public bool showExitQuestion = true;
		/// <summary>
		/// Close the application (via 'Application.Quit()') instead of returning
		/// to the start menu.
		/// </summary>
		[EditorHelp("Quit Application", "Close the application (via 'Application.Quit()') instead of returning to the start menu.")]
		public bool quitApplication = false;
		
		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return "Exit Game";
		}

		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override void Selected(MenuScreen origin)
		{
			// When the question is shown, quitting or leaving waits until the player confirms.
			if (this.showExitQuestion)
			{
				Maki.UISettings.exitGameQuestion.Show("", origin.InputID,
					(bool accepted) => 
					{
						if (accepted)
						{
							// The game quits only after acceptance. Declining shows the origin
							// screen again, if it still exists.
							if (this.quitApplication) UnityEngine.Application.Quit();
							else ORK.Game.LoadStartMenuScene();
						}
						else if (origin != null) origin.Show();
					});
			}
			else
			{
				// Without the question, the application quits or the start menu loads at once.
				if (this.quitApplication) UnityEngine.Application.Quit();
				else ORK.Game.LoadStartMenuScene();
			}
		}
	}
}
