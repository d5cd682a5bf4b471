using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The shortcut lists a group shares: each slot holds a shortcut with the member it belongs to.
	/// </summary>
	public class GroupShortcuts
	{
		/// <summary>
		/// The group.
		/// </summary>
		protected Group owner;

		/// <summary>
		/// The shortcut lists.
		/// </summary>
		protected List<GroupShortcutList> lists = new List<GroupShortcutList>();

		/// <summary>
		/// The index of the current list.
		/// </summary>
		protected int currentIndex = 0;

		/// <summary>
		/// Creates the shortcut lists of the group.
		/// </summary>
		/// <param name="owner">The group.</param>
		public GroupShortcuts(Group owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the number of lists.
		/// </summary>
		public virtual int ListCount
		{
			get { return this.lists.Count; }
		}

		/// <summary>
		/// Gets the index of the current list.
		/// </summary>
		public virtual int CurrentIndex
		{
			get { return this.currentIndex; }
		}

		/// <summary>
		/// Gets the current list.
		/// </summary>
		public virtual GroupShortcutList Current
		{
			get { return this.GetList(this.currentIndex); }
		}

		/// <summary>
		/// Gets a list (missing lists up to the index are created), the current list for a negative index (-1).
		/// </summary>
		/// <param name="index">The list index.</param>
		public virtual GroupShortcutList GetList(int index)
		{
			if (index < 0)
			{
				index = this.currentIndex;
			}
			while (this.lists.Count <= index)
			{
				this.lists.Add(new GroupShortcutList(this.owner));
			}
			return this.lists[index];
		}

		/// <summary>
		/// Sets the current list.
		/// </summary>
		/// <param name="index">The list index.</param>
		public virtual void SetList(int index)
		{
			if (index >= 0 && index != this.currentIndex)
			{
				this.GetList(index);
				this.currentIndex = index;
				// passive abilities can be available only in the current list's slots
				this.owner.MarkResetStatus();
				this.owner.FireChanged();
			}
		}

		/// <summary>
		/// Changes the current list by an offset.
		/// </summary>
		/// <param name="change">The offset.</param>
		/// <param name="loop">True, if the index loops around at the first and last list.</param>
		public virtual void ChangeList(int change, bool loop)
		{
			int count = this.lists.Count;
			if (count > 0)
			{
				int index = this.currentIndex + change;
				if (loop)
				{
					index = ((index % count) + count) % count;
				}
				else if (index < 0)
				{
					index = 0;
				}
				else if (index >= count)
				{
					index = count - 1;
				}
				this.SetList(index);
			}
		}

		/// <summary>
		/// Adds a member's shortcut to the first free group auto shortcut slot that takes it.
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <param name="shortcut">The shortcut.</param>
		/// <returns>True, if it was added.</returns>
		public virtual bool AutoAdd(Combatant combatant, IShortcut shortcut)
		{
			AutoShortcutSlots[] slots = combatant.Setting.autoShortcutSlots;
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i].AutoAddGroup(new GroupShortcutSlot(combatant, shortcut)))
				{
					this.owner.FireChanged();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Closes the gaps in the group auto shortcut slots of the members.
		/// </summary>
		public virtual void AutoArrange()
		{
			List<Combatant> members = this.owner.GetGroup();
			for (int i = 0; i < members.Count; i++)
			{
				AutoShortcutSlots[] slots = members[i].Setting.autoShortcutSlots;
				for (int j = 0; j < slots.Length; j++)
				{
					slots[j].AutoArrange(members[i]);
				}
			}
			this.owner.FireChanged();
		}
	}

	/// <summary>
	/// A shortcut list of a group: slots hold a shortcut with the member it belongs to.
	/// </summary>
	public class GroupShortcutList
	{
		/// <summary>
		/// The group.
		/// </summary>
		protected Group owner;

		/// <summary>
		/// The slots by index.
		/// </summary>
		protected Dictionary<int, GroupShortcutSlot> slot = new Dictionary<int, GroupShortcutSlot>();

		/// <summary>
		/// Creates a shortcut list of the group.
		/// </summary>
		/// <param name="owner">The group.</param>
		public GroupShortcutList(Group owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets or sets the slot (null empties it).
		/// </summary>
		/// <param name="index">The slot index.</param>
		public virtual GroupShortcutSlot this[int index]
		{
			get
			{
				GroupShortcutSlot value = null;
				this.slot.TryGetValue(index, out value);
				return value;
			}
			set
			{
				if (value == null)
				{
					this.slot.Remove(index);
				}
				else
				{
					this.slot[index] = value;
				}
				this.owner.MarkResetStatus();
				this.owner.FireChanged();
			}
		}

		/// <summary>
		/// True if the slot holds a shortcut its member still has.
		/// </summary>
		/// <param name="index">The slot index.</param>
		public virtual bool HasShortcut(int index)
		{
			GroupShortcutSlot value = null;
			return this.slot.TryGetValue(index, out value) && value.Shortcut != null &&
				this.owner.IsMember(value.Owner) &&
				ShortcutHelper.GetRenewedShortcut(value.Owner, value.Shortcut) != null;
		}

		/// <summary>
		/// Gets the stored slot (also when its shortcut is no longer available).
		/// </summary>
		/// <param name="index">The slot index.</param>
		public virtual GroupShortcutSlot GetCurrentShortcut(int index)
		{
			return this[index];
		}

		/// <summary>
		/// True if the member's shortcut is in a slot of the list.
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <param name="shortcut">The shortcut.</param>
		public virtual bool Contains(Combatant combatant, IShortcut shortcut)
		{
			foreach (KeyValuePair<int, GroupShortcutSlot> pair in this.slot)
			{
				if (pair.Value.Owner == combatant &&
					(pair.Value.Shortcut == shortcut || (pair.Value.Shortcut != null && pair.Value.Shortcut.IsEqual(shortcut))))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// A slot of a group shortcut list: a shortcut and the member it belongs to.
	/// </summary>
	public class GroupShortcutSlot
	{
		/// <summary>
		/// Creates a group shortcut slot.
		/// </summary>
		/// <param name="owner">The member the shortcut belongs to.</param>
		/// <param name="shortcut">The shortcut.</param>
		public GroupShortcutSlot(Combatant owner, IShortcut shortcut)
		{
			this.Owner = owner;
			this.Shortcut = shortcut;
		}

		/// <summary>
		/// The member the shortcut belongs to.
		/// </summary>
		public Combatant Owner
		{
			get;
			protected set;
		}

		/// <summary>
		/// The shortcut.
		/// </summary>
		public IShortcut Shortcut
		{
			get;
			protected set;
		}
	}
}
