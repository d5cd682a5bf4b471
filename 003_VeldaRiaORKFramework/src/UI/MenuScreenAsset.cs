using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
    /// <summary>
    /// Menu screen asset.
    /// </summary>
    public class MenuScreenAsset : MakinomGenericAsset<MenuScreen>
    {
        public MenuScreenAsset()
        {
        }

        /// <summary>
        /// The name of the data for this asset.
        /// </summary>
        public override string DataName
        {
            // Display name for the data kept in this asset.
            get
            {
                return "Menu Screen";
            }
        }
    }
}
