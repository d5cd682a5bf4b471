/*
 * Exposes the game's save confirmation setting as a bool input, reading and writing
 * Maki.Game.SaveConfirmation rather than a named variable. GetContent and UpdateContent show
 * currentValue on the input, GetInputValue reads the chosen value back, and SetValue applies it.
 * With no configurable fields, every instance targets the same setting and saves under one fixed
 * key.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Options: Manages the global bool variable used for the global save confirmation.
    /// </summary>
    [EditorSettingInfo("Save Confirmation", 
        "Show the save question dialogue to confirm saving.\n" +
        "Only used if using the save question dialogue is enabled.", 
        listName = "Settings/Save Confirmation")]
    public class SaveConfirmationOptionType : BaseValueOptionType<bool>
    {
        public override string ToString()
        {
            return "Save Confirmation";
        }

        public override UIInputContent GetContent(OptionsMenu menu)
        {
            var input = this.CreateContent<UIBoolInputContent>();
            
            input.InitValue(this.currentValue);
            return input;
        }

        public override void UpdateContent(OptionsMenu menu, UIInputContent input)
        {
            base.UpdateContent(menu, input); //this will update the text and images, as well as hidden

            UIBoolInputContent content = input as UIBoolInputContent;
            if (content != null)
                content.Value = this.currentValue;
        }

        protected override bool GetValue()
        {
            return Maki.Game.SaveConfirmation;
        }

        protected override void SetValue()
        {
            Maki.Game.SaveConfirmation = this.currentValue;
        }

        /// <summary>
        /// A non-bool input leaves currentValue unchanged.
        /// </summary>
        protected override bool GetInputValue(UIInputContent input)
        {
            var content = input as UIBoolInputContent;
            if (content != null)
                return content.Value;
            return this.currentValue;
        }

        /// <summary>
        /// A fixed key, as there is no variable key to tell instances apart.
        /// </summary>
        public override string SaveKey
        {
            get { return "SaveConfirmation"; }
        }
    }
}
