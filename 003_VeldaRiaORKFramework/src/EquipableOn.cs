using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	//an '[System.Serializable]' for the Unity editor to display this script properly
	[System.Serializable]
	/// <summary>
	/// Setting for the equip type and slot the equipment can be equipped on.
	/// </summary>
	public class EquipableOn : BaseData
	{
		/// <summary>
		/// Creates a new instance of EquipableOn.
		/// </summary>
		public EquipableOn()
		{
			// Defaults to Single with no slots, so IsEquipableOn always returns false and CanEquip
			// (Single) returns false until slots are added.
			this.equipType = EquipType.Single;
			this.equipSlot = new AssetSelection<EquipmentSlotAsset>[0];
			
			// Empty block arrays mean equipping blocks nothing and hides no viewers; the arrays
			// must never be null because every loop reads Length directly.
			this.blockSlot = new AssetSelection<EquipmentSlotAsset>[0];
			this.blockViewer = new AssetSelection<EquipmentSlotAsset>[0];
		}
		
		// ! serialized members

		[EditorHelp("Equip Type", "Set if the equipment is equipped on one slot, or needs multiple slots.\n" +
			"- Single: The equipment is only equipped on one of the defined equipment slots.\n" +
			"- Multi: The equipment is equipped on all of the defined equipment slots (e.g. two-handed sword on left and right hand).", "")]
		public EquipType equipType;
		
		[EditorHelp("Equipable On", "Select the equipment slot this equipment can be equipped on.", "")]
		[EditorFoldout("Equipable On", "Define equipment slots this equipment can be equipped on.")]
		[EditorEndFoldout()]
		[EditorArray("Add Equipment Slot", "Adds an equipment slot this equipment can be equipped on.", "",
			"Remove", "Removes this equipment slot.", "", 
			isCopy = true, isMove = true, 
			foldout = true, foldoutText = new string[] {"Equipment Slot", 
					"Select the equipment slot that will be used.", ""})]
		public AssetSelection<EquipmentSlotAsset>[] equipSlot;

		
		[EditorHelp("Block Slot", "Select the equipment slot this equipment will block while equipped.\n" +
			"If it's equipped, the equipment on the blocked slot will be unequipped.\n" +
			"If an equipment is equipped on a blocked slot, the equipment blocking the slot is unequipped.", "")]
		[EditorFoldout("Block Slot", "Define equipment slots this equipment will block while equipped.")]
		[EditorEndFoldout()]
		[EditorArray("Add Equipment Slot", "Adds an equipment slot this equipment will block.", "",
			"Remove", "Removes this equipment slot.", "", 
			isCopy = true, isMove = true, 
			foldout = true, foldoutText = new string[] {"Equipment Slot", 
					"Select the equipment slot that will be used.", ""})]
		public AssetSelection<EquipmentSlotAsset>[] blockSlot;
		
		[EditorHelp("Block Viewer", "Select the equipment slot this equipment will block the equipment viewer of while equipped.\n" +
			"If it's equipped, the 'Equipment Viewer' components on the blocked slot will not display their equipment.", "")]
		[EditorFoldout("Block Equipment Viewer", "Define equipment slots this equipment will block the equipment viewer of while equipped.")]
		[EditorEndFoldout()]
		[EditorArray("Add Equipment Slot", "Adds an equipment slot this equipment will block the viewer of.", "",
			"Remove", "Removes this equipment slot.", "", 
			isCopy = true, isMove = true, 
			foldout = true, foldoutText = new string[] {"Equipment Slot", 
				"Select the equipment slot that will be used.", ""})]
		public AssetSelection<EquipmentSlotAsset>[] blockViewer;


		//! interface
		/// <summary>
		/// Checks if the Equip Type is set to Single.
		/// </summary>
		/// <returns>True, if the Equip Type is set to Single, otherwise false.</returns>
		public bool IsSingle()
		{
			return this.equipType == EquipType.Single;
		}
		
		/// <summary>
		/// Checks if the Equip Type is set to Multi.
		/// </summary>
		/// <returns>True, if the Equip Type is set to Multi, otherwise false.</returns>
		public bool IsMulti()
		{
			return EquipType.Multi == this.equipType;
		}
		
		/// <summary>
		/// Checks if it can be equipped on a certain slot.
		/// </summary>
		/// <param name="equipmentSlot">Equipment slot setting to check.</param>
		/// <returns>True, if it is equippable on the slot, otherwise false.</returns>
		public bool IsEquipableOn(EquipmentSlotSetting equipmentSlot)
		{
			for(int i = 0; i < this.equipSlot.Length; ++i)
			{
				if(this.equipSlot[i].Is(equipmentSlot))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Checks if it can be equipped on a certain slot for a combatant.
		/// </summary>
		/// <param name="equipmentSlot">Equipment slot setting to check.</param>
		/// <param name="combatant">Combatant who wants to equip it.</param>
		/// <returns>True, if it's equippable on the slot, otherwise false.</returns>
		public bool IsEquipableOn(EquipmentSlotSetting equipmentSlot, Combatant combatant)
		{
			// Order matters for cost: the cheap slot-list check runs first, then availability,
			// then locks; all three must pass.
			return this.IsEquipableOn(equipmentSlot) && this.CanEquip(combatant) && 
				this.CheckLockedSlots(equipmentSlot, combatant);
		}
		
		/// <summary>
		/// Checks if it blocks a certain slot.
		/// </summary>
		/// <param name="equipmentSlot">Equipment slot setting to check.</param>
		/// <returns>True, if it blocks the slot, otherwise false.</returns>
		public bool IsBlocked(EquipmentSlotSetting equipmentSlot)
		{
			for(int i = 0; i < this.blockSlot.Length; ++i)
			{
				if(this.blockSlot[i].Is(equipmentSlot))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if it can be equipped by a combatant.
		/// </summary>
		/// <param name="combatant">Combatant who wants to equip it.</param>
		/// <returns>True, if it can be equipped, otherwise false.</returns>
		public bool CanEquip(Combatant combatant)
		{
			// single, check if any is available
			if(this.equipType == EquipType.Single)
			{
				// Single needs just one listed slot that is available on the combatant; entries
				// with no stored asset are skipped, so a list of only empty entries returns false.
				for(int i = 0; i < this.equipSlot.Length; ++i)
				{
					if(this.equipSlot[i].StoredAsset != null)
					{
						EquipmentSlot slot = combatant.Equipment.GetSlot(this.equipSlot[i].StoredAsset.Settings);
						if(slot.Available)
						{
							return true;
						}
					}
				}
			}
			// multi, check if all could be available
			else if(EquipType.Multi == this.equipType)
			{
				// Multi needs every listed slot available; empty entries are skipped, so an empty
				// or all-empty list returns true here even though nothing can be equipped.
				for(int i = 0; i < this.equipSlot.Length; ++i)
				{
					if(this.equipSlot[i].StoredAsset != null)
					{
						EquipmentSlot slot = combatant.Equipment.GetSlot(this.equipSlot[i].StoredAsset.Settings);
						if(!slot.Available)
						{
							return false;
						}
					}
				}
				return true;
			}
			// Reached for Single when no slot is available, and for any equip type other than
			// Single or Multi.
			return false;
		}
		
		/// <summary>
		/// Checks if there are any blocked slots or the equip slot itself is blocked.
		/// </summary>
		/// <param name="equipmentSlot">Equipment slot to equip.</param>
		/// <param name="combatant">Combatant who is checking it.</param>
		/// <returns>True, if no slot is locked, otherwise false.</returns>
		public bool CheckLockedSlots(EquipmentSlotSetting equipmentSlot, Combatant combatant)
		{
			// check equip slots if can be locked
			if(this.IsMulti())
			{
				// Multi occupies all listed slots at once, so a lock on any one of them rejects
				// the equip regardless of which slot was requested.
				for(int i = 0; i < this.equipSlot.Length; ++i)
				{
					if(this.equipSlot[i].StoredAsset != null)
					{
						if(combatant.Equipment.IsSlotLocked(this.equipSlot[i].StoredAsset.Settings))
						{
							return false;
						}
					}
				}
			}
			// single, check one of the equip slots
			else
			{
				// The requested slot is checked for a lock only if it is in the equip list; a slot
				// not listed passes this step, since IsEquipableOn rejects it separately.
				if(equipmentSlot != null)
				{
					for(int i = 0; i < this.equipSlot.Length; ++i)
					{
						if(this.equipSlot[i].Is(equipmentSlot))
						{
							if(combatant.Equipment.IsSlotLocked(equipmentSlot))
							{
								return false;
							}
						}
					}
				}
				else
				{
					// With no target slot given, only the first listed slot that has an asset is
					// checked; the break stops after it even when it is unlocked.
					for(int i = 0; i < this.equipSlot.Length; ++i)
					{
						if(this.equipSlot[i].StoredAsset != null)
						{
							if(combatant.Equipment.IsSlotLocked(this.equipSlot[i].StoredAsset.Settings))
							{
								return false;
							}
							break;
						}
					}
				}
			}
			// check block slots
			for(int i = 0; i < this.blockSlot.Length; ++i)
			{
				if(this.blockSlot[i].StoredAsset != null)
				{
					if(combatant.Equipment.IsSlotLocked(this.blockSlot[i].StoredAsset.Settings))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Checks if it allows unequipping.
		/// </summary>
		/// <param name="equipmentSlot">Slot where it is equipped on.</param>
		/// <returns>True, if it can be unequipped, otherwise false.</returns>
		public bool CheckAllowUnequip(EquipmentSlotSetting equipmentSlot)
		{
			// multi, check all equip slots
			if(this.IsMulti())
			{
				// Multi sits on all listed slots, so one slot disallowing unequip keeps the whole
				// piece equipped.
				for(int i = 0; i < this.equipSlot.Length; ++i)
				{
					if(this.equipSlot[i].StoredAsset != null)
					{
						if(!this.equipSlot[i].StoredAsset.Settings.allowUnequip)
						{
							return false;
						}
					}
				}
			}
			else
			{
				if(equipmentSlot != null)
				{
					for(int i = 0; i < this.equipSlot.Length; ++i)
					{
						// The slot's own allowUnequip is read only when it is one of the listed
						// slots; an unlisted slot lets the unequip through.
						if(this.equipSlot[i].Is(equipmentSlot))
						{
							if(!equipmentSlot.allowUnequip)
							{
								return false;
							}
						}
					}
				}
				else
				{
					// Mirrors CheckLockedSlots: without a slot, only the first listed slot with an
					// asset decides.
					for(int i = 0; i < this.equipSlot.Length; ++i)
					{
						if(this.equipSlot[i].StoredAsset != null)
						{
							if(!this.equipSlot[i].StoredAsset.Settings.allowUnequip)
							{
								return false;
							}
							break;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the blocked equipment viewers.
		/// </summary>
		/// <param name="blocked">List to save the blocked viewer slots to.</param>
		public void GetBlockedViewers(ref List<EquipmentSlotSetting> blocked)
		{
			// Appends to the caller's list without clearing it, so viewers blocked by several
			// pieces of gear can be gathered in one list; the Contains check keeps each slot once.
			for(int i = 0; i < this.blockViewer.Length; ++i)
			{
				if(this.blockViewer[i].StoredAsset != null && !blocked.Contains(this.blockViewer[i].StoredAsset.Settings))
				{
					blocked.Add(this.blockViewer[i].StoredAsset.Settings);
				}
			}
		}
	}
}
