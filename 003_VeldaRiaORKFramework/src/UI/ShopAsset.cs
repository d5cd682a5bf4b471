/*
 * Asset class holding ShopSetting data through the generic Makinom asset base.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
    public class ShopAsset : MakinomGenericAsset<ShopSetting>
    {
        public ShopAsset()
        {

        }

        /// <summary>
        /// Overrides the base's data name with the fixed text "Shop".
        /// </summary>
        public override string DataName
        {
            get
            {
                return "Shop";
            }
        }
    }
}
