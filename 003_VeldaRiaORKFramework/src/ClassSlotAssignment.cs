using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	//--------------------
	// class slot assignment
	//--------------------
	/// <summary>
	/// Equips a selected class on a selected class slot.
	/// </summary>
	public class ClassSlotAssignment : BaseData
	{
		[EditorHelp("Class Slot", "Select the class slot that will be used.", "")]
		public AssetSelection<ClassSlotAsset> classSlot = new AssetSelection<ClassSlotAsset>();
		[EditorHelp("Class", "Select the class that will be equipped on the class slot (must be available to the combatant).\nSelect the 'None' class to unequip the slot (i.e. not equip a class).", "")]
		[EditorCondition("classSlot.HasAsset", true), EditorEndCondition()]
		public AssetSelection<ClassAsset> equipClass = new AssetSelection<ClassAsset>();

		
		public override string ToString()
		{
			return this.classSlot.ToString() + " = " + this.equipClass.ToString();
		}
		 
		/// <summary>
		/// Uses the assignment on a specified combatant, taking the settings into account.
		/// </summary>
		/// <param name="combatant">Combatant the instance is used on.</param>
		public virtual void Use(Combatant combatant)
		{
			// An unset class slot makes the whole call do nothing.
			if (combatant != null && this.classSlot.StoredAsset != null)
			{
				// The 'None' class empties the slot; whether that is allowed depends on the slot's
				// own rules.
				if (this.equipClass.StoredAsset != null)
				{
					combatant.Class.EquipAccess(this.classSlot.StoredAsset.Settings, this.equipClass.StoredAsset.Settings);
				}
				else
				{
					combatant.Class.UnequipAccess(this.classSlot.StoredAsset.Settings);
				}
			}
		}
	}
}
