using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Refresh rate dropdown option type.
    /// </summary>
    [EditorSettingInfo("Refresh Rate (Dropdown)", "Changes the application's refresh rate based on a dropdown selection.\nThe available frequencies are determined by 'Screen.resolutions' (see Unity documentation for details).", listName = "Graphics/Refresh Rate (Dropdown)")]
    public class RefreshRateDropdownOptionType : BaseValueOptionType<int>
    {
        /// <summary>
        /// Final text used for the dropdown option.
        /// </summary>
        [EditorFoldout("Frequency Dropdown Option Text", "Define the text and image of dropdown options representing frequencies.\nUse <value>  to add the refresh rate information.")]
        [EditorEndFoldout]
        [EditorLabel("Resolution Text Codes:\n<value> = refresh rate/frequency value")]
        public LanguageData<TextImageContent> optionContent = new LanguageData<TextImageContent>(new TextImageContent("<value> Hz"));

        /// <summary>
        /// The refesh rates values.
        /// </summary>
        protected List<int> rates = new List<int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.RefreshRateDropdownOptionType"/> class.
        /// </summary>
        public RefreshRateDropdownOptionType()
        {
            
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="VeldaRia.ORKFramework.UI.RefreshRateDropdownOptionType"/>.
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            return "Refresh Rate (Dropdown)";
        }
        
        /// <summary>
        /// Gets the content of the input.
        /// </summary>
        /// <returns>Content of the input.</returns>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override UIInputContent GetContent(OptionsMenu menu)
        {
            List<IContent> contents = new List<IContent>();

            for (int i = 0; i < this.rates.Count; i++)
            {
                // Replace changes the returned text, so optionContent.Current is read again for
                // each rate.
                UIText content = this.optionContent.Current;
                content.Replace("<value>", this.rates[i].ToString());

                contents.Add(new TooltipContent(content.Text, "", "", content.sprite, content.texture));
            }

            var dropdownContent = CreateContent<UIDropdownInputContent>();
            // The dropdown index comes from the sorted rates, not from the rate value, e.g. rates
            // [60, 144] with 144 Hz give index 1.
            dropdownContent.InitValue(GetCurrentIndex(), contents);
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
                dropdownInput.Value = this.GetCurrentIndex();
            }
        }

        /// <summary>
        /// Sets the initial value of the option.
        /// Used to track the initial value when showing the menu.
        /// </summary>
        /// <param name="menu">The options menu the input belongs to.</param>
        public override void InitialValue(OptionsMenu menu)
        {
            // The rate list is rebuilt each time the menu shows, so it follows the current
            // display.
            base.InitialValue(menu);

            /* create list of rate options */
            this.rates.Clear();

            // Several resolutions can share a refresh rate; the set keeps one entry per rate, e.g.
            // 60,60,144 becomes 60,144.
            HashSet<int> hashSet = new HashSet<int>();
            for (int i = 0; i < Screen.resolutions.Length; i++)
            {
                if (hashSet.Contains(Screen.resolutions[i].refreshRate) == false)
                {
                    hashSet.Add(Screen.resolutions[i].refreshRate);
                    this.rates.Add(Screen.resolutions[i].refreshRate);
                }
            }

            // Sorted ascending, so dropdown order matches the rate value order that index lookups
            // rely on.
            this.rates.Sort();
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        protected override int GetValue()
        {
            return Screen.currentResolution.refreshRate;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        protected override void SetValue()
        {
            // Keeps the current size and screen mode and only changes the refresh rate.
            Screen.SetResolution(Screen.width, Screen.height, Screen.fullScreenMode, this.currentValue);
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
                int index = ((UIDropdownInputContent)input).Value;
                // Indices outside the list keep the current rate, e.g. before InitialValue fills
                // the list.
                if (index >= 0 && index < this.rates.Count)
                {
                    return this.rates[index];
                }
            }

            return this.currentValue;
        }

        /// <summary>
        /// Gets the index of the current option.
        /// </summary>
        /// <returns>The index.</returns>
        protected virtual int GetCurrentIndex()
        {
            for (int i = 0; i < this.rates.Count; i++)
            {
                if (this.rates[i] == this.currentValue)
                {
                    return i;
                }
            }

            // A rate not found in the list shows the first entry.
            return 0;
        }

        /// <summary>
        /// Gets the data save key.
        /// </summary>
        /// <value>The save key.</value>
        public override string SaveKey
        {
            get
            {
                return "RefreshRate";
            }
        }
    }
}
