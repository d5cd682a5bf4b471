using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Reset key input bindings.
    /// </summary>
    [EditorSettingInfo("Reset Input Bindings", "A button to reset all input bindings to default (i.e. setup in the editor).", listName = "Button/Reset Input Bindings")]
    public class ResetInputBindingsOptionType : BaseOptionType
    {
        /// <summary>
        /// Indicates if the options menu should be closed after reseting.
        /// </summary>
        [EditorHelp("Close Menu", "Closes the options menu.")]
        public bool close = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ResetInputBindingsOptionType"/> class.
        /// </summary>
        public ResetInputBindingsOptionType()
        {

        }

        /// <summary>
        /// Returns a string that represents the current <see cref="VeldaRia.ORKFramework.UI.ResetInputBindingsOptionType"/>.
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            return this.close == true ? "Reset Input Bindings (Close)" : "Reset Input Bindings";
        }

        /// <summary>
        /// Indicates if the value of the content can reset.
        /// </summary>
        /// <value><c>true</c> if can reset; otherwise, <c>false</c>.</value>
        public override bool CanReset
        {
            get
            {
                // Pressing this button acts right away, so there is no value to reset.
                return false;
            }
        }

        /// <summary>
        /// Indicates if the content is a button.
        /// </summary>
        /// <value><c>true</c> if is button; otherwise, <c>false</c>.</value>
        public override bool IsButton
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the content of the input.
        /// </summary>
        /// <returns>Content of the input.</returns>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override UIInputContent GetContent(OptionsMenu menu)
        {
            return CreateContent<UIButtonInputContent>();
        }

        /// <summary>
        /// Use the button content to run an action.
        /// </summary>
        /// <param name="menu">Options menu instance.</param>
        /// <param name="input">Input content instance.</param>
        public override void UseButton(OptionsMenu menu, UIInputContent input)
        {
            /* reset bindings for the menu's input ID */
            ORK.Options.inputRebinding.ResetBindings(menu.InputID);

            // When the menu stays open, current bindings are read again and the menu refreshed so
            // every rebind entry shows the reset keys.
            if (this.close == true)
            {
                menu.Close();
            }
            else
            {
                /* reinitialize current bindings and refresh the options menu */
                ORK.Options.InitCurrentBindings(menu);

                menu.Refresh();
            }
        }
    }
}
