using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Data managing available equipment in an equipment slot.
	/// </summary>
	public class AvailableEquipment : BaseData
	{
		/// <summary>
		/// Lazily created presets returned by AllowAll and AllowNone. They are shared and mutable,
		/// so a change made through one caller affects every user.
		/// </summary>
		private static AvailableEquipment AllowAllSetup;
		private static AvailableEquipment AllowNoneSetup;
		
		/// <summary>
		/// Use all slots.
		/// </summary>
		[EditorHelp("All Equipment Slot", "All equipment slots will be available.\nIf disabled, only defined equipment slots will be available.")]
		[EditorFoldout("Available Equipment Slots", "Select the available equipment slots.", "")]
		public bool allSlots;
		/// <summary>
		/// Gets or sets the available equipment slots.
		/// </summary>
		/// <value>
		/// The available equipment slots.
		/// </value>
		[EditorHelp("Equipment Slot", "Select the equipment slot that will be available.")]
		[EditorEndFoldout()]
		[EditorCondition("allSlots", false)]
		[EditorEndCondition()]
		[EditorArray("Add Equipment Slot", "Adds an equipment slot.", "", "Remove", "Remove this equipment slot.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Equipment Slot", "Select the equipment slot that will be used.", "" })]
		public AssetSelection<EquipmentSlotAsset>[] equipSlot;
		/// <summary>
		/// The exclude equipment flag.
		/// </summary>
		[EditorHelp("Exclude Equipment", "The defined equipment can't be equipped.\nIf disabled, the defined equipment can be equipped.", "")]
		[EditorFoldout("Available Equipment", "Select the equipment that can equip.\nAll equipment will be available for selection, not limited to the defined equipment slots.", "")]
		public bool excludeEquipment;
		/// <summary>
		/// The available equipment.
		/// </summary>
		[EditorHelp("Equipment", "Select the equipment that will be available (or excluded).")]
		[EditorEndFoldout()]
		[EditorArray("Add Equipment", "Adds an equipment.", "", "Remove", "Remove this equipment.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Equipment", "Select the equipment that will be used.", "" })]
		public AssetSelection<EquipmentAsset>[] equipment;
		/// <summary>
		/// Exclude the item types.
		/// </summary>
		[EditorHelp("Exclude Item Types", "The defined item types can't be equipped.\nIf disabled, the defined item types can be equipped.", "")]
		[EditorFoldout("Available Item Types", "Select the item types that can equip.\nThis will only allow (or exclude) equipment of the defined item types.", "")]
		public bool excludeItemTypes;
		/// <summary>
		/// The available item types for equipment.
		/// </summary>
		[EditorEndFoldout()]
		[EditorArray("Add Item Type", "Adds an item type.", "", "Remove", "Remove this item type.", "", isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Item Type", "Select the item type that will be used.", "" })]
		public AvailableEquipmentItemType[] itemTypes;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AvailableEquipment"/> class.
		/// </summary>
		public AvailableEquipment()
		{
			// With all slots on and both lists empty in exclude mode, everything is allowed. These
			// defaults are also what AllowAll returns.
			this.allSlots = true;
			this.equipSlot = new AssetSelection<EquipmentSlotAsset>[0];
			this.excludeEquipment = true;
			this.equipment = new AssetSelection<EquipmentAsset>[0];
			this.excludeItemTypes = true;
			this.itemTypes = new AvailableEquipmentItemType[0];
		}
		
		/// <summary>
		/// Sets the data object.
		/// </summary>
		/// <param name="data">The data object.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			// Item types are replaced only when the data holds an "itemType" array. Otherwise they
			// keep what base.SetData or the constructor left.
			if (data.ContainsArray<DataObject>("itemType"))
			{
				DataObject[] itemTypes = data.GetFileArray("itemType");
				this.itemTypes = new AvailableEquipmentItemType[itemTypes.Length];
				for (int i = 0; i < this.itemTypes.Length; i++)
				{
					this.itemTypes[i] = new AvailableEquipmentItemType();
					// Each stored object fills the entry's itemType selection.
					this.itemTypes[i].itemType.SetData(itemTypes[i]);
				}
			}
		}
		
		/// <summary>
		/// Gets the allow all.
		/// </summary>
		/// <value>
		/// The allow all.
		/// </value>
		public static AvailableEquipment AllowAll
		{
			get
			{
				if (AvailableEquipment.AllowAllSetup == null)
				{
					AvailableEquipment.AllowAllSetup = new AvailableEquipment();
				}
				return AvailableEquipment.AllowAllSetup;
			}
		}
		
		/// <summary>
		/// Gets the allow none.
		/// </summary>
		/// <value>
		/// The allow none.
		/// </value>
		public static AvailableEquipment AllowNone
		{
			get
			{
				if (AvailableEquipment.AllowNoneSetup == null)
				{
					// Built from the constructor defaults, with slots limited and both lists in
					// include mode. Because the lists are empty, no slot, equipment or item type
					// matches.
					AvailableEquipment.AllowNoneSetup = new AvailableEquipment();
					AvailableEquipment.AllowNoneSetup.allSlots = false;
					AvailableEquipment.AllowNoneSetup.excludeEquipment 	 = false;
					AvailableEquipment.AllowNoneSetup.excludeItemTypes = false;
				}
				return AvailableEquipment.AllowNoneSetup;
			}
		}
		
		/// <summary>
		/// Checks and setups the available slots references.
		/// </summary>
		/// <param name="slotStatus">The slot status.</param>
		public void CheckAvailableSlots(ref bool[] slotStatus)
		{
			// Only sets entries to true and never clears them, so the caller must pass a cleared
			// array or one it wants to combine with. Slot IDs index the array directly, so its
			// length must exceed the highest listed slot ID.
			if (this.allSlots)
			{
				for (int i = 0; i < slotStatus.Length; i++)
				{
					slotStatus[i] = true;
				}
			}
			else
			{
				for (int i = 0; i < this.equipSlot.Length; i++)
				{
					// Unset selections are skipped.
					if (this.equipSlot[i].StoredAsset != null)
						slotStatus[this.equipSlot[i].StoredAsset.Settings.ID] = true;
				}
			}
		}
		
		/// <summary>
		/// Determines whether the specified equipment slot is available.
		/// </summary>
		/// <param name="equipmentSlot">The equipment slot.</param>
		/// <returns>
		/// <c>true</c> if the specified equipment slot is available; otherwise, <c>false</c>.
		/// </returns>
		public bool IsAvailable(EquipmentSlotSetting equipmentSlot)
		{
			if (this.allSlots)
			{
				return true;
			}
			for (int i = 0; i < this.equipSlot.Length; i++)
			{
				if (this.equipSlot[i].Is(equipmentSlot))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether the specified equipment is equpable.
		/// </summary>
		/// <param name="equipment">The equipment.</param>
		/// <returns>
		/// <c>true</c> if the specified equipment is equipable; otherwise, <c>false</c>.
		/// </returns>
		public bool IsEquipable(Equipment equipment)
		{
			// An explicit equipment entry decides first. Item types are checked only when no
			// listed equipment matched.
			for (int i = 0; i < this.equipment.Length; i++)
			{
				if (this.equipment[i].Is(equipment))
				{
					// For example, with exclude on and the item listed, this returns false
					// whatever its item type.
					return (!this.excludeEquipment);
				}
			}
			// When item types are defined, an unmatched item is allowed only in item type exclude
			// mode.
			if (this.itemTypes.Length > 0)
			{
				for (int i = 0; i < this.itemTypes.Length;i++)
				{
					if (this.itemTypes[i].IsType(equipment))
					{
						return (!this.excludeItemTypes);
					}
				}
				return this.excludeItemTypes;
			}
			// Without item types, exclude mode allows everything unlisted and include mode allows
			// only listed equipment.
			return this.excludeEquipment;
		}
	}
}
