using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut slot content information for the interface creator.
	/// </summary>
	public class ShortcutSlotContentInformation : BaseData
	{
		/// <summary>
		/// The shortcut list index.
		/// </summary>
		[EditorHelp("Shortcut List Index", "The index of the shortcut list.\n" +
			"0 is the first list, 1 the second list, etc.\n" +
			"Use -1 to use for all lists.")]
		[EditorLimit(-1)]
		public int listIndex = -1;

		/// <summary>
		/// The shortcut slot index.
		/// </summary>
		[EditorHelp("Shortcut Slot Index", "The index of the shortcut slot.")]
		[EditorLimit(0)]
		public int index = 0;

		/// <summary>
		/// The content.
		/// </summary>
		[EditorLabel("<slotindex> = slot index")]
		public LanguageContentInformation content = new LanguageContentInformation("Slot <slotindex>");

		/// <summary>
		/// Initializes a new instance of the <see cref="ShortcutSlotContentInformation"/> class.
		/// </summary>
		public ShortcutSlotContentInformation()
		{
		}
	}
}
