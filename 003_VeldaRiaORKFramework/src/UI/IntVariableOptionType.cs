/*
 * Binds a global int variable to a stepped integer input bounded by minValue and maxValue.
 * GetContent sets up the input with the limits, the step valueChange and the loop setting, then
 * seeds it with currentValue; UpdateContent later only refreshes the shown value. GetValue and
 * SetValue read and write the variable by variableKey, and GetInputValue takes the edited value
 * from the input.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Options: Changes a global int variable.
    /// </summary>
    [EditorSettingInfo("Int Variable", 
        "Changes a global int variable.", 
        listName = "Variable/Int Variable")]
    public class IntVariableOptionType : BaseValueOptionType<int>
    {
        #region Attributes

        [EditorHelp("Variable Key", "Define the key of the variable.", "")] 
        [EditorLabel("Variable Text Codes:\n" +
                      "<value> = current value, <min> = minimum value, <max> = maximum value\n" +
                      "<startvalue> = original value, <change> = change to start value")] //text codes
        [EditorWidth(true)]
        [EditorInfo(isVariableField = true)]
        public string variableKey = "";

        /// <summary>
        /// With a range of 0 to 100 and a step of 1, increasing at 100 wraps to 0 and decreasing at
        /// 0 wraps to 100.
        /// </summary>
        [EditorHelp("Loop", "Loop the value input.\nDecreasing at the minimum value will set to maximum value, increasing at the maximum value will set to minimum value.")]
        public bool loop = false;

        [EditorHelp("Minimum Value", "The minimum value (lower limit) of the field.", "")] 
        [EditorSeparator]
        public int minValue = 0;

        [EditorHelp("Maximum Value", "The maximum value (upper limit) of the field.", "")]
        public int maxValue = 100;

        /// <summary>
        /// Integer step per input; a step of 5 from 0 gives 5, then 10, and so on.
        /// </summary>
        [EditorHelp("Value Change", "The value that will be added/subtracted from the field per input.", "")]
        public int valueChange = 1;

        #endregion Attributes

        #region Override Methods

        public override string ToString()
        {
            return "Int Variable (" + this.variableKey + ")";
        }

        public override UIInputContent GetContent(OptionsMenu menu)
        {
            var input = this.CreateContent<UIIntInputContent>();
            
            // Limits and step are applied only here, so edits to them affect inputs created
            // afterwards, not one already shown.
            input.InitValue(this.currentValue, this.minValue, this.maxValue, this.valueChange);
            input.LoopHorizontal = this.loop;
            return input;
        }

        public override void UpdateContent(OptionsMenu menu, UIInputContent input)
        {
            base.UpdateContent(menu, input); //this will update the text and images, as well as hidden

            UIIntInputContent content = input as UIIntInputContent;
            if (content != null)
                content.Value = this.currentValue;
        }

        protected override int GetValue()
        {
            return Maki.Game.Variables.GetInt(this.variableKey);
        }

        protected override void SetValue()
        {
            Maki.Game.Variables.Set(this.variableKey, this.currentValue);
        }

        /// <summary>
        /// Keeps currentValue when the input is not an integer input.
        /// </summary>
        protected override int GetInputValue(UIInputContent input)
        {
            var content = input as UIIntInputContent;
            if (content != null)
                return content.Value;
            return this.currentValue;
        }
        #endregion Override Methods

        #region Long-Term Saving

        /// <summary>
        /// The "IntVariable:" prefix keeps this option's saved value apart from the dropdown
        /// variant, which uses "IntVariableDropdown:" for the same key.
        /// </summary>
        public override string SaveKey
        {
            get { return "IntVariable:" + this.variableKey; }
        }

        #endregion Long-Term Saving
    }
}
