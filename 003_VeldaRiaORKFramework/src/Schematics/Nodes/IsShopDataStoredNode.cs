/*
 * Branches a schematic on whether the game's scene data holds a shop under a given shop ID. A
 * found shop leads to next (Success), and anything else leads to nextFail (Failed).
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
    [EditorHelp("Is Shop Data Stored", 
        "Checks if a shop's data has already been stored (using the shop's 'Shop ID').\n" +
        "A shop only stores data of bought and sold items when 'Save Shop' is enabled in the shop's settings.\n" +
        "If the shop's data has already been stored, 'Success' will be executed, otherwise 'Failed'.", "")]
    [NodeInfo("UI/Shop", "Check/UI")]
    public class IsShopDataStoredNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// sceneID holds the shop ID. Its value is resolved from the running schematic each time
        /// Execute runs, so it can differ between runs.
        /// </summary>
        [EditorHelp("Shop ID", 
            "The shop ID of the shop.\n" +
            "A shop ID is used to optionally store contents of a shop in a running game.", "")]
        public StringValue<SchematicObjectSelection> sceneID = new StringValue<SchematicObjectSelection>();

        public override void Execute(Schematic schematic)
        {
            if (ORK.Game.Scene.GetShop(this.sceneID.GetValue(schematic)) != null)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            // Shows the configured value source, not a resolved ID.
            return sceneID + "";
        }
    }
}
