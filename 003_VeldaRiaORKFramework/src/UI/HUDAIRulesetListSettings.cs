/*
 * Collects the AI ruleset slots of a combatant for a HUD list. With allSlots set it takes every
 * slot in order. Otherwise it takes only the slots named in slotIndex. The uiKey setting is stored
 * here, but GetSlots doesn't use it.
 */
namespace VeldaRia.ORKFramework.UI
{
	using System;
	using System.Collections.Generic;
	using VeldaRia.ORKFramework;
	using VeldaRia.ORKFramework.AI;
	using VeldaRia.Makinom;
	
	public class HUDAIRulesetListSettings : BaseData
	{
		[EditorHelp("Slot Index", "Define the slot index that will be displayed.", "")]
		[EditorArray("Add Slot Index", "Adds a slot index that will be displayed.", "", "Remove", "Removes the slot index.", "", isHorizontal = true)]
		[EditorCondition("allSlots", false)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		[EditorLimit(0, false)]
		public int[] slotIndex;

		[EditorHelp("UI Key", "Define the key that identifies the used AI ruleset UI setup.\nThe UI setup with a matching key will be used (or the default setup without a key if no matching key is found).\nOnly used if something is equipped on a slot.", "")]
		[EditorWidth(true)]
		public string uiKey = "";
		
		[EditorHelp("All Slots", "All AI ruleset slots of the combatant will be displayed.\nIf disabled, only defined slots will be used.")]
		[EditorSeparator]
		public bool allSlots = true;
		
		public virtual List<AIRulesetSlot> GetSlots(Combatant combatant)
		{
			List<AIRulesetSlot> slotList = new List<AIRulesetSlot>();
			
			if(this.allSlots == true)
			{
				for(int i = 0; i < combatant.AI.AIRulesetSlot.Length; i++)
				{
					slotList.Add(combatant.AI.AIRulesetSlot[i]);
				}
			}
			else
			{
				// An index at or above the slot count is skipped, and a repeated index is added
				// each time. Example: 2 slots with slotIndex {0, 3, 0} give slot 0 twice.
				for(int i = 0; i < this.slotIndex.Length; i++)
				{
					if(this.slotIndex[i] < combatant.AI.AIRulesetSlot.Length)
					{
						slotList.Add(combatant.AI.AIRulesetSlot[this.slotIndex[i]]);
					}
				}
			}

			return slotList;
		}
	}
}
