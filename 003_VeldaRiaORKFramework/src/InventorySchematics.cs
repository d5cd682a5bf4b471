namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	/// <summary>
	/// Schematics run only when an item instance is added to or removed from an inventory, not when
	/// a quantity merely changes. The inventory owner, or the group's leader for group inventories,
	/// is the machine and starting object, and the item is local selected data under 'action'.
	/// </summary>
	public class InventorySchematics : BaseData
	{
		/// <summary>
		/// The added schematic asset.
		/// Called when an item has been added to an inventory.
		/// </summary>
		/// <value>The added schematic asset.</value>
		[EditorHelp("Added Schematic", "Select the schematic asset that'll be used when an item has been added to an inventory.\n" +
			"Only used when an item instance is added, not when e.g. only increasing the quantity of an existing instance.\n" +
			"The owner of the inventory is available as 'Machine Object' and 'Starting Object' of the schematic (for 'Group' inventories, using the group's leader).\n" +
			"The item will be available as local selected data via the data key 'action'.", "")]
		public AssetSource<MakinomSchematicAsset> addedSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		
		/// <summary>
		/// The removed schematic asset.
		/// Called when removing an item from an inventory.
		/// </summary>
		/// <value>The removed schematic asset.</value>
		[EditorHelp("Removed Schematic", "Select the schematic asset that'll be used when an item has been removed from an inventory.\n" +
			"Only used when an item instance is removed, not when e.g. only decreasing the quantity.\n" +
			"The owner of the inventory is available as 'Machine Object' and 'Starting Object' of the schematic (for 'Group' inventories, using the group's leader).\n" +
			"The item will be available as local selected data via the data key 'action'.", "")]
		public AssetSource<MakinomSchematicAsset> removedSchematicAsset = new AssetSource<MakinomSchematicAsset>();
	}
}
