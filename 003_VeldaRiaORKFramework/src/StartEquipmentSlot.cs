using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Starts equipment.
	/// </summary>
	public class StartEquipmentSlot : BaseData, IFoldoutInfo
	{
		#region Fields (public)

		/// <summary>
		/// The equipment slot to change the equipment in.
		/// </summary>
		/// <value>The equip slot.</value>
		[EditorHelp("Equipment Slot", "Select the equipment slot that will equip the defined equipment.", "")]
		public AssetSelection<EquipmentSlotAsset> equipSlot = new AssetSelection<EquipmentSlotAsset>();

		/// <summary>
		/// The equipment to equip.
		/// </summary>
		/// <value>The equip.</value>
		[EditorHelp("Equipment", "Select the equipment that will be equipped.", "")]
		[EditorCondition("equipSlot.HasAsset", true)]
		[EditorInfo(blockDataPlusButton = true)]
		public AssetSelection<EquipmentAsset> equip = new AssetSelection<EquipmentAsset>();

		/// <summary>
		/// The level of the equipment.
		/// </summary>
		/// <value>The level.</value>
		[EditorHelp("Level", "Select the level of the equipment.\nIf the level exceeds the maximum level of the equipment, the maximum level is used.", "")]
		[EditorLimit(1, false)]
		[EditorEndCondition]
		public int level = 1;
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new isntance of <see cref="StartEquipmentSlot"/>.
		/// </summary>
		public StartEquipmentSlot()
		{
		}
		#endregion

		#region Functions (public)

		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			// With no slot selected this returns an empty string. With a slot but no equipment it
			// shows just the slot, and otherwise "slot: name", where the name is taken at the
			// configured level.
			return this.equipSlot.StoredAsset != null ? this.equipSlot.ToString() + (this.equip.StoredAsset != null ? ": " + this.equip.StoredAsset.Settings.GetName(this.level) : "") : "";
		}
		#endregion
	}
}
