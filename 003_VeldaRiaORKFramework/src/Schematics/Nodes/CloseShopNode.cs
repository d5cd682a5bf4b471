/*
 * Closes shops through the menu system, either all open shops or the one whose settings come from
 * the selected shop asset, after which the schematic always moves on through next.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Close Shop", "Closes a shop or all open shops.", "")]
    [NodeInfo("UI/Shop")]
    public class CloseShopNode : BaseSchematicNode
    {
        [EditorHelp("Close All", 
            "All open shops will be closed.\n" +
            "If disabled, only a selected shop will be closed.", "")]
        public bool all = false;

        [EditorHelp("Shop", "Select the shop that will be closed.", "")]
        [EditorCondition("all", false)]
        [EditorEndCondition]
        public AssetSelection<ShopAsset> shop = new AssetSelection<ShopAsset>();

        public override void Execute(Schematic schematic)
        {
            // With all off and no shop asset selected, nothing is closed, but the node still
            // finishes.
            if (all)
            {
                ORK.Menu.CloseAllShops();
            }
            else if (shop.StoredAsset != null)
            {
                ORK.Menu.CloseShop(shop.StoredAsset.Settings);
            }
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // Concatenating with an empty string turns the selection into its text.
            return all ? "All" : shop + "";
        }
    }
}
