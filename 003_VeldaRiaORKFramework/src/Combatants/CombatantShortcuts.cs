using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant shortcuts: the shortcut lists of a combatant (its own or its class's), the current list,
	/// the active shortcut and the special action shortcuts (defend, escape, none, grid move, orientation, examine).
	/// </summary>
	public class CombatantShortcuts
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The combatant's own shortcut lists (used when its class has none).
		/// </summary>
		protected CombatantShortcutList[] lists = new CombatantShortcutList[0];

		/// <summary>
		/// The index of the current list.
		/// </summary>
		protected int currentIndex = 0;

		/// <summary>
		/// The active shortcut (e.g. selecting its targets).
		/// </summary>
		protected IShortcut active;

		/// <summary>
		/// True while registered to the owner's changes.
		/// </summary>
		protected bool registered = false;

		/// <summary>
		/// Creates the shortcut handler of the combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantShortcuts(Combatant owner)
		{
			this.owner = owner;
			this.DefendShortcut = new DefendShortcut();
			this.EscapeShortcut = new EscapeShortcut();
			this.NoneShortcut = new NoneShortcut();
			this.GridMoveShortcut = new GridMoveShortcut();
			this.GridOrientationShortcut = new GridOrientationShortcut();
			this.GridExamineShortcut = new GridExamineShortcut();
		}

		#region Special shortcuts
		/// <summary>
		/// The defend shortcut.
		/// </summary>
		public virtual DefendShortcut DefendShortcut
		{
			get;
			set;
		}

		/// <summary>
		/// The escape shortcut.
		/// </summary>
		public virtual EscapeShortcut EscapeShortcut
		{
			get;
			set;
		}

		/// <summary>
		/// The none (end turn) shortcut.
		/// </summary>
		public virtual NoneShortcut NoneShortcut
		{
			get;
			set;
		}

		/// <summary>
		/// The grid move shortcut.
		/// </summary>
		public virtual GridMoveShortcut GridMoveShortcut
		{
			get;
			set;
		}

		/// <summary>
		/// The grid orientation shortcut.
		/// </summary>
		public virtual GridOrientationShortcut GridOrientationShortcut
		{
			get;
			set;
		}

		/// <summary>
		/// The grid examine shortcut.
		/// </summary>
		public virtual GridExamineShortcut GridExamineShortcut
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the active shortcut.
		/// </summary>
		public virtual IShortcut Active
		{
			get { return this.active; }
			set
			{
				if (this.active != value)
				{
					this.active = value;
					this.owner.Events.FireActiveShortcutChanged();
				}
			}
		}

		/// <summary>
		/// Deactivates the active shortcut.
		/// </summary>
		public virtual void DisableActive()
		{
			this.Active = null;
		}
		#endregion

		#region Lists
		/// <summary>
		/// Gets the used lists: the current class's shortcut lists, else the combatant's own.
		/// </summary>
		protected virtual CombatantShortcutList[] Lists
		{
			get
			{
				ClassShortcut current = this.owner.Class.Current;
				if (current != null && current.ShortcutList != null)
				{
					return current.ShortcutList;
				}
				return this.lists;
			}
		}

		/// <summary>
		/// Sets the used lists.
		/// </summary>
		/// <param name="value">The lists.</param>
		protected virtual void SetLists(CombatantShortcutList[] value)
		{
			ClassShortcut current = this.owner.Class.Current;
			if (current != null && current.ShortcutList != null)
			{
				current.ShortcutList = value;
			}
			else
			{
				this.lists = value;
			}
		}

		/// <summary>
		/// Gets the number of shortcut lists.
		/// </summary>
		public virtual int ListCount
		{
			get { return this.Lists.Length; }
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
		public virtual CombatantShortcutList Current
		{
			get { return this.GetList(this.currentIndex); }
		}

		/// <summary>
		/// Gets a shortcut list (missing lists up to the index are created), the current list for a negative index (-1).
		/// </summary>
		/// <param name="index">The list index.</param>
		public virtual CombatantShortcutList GetList(int index)
		{
			if (index < 0)
			{
				index = this.currentIndex;
			}
			CombatantShortcutList[] used = this.Lists;
			if (index >= used.Length)
			{
				int start = used.Length;
				System.Array.Resize(ref used, index + 1);
				for (int i = start; i < used.Length; i++)
				{
					used[i] = new CombatantShortcutList(this.owner);
				}
				this.SetLists(used);
			}
			return used[index];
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
				this.owner.Status.MarkResetStatus();
				this.owner.Events.FireShortcutsChanged();
			}
		}

		/// <summary>
		/// Changes the current list by an offset.
		/// </summary>
		/// <param name="change">The offset.</param>
		/// <param name="loop">True, if the index loops around at the first and last list.</param>
		public virtual void ChangeList(int change, bool loop)
		{
			int count = this.ListCount;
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
		/// Initializes the shortcut lists: they are cleared and, if wanted, filled with the auto shortcut slots.
		/// </summary>
		/// <param name="settings">The class whose shortcut lists are used, null for the combatant's own.</param>
		/// <param name="addDefaults">True, if the learned abilities are added to the auto shortcut slots.</param>
		public virtual void Init(Class settings, bool addDefaults)
		{
			CombatantShortcutList[] used = this.Lists;
			for (int i = 0; i < used.Length; i++)
			{
				used[i].Clear();
			}
			this.currentIndex = 0;
			if (addDefaults)
			{
				List<AbilityShortcut> abilities = this.owner.Abilities.GetAbilities(UseableIn.Both);
				for (int i = 0; i < abilities.Count; i++)
				{
					this.AutoAdd(this.owner, abilities[i]);
				}
			}
			this.owner.Events.FireShortcutsChanged();
		}

		/// <summary>
		/// Uses the shortcut lists of the current class (the class gets a copy of the used lists if it has none).
		/// </summary>
		/// <param name="copyLists">True, if a class without lists gets a copy of the combatant's lists.</param>
		public virtual void SetClassShortcuts(bool copyLists)
		{
			ClassShortcut current = this.owner.Class.Current;
			if (current != null && current.ShortcutList == null && copyLists)
			{
				CombatantShortcutList[] copy = new CombatantShortcutList[this.lists.Length];
				for (int i = 0; i < copy.Length; i++)
				{
					copy[i] = new CombatantShortcutList(this.owner);
					copy[i].LoadGame(this.lists[i].SaveGame());
				}
				current.ShortcutList = copy;
			}
			if (this.currentIndex >= this.ListCount)
			{
				this.currentIndex = 0;
			}
			this.owner.Events.FireShortcutsChanged();
		}

		/// <summary>
		/// Adds a shortcut to the first free auto shortcut slot that takes it.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="shortcut">The shortcut.</param>
		/// <returns>True, if it was added.</returns>
		public virtual bool AutoAdd(Combatant combatant, IShortcut shortcut)
		{
			AutoShortcutSlots[] slots = this.owner.Setting.autoShortcutSlots;
			for (int i = 0; i < slots.Length; i++)
			{
				if (slots[i].AutoAdd(combatant, shortcut))
				{
					this.owner.Events.FireShortcutsChanged();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Closes the gaps in the auto shortcut slots.
		/// </summary>
		public virtual void AutoArrange()
		{
			AutoShortcutSlots[] slots = this.owner.Setting.autoShortcutSlots;
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].AutoArrange(this.owner);
			}
			this.owner.Events.FireShortcutsChanged();
		}
		#endregion

		#region Changes
		/// <summary>
		/// Registers to the owner's inventory and ability changes, which change the available shortcuts.
		/// </summary>
		public virtual void RegisterChanges()
		{
			if (!this.registered)
			{
				this.registered = true;
				this.owner.Inventory.Changed += this.ShortcutsChanged;
				this.owner.Events.AbilitiesChangedSimple += this.ShortcutsChanged;
			}
		}

		/// <summary>
		/// Unregisters from the owner's inventory and ability changes.
		/// </summary>
		public virtual void UnregisterChanges()
		{
			if (this.registered)
			{
				this.registered = false;
				this.owner.Inventory.Changed -= this.ShortcutsChanged;
				this.owner.Events.AbilitiesChangedSimple -= this.ShortcutsChanged;
			}
		}

		/// <summary>
		/// Called when the available shortcuts changed.
		/// </summary>
		protected virtual void ShortcutsChanged()
		{
			this.owner.UI.MarkChangeShortcuts();
			this.owner.Events.FireShortcutsChanged();
		}
		#endregion
	}

	/// <summary>
	/// A shortcut list of a combatant: shortcuts by slot index. Shortcuts the combatant no longer has are
	/// kept in their slot, but not returned by the indexer.
	/// </summary>
	public class CombatantShortcutList : ISaveData
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The shortcuts by slot index.
		/// </summary>
		protected Dictionary<int, IShortcut> shortcut = new Dictionary<int, IShortcut>();

		/// <summary>
		/// Creates a shortcut list of the combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantShortcutList(Combatant owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the shortcut of the slot as the combatant has it now (null if empty or no longer available),
		/// or sets it (null empties the slot).
		/// </summary>
		/// <param name="index">The slot index.</param>
		public virtual IShortcut this[int index]
		{
			get
			{
				IShortcut stored = null;
				if (this.shortcut.TryGetValue(index, out stored))
				{
					IShortcut renewed = ShortcutHelper.GetRenewedShortcut(this.owner, stored);
					if (renewed == null && !ORK.ShortcutSettings.keepUnavailableShortcuts)
					{
						this.shortcut.Remove(index);
					}
					return renewed;
				}
				return null;
			}
			set
			{
				if (value == null)
				{
					this.shortcut.Remove(index);
				}
				else
				{
					this.shortcut[index] = value;
				}
				this.owner.Status.MarkResetStatus();
				this.owner.Events.FireShortcutsChanged();
			}
		}

		/// <summary>
		/// True if a shortcut is stored in the slot (also when no longer available).
		/// </summary>
		/// <param name="index">The slot index.</param>
		public virtual bool HasShortcut(int index)
		{
			return this.shortcut.ContainsKey(index);
		}

		/// <summary>
		/// Gets the stored shortcut of the slot (also when no longer available).
		/// </summary>
		/// <param name="index">The slot index.</param>
		public virtual IShortcut GetCurrentShortcut(int index)
		{
			IShortcut stored = null;
			this.shortcut.TryGetValue(index, out stored);
			return stored;
		}

		/// <summary>
		/// True if the shortcut is in a slot of the list.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		public virtual bool Contains(IShortcut shortcut)
		{
			foreach (KeyValuePair<int, IShortcut> pair in this.shortcut)
			{
				if (pair.Value == shortcut || (pair.Value != null && pair.Value.IsEqual(shortcut)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Empties all slots.
		/// </summary>
		public virtual void Clear()
		{
			this.shortcut.Clear();
		}

		/// <summary>
		/// Saves the shortcuts with their slot indexes.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			List<DataObject> list = new List<DataObject>();
			foreach (KeyValuePair<int, IShortcut> pair in this.shortcut)
			{
				DataObject entry = pair.Value.SaveGame();
				if (entry != null)
				{
					entry.Set("slotIndex", pair.Key);
					list.Add(entry);
				}
			}
			data.Set("shortcuts", list.ToArray());
			return data;
		}

		/// <summary>
		/// Loads the shortcuts.
		/// </summary>
		/// <param name="data">The saved data.</param>
		public virtual void LoadGame(DataObject data)
		{
			this.shortcut.Clear();
			DataObject[] list = data != null ? data.GetFileArray("shortcuts") : null;
			if (list != null)
			{
				for (int i = 0; i < list.Length; i++)
				{
					int index = -1;
					list[i].Get("slotIndex", ref index);
					IShortcut loaded = ShortcutHelper.Load(list[i]);
					if (index >= 0 && loaded != null)
					{
						this.shortcut[index] = loaded;
					}
				}
			}
		}
	}
}
