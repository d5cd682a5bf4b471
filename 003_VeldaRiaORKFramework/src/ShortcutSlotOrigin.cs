using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Shortcut slot origin for shortcut drag and drop.
	/// </summary>
	public class ShortcutSlotOrigin
	{
		/// <summary>
		/// Records where a dragged shortcut came from, so the drop can write back to or clear the
		/// source slot.
		/// </summary>
		protected Combatant owner;
		protected bool isGroupShortcut = false;
		/// <summary>
		/// -1 is the cleared state for both indices; Clear restores it, and the parameterless
		/// constructor starts with it.
		/// </summary>
		protected int listIndex = -1;
		protected int slotIndex = -1;
		/// <summary>
		/// False when the origin holds a kept shortcut that is not currently available.
		/// </summary>
		protected bool isAvailable = true;
		

		/// <summary>
		/// ShortcutSlotOrigin constructor
		/// </summary>
		public ShortcutSlotOrigin()
		{
		}
		
		/// <summary>
		/// ShortcutSlotOrigin constructor
		/// </summary>
		public ShortcutSlotOrigin(Combatant owner, bool isGroupShortcut, int listIndex, int slotIndex, bool isAvailable)
		{
			this.owner = owner;
			this.isGroupShortcut = isGroupShortcut;
			this.listIndex = listIndex;
			this.slotIndex = slotIndex;
			this.isAvailable = isAvailable;
		}
		
		/// <summary>
		/// Clears all settings.
		/// </summary>
		public void Clear()
		{
			this.owner = null;
			this.isGroupShortcut = false;
			this.listIndex = -1;
			this.slotIndex = -1;
			this.isAvailable = true;
		}

		/// <summary>
		/// Convert to string.
		/// </summary>
		public override string ToString ()
		{
			return this.owner + ", list " + this.listIndex + ", slot " + this.slotIndex;
		}
		

		/// <summary>
		/// Gets or sets a value indicating whether this instance is a group shortcut.
		/// </summary>
		public virtual bool IsGroupShortcut
		{
			get
			{
				return this.isGroupShortcut;
			}
			set
			{
				this.isGroupShortcut = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the list index.
		/// </summary>
		public virtual int ListIndex
		{
			get
			{
				return this.listIndex;
			}
			set
			{
				this.listIndex = value;
			}
		}
		
		/// <summary>
		/// Gets the list index, the owner's current list for -1.
		/// </summary>
		public virtual int CurrentListIndex
		{
			get
			{
				if(this.listIndex < 0 && this.owner != null)
				{
					return this.isGroupShortcut ? this.owner.Group.Shortcuts.CurrentIndex : this.owner.Shortcuts.CurrentIndex;
				}
				return this.listIndex;
			}
		}
		
		/// <summary>
		/// Gets or sets the slot index.
		/// </summary>
		public virtual int SlotIndex
		{
			get
			{
				return this.slotIndex;
			}
			set
			{
				this.slotIndex = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is available.
		/// </summary>
		public virtual bool IsAvailable
		{
			get
			{
				return this.isAvailable;
			}
			set
			{
				this.isAvailable = value;
			}
		}
		
		
		/// <summary>
		/// Sets the origin as highlighted.
		/// </summary>
		public virtual void SetHighlighted()
		{
			// The highlight copies this origin's values into a shared object instead of keeping a
			// reference to this instance.
			ORK.Game.Previews.HighlightedShortcutSlot.Set(this);
		}
		
		
		/// <summary>
		/// Sets origin.
		/// </summary>
		public virtual void Set(ShortcutSlotOrigin origin)
		{
			this.owner = origin.owner;
			this.isGroupShortcut = origin.isGroupShortcut;
			this.listIndex = origin.listIndex;
			this.slotIndex = origin.slotIndex;
			this.isAvailable = origin.isAvailable;
		}
		
		/// <summary>
		/// Checks if the origin is the specific origin.
		/// </summary>
		/// <param name="origin">The origin.</param>
		public virtual bool Is(ShortcutSlotOrigin origin)
		{
			// Is ignores availability, so an available origin and an unavailable one at the same
			// slot count as the same location; Equals and == do not.
			return origin != null && this.owner == origin.owner && this.isGroupShortcut == origin.isGroupShortcut &&
				this.listIndex == origin.listIndex && this.slotIndex == origin.slotIndex;
		}
		
		/// <summary>
		/// Sets a shortcut to this shortcut slot.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="newShortcut">The new shortcut.</param>
		public void SetShortcutSlot(Combatant combatant, IShortcut newShortcut)
		{
			if(this.isGroupShortcut)
			{
				GroupShortcutList list = combatant.Group.Shortcuts.GetList(this.listIndex);
				if(list != null)
				{
					if(newShortcut == null)
					{
						list[this.slotIndex] = null;
					}
					else
					{
						// The owner recorded is the combatant passed in, not this origin's stored
						// owner.
						list[this.slotIndex] = new GroupShortcutSlot(combatant, newShortcut);
					}
				}
			}
			else
			{
				CombatantShortcutList list = combatant.Shortcuts.GetList(this.listIndex);
				if(list != null)
				{
					list[this.slotIndex] = newShortcut;
				}
			}
		}

		
		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			// The owner is left out of the hash, which is allowed since equal origins still hash
			// alike, but origins of different owners at the same slot collide.
			int hash = 17;
			// 17 and 23 are odd multipliers; for example false, list 0, slot 1, available true
			// gives 17*23 = 391, then 391*23 = 8993 plus the bool's hash.
			hash = hash * 23 + this.isGroupShortcut.GetHashCode();
			hash = hash * 23 + this.listIndex.GetHashCode();
			hash = hash * 23 + this.slotIndex.GetHashCode();
			hash = hash * 23 + this.isAvailable.GetHashCode();
			return hash;
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="VeldaRia.ORKFramework.ShortcutSlotOrigin"/>.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="VeldaRia.ORKFramework.ShortcutSlotOrigin"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to the current
		/// <see cref="VeldaRia.ORKFramework.ShortcutSlotOrigin"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals (object obj)
		{
			if(obj is ShortcutSlotOrigin)
			{
				ShortcutSlotOrigin origin = (ShortcutSlotOrigin)obj;
				return origin.owner == this.owner && origin.isGroupShortcut == this.isGroupShortcut &&
					origin.listIndex == this.listIndex && origin.slotIndex == this.slotIndex &&
					origin.isAvailable == this.isAvailable;
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether slot1 is equal to slot2.
		/// </summary>
		/// <returns><c>true</c> if slot1 is equal to slot2; otherwise, <c>false</c>.</returns>
		/// <param name="slot1">Slot1.</param>
		/// <param name="slot2">Slot2.</param>
		public static bool operator == (ShortcutSlotOrigin slot1, ShortcutSlotOrigin slot2) 
		{
			// These casts to object avoid calling this operator again, which would recurse
			// forever.
			if((object)slot1 == null)
			{
				return (object)slot2 == null;
			}
			else if((object)slot2 == null)
			{
				// slot1 is known to be non-null on this branch, so this always returns false.
				return (object)slot1 == null;
			}
			return slot1.owner == slot2.owner && slot1.isGroupShortcut == slot2.isGroupShortcut && slot1.listIndex == slot2.listIndex &&
				slot1.slotIndex == slot2.slotIndex && slot1.isAvailable == slot2.isAvailable;
		}
		
		/// <summary>
		/// Determines whether slot1 is not equal to slot2.
		/// </summary>
		/// <returns><c>true</c> if slot1 is not equal to slot2; otherwise, <c>false</c>.</returns>
		/// <param name="slot1">Slot1.</param>
		/// <param name="slot2">Slot2.</param>
		public static bool operator != (ShortcutSlotOrigin slot1, ShortcutSlotOrigin slot2)
		{
			if((object)slot1 == null)
			{
				return (object)slot2 != null;
			}
			else if((object)slot2 == null)
			{
				return (object)slot1 != null;
			}
			// This is the exact negation of ==, so the two operators always give opposite results.
			return slot1.owner != slot2.owner || slot1.isGroupShortcut != slot2.isGroupShortcut || slot1.listIndex != slot2.listIndex ||
				slot1.slotIndex != slot2.slotIndex || slot1.isAvailable != slot2.isAvailable;
		}
	}
	
}
