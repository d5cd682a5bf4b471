using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Generic toggle option type.
    /// </summary>
    public abstract class GenericToggleOptionType<T> : BaseValueOptionType<bool>
    {
        /// <summary>
        /// The enabled value for settings.
        /// </summary>
        [EditorHelp("Enabled Value", "Define the value that will be used when the toggle is enabled.")]
        public T enabledValue = default(T);
        /// <summary>
        /// The disabled value for settings.
        /// </summary>
        [EditorHelp("Disabled Value", "Define the value that will be used when the toggle is disabled.")]
        public T disabledValue = default(T);

        /// <summary>
        /// Gets the content of the input.
        /// </summary>
        /// <returns>Content of the input.</returns>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override UIInputContent GetContent(OptionsMenu menu)
        {
            UIBoolInputContent content = CreateContent<UIBoolInputContent>();
            // The toggle shows currentValue, which InitialValue or LoadGame must set first.
            content.InitValue(this.currentValue);
            return content;
        }

        /// <summary>
        /// Updates the content of the input.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        /// <param name="input">Content of the input.</param>
        public override void UpdateContent(OptionsMenu menu, UIInputContent input)
        {
            base.UpdateContent(menu, input);

            // Inputs of other types are left alone instead of throwing.
            UIBoolInputContent boolInput = input as UIBoolInputContent;
            if (boolInput != null)
            {
                boolInput.Value = this.currentValue;
            }
        }

        /// <summary>
        /// Gets the value from UIInputContent.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="input">Input.</param>
        protected override bool GetInputValue(UIInputContent input)
        {
            UIBoolInputContent boolInput = input as UIBoolInputContent;
            if (boolInput != null)
            {
                return boolInput.Value;
            }

            // Inputs that are not toggles keep the current value unchanged.
            return this.currentValue;
        }
    }
}
