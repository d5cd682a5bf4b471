using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Full screen mode toggle option type.
    /// </summary>
    [EditorSettingInfo("Full Screen Mode (Toggle)", "Changes the application's full screen mode between two modes based on a toggle.", listName = "Graphics/Full Screen Mode (Toggle)")]
    public class FullScreenModeToggleOptionType : GenericToggleOptionType<FullScreenMode>
    {
        public FullScreenModeToggleOptionType()
        {
            // Enabled means borderless window and disabled means exclusive full screen; the editor
            // can change both.
            this.enabledValue = FullScreenMode.FullScreenWindow;
            this.disabledValue = FullScreenMode.ExclusiveFullScreen;
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="VeldaRia.ORKFramework.UI.FullScreenModeToggleOptionType"/>.
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            return "Full Screen Mode (Toggle)";
        }
        
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        protected override bool GetValue()
        {
            // Any mode other than enabledValue reads as off, including a windowed mode.
            return Screen.fullScreenMode == this.enabledValue;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        protected override void SetValue()
        {
            // Setting off always applies disabledValue, even if the screen was in a third mode
            // before.
            Screen.fullScreenMode = this.currentValue == true ? this.enabledValue : this.disabledValue;
        }
        
        /// <summary>
        /// Gets the data save key.
        /// </summary>
        /// <value>The save key.</value>
        public override string SaveKey
        {
            get
            {
                return "FullScreenModeToggle";
            }
        }
    }
}
