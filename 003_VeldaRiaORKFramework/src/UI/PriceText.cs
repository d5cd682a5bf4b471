/*
 * Turns a currency and an integer price into display text. GetText picks one of three language
 * texts: a special text for a price of 1 or 0 when that text is enabled, and otherwise the general
 * one. It then fills in the currency's content tags, the formatted price and the raw price value.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
    public class PriceText : BaseData
    {
        /// <summary>
        /// Used only when usePriceZeroText is true and the price is exactly 0.
        /// </summary>
        [EditorHelp("Price Text (0)", "The price text used to display prices of 0 in info texts.", "")]
        [EditorFoldout("Price Text (0)", "The price text used to display prices of 0 in info texts.", "")]
        [EditorEndFoldout]
        [EditorLabel("<price> = price\nCurrency:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorCondition("usePriceZeroText", true), EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("PriceZero")]
        public LanguageData<TextContent> priceTextZero;
        /// <summary>
        /// Used only when usePriceOneText is true and the price is exactly 1.
        /// </summary>
        [EditorHelp("Price Text (1)", "The price text used to display prices of 1 in info texts.", "")]
        [EditorFoldout("Price Text (1)", "The price text used to display prices of 1 in info texts.", "")]
        [EditorEndFoldout]
        [EditorLabel("<price> = price\nCurrency:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorCondition("usePriceOneText", true), EditorEndCondition]
        [EditorAutoInit]
        [EditorLanguageExport("PriceOne")]
        public LanguageData<TextContent> priceTextOne;
        [EditorHelp("Use Price 0 Text", "Use a different text when displaying prices of 0.", "")]
        public bool usePriceZeroText = false;
        [EditorHelp("Use Price 1 Text", "Use a different text when displaying prices of 1.", "")]
        public bool usePriceOneText = false;
        /// <summary>
        /// Fallback for every price that no enabled special text claims, including 0 and 1 when
        /// their flags are off.
        /// </summary>
        [EditorHelp("Price Text", "The price text used to display prices in info texts.", "")]
        [EditorFoldout("Price Text", "The price text used to display prices in info texts.", "")]
        [EditorEndFoldout]
        [EditorLabel("<price> = price (formatted), <pricevalue> = price value (unformatted)\nCurrency:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        [EditorLanguageExport("Price")]
        public LanguageData<TextContent> priceText = new LanguageData<TextContent>("<price>");

        public PriceText()
        {
            
        }

        /// <summary>
        /// With usePriceOneText true, a price of 1 uses priceTextOne; with it false, a price of 1
        /// falls through to priceText. A price of 0 uses priceTextZero only when usePriceZeroText
        /// is true, and the two checks never both match because a price cannot be both 0 and 1.
        /// </summary>
        public string GetText(Currency currency, int price)
        {
            UIText priceText = null;

            if (this.usePriceOneText && price == 1)
            {
                priceText = this.priceTextOne.Current;
            }
            else if (this.usePriceZeroText && price == 0)
            {
                priceText = this.priceTextZero.Current;
            }
            else
            {
                priceText = this.priceText.Current;
            }

            // A null text yields an empty string instead of an exception.
            if (priceText != null)
            {
                priceText.ReplaceContent(currency);
                // <price> gets the currency's own formatting, while <pricevalue> gets the plain
                // integer, e.g. 1500 becomes "1500". Both tags are replaced in whichever of the
                // three texts was chosen, not only in the general one.
                priceText.Replace("<price>", currency.FormatQuantity(price));
                priceText.Replace("<pricevalue>", price.ToString());
            }

            return priceText != null ? priceText.Text : "";
        }
    }
}
