using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Option menu option type.
    /// </summary>
    [EditorSettingInfo("Options Menu", "Opens another options menu.", listName = "Button/Options Menu")]
    public class OptionsMenuOptionType : BaseOptionType
    {
        /// <summary>
        /// The opened options menu.
        /// </summary>
        public OptionsMenu optionsMenu = new OptionsMenu();

        /// <summary>
        /// Closes the main options menu instance.
        /// </summary>
        [EditorHelp("Close Menu", "Closes the options menu.\nReturning from the opened options menu will open the closed options menu again.")]
        public bool close = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.OptionsMenuOptionType"/> class.
        /// </summary>
        public OptionsMenuOptionType()
        {

        }

        /// <summary>
        /// Returns a string that represents the current <see cref="VeldaRia.ORKFramework.UI.OptionsMenuOptionType"/>.
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            return this.close ? "Options Menu (Close)" : "Options Menu";
        }

        /// <summary>
        /// Indicates if the value of the content can reset.
        /// </summary>
        /// <value><c>true</c> if can reset; otherwise, <c>false</c>.</value>
        public override bool CanReset
        {
            get
            {
                // Opening a menu holds no value, so the menu's reset never affects this entry.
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
            // With close set, the current menu is closed and handed the target menu, so leaving
            // the target brings this menu back; otherwise the target opens on top of it.
            if (this.close == true)
            {
                menu.Close(this.optionsMenu);
            }
            else
            {
                // The current menu is passed as the parent of the opened menu.
                this.optionsMenu.Show(menu);                
            }            
        }
    }
}
