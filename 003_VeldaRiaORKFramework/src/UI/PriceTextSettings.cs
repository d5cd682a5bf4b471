/*
 * Groups the price texts for buying and selling: a simple PriceText and an AdvancedPriceText for
 * each direction, each edited in its own foldout. GetBuyText and GetSellText pass a currency and
 * price straight to the matching simple text.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
    public class PriceTextSettings : BaseData
    {
        [EditorFoldout("Buy Price Text", "The price text used for buy prices.", "")]
        [EditorEndFoldout]
        public PriceText buyPriceText = new PriceText();
        [EditorFoldout("Sell Price Text", "The price text used for sell prices.", "")]
        [EditorEndFoldout]
        public PriceText sellPriceText = new PriceText();

        /// <summary>
        /// Multi-cost text for buy prices; GetBuyText does not go through it and uses only
        /// buyPriceText.
        /// </summary>
        [EditorFoldout("Advanced Buy Price Text", "The price text used for advanced buy prices.", "")]
        [EditorEndFoldout]
        public AdvancedPriceText advancedBuyPriceText = new AdvancedPriceText();
        [EditorFoldout("Advanced Sell Price Text", "The price text used for advanced sell prices.", "")]
        [EditorEndFoldout]
        public AdvancedPriceText advancedSellPriceText = new AdvancedPriceText();

        public PriceTextSettings()
        {

        }

        /// <summary>
        /// Virtual, so a subclass can change how buy text is produced; the base version simply
        /// returns the result of buyPriceText.GetText.
        /// </summary>
        public virtual string GetBuyText(Currency currency, int price)
        {
            return this.buyPriceText.GetText(currency, price);
        }

        /// <summary>
        /// Mirrors GetBuyText but uses the sell text, so buy and sell prices can be worded and
        /// formatted differently.
        /// </summary>
        public virtual string GetSellText(Currency currency, int price)
        {
            return this.sellPriceText.GetText(currency, price);
        }
    }
}
