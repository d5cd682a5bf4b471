/*
 * Sets or clears the new-content flag on every stored good of the shop named by the shop ID, then
 * writes the list back under that ID. No shop data stored under the ID is not an error. The node
 * stores an empty record for it, so after this node runs, data always exists under that ID.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.ORKFramework.UI;

	[EditorHelp("Mark New Shop Content", "Changes a stored shop's items to be marked or unmarked as new content.\nOnly available for shops having 'Save Shop' enabled in the shop's settings.", "")]
	[NodeInfo("UI/Shop")]
	public class MarkNewShopContentNode : BaseSchematicNode
	{
		#region Fields

		[EditorHelp("Shop ID", "The shop ID of the shop.\nA shop ID is used to optionally store contents of a shop in a running game.", "")]
		public StringValue<SchematicObjectSelection> sceneID = new StringValue<SchematicObjectSelection>();

		/// <summary>
		/// Defaults to false, so the node removes the new marks unless it is configured otherwise.
		/// </summary>
		[EditorSeparator]
		[EditorHelp("Mark As New", "If enabled, the shop's content will be marked as new.\nIf disabled, the shop's content will remove any new content marks.", "")]
		public bool markAsNew = false;

		#endregion



		#region Execute

		public override void Execute(Schematic schematic)
		{
			var sceneIDName = this.sceneID.GetValue(schematic);
			var data = ORK.Game.Scene.GetShop(sceneIDName);
			if (data == null)
			{
				// Creates the same empty record as AddToShopNode, with a limit of 0 and no goods.
				// SetShop below persists it.
				data = new ShopData(0.0f, new List<ShopWrapperShortcut>());
			}

			var items = data.Items;
			// Every entry gets the same flag value. Timestamps and all other fields are left
			// unchanged.
			for (int i = 0; i < items.Count; i++)
			{
				items[i].IsNewContent = this.markAsNew;
			}

			data.Items = items;
			// Runs even when nothing changed, which stores data for IDs that had none before.
			ORK.Game.Scene.SetShop(sceneIDName, data);

			schematic.NodeFinished(this.next);
		}

		#endregion



		#region GetNodeDetails
		#pragma warning disable 0108

		public override string GetNodeDetails()
		{
			// The summary appends 'Mark As New' or 'Remove Mark New' to the ID.
			return (this.sceneID + (this.markAsNew ? ": Mark As New" : ": Remove Mark New"));
		}

		#endregion
	}
}
