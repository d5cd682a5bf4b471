/*
 * Builds the list of a combatant's AI behaviour slots that a HUD shows. It returns either every
 * slot in the combatant's own order or only the slots picked by index in slotIndex. The uiKey is
 * kept as a setting next to the list, and GetSlots doesn't read it.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System;
	using System.Collections.Generic;
	using VeldaRia.ORKFramework;
	using VeldaRia.ORKFramework.AI;
	using VeldaRia.Makinom;
	
	public class HUDAIBehaviourListSettings : BaseData
	{
		/// <summary>
		/// Read only when allSlots is false, and the entries are used in their listed order.
		/// </summary>
		[EditorHelp("Slot Index", "Define the slot index that will be displayed.", "")]
		[EditorArray("Add Slot Index", "Adds a slot index that will be displayed.", "", "Remove", "Removes the slot index.", "", isHorizontal = true)]
		[EditorCondition("allSlots", false)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		[EditorLimit(0, false)]
		public int[] slotIndex;

		[EditorHelp("UI Key", "Define the key that identifies the used AI behaviour UI setup.\nThe UI setup with a matching key will be used (or the default setup without a key if no matching key is found).\nOnly used if something is equipped on a slot.", "")]
		[EditorWidth(true)]
		public string uiKey = "";
		
		[EditorHelp("All Slots", "All AI behaviour slots of the combatant will be displayed.\nIf disabled, only defined slots will be used.")]
		[EditorSeparator]
		public bool allSlots = true;
		
		public virtual List<AIBehaviourSlot> GetSlots(Combatant combatant)
		{
			List<AIBehaviourSlot> slotList = new List<AIBehaviourSlot>();
			
			if(this.allSlots == true)
			{
				for(int i = 0; i < combatant.AI.AIBehaviourSlot.Length; i++)
				{
					slotList.Add(combatant.AI.AIBehaviourSlot[i]);
				}
			}
			else
			{
				// Indices at or beyond the slot count are skipped, and repeated indices add the
				// slot again. Example: with 3 slots and slotIndex {2, 5, 2}, index 5 is dropped
				// and slot 2 appears twice, so the list has two entries.
				for(int i = 0; i < this.slotIndex.Length; i++)
				{
					if(this.slotIndex[i] < combatant.AI.AIBehaviourSlot.Length)
					{
						slotList.Add(combatant.AI.AIBehaviourSlot[this.slotIndex[i]]);
					}
				}
			}

			return slotList;
		}
	}
}
