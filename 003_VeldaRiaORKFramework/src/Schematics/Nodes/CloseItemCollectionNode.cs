namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	/// <summary>
	/// Close item collection node.
	/// </summary>
	[EditorHelp("Close Item Collection", "Closes the item collection or item box dialogue (if open).")]
	[NodeInfo(new string[2] { "UI/Dialogue", "Inventory/Inventory" })]
	public class CloseItemCollectionNode : BaseSchematicNode
	{
		/// <summary>
		/// Close the item box instead of the item collection.
		/// </summary>
		[EditorHelp("Close Item Box", "Close the item box dialogue instead of the item collection dialogue.")]
		public bool itemBox = false;

		/// <summary>
		/// Accept the item collection.
		/// </summary>
		[EditorHelp("Accept Collection", "Accept collecting the item.\n" +
			"If disabled, the item collection is canceled.\n" +
			"Only used if the item collection dialogue uses 'Allow Choice'.")]

		[EditorCondition("itemBox", false)]
		[EditorEndCondition]
		public bool accept = false;


		/// <summary>
		/// Initializes a new instance of the <see cref="CloseItemCollectionNode"/> class.
		/// </summary>
		public CloseItemCollectionNode()
			: base()
		{
			
		}

		/// <summary>
		/// Execute the specified schematic.
		/// </summary>
		/// <param name="schematic">Schematic.</param>
		public override void Execute(Schematic schematic)
		{			
			// Only one dialogue is closed; accept is used only for the item collection.
			if (this.itemBox)
			{
				ORK.InventorySettings.itemBoxCollection.Close();
			}
			else
			{
				// false cancels the pickup instead of taking the item.
				ORK.InventorySettings.itemCollection.Close(this.accept);
			}
			
			// Finishes at once, whether or not a dialogue was open.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Gets the node details.
		/// </summary>
		/// <returns>The node details.</returns>
		public override string GetNodeDetails()
		{
			// For the item box the accept flag is not shown, as it has no effect there.
			return this.itemBox ? "Item Box" :
				this.accept ? "Accept Item Collection" : "Cancel Item Collection";
		}
	}
}
