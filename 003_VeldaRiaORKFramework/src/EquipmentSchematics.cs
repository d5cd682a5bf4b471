namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	
	/// <summary>
	/// Schematic hooks for the equipment lifecycle. The init schematic runs after the instance is
	/// set up, using the player combatant. The level up, equip and unequip schematics use the
	/// combatant involved. In every case the equipment is local selected data under the 'action'
	/// key.
	/// </summary>
	public class EquipmentSchematics : BaseData
	{
		/// <summary>
		/// The schematic asset the will be used when creating the equipment instance (instance is initialized).
		/// </summary>
		/// <value>The init schematic asset.</value>
		[EditorHelp("Init Schematic", "Select a schematic asset that will be started when creating an instance of an equipment.\n" +
			"The schematic will be performed after the equipment has been initialized, i.e. after setting equipment variables, durability, etc.\n" +
			"The player combatant will be used as 'Machine Object' and 'Starting Object'.\n" +
			"The equipment is available as (local) selected data with the key 'action'.", "")]
		public AssetSource<MakinomSchematicAsset> initSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The schematic asset the will be used when leveling up the equipment.
		/// </summary>
		/// <value>The level up schematic asset.</value>
		[EditorHelp("Level Up Schematic", "Select a schematic asset that will be started when the equipment is leveled up.\n" +
			"The combatant used for leveling up (usually the combatant wearing it) will be used as 'Machine Object' and 'Starting Object'.\n" +
			"The equipment is available as (local) selected data with the key 'action'.", "")]
		public AssetSource<MakinomSchematicAsset> levelUpSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The schematic asset the will be used when equipping the equipment.
		/// </summary>
		/// <value>The equip schematic asset.</value>
		[EditorHelp("Equip Schematic", "Select a schematic asset that will be started when equipping an equipment.\n" +
			"The combatant the equipment is equipped on will be used as 'Machine Object' and 'Starting Object'.\n" +
			"The equipment is available as (local) selected data with the key 'action'.", "")]
		public AssetSource<MakinomSchematicAsset> equipSchematicAsset = new AssetSource<MakinomSchematicAsset>();

		/// <summary>
		/// The schematic asset the will be used when unequipping the equipment.
		/// </summary>
		/// <value>The unequip schematic asset.</value>
		[EditorHelp("Unequip Schematic", "Select a schematic asset that will be started when unequipping an equipment.\n" +
			"The combatant the equipment is unequipped from will be used as 'Machine Object' and 'Starting Object'.\n" +
			"The equipment is available as (local) selected data with the key 'action'.", "")]
		public AssetSource<MakinomSchematicAsset> unequipSchematicAsset = new AssetSource<MakinomSchematicAsset>();
	}
}
