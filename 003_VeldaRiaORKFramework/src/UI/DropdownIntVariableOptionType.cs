/*
 * Binds a global int variable to a dropdown, where the stored int is the index of the selected
 * entry in optionContent. GetContent builds one entry per configured option from the current
 * language's text and image. GetValue and SetValue read and write the variable by variableKey.
 * UpdateContent and GetInputValue move the index between currentValue and the dropdown input.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Options: Changes an int variable via a dropdown.
    /// </summary>
    [EditorSettingInfo("Int Variable (Dropdown)", 
        "Changes a global int variable based on a dropdown selection.\n" +
        "A dropdown shows a list of options, the selected option's index will be used.", 
        listName = "Variable/Int Variable (Dropdown)")]
    public class DropdownIntVariableOptionType : BaseValueOptionType<int>
    {
        #region Attributes

        [EditorHelp("Variable Key", "Define the key of the variable.", "")] 
        [EditorWidth(true)]
        [EditorInfo(isVariableField = true)]
        public string variableKey = "";

        /// <summary>
        /// Order matters: an entry's position in this array is the int written to the variable, so
        /// moving entries changes which value each one stands for.
        /// </summary>
        [EditorArray("Add Option", "Adds an option to the dropdown.", "", 
            "Remove", "Removes this option.", "",
            isCopy=true, isMove=true, foldout=true, foldoutText=new string[] { "Option", "Define the text and image of the option.", "" })] 
		public LanguageData<TextImageContent>[] optionContent = new LanguageData<TextImageContent>[] { };

        #endregion Attributes

        #region Override Methods

        public override string ToString()
        {
            return "Int Variable Dropdown (" + this.variableKey + ")";
        }

        public override UIInputContent GetContent(OptionsMenu menu)
        {
            var list = new List<IContent>();
            // With three entries, for example, the variable ranges over 0, 1 and 2, one entry per
            // array element in array order.
            for (int i = 0; i < this.optionContent.Length; i++)
            {
                var content = (UIText)this.optionContent[i].Current;
                list.Add(new TooltipContent(content.Text, "", "", content.sprite, content.texture));
            }

            var input = this.CreateContent<UIDropdownInputContent>();
            // currentValue is passed straight through as the selected index, with no clamping to
            // the option count here.
            input.InitValue(this.currentValue, list);
            return input;
        }

        public override void UpdateContent(OptionsMenu menu, UIInputContent input)
        {
            base.UpdateContent(menu, input); //this will update the text and images, as well as hidden

            UIDropdownInputContent content = input as UIDropdownInputContent;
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
        /// Returns the dropdown's selected index, or keeps currentValue when the input is not a
        /// dropdown.
        /// </summary>
        protected override int GetInputValue(UIInputContent input)
        {
            var content = input as UIDropdownInputContent;
            if (content != null)
                return content.Value;
            return this.currentValue;
        }
        #endregion Override Methods

        #region Long-Term Saving

        public override string SaveKey
        {
            get { return "IntVariableDropdown:"+this.variableKey; }
        }

        #endregion Long-Term Saving
    }
}
