/*
 * Binds a global float variable to a stepped numeric input bounded by minValue and maxValue.
 * GetContent sets up the input with those limits, the step size valueChange, the loop setting and
 * the display format, then seeds it with currentValue. GetValue and SetValue read and write the
 * variable by variableKey, and GetInputValue reads the edited value back from the input.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Options: Changes a global float variable.
    /// </summary>
    [EditorSettingInfo("Float Variable", 
        "Changes a global float variable.", 
        listName = "Variable/Float Variable")]
    public class FloatVariableOptionType : BaseValueOptionType<float>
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
        /// Passed to the input as horizontal looping: with a range of 0 to 100 and a step of 1,
        /// increasing at 100 wraps to 0.
        /// </summary>
        [EditorHelp("Loop", "Loop the value input.\nDecreasing at the minimum value will set to maximum value, increasing at the maximum value will set to minimum value.")]
        public bool loop = false;

        [EditorHelp("Minimum Value", "The minimum value (lower limit) of the field.", "")] 
        [EditorSeparator]
        public float minValue = 0;

        [EditorHelp("Maximum Value", "The maximum value (upper limit) of the field.", "")]
        public float maxValue = 100;

        /// <summary>
        /// Step per input; with the defaults, a value of 50 moves to 51 or 49.
        /// </summary>
        [EditorHelp("Value Change", "The value that will be added/subtracted from the field per input.", "")]
        public float valueChange = 1f;

        [EditorHelp("Formatting", "Define how float values will be formatted when using text codes (<min>, <max>, <value>, <startvalue>, <change>).\n"+
                                  "E.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
        [EditorSeparator] //text codes
        public string formatting = "0.0";

        #endregion Attributes

        #region Override Methods

        public override string ToString()
        {
            return "Float Variable (" + this.variableKey + ")";
        }

        public override UIInputContent GetContent(OptionsMenu menu)
        {
            var input = this.CreateContent<UIFloatInputContent>();
            
            // Limits, step, loop and format are fixed when the content is created. UpdateContent
            // only refreshes the value, so a change to minValue or maxValue takes effect the next
            // time GetContent runs.
            input.InitValue(this.currentValue, this.minValue, this.maxValue, this.valueChange);
            input.LoopHorizontal = this.loop;
            input.Formatting = this.formatting;
            return input;
        }

        public override void UpdateContent(OptionsMenu menu, UIInputContent input)
        {
            base.UpdateContent(menu, input); //this will update the text and images, as well as hidden

            UIFloatInputContent content = input as UIFloatInputContent;
            if (content != null)
                content.Value = this.currentValue;
        }

        protected override float GetValue()
        {
            return Maki.Game.Variables.GetFloat(this.variableKey);
        }

        protected override void SetValue()
        {
            Maki.Game.Variables.Set(this.variableKey, this.currentValue);
        }

        /// <summary>
        /// Falls back to currentValue when the input is not a float input.
        /// </summary>
        protected override float GetInputValue(UIInputContent input)
        {
            var content = input as UIFloatInputContent;
            if (content != null)
                return content.Value;
            return this.currentValue;
        }

        #endregion Override Methods

        #region Long-Term Saving

        /// <summary>
        /// Prefixed with "FloatVariable:", so the same variableKey used by an option of another
        /// type saves under a different key.
        /// </summary>
        public override string SaveKey
        {
            get { return "FloatVariable:" + this.variableKey; }
        }

        #endregion Long-Term Saving
    }
}
