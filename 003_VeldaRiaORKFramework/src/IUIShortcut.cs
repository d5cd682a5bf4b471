using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface of shortcuts that have UI settings (e.g. the UI prefabs of their UI keys used by HUDs).
	/// </summary>
	public interface IUIShortcut
	{
		/// <summary>
		/// Gets the UI settings of the shortcut.
		/// </summary>
		/// <returns>The UI settings.</returns>
		UIShortcutSettings GetUISettings();
	}
}
