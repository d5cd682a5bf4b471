using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	//an '[System.Serializable]' for the Unity editor to display this script properly
	[System.Serializable]
	/// <summary>
	/// Switch Equipment.
	/// </summary>
	public class SwitchEquipment : BaseData
	{
		// ! serialized members
		[EditorHelp("Equipment Slot", "Select the 1st equipment slot that will be used.", "")]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();

		[EditorHelp("Equipment Slot 2", "Select the 2nd equipment slot that will be used.", "")]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot2 = new AssetSelection<EquipmentSlotAsset>();

		/// <summary>
		/// Creates a new instance of SwitchEquipment.
		/// </summary>
		public SwitchEquipment()
		{
		}

		//! interface
		/// <summary>
		/// Gets the equipment on the 1st equipment slot.
		/// </summary>
		/// <param name="combatant">Combatant the equipment belongs to.</param>
		/// <returns>The equipment on the 1st equipment slot, or null.</returns>
		public EquipShortcut GetEquip(Combatant combatant)
		{
			// An unset slot returns null instead of asking the combatant, so callers must handle
			// null for either slot.
			if(this.equipmentSlot.StoredAsset != null)
			{
				return combatant.Equipment.GetSlot(this.equipmentSlot.StoredAsset.Settings).Equipment;
			}
			return null;
		}
		
		/// <summary>
		/// Gets the equipment on the 2nd equipment slot.
		/// </summary>
		/// <param name="combatant">Combatant the equipment belongs to.</param>
		/// <returns>The equipment on the 2nd equipment slot, or null.</returns>
		public EquipShortcut GetEquip2(Combatant combatant)
		{
			if(this.equipmentSlot2.StoredAsset != null)
			{
				return combatant.Equipment.GetSlot(this.equipmentSlot2.StoredAsset.Settings).Equipment;
			}
			return null;
		}

        /// <summary>
		/// Unequips the equipment.
		/// </summary>
		/// <param name="combatant">Combatant the equipment belongs to.</param>
		public void Unequip(Combatant combatant)
        {
			// Both slots must be set, otherwise nothing is unequipped; this keeps a
			// half-configured swap from removing gear on only one side.
			if(this.equipmentSlot.StoredAsset != null && this.equipmentSlot2.StoredAsset != null)
			{
				combatant.Equipment.UnequipAccess(this.equipmentSlot.StoredAsset.Settings, combatant, true, true);
				combatant.Equipment.UnequipAccess(this.equipmentSlot2.StoredAsset.Settings, combatant, true, true);
			}
        }
        
		/// <summary>
		/// Equips the equipment.
		/// </summary>
		/// <param name="combatant">Combatant the equipment belongs to.</param>
		/// <param name="equip">Equipment to equip to the 2nd slot.</param>
		/// <param name="equip2">Equipment to equip to the 1st slot.</param>
		public void Equip(Combatant combatant, EquipShortcut equip, EquipShortcut equip2)
		{
			// The pieces are crossed: equip2, taken from the 2nd slot, goes on the 1st slot and
			// equip goes on the 2nd, which performs the swap after Unequip has emptied both.
			if(this.equipmentSlot.StoredAsset != null && this.equipmentSlot2.StoredAsset != null)
			{
				// A null piece leaves its target slot empty, so swapping with an empty slot just
				// moves the other piece.
				if(equip2 != null)
				{
					combatant.Equipment.EquipAccess(this.equipmentSlot.StoredAsset.Settings, equip2, combatant, combatant, true);
				}
				if(equip != null)
				{
					combatant.Equipment.EquipAccess(this.equipmentSlot2.StoredAsset.Settings, equip, combatant, combatant, true);
				}
			}
		}
	}
}
