using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut slot location for shortcuts.
	/// </summary>
	public class ShortcutSlot : BaseData
	{
		[EditorHelp("Group Shortcut", "Use the group shortcuts of the combatant's group.\n" +
		            "If disabled, the combatant's individual shortcuts will be used.", "")]
		public bool isGroupShortcut = false;
		
		[EditorHelp("Shortcut List Index", "The index of the shortcut list.\n" +
					"0 is the first list, 1 the second list, etc.\n" +
					"Set to -1 to use the currently active shortcut list.", "")]
		[EditorLimit(-1, false)]
		public int listIndex = -1;
		
		[EditorHelp("Shortcut Slot Index", "The index of the shortcut slot.", "")]
		[EditorLimit(0, false)]
		public int index = 0;
		
		
		/// <summary>
		/// Returns true, if the shortcut list is available.
		/// </summary>
		/// <returns>The list availability.</returns>
		public virtual bool IsListAvailable(Combatant combatant)
		{
			// Group and individual shortcut lists are counted separately, so the same list index
			// can be valid for one and out of range for the other.
			if(this.isGroupShortcut)
			{
				// A list index of -1 always passes this check, because -1 means the currently
				// active list rather than a stored position.
				return this.listIndex < combatant.Group.Shortcuts.ListCount;
			}
			return this.listIndex < combatant.Shortcuts.ListCount;
		}
		
		/// <summary>
		/// Returns the shortcut slot content/layout.
		/// </summary>
		/// <returns>The slot content.</returns>
		public virtual LanguageContentInformation GetSlotContent()
		{
			// The slot layout depends only on the list and slot indices, never on the group flag
			// or a combatant, so the current list (-1) uses the first list's content.
			return ORK.ShortcutSettings.GetSlotContent(this.listIndex, this.index);
			
		}
		
		/// <summary>
		/// Sets the shortcut.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="shortcut">The shortcut.</param>
		public virtual void SetShortcut(Combatant combatant, IShortcut shortcut)
		{
			// A group slot stores who placed the shortcut, so later reads can return both the
			// shortcut and its owner.
			if(this.isGroupShortcut)
			{
				GroupShortcutList list = combatant.Group.Shortcuts.GetList(this.listIndex);
				if(list != null)
				{
					// Clearing writes null instead of a slot wrapping a null shortcut, which keeps
					// HasShortcut false for the emptied position.
					if(shortcut == null)
					{
						list[this.index] = null;
					}
					else
					{
						list[this.index] = new GroupShortcutSlot(combatant, shortcut);
					}
				}
			}
			else
			{
				// A personal list stores the shortcut directly with no owner record; the combatant
				// itself is the owner.
				CombatantShortcutList list = combatant.Shortcuts.GetList(this.listIndex);
				if(list != null)
				{
					list[this.index] = shortcut;
				}
			}
		}
		
		/// <summary>
		/// Returns the shortcut.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual IShortcut GetShortcut(Combatant combatant)
		{
			if(this.isGroupShortcut)
			{
				GroupShortcutList list = combatant.Group.Shortcuts.GetList(this.listIndex);
				// A group slot is dereferenced only after HasShortcut, because the stored slot
				// object may be null.
				if(list != null && list.HasShortcut(this.index))
				{
					return list[this.index].Shortcut;
				}
			}
			else
			{
				CombatantShortcutList list = combatant.Shortcuts.GetList(this.listIndex);
				if(list != null)
				{
					// A personal list returns the stored value as it stands, so an empty slot
					// yields null here.
					return list[this.index];
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the shortcut.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="owner">The shortcut owner.</param>
		public virtual IShortcut GetShortcut(Combatant combatant, out Combatant owner)
		{
			// The owner defaults to the asking combatant, so every path that returns null still
			// assigns the out parameter.
			owner = combatant;
			if(this.isGroupShortcut)
			{
				GroupShortcutList list = combatant.Group.Shortcuts.GetList(this.listIndex);
				if(list != null && list.HasShortcut(this.index))
				{
					// In a group list the owner is whoever placed the shortcut, which may be a
					// different member than the combatant asked about.
					owner = list[this.index].Owner;
					return list[this.index].Shortcut;
				}
			}
			else
			{
				CombatantShortcutList list = combatant.Shortcuts.GetList(this.listIndex);
				if(list != null)
				{
					return list[this.index];
				}
			}
			return null;
		}
		
		
		/// <summary>
		/// Returns the shortcut for visualization.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual IShortcut GetShortcutForVisual(Combatant combatant)
		{
			if(this.isGroupShortcut)
			{
				GroupShortcutList list = combatant.Group.Shortcuts.GetList(this.listIndex);
				// A slot that is set but not currently available is still returned when
				// unavailable shortcuts are both kept and shown.
				if(list != null && list[this.index] != null &&
					(list.HasShortcut(this.index) ||
						(ORK.ShortcutSettings.keepUnavailableShortcuts &&
							ORK.ShortcutSettings.showUnavailableShortcuts)))
				{
					return list[this.index].Shortcut;
				}
			}
			else
			{
				CombatantShortcutList list = combatant.Shortcuts.GetList(this.listIndex);
				if(list != null)
				{
					IShortcut shortcut = list[this.index];
					// An empty personal slot falls back to the kept shortcut only when both
					// settings are enabled; otherwise null is returned as empty.
					if(shortcut == null && ORK.ShortcutSettings.keepUnavailableShortcuts &&
						ORK.ShortcutSettings.showUnavailableShortcuts)
					{
						shortcut = list.GetCurrentShortcut(this.index);
					}
					return shortcut;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the shortcut for visualization.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">The combatant.</param>
		/// <param name="owner">The shortcut owner.</param>
		public virtual IShortcut GetShortcutForVisual(Combatant combatant, out Combatant owner)
		{
			owner = combatant;
			if(this.isGroupShortcut)
			{
				GroupShortcutList list = combatant.Group.Shortcuts.GetList(this.listIndex);
				if(list != null && list[this.index] != null &&
				(list.HasShortcut(this.index) ||
					(ORK.ShortcutSettings.keepUnavailableShortcuts &&
						ORK.ShortcutSettings.showUnavailableShortcuts)))
				{
					owner = list[this.index].Owner;
					return list[this.index].Shortcut;
				}
			}
			else
			{
				CombatantShortcutList list = combatant.Shortcuts.GetList(this.listIndex);
				if(list != null)
				{
					IShortcut shortcut = list[this.index];
					if(shortcut == null && ORK.ShortcutSettings.keepUnavailableShortcuts &&
						ORK.ShortcutSettings.showUnavailableShortcuts)
					{
						shortcut = list.GetCurrentShortcut(this.index);
					}
					return shortcut;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Checks if the specific shortcut is in this slot for the combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="shortcut">The shortcut.</param>
		public virtual bool IsShortcut(Combatant combatant, IShortcut shortcut)
		{
			if(this.isGroupShortcut)
			{
				GroupShortcutList list = combatant.Group.Shortcuts.GetList(this.listIndex);
				// This is a reference comparison, not IsEqual, so an equal copy in the slot does
				// not match.
				if(list != null && list.HasShortcut(this.index) && list[this.index].Shortcut == shortcut)
				{
					return true;
				}
			}
			else
			{
				CombatantShortcutList list = combatant.Shortcuts.GetList(this.listIndex);
				if(list != null && list.HasShortcut(this.index) && list[this.index] == shortcut)
				{
					return true;
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Auto arranges the combatant's shortcuts.
		/// </summary>
		public virtual void AutoArrange(Combatant combatant)
		{
			// This rearranges the whole list collection, not only the list this slot points to.
			if(this.isGroupShortcut)
			{
				combatant.Group.Shortcuts.AutoArrange();
			}
			else
			{
				combatant.Shortcuts.AutoArrange();
			}
		}
		
		/// <summary>
		/// Returns the drag wrapper for the slot.
		/// </summary>
		/// <returns>The drag wrapper</returns>
		/// <param name="combatant">The combatant</param>
		/// <param name="noEmptySlots">True, if no empty slot wrapper should return</param>
		public virtual DragShortcutWrapper GetSlotWrapper(Combatant combatant, bool noEmptySlots)
		{
			// The instance overload forwards the stored location so all wrapper building stays in
			// the static overloads.
			return ShortcutSlot.GetSlotWrapper(combatant, noEmptySlots, this.isGroupShortcut, this.listIndex, this.index);
		}
		
		/// <summary>
		/// Returns the drag wrapper for the slot.
		/// </summary>
		/// <returns>The drag wrapper</returns>
		/// <param name="combatant">The combatant</param>
		/// <param name="noEmptySlots">True, if no empty slot wrapper should return</param>
		/// <param name="isGroupShortcut">True, if the shortcut is from a group shortcut list</param>
		/// <param name="listIndex">The slot's shortcut list</param>
		/// <param name="slotIndex">The slot index</param>
		public static DragShortcutWrapper GetSlotWrapper(Combatant combatant, bool noEmptySlots, bool isGroupShortcut, int listIndex, int slotIndex)
		{
			if(isGroupShortcut)
			{
				return ShortcutSlot.GetSlotWrapper(combatant, noEmptySlots,
				                                   combatant.Group.Shortcuts.GetList(listIndex), listIndex, slotIndex);
			}
			return ShortcutSlot.GetSlotWrapper(combatant, noEmptySlots,
			                                   combatant.Shortcuts.GetList(listIndex), listIndex, slotIndex);
		}
		
		/// <summary>
		/// Returns the drag wrapper for the slot.
		/// </summary>
		/// <returns>The drag wrapper</returns>
		/// <param name="combatant">The combatant</param>
		/// <param name="noEmptySlots">True, if no empty slot wrapper should return</param>
		/// <param name="shortcutList">The shortcut list</param>
		/// <param name="listIndex">The shortcut list index</param>
		/// <param name="slotIndex">The shortcut slot index</param>
		public static DragShortcutWrapper GetSlotWrapper(Combatant combatant, bool noEmptySlots, GroupShortcutList shortcutList, int listIndex, int slotIndex)
		{
			// An available shortcut produces an origin marked available, with the slot owner as
			// the drag source.
			if(shortcutList != null && shortcutList.HasShortcut(slotIndex))
			{
				GroupShortcutSlot slot = shortcutList[slotIndex];
				DragShortcutWrapper wrapper = new DragShortcutWrapper(slot.Shortcut, slot.Owner);
				wrapper.SlotOrigin = new ShortcutSlotOrigin(slot.Owner, true, listIndex, slotIndex, true);
				return wrapper;
			}
			// When the slot holds nothing available, a kept shortcut may still be dragged, but its
			// origin is marked unavailable.
			GroupShortcutSlot temporarySlot = ORK.ShortcutSettings.keepUnavailableShortcuts &&
				ORK.ShortcutSettings.showUnavailableShortcuts && shortcutList != null ? 
				shortcutList.GetCurrentShortcut(slotIndex) : null;
			if(temporarySlot != null)
			{
				DragShortcutWrapper wrapper = new DragShortcutWrapper(temporarySlot.Shortcut, temporarySlot.Owner);
				wrapper.SlotOrigin = new ShortcutSlotOrigin(temporarySlot.Owner, true, listIndex, slotIndex, false);
				return wrapper;
			}
			// An empty wrapper lets an empty slot act as a drag source or drop target;
			// noEmptySlots suppresses it and null is returned.
			if(!noEmptySlots)
			{
				DragShortcutWrapper wrapper = new DragShortcutWrapper(null, combatant);
				wrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, true, listIndex, slotIndex, true);
				return wrapper;
			}
			return null;
		}
		
		/// <summary>
		/// Returns the drag wrapper for the slot.
		/// </summary>
		/// <returns>The drag wrapper</returns>
		/// <param name="combatant">The combatant</param>
		/// <param name="noEmptySlots">True, if no empty slot wrapper should return</param>
		/// <param name="shortcutList">The shortcut list</param>
		/// <param name="listIndex">The shortcut list index</param>
		/// <param name="slotIndex">The shortcut slot index</param>
		public static DragShortcutWrapper GetSlotWrapper(Combatant combatant, bool noEmptySlots, CombatantShortcutList shortcutList, int listIndex, int slotIndex)
		{
			// HasShortcut can be true while the indexer returns null, so the null result is
			// checked again inside this branch.
			if(shortcutList != null && shortcutList.HasShortcut(slotIndex))
			{
				IShortcut shortcut = shortcutList[slotIndex];
				// The kept shortcut replaces the null value and is tagged unavailable, so a drop
				// back into this slot can tell it apart from a usable one.
				if(shortcut == null && ORK.ShortcutSettings.keepUnavailableShortcuts && ORK.ShortcutSettings.showUnavailableShortcuts)
				{
					shortcut = shortcutList.GetCurrentShortcut(slotIndex);
					DragShortcutWrapper wrapper = new DragShortcutWrapper(shortcut, combatant);
					wrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, false, listIndex, slotIndex, false);
					return wrapper;
				}
				DragShortcutWrapper newWrapper = new DragShortcutWrapper(shortcut, combatant);
				newWrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, false, listIndex, slotIndex, true);
				return newWrapper;
			}
			// Same fallback as in the group overload, but the owner is always the combatant
			// because personal lists record no owner.
			IShortcut temporaryShortcut = ORK.ShortcutSettings.keepUnavailableShortcuts &&
				ORK.ShortcutSettings.showUnavailableShortcuts && shortcutList != null ?
				shortcutList.GetCurrentShortcut(slotIndex) : null;
			if(temporaryShortcut != null)
			{
				DragShortcutWrapper wrapper = new DragShortcutWrapper(temporaryShortcut, combatant);
				wrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, false, listIndex, slotIndex, false);
				return wrapper;
			}
			if(!noEmptySlots)
			{
				DragShortcutWrapper wrapper = new DragShortcutWrapper(null, combatant);
				wrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, false, listIndex, slotIndex, true);
				return wrapper;
			}
			return null;
		}
		
		/// <summary>
		/// Convert to string.
		/// </summary>
		public override string ToString ()
		{
			// For example, group list 2, slot 5 prints "Group Shortcut(2) 5".
			return (this.isGroupShortcut ? "Group " : "") + "Shortcut(" + this.listIndex + ") " + this.index;
		}
	}
}
