/*
 * Branches on the stored space limit of the shop named by the shop ID. 'Success' runs when the
 * shop data exists and the value check passes on its limit. A missing shop always takes the failed
 * output.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	[EditorHelp("Check Shop Limit", "Checks the space limit of a shop.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("UI/Shop", "Check/UI")]
	public class CheckShopLimitNode : BaseSchematicCheckNode
	{
		#region Fields

		[EditorHelp("Shop ID", "The shop ID of the shop.\nA scshopene ID is used to optionally store contents of a shop in a running game.", "")]
		public StringValue<SchematicObjectSelection> sceneID = new StringValue<SchematicObjectSelection>();

		[EditorSeparator]
		[EditorTitleLabel("Space Limit Check")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();

		#endregion



		#region Execute

		public override void Execute(Schematic schematic)
		{
			// The ID is resolved on every execution, so a variable ID can point at different shops
			// each time.
			var data = ORK.Game.Scene.GetShop(this.sceneID.GetValue(schematic));

			// The short-circuit means the check is never evaluated when no data is stored under
			// the ID.
			if (data != null
				&& this.check.Check(
					data.SpaceLimit,
					schematic))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		#endregion



		#region GetNodeDetails
		#pragma warning disable 0108

		public override string GetNodeDetails()
		{
			// The summary shows the ID followed by the check's own text.
			return (this.sceneID + ": " + this.check);
		}

		#endregion
	}
}
