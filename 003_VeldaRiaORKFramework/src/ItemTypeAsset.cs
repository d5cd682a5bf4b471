/*
 * Binds the generic Makinom asset to ItemType data and returns the fixed data name "Item Type".
 */
namespace VeldaRia.ORKFramework
{
    using VeldaRia.Makinom;
    using UnityEngine;

    public class ItemTypeAsset : VeldaRia.Makinom.MakinomGenericAsset<ItemType>
    {
        public ItemTypeAsset()
        {
        }

        public override string DataName { get { return "Item Type"; } }
    }
}
