using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Full screen mode dropdown option type.
    /// </summary>
    [EditorSettingInfo("Full Screen Mode (Dropdown)", "Changes the application's full screen mode based on a dropdown selection.", listName = "Graphics/Full Screen Mode (Dropdown)")]
    public class FullScreenModeDropdownOptionType : GenericDropdownOptionType<FullScreenMode>
    {
        public FullScreenModeDropdownOptionType()
        {
            // Only two modes are offered; a windowed mode set elsewhere shows as the first entry.
            option = new GenericDropdownOption<FullScreenMode>[] {
                new GenericDropdownOption<FullScreenMode>(FullScreenMode.ExclusiveFullScreen, "Full Screen"),
                new GenericDropdownOption<FullScreenMode>(FullScreenMode.FullScreenWindow, "Borderless Window"),
            };
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="VeldaRia.ORKFramework.UI.FullScreenModeDropdownOptionType"/>.
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            return "Full Screen Mode (Dropdown)";
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        protected override FullScreenMode GetValue()
        {
            return Screen.fullScreenMode;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        protected override void SetValue()
        {
            Screen.fullScreenMode = this.currentValue;
        }

        /// <summary>
        /// Gets the index of the current option.
        /// </summary>
        /// <returns>The index.</returns>
        protected override int GetCurrentIndex()
        {
            for (int i = 0; i < option.Length; i++)
            {
                if (option[i].value == this.currentValue)
                {
                    return i;
                }
            }

            // Unlisted modes map to index 0, "Full Screen", in the display only.
            return 0;
        }

        /// <summary>
        /// Gets the data save key.
        /// </summary>
        /// <value>The save key.</value>
        public override string SaveKey
        {
            get
            {
                return "FullScreenMode";
            }
        }
    }
}
