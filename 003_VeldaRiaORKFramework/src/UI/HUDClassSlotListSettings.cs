/*
 * Collects the class slots of a combatant that a HUD shows. With allSlots set, it either takes the
 * combatant's available slots or walks each slot position up to ORK.ClassSlots.Count and skips
 * null entries. Otherwise it looks up the slot for each chosen class slot asset, filtered by
 * availability when onlyAvailable is set. The uiKey is a stored setting that this method doesn't
 * read.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System.Collections.Generic;
	using VeldaRia.ORKFramework;
	using VeldaRia.Makinom;
	
	public class HUDClassSlotListSettings : BaseData
	{
		[EditorHelp("Class Slot", "Select the class slot that will be displayed." + "\n" + 
			"The class slot isn't displayed if it doesn't match the available condition.", "")]
		[EditorArray("Add Class Slot", "Adds a class slot that will be displayed.", "", "Remove", "Removes the class slot.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] { "Class Slot", "Select the class slot that will be used.", "" }
			)]
		[EditorCondition("allSlots", false)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<ClassSlotAsset>[] classSlot;
		
		[EditorHelp("Only Available Slots", "Only class slots that are available for the combatant will be displayed." + "\n" + 
			"If a slot isn't available, it won't be displayed." + "\n" + 
			"If disabled, all class slots can be displayed.", "")]
		public bool onlyAvailable = true;
		
		[EditorHelp("UI Key", "Define the key that identifies the used class UI setup.\nThe UI setup with a matching key will be used (or the default setup without a key if no matching key is found).\nOnly used if something is equipped on a class slot.", "")]
		[EditorSeparator]
		[EditorWidth(true)]
		public string uiKey = "";
		
		[EditorHelp("All Class Slots", "All class slots of the combatant (matching the available condition) will be displayed.\nIf disabled, only defined class slots will be used.")]
		[EditorSeparator]
		public bool allSlots = true;
				
		public virtual List<ClassSlot> GetClassSlots(Combatant combatant)
		{
			List<ClassSlot> slotList = new List<ClassSlot>();
			
			if(this.allSlots == true)
			{
				if(this.onlyAvailable == true)
				{
					// The list is passed by reference and filled by GetAvailableSlots, so which
					// slots appear, and in what order, is decided there.
					combatant.Class.GetAvailableSlots(ref slotList);
				}
				else
				{
					for(int i = 0; i < ORK.ClassSlots.Count; i++)
					{
						// Slots are read by position from the combatant's class data, and
						// positions that return null are left out.
						ClassSlot slot = combatant.Class[i];
						
						if(slot != null)
						{
							slotList.Add(slot);
						}
					}
				}
			}
			else
			{
				for(int i = 0; i < this.classSlot.Length; i++)
				{
					if(this.classSlot[i].StoredAsset != null)
					{
						ClassSlot slot = combatant.Class.GetSlot(this.classSlot[i].StoredAsset.Settings);
						
						// Availability is read from the slot returned for the asset, and with
						// onlyAvailable off every found slot is kept in array order.
						if(this.onlyAvailable == false || slot.Available == true)
						{
							slotList.Add(slot);
						}
					}
				}
			}

			return slotList;
		}
	}
}
