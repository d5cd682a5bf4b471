/*
 * Shortcut loot display settings extended with a selectable UI layout for layout screens.
 */
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class LayoutScreenLootDisplaySettings : ShortcutLootDisplaySettings
	{
		public UILayoutSelection layout = new UILayoutSelection();
	}
}
