/*
 * Opens a shop through the inventory access and branches on the outcome. Execute hands OpenShop a
 * callback that finishes the node on next when a transaction happened and on nextFail otherwise,
 * so the schematic only continues once that callback runs. Without a selected shop asset, the node
 * fails at once. GetNextName gives the two slots the labels the editor shows.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Open Shop",
        "Opens a shop.\n" +
        "If the player buys something in the shop, 'Bought Something' is executed, else, 'Bought Nothing'.", "")]
    [NodeInfo("UI/Shop")]
    public class OpenShopNode : BaseSchematicCheckNode
    {
        [EditorHelp("Shop", "Select the shop that will be opened.", "")]
        public AssetSelection<ShopAsset> shop = new AssetSelection<ShopAsset>();

        /// <summary>
        /// Passed to OpenShop as is, including an empty string; in that case the summary leaves the
        /// ID out.
        /// </summary>
        [EditorHelp("Shop ID", 
            "The shop ID of the shop.\n" +
            "A shop ID is used to optionally store contents of a shop in a running game.", "")]
        [EditorWidth(true)]
        [EditorLabel("The shop's shop ID is used to keep track of shop's contents.\n" +
            "If shops share the same ID, their content will also be shared.\n" +
            "The shop ID is used game-wide, i.e. also in different scenes.")]
        public string sceneID = "";

        [EditorHelp("Use Faction", 
            "This shop belongs to a faction and uses the faction's buy/sell price modifiers.\n" + 
            "If disabled, the shop won't belong to a faction and no price modifiers are used.", "")]
        public bool useFaction = false;

        [EditorHelp("Faction", "Select the faction the shop will belong to.", "")]
        [EditorCondition("useFaction", true)]
        [EditorEndCondition]
        public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();

        public override void Execute(Schematic schematic)
        {
            if (shop.StoredAsset != null)
            {
                // Execute doesn't finish the node in this branch; only the callback does. The
                // faction argument is null unless useFaction is on and a faction asset is
                // selected.
                ORK.Access.Inventory.OpenShop(null, 
                    (transactionHappened) => schematic.NodeFinished(transactionHappened ? next : nextFail), 
                    shop.StoredAsset.Settings, 
                    sceneID, useFaction && faction.StoredAsset != null ? faction.StoredAsset.Settings : null, null);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            // For example, a shop with an ID and a faction reads as the shop text, a comma and the
            // ID, then the faction in brackets.
            return shop + (sceneID != "" ? ", " + sceneID : "") + (useFaction ? " (" + faction + ")" : "");
        }

        public override string GetNextName(int index)
        {
            if (index == 0)
            {
                return "Bought Something";
            }
            else if (index == 1)
            {
                return "Bought Nothing";
            }
            // Any other index gets an empty label.
            return "";
        }
    }
}
