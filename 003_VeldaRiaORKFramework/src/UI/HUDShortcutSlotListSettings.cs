using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Settings for showing a shortcut slot list.
	/// </summary>
	public class HUDShortcutSlotListSettings : BaseData
	{
		/// <summary>
		/// Get all shortcut slots.
		/// </summary>
		/// <param name="combatant">Combatant the slots will be shown from.</param>
		/// <returns>Shortcut slots.</returns>
		public virtual List<DragShortcutWrapper> GetSlots(Combatant combatant)
		{
			// Returns an empty list when the list type is neither Range nor Defined.
			List<DragShortcutWrapper> rv = new List<DragShortcutWrapper>();

			if (ShortcutHUDListType.Range == this.listType)
			{
				//Range
				if (this.rangeIsGroupShortcut)
				{
					// The list is looked up once and reused for every index of the range.
					GroupShortcutList shortcutList = combatant.Group.Shortcuts.GetList(this.rangeListIndex);
					// Both ends are inclusive, e.g. start 2 and end 4 give slots 2, 3 and 4; an
					// end below the start gives no slots.
					for (int n = this.rangeStartIndex; n <= this.rangeEndIndex; n++)
					{
						DragShortcutWrapper slotWrapper = ShortcutSlot.GetSlotWrapper(
							combatant, this.noEmptySlots,
							shortcutList,
							this.rangeListIndex, n
						);
						// A null wrapper is skipped, which is how noEmptySlots hides empty slots.
						if (slotWrapper != null) rv.Add(slotWrapper);
					}
				}
				else
				{
					Combatants.CombatantShortcutList shortcutList = combatant.Shortcuts.GetList(this.rangeListIndex);
					for (int n = this.rangeStartIndex; n <= this.rangeEndIndex; n++)
					{
						DragShortcutWrapper slotWrapper = ShortcutSlot.GetSlotWrapper(
							combatant, this.noEmptySlots,
							shortcutList,
							this.rangeListIndex, n
						);
						if (slotWrapper != null) rv.Add(slotWrapper);
					}
				}
			}
			else if (ShortcutHUDListType.Defined == this.listType)
			{
				//Defined
				for (int n = 0; n < this.slot.Length; n++)
				{
					// Each defined slot picks its own list and group or individual shortcuts, so
					// one HUD can mix lists.
					DragShortcutWrapper slotWrapper = ShortcutSlot.GetSlotWrapper(
						combatant, this.noEmptySlots,
						this.slot[n].isGroupShortcut, 
						this.slot[n].listIndex, this.slot[n].index
					);
					if (slotWrapper != null) rv.Add(slotWrapper);
				}
			}
			//result
			return rv;
		}

		/// <summary>
		/// Define the shortcut slots that will be displayed.
		/// </summary>
		[EditorArray("Add Shortcut Slot", "Adds a shortcut slot that will be displayed.", "",
			"Remove", "Removes this shortcut slot.", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Shortcut Slot", "Define the shortcut slot that will be displayed.", "" }
		)]
		[EditorLimit(0)]
		[EditorCondition("listType", ShortcutHUDListType.Defined)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public ShortcutSlot[] slot;

		/// <summary>
		/// Do not display empty slots.
		/// </summary>
		[EditorHelp("No Empty Slots", "Empty shortcut slots will not be displayed.", "")]
		public bool noEmptySlots = false;

		/// <summary>
		/// What to display.
		/// </summary>
		[EditorHelp("List Type", "Select which shortcut slots will be listed:\n"
			+ "- Range: A range of slots from a defined list.\n"
			+ "- Defined: Defined slots (can show from different lists, as well as group/individual shortcuts).")]
		public ShortcutHUDListType listType = ShortcutHUDListType.Defined;

		/// <summary>
		/// Displays a group shortcut slot list.
		/// </summary>
		[EditorHelp("Group Shortcut", "Use the group shortcuts of the combatant's group.\nIf disabled, the combatant's individual shortcuts will be used.", "")]
		[EditorCondition("listType", ShortcutHUDListType.Range)]
		public bool rangeIsGroupShortcut = false;

		/// <summary>
		/// The shortcut list index to show.
		/// </summary>
		[EditorHelp("Shortcut List Index", "The index of the shortcut list.\n0 is the first list, 1 the second list, etc.\nSet to -1 to use the currently active shortcut list.", "")]
		[EditorLimit(-1)]
		public int rangeListIndex = -1;

		/// <summary>
		/// The first shortcut slot index to show.
		/// </summary>
		[EditorHelp("Slot Start Index", "The index of the first slot that will be displayed.", "")]
		[EditorLimit(0)]
		public int rangeStartIndex = 0;

		/// <summary>
		/// The last shortcut slot index to show.
		/// </summary>
		[EditorHelp("Slot End Index", "The index of the last slot that will be displayed.", "")]
		[EditorLimit(0)]
		[EditorEndCondition]
		public int rangeEndIndex = 0;
	}
}
