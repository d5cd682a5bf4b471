using System;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;
using VeldaRia.ORKFramework.UI.Parts;
using UnityEngine.Events;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Calls an options menu.
	/// </summary>
	[EditorSettingInfo("Options Menu", "Calls an options category menu.")]
	public class OptionsMenuButtonListItem : BaseButtonListItem
	{
		/// <summary>
		/// The custom options menu.
		/// </summary>
		[EditorCondition("useCustomMenu", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public OptionsMenu optionsMenu;
		/// <summary>
		/// Closing the options menu will return to this menu screen.
		/// </summary>
		[EditorHelp("Return On Close", "Closing the options menu will return to this menu screen.")]
		public bool returnOnClose = true;
		/// <summary>
		/// Use a custom options menu.
		/// <br />If disabled, the default options menu defined in 'UI >
		/// Option Categories > General Settings' will be used.
		/// </summary>
		[EditorHelp("Use Custom Menu", "Use a custom options menu.\nIf disabled, the default options menu defined in 'UI > Option Categories > General Settings' will be used.")]
		public bool useCustomMenu = false;
		
		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return this.useCustomMenu ? "Options Menu (Custom)" : "Options Menu";
		}
		
		/// <summary>
		/// The button list entry has been selected.
		/// </summary>
		/// <param name="origin">The origin menu screen.</param>
		public override void Selected(MenuScreen origin)
		{
			// When the callback stays null, closing the options menu does not return to the
			// origin.
			Notify onClose = null;
			if (this.returnOnClose)
			{
				onClose = new Notify(() =>
				{
					// The true argument shows the origin screen again after the options menu
					// closes.
					origin.Show(true);
				});
			}
			if (this.useCustomMenu)
			{
				// The custom menu is only initialised in the editor when useCustomMenu is set.
				this.optionsMenu.Show(onClose, origin.InputID);
			}
			else
			{
				ORK.Options.optionsMenu.Show(onClose, origin.InputID);
			}
		}
	}
}
