using System;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut slot value.
	/// </summary>
	public class ShortcutSlotValue<T> : BaseData where T:IObjectSelection, new()
	{
		/// <summary>
		/// Is this a shortcut slot from the group?
		/// </summary>
		[EditorHelp("Group Shortcut", "Use the group shortcuts of the combatant's group.\nIf disabled, the combatant's individual shortcuts will be used.", "")]
		public bool isGroupShortcut = false;
		/// <summary>
		/// A <see cref="FloatValue"/> that holds the shortcut list's index.
		/// </summary>
		[EditorHelp("Shortcut List Index", "The index of the shortcut list.\n0 is the first list, 1 the second list, etc.\nSet to -1 to use the currently active shortcut list.", "")]
		public FloatValue<T> listIndex = new FloatValue<T>(-1f);
		/// <summary>
		/// A <see cref="FloatValue"/> that holds the shortcut slot's index.
		/// </summary>
		[EditorHelp("Shortcut Slot Index", "The index of the shortcut slot.", "")]
		public FloatValue<T> index = new FloatValue<T>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ShortcutSlotValue"/> class.
		/// </summary>
		public ShortcutSlotValue()
		{
		}

		/// <summary>
		/// Sets the shortcut slot data.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Older saved data stores the indexes as plain ints under "listIndex" and "index";
			// when that key is present, both are rebuilt as fixed FloatValues, so a stored slot
			// index is read only alongside a stored list index.
			if(data.Contains<int>("listIndex"))
			{
				// -1 is the default list index, meaning the currently active shortcut list, if the
				// key holds no value.
				int value = -1;
				data.Get("listIndex", ref value);
				this.listIndex = new FloatValue<T>(value);
				// Reset before reading "index" so a missing key yields slot 0 instead of the list
				// index just read.
				value = 0;
				data.Get("index", ref value);
				this.index = new FloatValue<T>(value);
			}
		}

		/// <summary>
		/// Determines whether the shortcut list is available.
		/// </summary>
		/// <returns><c>true</c> if the list is available; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="call">Call.</param>
        public virtual bool IsListAvailable(Combatant combatant, IDataCall call)
        {
            // The float index is truncated toward zero by the int cast, so 2.9 selects list 2.
            if(this.isGroupShortcut)
            {
                return (int)listIndex.GetValue(call) < combatant.Group.Shortcuts.ListCount;
            }
            else
            {
                return (int)listIndex.GetValue(call) < combatant.Shortcuts.ListCount;
            }
        }

		/// <summary>
		/// Gets the slot content.
		/// </summary>
		/// <returns>The slot content.</returns>
        public virtual LanguageContentInformation GetSlotContent(IDataCall call)
        {
            // The slot content comes from the global shortcut settings and depends only on the two
            // indexes, not on a combatant or on group or personal mode.
            return ORK.ShortcutSettings.GetSlotContent((int)this.listIndex.GetValue(call), (int)this.index.GetValue(call));
        }

		/// <summary>
		/// Sets the shortcut.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="call">Call.</param>
		public virtual void SetShortcut(Combatant combatant, IShortcut shortcut, IDataCall call)
		{
			// The slot index is evaluated once, before the branch, so both modes use the same
			// value for the whole call.
			int index = (int)this.index.GetValue(call);
			if (this.isGroupShortcut)
			{
				// A null list, for example an index past the list count, makes the whole call a
				// no-op.
				GroupShortcutList shortcutList = combatant.Group.Shortcuts.GetList((int)listIndex.GetValue(call));
				if (shortcutList != null)
				{
					// A group slot pairs a shortcut with its owner, so clearing stores null
					// instead of a slot wrapping a null shortcut.
					if (shortcut == null)
					{
						shortcutList[index] = null;
					}
					else
					{
						// The combatant passed in becomes the owner of the group slot, which is
						// what later reads return as the owner.
						shortcutList[index] = new GroupShortcutSlot(combatant, shortcut);
					}
				}
			}
			else
			{
				CombatantShortcutList shortcutList = combatant.Shortcuts.GetList((int)listIndex.GetValue(call));
				if (shortcutList != null)
				{
					// Personal lists store the shortcut directly; assigning null clears the slot.
					shortcutList[index] = shortcut;
				}
			}
		}

		/// <summary>
		/// Gets the shortcut to the specified slot.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="call">Call.</param>
		public virtual IShortcut GetShortcut(Combatant combatant, IDataCall call)
		{
			int index = (int)this.index.GetValue(call);
			if (this.isGroupShortcut)
			{
				GroupShortcutList shortcutList = combatant.Group.Shortcuts.GetList((int)listIndex.GetValue(call));
				if (shortcutList != null)
				{
                    // HasShortcut guards the dereference of the group slot; an empty slot returns
                    // null.
                    if(shortcutList.HasShortcut(index))
                    {
					    return shortcutList[index].Shortcut;
                    }
				}
				return null;
			}
			else
			{
				CombatantShortcutList shortcutList = combatant.Shortcuts.GetList((int)listIndex.GetValue(call));
				if (shortcutList != null)
				{
					return shortcutList[index];
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the shortcut to the specified slot and outputs the owner.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="call">Call.</param>
		public virtual IShortcut GetShortcut(Combatant combatant, out Combatant owner, IDataCall call)
		{
			int index = (int)this.index.GetValue(call);
			// The owner defaults to the given combatant, so it is set even when null is returned
			// or the slot is personal.
			owner = combatant;
			if (this.isGroupShortcut)
			{
				GroupShortcutList shortcutList = combatant.Group.Shortcuts.GetList((int)listIndex.GetValue(call));
				if (shortcutList != null)
				{
                    if(shortcutList.HasShortcut(index))
                    {
					    // In a group slot the owner can be another group member, the one who
					    // placed the shortcut.
					    owner = shortcutList[index].Owner;
					    return shortcutList[index].Shortcut;
				    }
				}
				return null;
			}
			else
			{
				CombatantShortcutList shortcutList = combatant.Shortcuts.GetList((int)listIndex.GetValue(call));
				if (shortcutList != null)
				{
					return shortcutList[index];
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the shortcut to the specified slot.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="call">Call.</param>
		public virtual IShortcut GetShortcutForVisual(Combatant combatant, IDataCall call)
		{
			// Unlike GetShortcut, this may return shortcuts that are currently unavailable, so the
			// UI can still show them.
			int index = (int)this.index.GetValue(call);
			if (this.isGroupShortcut)
			{
				GroupShortcutList shortcutList = combatant.Group.Shortcuts.GetList((int)listIndex.GetValue(call));
                if(shortcutList != null)
                {
				    // The slot must exist; an unavailable one is returned only when the settings
				    // both keep and show unavailable shortcuts.
				    if(shortcutList[index] != null
                    && (shortcutList.HasShortcut(index)
                        || (ORK.ShortcutSettings.keepUnavailableShortcuts
                            && ORK.ShortcutSettings.showUnavailableShortcuts)))
				    {
					    return shortcutList[index].Shortcut;
				    }
                }
				return null;
			}
			else
			{
				CombatantShortcutList shortcutList = combatant.Shortcuts.GetList((int)listIndex.GetValue(call));
                if(shortcutList != null)
                {
					IShortcut shortcut = shortcutList[index];
					// A null entry may still hold a kept but unavailable shortcut, which
					// GetCurrentShortcut returns when both settings allow it.
					if(shortcut == null && ORK.ShortcutSettings.keepUnavailableShortcuts && ORK.ShortcutSettings.showUnavailableShortcuts)
					{
						shortcut = shortcutList.GetCurrentShortcut(index);
					}
					return shortcut;
                }
				return null;
			}
		}

		/// <summary>
		/// Gets the shortcut to the specified slot and outputs the owner.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="call">Call.</param>
		public virtual IShortcut GetShortcutForVisual(Combatant combatant, out Combatant owner, IDataCall call)
		{
			int index = (int)this.index.GetValue(call);
			owner = combatant;
			if (this.isGroupShortcut)
			{
				GroupShortcutList shortcutList = combatant.Group.Shortcuts.GetList((int)listIndex.GetValue(call));
                if(shortcutList != null)
                {
				    // Same visibility rule as the owner-less overload; the owner is only changed
				    // when a shortcut is returned.
				    if(shortcutList[index] != null
                    && (shortcutList.HasShortcut(index)
                        || (ORK.ShortcutSettings.keepUnavailableShortcuts
                            && ORK.ShortcutSettings.showUnavailableShortcuts)))
				    {
					    owner = shortcutList[index].Owner;
					    return shortcutList[index].Shortcut;
				    }
                }
				return null;
			}
			else
			{
				CombatantShortcutList shortcutList = combatant.Shortcuts.GetList((int)listIndex.GetValue(call));
                if(shortcutList != null)
                {
					IShortcut shortcut = shortcutList[index];
					if(shortcut == null && ORK.ShortcutSettings.keepUnavailableShortcuts && ORK.ShortcutSettings.showUnavailableShortcuts)
					{
						shortcut = shortcutList.GetCurrentShortcut(index);
					}
					return shortcut;
                }
				return null;
			}
		}

		/// <summary>
		/// Determines whether this shortcut slot has the given shortcut.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="call">Call.</param>
		public virtual bool IsShortcut(Combatant combatant, IShortcut shortcut, IDataCall call)
		{
			// Returns false for an empty slot even when the given shortcut is null, because
			// HasShortcut is checked first.
			int index = (int)this.index.GetValue(call);
			if (this.isGroupShortcut)
			{
				GroupShortcutList shortcutList = combatant.Group.Shortcuts.GetList((int)listIndex.GetValue(call));
				// Comparison is by reference, not IsEqual, so an equal copy does not match.
				if (shortcutList != null && shortcutList.HasShortcut(index) && shortcutList[index].Shortcut == shortcut)
				{
					return true;
				}
			}
			else
			{
				CombatantShortcutList shortcutList = combatant.Shortcuts.GetList((int)listIndex.GetValue(call));
				if (shortcutList != null && shortcutList.HasShortcut(index) && shortcutList[index] == shortcut)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Auto arranges the shortcut list.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void AutoArrange(Combatant combatant)
		{
			// Arranges every list of the chosen set, not only the list this value points at.
			if (this.isGroupShortcut)
			{
				combatant.Group.Shortcuts.AutoArrange();
			}
			else
			{
				combatant.Shortcuts.AutoArrange();
			}
		}

		/// <summary>
		/// Gets the slot wrapper.
		/// </summary>
		/// <returns>The slot wrapper.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="noEmptySlots">If set to <c>true</c> no empty slots.</param>
		/// <param name="call">Call.</param>
		public virtual DragShortcutWrapper GetSlotWrapper(Combatant combatant, bool noEmptySlots, IDataCall call)
		{
			// Indexes are truncated to int before the static overloads pick the group or personal
			// list.
			return ShortcutSlot.GetSlotWrapper(combatant, noEmptySlots, this.isGroupShortcut, (int)this.listIndex.GetValue(call), (int)this.index.GetValue(call));
		}

		/// <summary>
		/// Gets the slot wrapper.
		/// </summary>
		/// <returns>The slot wrapper.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="noEmptySlots">If set to <c>true</c> no empty slots.</param>
		/// <param name="isGroupShortcut">If set to <c>true</c> is group shortcut.</param>
		/// <param name="listIndex">List index.</param>
		/// <param name="slotIndex">Slot index.</param>
		public static DragShortcutWrapper GetSlotWrapper(Combatant combatant, bool noEmptySlots, bool isGroupShortcut, int listIndex, int slotIndex)
		{
			if (isGroupShortcut)
			{
				return ShortcutSlot.GetSlotWrapper(combatant, noEmptySlots, combatant.Group.Shortcuts.GetList(listIndex), listIndex, slotIndex);
			}
			else
			{
				return ShortcutSlot.GetSlotWrapper(combatant, noEmptySlots, combatant.Shortcuts.GetList(listIndex), listIndex, slotIndex);
			}
		}

		/// <summary>
		/// Gets the slot wrapper.
		/// </summary>
		/// <returns>The slot wrapper.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="noEmptySlots">If set to <c>true</c> no empty slots.</param>
		/// <param name="shortcutList">Shortcut list.</param>
		/// <param name="listIndex">List index.</param>
		/// <param name="slotIndex">Slot index.</param>
		public static DragShortcutWrapper GetSlotWrapper(Combatant combatant, bool noEmptySlots, GroupShortcutList shortcutList, int listIndex, int slotIndex)
		{
			// Available group slot: the wrapper carries the slot owner as user and is flagged as
			// available (last argument true).
			if (shortcutList != null && shortcutList.HasShortcut(slotIndex))
			{
				GroupShortcutSlot slot = shortcutList[slotIndex];
				DragShortcutWrapper wrapper = new DragShortcutWrapper(slot.Shortcut, slot.Owner);
				wrapper.SlotOrigin = new ShortcutSlotOrigin(slot.Owner, true, listIndex, slotIndex, true);
				return wrapper;
			}
			else
			{
                // Only when both keep and show settings are on can an unavailable group shortcut
                // be dragged, flagged as unavailable.
                GroupShortcutSlot slot = (ORK.ShortcutSettings.keepUnavailableShortcuts && ORK.ShortcutSettings.showUnavailableShortcuts && shortcutList != null) ? shortcutList.GetCurrentShortcut(slotIndex) : null;
                if(slot != null)
                {
                    DragShortcutWrapper wrapper = new DragShortcutWrapper(slot.Shortcut, slot.Owner);
                    wrapper.SlotOrigin = new ShortcutSlotOrigin(slot.Owner, true, listIndex, slotIndex, false);
                    return wrapper;
                }
				else if (!noEmptySlots)
				{
					// An empty slot still yields a wrapper with a null shortcut, owned by the
					// given combatant, so it can serve as a drop target; noEmptySlots suppresses
					// this and returns null.
					DragShortcutWrapper wrapper = new DragShortcutWrapper(null, combatant);
					wrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, true, listIndex, slotIndex, true);
					return wrapper;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the slot wrapper.
		/// </summary>
		/// <returns>The slot wrapper.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="noEmptySlots">If set to <c>true</c> no empty slots.</param>
		/// <param name="shortcutList">Shortcut list.</param>
		/// <param name="listIndex">List index.</param>
		/// <param name="slotIndex">Slot index.</param>
		public static DragShortcutWrapper GetSlotWrapper(Combatant combatant, bool noEmptySlots, CombatantShortcutList shortcutList, int listIndex, int slotIndex)
		{
			if (shortcutList != null && shortcutList.HasShortcut(slotIndex))
			{
				IShortcut shortcut = shortcutList[slotIndex];
                // A slot that reports a shortcut but reads null is treated as unavailable and
                // filled from the current shortcut, flagged false.
                if(shortcut == null && ORK.ShortcutSettings.keepUnavailableShortcuts && ORK.ShortcutSettings.showUnavailableShortcuts)
                {
                    shortcut = shortcutList.GetCurrentShortcut(slotIndex);
					DragShortcutWrapper wrapper = new DragShortcutWrapper(shortcut, combatant);
					wrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, false, listIndex, slotIndex, false);
					return wrapper;
                }
                else
                {
                    DragShortcutWrapper wrapper = new DragShortcutWrapper(shortcut, combatant);
				    // The available case; the shortcut may still be null here if the keep or show
				    // settings are off.
				    wrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, false, listIndex, slotIndex, true);
				    return wrapper;
                }
			}
			else
			{
                // Same fallback as the group overload, but the owner is always the given
                // combatant, since personal lists have no per-slot owner.
                IShortcut shortcut = (ORK.ShortcutSettings.keepUnavailableShortcuts && ORK.ShortcutSettings.showUnavailableShortcuts && shortcutList != null) ? shortcutList.GetCurrentShortcut(slotIndex) : null;
                if(shortcut != null)
                {
                    DragShortcutWrapper wrapper = new DragShortcutWrapper(shortcut, combatant);
                    wrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, false, listIndex, slotIndex, false);
                    return wrapper;
                }
				else if (!noEmptySlots)
				{
					DragShortcutWrapper wrapper = new DragShortcutWrapper(null, combatant);
					wrapper.SlotOrigin = new ShortcutSlotOrigin(combatant, false, listIndex, slotIndex, true);
					return wrapper;
				}
			}
			return null;
		}

		public override string ToString()
		{
			// For example, "Group Shortcut(-1) 3" for slot 3 of the active group list.
			return (this.isGroupShortcut ? "Group " : "")+"Shortcut("+this.listIndex+") "+this.index;
		}
	}
}
