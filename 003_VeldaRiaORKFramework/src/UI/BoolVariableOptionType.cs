/*
 * Binds a global bool variable, named by variableKey, to a toggle-style bool input in the options
 * menu. GetValue reads the variable and SetValue writes currentValue back to it. GetContent and
 * UpdateContent put currentValue on the input, and GetInputValue takes the chosen value back out.
 * The save key includes variableKey, so options on different variables save under different keys.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Options: Changes a global bool variable.
    /// </summary>
    [EditorSettingInfo("Bool Variable", 
        "Changes a global bool variable.", 
        listName = "Variable/Bool Variable")]
    public class BoolVariableOptionType : BaseValueOptionType<bool>
    {
        #region Attributes

        [EditorHelp("Variable Key", "Define the key of the variable.", "")] 
        [EditorWidth(true)]
        [EditorInfo(isVariableField = true)]
        public string variableKey = "";

        #endregion Attributes

        #region Override Methods

        public override string ToString()
        {
            return "Bool Variable (" + this.variableKey + ")";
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
            return Maki.Game.Variables.GetBool(this.variableKey);
        }

        protected override void SetValue()
        {
            Maki.Game.Variables.Set(this.variableKey, this.currentValue);
        }

        /// <summary>
        /// Falls back to currentValue when the input is not a UIBoolInputContent, so a mismatched
        /// input leaves the value unchanged.
        /// </summary>
        protected override bool GetInputValue(UIInputContent input)
        {
            var content = input as UIBoolInputContent;
            if (content != null)
                return content.Value;
            return this.currentValue;
        }
        #endregion Override Methods

        #region Long-Term Saving

        /// <summary>
        /// Prefixed with "BoolVariable:", so a key "music" saves under "BoolVariable:music" and
        /// cannot collide with an int variable option on the same key, which uses "IntVariable:".
        /// </summary>
        public override string SaveKey
        {
            get { return "BoolVariable:"+this.variableKey; }
        }

        #endregion Long-Term Saving
    }
}
