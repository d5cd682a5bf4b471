using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Anti aliasing dropdown option type.
    /// </summary>
    [EditorSettingInfo("Anti Aliasing (Dropdown)", "Changes the anti aliasing value based on a dropdown selection.", listName = "Graphics/Anti Aliasing (Dropdown)")]
    public class AntiAliasingDropdownOptionType : GenericDropdownOptionType<int>
    {
        public AntiAliasingDropdownOptionType()
        {
            // Values are MSAA sample counts; 0 turns anti aliasing off.
            option = new GenericDropdownOption<int>[] {
                new GenericDropdownOption<int>(0, "Disabled"),
                new GenericDropdownOption<int>(2, "2x MSAA"),
                new GenericDropdownOption<int>(4, "4x MSAA"),
                new GenericDropdownOption<int>(8, "8x MSAA"),
            };
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="VeldaRia.ORKFramework.UI.AntiAliasingDropdownOptionType"/>.
        /// </summary>
        /// <returns>A string that represents the current instance.</returns>
        public override string ToString()
        {
            return "Anti Aliasing (Dropdown)";
        }
        
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        protected override int GetValue()
        {
            return QualitySettings.antiAliasing;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        protected override void SetValue()
        {
            QualitySettings.antiAliasing = this.currentValue;
        }

        /// <summary>
        /// Gets the index of the current option.
        /// </summary>
        /// <returns>The index.</returns>
        protected override int GetCurrentIndex()
        {
            // A value not in the list, e.g. 16 set elsewhere, shows the first entry, "Disabled",
            // while the real setting stays as it is.
            for (int i = 0; i < option.Length; i++)
            {
                if (option[i].value == this.currentValue)
                {
                    return i;
                }
            }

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
                return "AntiAliasing";
            }
        }
    }
}
