/*
 * Removes or empties the stored data of the shop named by the shop ID in one call to the scene
 * storage, then continues on 'next'.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	[EditorHelp("Clear Shop Data", "Clears/removes the stored data of a shop (using the shop's 'Shop ID').\nA shop only stores data of bought and sold items when 'Save Shop' is enabled in the shop's settings.", "")]
	[NodeInfo("UI/Shop")]
	public class ClearShopDataNode : BaseSchematicNode
	{
		#region Fields

		/// <summary>
		/// Passed straight to ClearShop together with the ID. It chooses between keeping an empty
		/// stock and removing the stored shop entirely.
		/// </summary>
		[EditorHelp("Empty Shop", "Stores an empty item list.\nIf disabled, the stored shop will be removed, resetting it as if it was never visited by the player.", "")]
		public bool empty = false;

		[EditorHelp("Shop ID", "The shop ID of the shop.\nA shop ID is used to optionally store contents of a shop in a running game.", "")]
		public StringValue<SchematicObjectSelection> sceneID = new StringValue<SchematicObjectSelection>();

		#endregion



		#region Execute

		public override void Execute(Schematic schematic)
		{
			// The ID is resolved at execution time, not when the node is edited.
			ORK.Game.Scene.ClearShop(
				this.sceneID.GetValue(schematic),
				this.empty);

			schematic.NodeFinished(this.next);
		}

		#endregion



		#region GetNodeDetails

		public override string GetNodeDetails()
		{
			// The summary shows 'Clear' when empty is enabled and 'Reset' when it is disabled.
			return (this.sceneID + ": " + (this.empty ? "Clear" : "Reset"));
		}

		#endregion
	}
}
