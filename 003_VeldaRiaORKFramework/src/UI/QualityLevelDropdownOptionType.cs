using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Quality level dropdown option type.
    /// </summary>
    [EditorSettingInfo("Quality Level (Dropdown)", "Changes the graphics quality level based on a dropdown selection.", listName = "Graphics/Quality Level (Dropdown)")]
    public class QualityLevelDropdownOptionType : BaseValueOptionType<int>
    {
        /// <summary>
        /// Final text used for the dropdown option.
        /// </summary>
        [EditorFoldout("Dropdown Option Text", "Define the text and image of dropdown options representing quality levels.")]
        [EditorEndFoldout]
        [EditorLabel("Quality Level Text Codes:\n<name> = quality level name")]
        public LanguageData<TextImageContent> optionContent = new LanguageData<TextImageContent>(new TextImageContent("<name>"));

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.QualityLevelDropdownOptionType"/> class.
        /// </summary>
        public QualityLevelDropdownOptionType()
        {
            
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="VeldaRia.ORKFramework.UI.QualityLevelDropdownOptionType"/>.
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            return "Quality Level (Dropdown)";
        }

        /// <summary>
        /// Gets the content of the input.
        /// </summary>
        /// <returns>Content of the input.</returns>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override UIInputContent GetContent(OptionsMenu menu)
        {
            List<IContent> contents = new List<IContent>();

            for (int i = 0; i < QualitySettings.names.Length; i++)
            {
                // Current is read again for each level because Replace changes the text it
                // returns.
                UIText content = this.optionContent.Current;
                content.Replace("<name>", QualitySettings.names[i]);

                contents.Add(new TooltipContent(content.Text, "", "", content.sprite, content.texture));
            }

            var dropdownContent = CreateContent<UIDropdownInputContent>();
            // The quality level is used directly as the dropdown index, since entries follow
            // QualitySettings.names in order.
            dropdownContent.InitValue(currentValue, contents);
            return dropdownContent;
        }

        /// <summary>
        /// Updates the content of the input.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        /// <param name="input">Content of the input.</param>
        public override void UpdateContent(OptionsMenu menu, UIInputContent input)
        {
            base.UpdateContent(menu, input);

            UIDropdownInputContent dropdownInput = input as UIDropdownInputContent;
            if (dropdownInput != null)
            {
                dropdownInput.Value = this.currentValue;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        protected override int GetValue()
        {
            return QualitySettings.GetQualityLevel();
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        protected override void SetValue()
        {
            // The level index is passed to Unity unchecked; it has to be within
            // QualitySettings.names.
            QualitySettings.SetQualityLevel(this.currentValue);
        }
        
        /// <summary>
        /// Gets the value from UIInputContent.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="input">Input.</param>
        protected override int GetInputValue(UIInputContent input)
        {
            if (input is UIDropdownInputContent)
            {
                // The dropdown index is taken as the quality level with no range check.
                return ((UIDropdownInputContent)input).Value;
            }

            return this.currentValue;
        }

        /// <summary>
        /// Gets the data save key.
        /// </summary>
        /// <value>The save key.</value>
        public override string SaveKey
        {
            get
            {
                return "QualityLevel";
            }
        }
    }
}
