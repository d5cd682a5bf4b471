using System;

using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// None must stay the default, since Has reports false only for it.
	/// </summary>
	public enum ShortcutHUDContentType
	{
		None,
		ShortcutUI,
		HUD
	}

	//################################
	// Code
	//################################
	public class AddShortcutHUD : BaseData
	{
		[EditorHelp("HUD Type", "Select which HUD content is used:\n- None: No HUD is displayed.\n- Shortcut UI: Add a displayed shortcut's UI setup (identified by a UI key).\n- HUD: Uses a defined HUD.")]
		public ShortcutHUDContentType type = ShortcutHUDContentType.None;

		[EditorHelp("UI Key", "Define the key that identifies the used shortcut UI setup.\nThe shortcut UI setup with a matching key will be used (or the default setup without a key if no matching key is found).")]
		[EditorWidth(true), EditorCondition("type", ShortcutHUDContentType.ShortcutUI), EditorEndCondition]
		public string uiKey = "";

		[EditorHelp("HUD", "HUD added to the main content.\nSelect no HUD to only use the displaying UI's HUD.")]
		[EditorCondition("type", ShortcutHUDContentType.HUD), EditorEndCondition, EditorAutoInit]
		public AssetSelection<HUDAsset> hud;


		/// <summary>
		/// Creates a new instance of AddShortcutHUD class.
		/// </summary>
		public AddShortcutHUD ()
			: base() {
		}


		/// <summary>
		/// Gets a value indicating whether this instance has a HUD.
		/// </summary>
		/// <value><c>true</c> if this instance has a HUD; otherwise, <c>false</c>.</value>
		public virtual bool Has {
			// Both ShortcutUI and HUD count as having a HUD. Only None returns false.
			get { return this.type != ShortcutHUDContentType.None; }
		}


		/// <summary>
		/// Adds the HUD to the given text.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="user">User object.</param>
		/// <param name="shortcut">Shortcut.</param>
		public virtual void Add(UIText text, object user, IUIShortcut shortcut) {
			// If the shortcut is null in ShortcutUI mode, text.hud is left unchanged.
			if (ShortcutHUDContentType.ShortcutUI == this.type) {
				//shortcut UI HUD
				if (shortcut != null) {
					// This picks the shortcut's UI setup by uiKey. Per the help text, the default
					// setup is used when no setup matches the key.
					text.hud = new UIHUD(shortcut.GetUISettings().Get(this.uiKey).Get(), user);
				}
			} else if (ShortcutHUDContentType.HUD == this.type) {
				//hud settings
				text.hud = new UIHUD(this.hud.StoredAsset, user);
			}
		}
	}
}
