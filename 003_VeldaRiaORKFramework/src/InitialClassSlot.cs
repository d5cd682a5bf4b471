/*
 * Adds a configured class slot to a combatant and can equip a chosen class on it. Use first makes
 * the slot available, then adds the class at the set level and equips it into that slot. IsAdded
 * reports whether the combatant already has the slot.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	//--------------------
	// initial class slot
	//--------------------
	/// <summary>
	/// Initial class slot.
	/// </summary>
	public class InitialClassSlot : BaseData, IFoldoutInfo
	{
		[EditorHelp("Class Slot", "Select the class slot that will be added.", "")]
		public AssetSelection<ClassSlotAsset> classSlot = new AssetSelection<ClassSlotAsset>();
		[EditorHelp("Class", "Select the class that will be equipped on the class slot.\nSelect the 'None' class leave the class slot empty.", "")]
		[EditorCondition("classSlot.HasAsset", true)]
		public AssetSelection<ClassAsset> equipClass = new AssetSelection<ClassAsset>();
		/// <summary>
		/// Only shown when a class is selected; EditorLimit keeps the value at 1 or higher.
		/// </summary>
		[EditorHelp("Class Level", "Define the level of the class that will be equipped.\nThe class will be added to the combatant with the defined level.")]
		[EditorLimit(1)]
		[EditorCondition("equipClass.HasAsset", true), EditorEndCondition(2)]
		public int level = 1;

		[EditorHelp("Show Notification", "Show the add notification.", "")]
		[EditorSeparator()]
		public bool showNotification = true;
		[EditorHelp("Show Console", "Show the add text in the console.", "")]
		public bool showConsole = true;
		
		
		public virtual string GetFoldoutInfo()
		{
			// The class name is appended only when a class is selected, giving "slot: class";
			// otherwise only the slot is shown.
			return this.classSlot.ToString() + (this.equipClass.StoredAsset != null ? ": " + this.equipClass.ToString() : "");
		}
		
		public override string ToString()
		{
			return this.classSlot.ToString() + " = " + this.equipClass.ToString();
		}
		
		/// <summary>
		/// Adds the class slot to a specified combatant, taking the settings into account.
		/// </summary>
		/// <param name="combatant">Combatant the instance is used on.</param>
		public virtual void Use(Combatant combatant)
		{
			if (combatant != null && this.classSlot.StoredAsset != null)
			{
				// This runs first, so the slot is available before a class is added and equipped
				// into it; both calls get the same notification and console flags.
				combatant.Class.ChangeSlotAvailableAccess(this.classSlot.StoredAsset.Settings, true, this.showNotification, this.showConsole);
				// With no class selected, the slot is added but left empty.
				if (this.equipClass.StoredAsset != null)
				{
					// The class is added at the configured level before EquipAccess, because
					// EquipAccess takes no level.
					combatant.Class.AddClassAccess(this.equipClass.StoredAsset.Settings, this.level, this.showNotification, this.showConsole);
					combatant.Class.EquipAccess(this.classSlot.StoredAsset.Settings, this.equipClass.StoredAsset.Settings);
				}
			}
		}
		
		public virtual bool IsAdded(Combatant combatant)
		{
			// Returns false when no slot asset is selected; unlike Use, combatant is not checked
			// for null here.
			return this.classSlot.StoredAsset != null && combatant.Class.HasSlot(this.classSlot.StoredAsset.Settings);
		}
	}
}
