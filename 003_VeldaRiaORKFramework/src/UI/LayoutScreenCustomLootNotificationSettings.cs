/*
 * Editor-configured settings for one custom loot notification on a layout screen: its display
 * order, wait and delay timing, loot display, background boxes and custom loot entries.
 * GetCustomLoot filters the configured entries through their own checks and turns each passing
 * entry into a shortcut for display.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;


namespace VeldaRia.ORKFramework.UI
{
    public class LayoutScreenCustomLootNotificationSettings : BaseData
    {
        /// <summary>
        /// The editor limits this to 1 to 3, and the default of 3 places a new notification last.
        /// </summary>
        [EditorHelp("Display Index", "Defines in which order the different notifications will be dispalyed:\n" +
            "1: First\n" +
            "2: Second\n" +
            "3: Third")]
        [EditorLimit(1, 3)]
        public int				displayIndex = 3;
        [EditorHelp("Wait", "Wait for this notification to close before displaying the next notification.")]
        public bool				wait = false;
        [EditorHelp("Delay (s)", "The time in seconds showing the first loot UI box will be delayed.")]
        [EditorSeparator]
        public float			delay = 0;
        [EditorHelp("Add Delay", "The delay will be counted after the previous notification.\n" +
            "If disabled, the delay is counted after showing the layout screen.")]
        [EditorIndent]
        public bool				addDelay = true;
        [EditorHelp("Time Between (s)", "The time in seconds between displaying two loot UI boxes.")]
        public float			timeBetween = 0;
        [EditorSeparator]
        [EditorTitleLabel("Display Settings")]
        public LayoutScreenLootDisplaySettings loot = new LayoutScreenLootDisplaySettings();
        /// <summary>
        /// Both arrays start empty rather than null, so the loop in GetCustomLoot needs no null
        /// check on the array itself.
        /// </summary>
        [EditorSeparator]
        [EditorArray(
            "Add UI Background", "Adds a UI background.",
            "Remove", "Removes this UI background.",
            isCopy = true, isMove = true,
            foldout = true,
            foldoutText = new string[] {
                "UI Background",
                "Select the background and UI layer it'll be displayed on.",
                ""
            })]
        public UIBackgroundSettings[] background = new UIBackgroundSettings[0];
        [EditorSeparator]
        [EditorArray(
            "Add Custom Loot", "Adds a custom loot.",
            "Remove", "Removes this custom loot.",
            isCopy = true, isMove = true,
            foldout = true,
            foldoutText = new string[] {
                "Custom Loot",
                "Define the content and conditions of the custom loot.\n" +
                    "Please note that custom loot is only displayed and doesn't change anything.",
                ""
            })]
        public CustomLootSettings[] customLoot = new CustomLootSettings[0];


        public LayoutScreenCustomLootNotificationSettings()
        {
        }


        /// <summary>
        /// Builds a new list on every call, keeps entries in array order and skips those whose
        /// Check fails. An empty customLoot array gives an empty list, never null. For example,
        /// with three entries where only the second passes, the result holds one shortcut created
        /// from that second entry.
        /// </summary>
        public List<CustomLootShortcut> GetCustomLoot()
        {
            List<CustomLootShortcut> list = new List<CustomLootShortcut>();
            for (int i = 0; i < this.customLoot.Length; ++i)
            {
                if (this.customLoot[i].Check())
                {
                    list.Add(this.customLoot[i].Create());
                }
            }
            return list;
        }
    }
}
