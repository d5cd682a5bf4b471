/*
 * Binds a global string variable, named by variableKey, to a text input in the options menu.
 * GetValue reads the variable and SetValue writes currentValue back. GetContent and UpdateContent
 * show currentValue on the input, and GetInputValue takes the typed text. The save key includes
 * the variable key, keeping options on different variables apart.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Options: Changes a global string variable.
    /// </summary>
    [EditorSettingInfo("String Variable", 
        "Changes a global string variable.", 
        listName = "Variable/String Variable")]
    public class StringVariableOptionType : BaseValueOptionType<string>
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
            return "String Variable (" + this.variableKey + ")";
        }

        public override UIInputContent GetContent(OptionsMenu menu)
        {
            var input = this.CreateContent<UIStringInputContent>();
            
            input.InitValue(this.currentValue);
            return input;
        }

        public override void UpdateContent(OptionsMenu menu, UIInputContent input)
        {
            base.UpdateContent(menu, input); //this will update the text and images, as well as hidden

            UIStringInputContent content = input as UIStringInputContent;
            if (content != null)
                content.Value = this.currentValue;
        }

        protected override string GetValue()
        {
            return Maki.Game.Variables.GetString(this.variableKey);
        }

        protected override void SetValue()
        {
            Maki.Game.Variables.Set(this.variableKey, this.currentValue);
        }

        /// <summary>
        /// A non-string input keeps currentValue instead of returning the input's value.
        /// </summary>
        protected override string GetInputValue(UIInputContent input)
        {
            var content = input as UIStringInputContent;
            if (content != null)
                return content.Value;
            return this.currentValue;
        }
        #endregion Override Methods

        #region Long-Term Saving

        /// <summary>
        /// Prefixed with "StringVariable:", so a key "name" saves under "StringVariable:name" and
        /// stays apart from options of other types that use the same key.
        /// </summary>
        public override string SaveKey
        {
            get { return "StringVariable:"+this.variableKey; }
        }

        #endregion Long-Term Saving
    }
}
