/*
 * Chooses which of a combatant's equipment slots a HUD equipment list shows. GetEquipmentSlots
 * walks either all of the combatant's slots or only the slots picked in equipmentSlot. In both
 * cases it drops hidden slots and applies the availability and contribution filters set in the
 * fields. The result is a new list in walk order, and the fields are only read.
 */
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI {
	[Serializable]
	public class HUDEquipmentListSettings : BaseData {

        #region Public Variables
		#region Equipment Slot
	
		[EditorHelp("Equipment Slot", 
			"Select the equipment slot that will be displayed.\nThe equipment slot isn't displayed if it doesn't match the available/contributing conditions.", "")]
		[EditorArray("Add Equipment Slot", "Adds an equipment slot that will be displayed.", "",
			"Remove", "Removes the equipment slot.", "", 
			isCopy = true, 
			isMove = true, 
			foldout = true, 
			foldoutText = new[]{
				"Equipment Slot",
				"Select the equipment slot that will be used.",
				""
			})]
		[EditorCondition("allSlots", false)][EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<EquipmentSlotAsset>[] equipmentSlot;
	
		[EditorHelp("Only Available Slots", 
			"Only equipment slots that are available for the combatant will be displayed.\n" +
			"If a slot isn't available, it won't be displayed.\n" +
			"If disabled, all equipment slots can be displayed.", "")]
		public bool onlyAvailable = true;
	
		[EditorHelp("Only Contributing", 
			"Select if only equipment slots that are contributing to the wearer's status will be displayed:\n" +
			"- Yes: Only equipment slots contributing will be used.\n" +
	        "- No: Only equipment slots that are not contributing will be used.\n" +
			"- Ignore: Ignores the equipment slots contribution.", "")]
		public Consider onlyContributing = Consider.Ignore;

	    #endregion
		#region UI Key

		[EditorHelp("UI Key", 
			"Define the key that identifies the used equipment UI setup.\n" +
			"The UI setup with a matching key will be used (or the default setup without a key if no matching key is found).\n" +
			"Only used if something is equipped on an equipment slot.", "")]
		[EditorSeparator]
		[EditorWidth(true)]
	    public string uiKey = "";
		
		#endregion
	    #endregion

		#region Public Variables - Specific Equipment

		[EditorHelp("All Equipment Slots", 
			"All equipment slots of the combatant (matching the available/contributing conditions) will be displayed.\n" +
			"If disabled, only defined equipment slots will be used.")]
		[EditorSeparator]
		public bool allSlots = true;

        #endregion
        #region Public Methods

        public virtual List<EquipmentSlot> GetEquipmentSlots(Combatant combatant) {
			var slots = new List<EquipmentSlot>();
			if (allSlots) {
				// With onlyAvailable, the combatant's equipment returns the available slots
				// already filtered by onlyContributing, so only the hidden check is left here.
				if (onlyAvailable) {
					var all = combatant.Equipment.GetAvailableSlots(onlyContributing);
					for (int i = 0; i < all.Count; i++) {
						if (!all[i].Settings.hidden) {
							slots.Add(all[i]);
						}
					}
				}
				else {
					// Without it, every index below ORK.EquipmentSlots.Count is read from the
					// combatant's equipment, so that collection must accept each of those indices;
					// contribution is then checked per slot.
					for (int i = 0; i < ORK.EquipmentSlots.Count; i++) {
						var s = combatant.Equipment[i];
						if (!s.Settings.hidden && s.CheckContributing(onlyContributing)) {
							slots.Add(s);
						}
					}
				}
			}
			else {
				// Defined slots keep the array order, and entries with no stored asset are
				// skipped. An asset listed twice is looked up twice, and its slot can be added
				// twice.
				for (int i = 0; i < this.equipmentSlot.Length; i++) {
					if (this.equipmentSlot[i].StoredAsset != null) {
						var slot = combatant.Equipment.GetSlot(this.equipmentSlot[i].StoredAsset.Settings);
						// Availability is tested per slot here, and only when onlyAvailable is
						// set; in the all-slots path, onlyAvailable instead picks the source list.
						if (!slot.Settings.hidden && (!onlyAvailable || slot.Available) && slot.CheckContributing(onlyContributing)) {
							slots.Add(slot);
						}
					}
				}
			}
			return slots;
		}
		
	    #endregion
	}
}
