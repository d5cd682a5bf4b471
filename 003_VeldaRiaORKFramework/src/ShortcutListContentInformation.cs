using VeldaRia.Makinom;
using System;

namespace VeldaRia.ORKFramework
{
    /// <summary>
    /// Shortcut List Content Information
    /// </summary>
    public class ShortcutListContentInformation : BaseData
    {
        /// <summary>
        /// The index of the list.
        /// </summary>
        [EditorHelp("Shortcut List Index",
            "The index of the shortcut list.\n" +
            "0 is the first list, 1 the second list, etc.")]
        [EditorLimit(0)]
        public int listIndex = 0;

        /// <summary>
        /// The content for the language file.
        /// </summary>
        [EditorLabel("<slotindex> = slot index")]
        public LanguageContentInformation content = new LanguageContentInformation("Slot <slotindex>");
    }
}
