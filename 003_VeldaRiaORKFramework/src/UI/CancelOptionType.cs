/*
 * Provides an options-menu button that discards option changes not yet accepted and, when close is
 * set, also closes the menu. It reports itself as a button that cannot be reset, and it builds a
 * plain button input.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Options: Cancel button.
    /// </summary>
    [EditorSettingInfo("Cancel", 
        "Resets the changes that where made to options.\n" +
        "Only resets changes that where not yet accepted.", 
        listName = "Button/Cancel")]
    public class CancelOptionType : BaseOptionType
    {
        #region Attributes

        [EditorHelp("Close Menu", "Accepting closes the options menu.")]
        public bool close = true;

        #endregion Attributes

        #region Override Methods

        public override string ToString()
        {
            return this.close ? "Cancel (Close)" : "Cancel";
        }

        public override bool CanReset
        {
            get { return false; }
        }

        public override bool IsButton
        {
            get { return true; }
        }

        public override UIInputContent GetContent(OptionsMenu menu)
        {
            return this.CreateContent<UIButtonInputContent>();
        }

        /// <summary>
        /// Resets first and then closes; the flag passed to ResetChanges is true only when the menu
        /// stays open.
        /// </summary>
        public override void UseButton(OptionsMenu menu, UIInputContent input)
        {
            menu.ResetChanges(!this.close);
            if(this.close)
                menu.Close();
        }

        #endregion Override Methods
    }
}
