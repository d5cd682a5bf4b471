using System;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Closes the menu screen.
	/// </summary>
	[EditorSettingInfo("Close", "Closes this menu screen.")]
	public class CloseGameButtonListItem : BaseButtonListItem
	{
		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override void Selected(MenuScreen origin)
		{
			// Only the origin screen is closed; nothing else is opened afterwards.
			origin.Close();
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return "Close";
		}
	}
}
