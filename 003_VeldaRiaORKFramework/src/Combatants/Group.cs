using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Combatants;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A group of combatants of a faction: its members (in the order they joined), the battle group,
	/// battle reserve, hidden and inactive members, the leader, and what the members share
	/// (inventory, group abilities, classes, shortcuts, loot).
	/// </summary>
	public class Group : IGUID, ISaveData
	{
		/// <summary>
		/// The GUID of the group.
		/// </summary>
		protected string guid = "";

		/// <summary>
		/// The faction of the group.
		/// </summary>
		protected FactionSetting faction;

		/// <summary>
		/// All members, in the order they joined.
		/// </summary>
		protected List<Combatant> member = new List<Combatant>();

		/// <summary>
		/// The battle group members.
		/// </summary>
		protected List<Combatant> battle = new List<Combatant>();

		/// <summary>
		/// The battle reserve members.
		/// </summary>
		protected List<Combatant> battleReserve = new List<Combatant>();

		/// <summary>
		/// The locked battle members (can't leave the battle group).
		/// </summary>
		protected List<Combatant> lockedBattle = new List<Combatant>();

		/// <summary>
		/// The hidden members (not listed in menus and HUDs).
		/// </summary>
		protected List<Combatant> hidden = new List<Combatant>();

		/// <summary>
		/// The inactive members (left the group, kept for rejoining).
		/// </summary>
		protected List<Combatant> inactive = new List<Combatant>();

		/// <summary>
		/// The leader.
		/// </summary>
		protected Combatant leader;

		/// <summary>
		/// The locked field leader (can't be switched), null if not locked.
		/// </summary>
		protected Combatant lockedLeader;

		/// <summary>
		/// The input ID of the group, -1 if not set.
		/// </summary>
		protected int inputID = -1;

		/// <summary>
		/// The group's inventory, created on first use.
		/// </summary>
		protected Inventory inventory;

		/// <summary>
		/// The group's abilities.
		/// </summary>
		protected GroupAbilities abilities;

		/// <summary>
		/// The group's classes, created on first use.
		/// </summary>
		protected GroupClasses classes;

		/// <summary>
		/// The group's shortcut lists.
		/// </summary>
		protected GroupShortcuts shortcuts;

		/// <summary>
		/// The group's loot (collected when members are defeated).
		/// </summary>
		protected List<IShortcut> loot = new List<IShortcut>();

		/// <summary>
		/// The used formation, null if none.
		/// </summary>
		protected Formation formation;

		/// <summary>
		/// The group's battle grid formation, created when first used.
		/// </summary>
		protected GroupGridFormation gridFormation;

		/// <summary>
		/// The battle system of the group, null to use the default.
		/// </summary>
		protected BattleSystem battleSystem;

		/// <summary>
		/// The spawn origin of the group (e.g. a spawner), null if not spawned from one.
		/// </summary>
		protected SpawnOrigin spawnOrigin;

		/// <summary>
		/// The group's selected targets, created on first use.
		/// </summary>
		protected SelectedTargets selectedTargets;

		/// <summary>
		/// The maximum battle group size, -1 to use the battle settings.
		/// </summary>
		protected int maxBattleSize = -1;

		/// <summary>
		/// The group size limit, -1 if not limited.
		/// </summary>
		protected int sizeLimit = -1;

		/// <summary>
		/// The group doesn't join battles.
		/// </summary>
		public bool noBattleJoinFlag = false;

		/// <summary>
		/// The group is controlled by the player, also when not the player group.
		/// </summary>
		protected bool forcePlayerControlled = false;

		/// <summary>
		/// The changed event.
		/// </summary>
		protected NotifyGroup changedHandler;

		/// <summary>
		/// The simple changed event.
		/// </summary>
		protected Notify changedSimpleHandler;

		/// <summary>
		/// Creates a group of the player's faction.
		/// </summary>
		public Group() : this(FactionSetting.Get(ORK.GameSettings.playerGroup.faction))
		{
		}

		/// <summary>
		/// Creates a group of a faction.
		/// </summary>
		/// <param name="faction">The faction.</param>
		public Group(FactionSetting faction)
		{
			this.faction = faction;
			this.guid = ORK.Game.Combatants.CreateGroupGUID();
			this.abilities = new GroupAbilities(this);
			this.shortcuts = new GroupShortcuts(this);
		}

		/// <summary>
		/// Creates a group from saved data (the members are loaded with LoadMembers).
		/// </summary>
		/// <param name="data">The saved data.</param>
		public Group(DataObject data) : this(FactionSetting.Get(ORK.GameSettings.playerGroup.faction))
		{
			this.LoadGame(data);
		}

		#region Events
		/// <summary>
		/// Fired when the group changed (members joined or left, leader, battle group).
		/// </summary>
		public event NotifyGroup Changed
		{
			add { this.changedHandler += value; }
			remove { this.changedHandler -= value; }
		}

		/// <summary>
		/// Fired when the group changed.
		/// </summary>
		public event Notify ChangedSimple
		{
			add { this.changedSimpleHandler += value; }
			remove { this.changedSimpleHandler -= value; }
		}

		/// <summary>
		/// Fires the changed events.
		/// </summary>
		public virtual void FireChanged()
		{
			if (this.changedHandler != null)
			{
				this.changedHandler(this);
			}
			if (this.changedSimpleHandler != null)
			{
				this.changedSimpleHandler();
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the GUID of the group.
		/// </summary>
		public virtual string GUID
		{
			get { return this.guid; }
			set
			{
				if (this.guid != value)
				{
					string oldGUID = this.guid;
					this.guid = value;
					ORK.Game.Combatants.GUIDChanged(this, oldGUID);
				}
			}
		}

		/// <summary>
		/// Gets or sets the faction of the group.
		/// </summary>
		public virtual FactionSetting Faction
		{
			get { return this.faction; }
			set
			{
				if (this.faction != value)
				{
					this.faction = value;
					this.FireChanged();
				}
			}
		}

		/// <summary>
		/// Gets the group's inventory.
		/// </summary>
		public virtual Inventory Inventory
		{
			get
			{
				if (this.inventory == null)
				{
					this.inventory = new Inventory(this);
				}
				return this.inventory;
			}
		}

		/// <summary>
		/// Gets the group's abilities.
		/// </summary>
		public virtual GroupAbilities Abilities
		{
			get { return this.abilities; }
		}

		/// <summary>
		/// True if the group has classes.
		/// </summary>
		public virtual bool HasClasses
		{
			get { return this.classes != null; }
		}

		/// <summary>
		/// Gets the group's classes.
		/// </summary>
		public virtual GroupClasses Classes
		{
			get
			{
				if (this.classes == null)
				{
					this.classes = new GroupClasses(this);
				}
				return this.classes;
			}
		}

		/// <summary>
		/// Gets the group's shortcut lists.
		/// </summary>
		public virtual GroupShortcuts Shortcuts
		{
			get { return this.shortcuts; }
		}

		/// <summary>
		/// Gets the group's loot.
		/// </summary>
		public virtual List<IShortcut> Loot
		{
			get { return this.loot; }
		}

		/// <summary>
		/// Gets the group's selected targets.
		/// </summary>
		public virtual SelectedTargets SelectedTargets
		{
			get
			{
				if (this.selectedTargets == null)
				{
					this.selectedTargets = new SelectedTargets();
				}
				return this.selectedTargets;
			}
		}

		/// <summary>
		/// Clears the group's and the members' selected targets.
		/// </summary>
		public virtual void ClearTargets()
		{
			if (this.selectedTargets != null)
			{
				this.selectedTargets.Clear();
			}
			for (int i = 0; i < this.member.Count; i++)
			{
				this.member[i].SelectedTargets.Clear();
			}
		}

		/// <summary>
		/// Gets or sets the battle system of the group.
		/// </summary>
		public virtual BattleSystem BattleSystem
		{
			get { return this.battleSystem; }
			set { this.battleSystem = value; }
		}

		/// <summary>
		/// Gets or sets the spawn origin of the group.
		/// </summary>
		public virtual SpawnOrigin SpawnOrigin
		{
			get { return this.spawnOrigin; }
			set { this.spawnOrigin = value; }
		}

		/// <summary>
		/// Gets or sets if the group is controlled by the player.
		/// </summary>
		public virtual bool ForcePlayerControlled
		{
			get { return this.forcePlayerControlled; }
			set { this.forcePlayerControlled = value; }
		}

		/// <summary>
		/// True if the group is controlled by the player (the player group or forced).
		/// </summary>
		public virtual bool IsPlayerControlled()
		{
			return this.forcePlayerControlled || this == ORK.Game.ActiveGroup;
		}

		/// <summary>
		/// Checks if a combatant is an enemy of the group (their factions are enemies).
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsEnemy(Combatant combatant)
		{
			return combatant != null && combatant.Group != this &&
				ORK.Game.Faction.IsEnemy(this.faction, combatant.Group.Faction);
		}

		/// <summary>
		/// Gets or sets the input ID of the group (the control's input ID if not set).
		/// </summary>
		public virtual int InputID
		{
			get { return this.inputID >= 0 ? this.inputID : Maki.Control.InputID; }
			set
			{
				if (this.inputID != value)
				{
					this.inputID = value;
					for (int i = 0; i < this.member.Count; i++)
					{
						this.member[i].Events.FireInputIDChanged();
					}
				}
			}
		}

		/// <summary>
		/// True if the group has an own input ID.
		/// </summary>
		public virtual bool IsInputIDSet()
		{
			return this.inputID >= 0;
		}

		/// <summary>
		/// Gets or sets the group size limit, -1 if not limited.
		/// </summary>
		public virtual int SizeLimit
		{
			get { return this.sizeLimit; }
			set { this.sizeLimit = value; }
		}

		/// <summary>
		/// True if the group's size limit is reached: it refuses a new member.
		/// </summary>
		public virtual bool IsFull
		{
			get { return this.sizeLimit > 0 && this.member.Count >= this.sizeLimit; }
		}

		/// <summary>
		/// Gets or sets the maximum battle group size (the battle settings' size if not set).
		/// </summary>
		public virtual int MaxBattleSize
		{
			get { return this.maxBattleSize >= 0 ? this.maxBattleSize : ORK.Battle.PlayerMaxBattleGroupSize; }
			set
			{
				this.maxBattleSize = value;
				this.CheckMaxBattleGroup();
			}
		}
		#endregion

		#region Leader
		/// <summary>
		/// Gets the leader of the group.
		/// </summary>
		public virtual Combatant Leader
		{
			get { return this.leader; }
		}

		/// <summary>
		/// Gets the leader of the battle group (the leader if in the battle group, else the first battle member).
		/// </summary>
		public virtual Combatant BattleLeader
		{
			get
			{
				if (this.leader != null && this.battle.Contains(this.leader))
				{
					return this.leader;
				}
				return this.battle.Count > 0 ? this.battle[0] : this.leader;
			}
		}

		/// <summary>
		/// Gets the field leader (the locked leader if set, else the leader).
		/// </summary>
		public virtual Combatant FieldLeader
		{
			get { return this.lockedLeader != null ? this.lockedLeader : this.leader; }
		}

		/// <summary>
		/// Sets the leader of the group (must be a member).
		/// </summary>
		/// <param name="combatant">The new leader.</param>
		/// <param name="moveOldBack">True, if the old leader is moved to the end of the battle group.</param>
		public virtual void SetLeader(Combatant combatant, bool moveOldBack)
		{
			if (combatant != null && this.member.Contains(combatant) && this.leader != combatant)
			{
				Combatant oldLeader = this.leader;
				this.leader = combatant;
				if (this.battle.Contains(combatant))
				{
					this.battle.Remove(combatant);
					this.battle.Insert(0, combatant);
				}
				if (moveOldBack && oldLeader != null && this.battle.Remove(oldLeader))
				{
					this.battle.Add(oldLeader);
				}
				this.FireChanged();
			}
		}

		/// <summary>
		/// Sets the locked field leader, null to unlock.
		/// </summary>
		/// <param name="combatant">The locked leader.</param>
		public virtual void SetLockedLeader(Combatant combatant)
		{
			this.lockedLeader = combatant != null && this.member.Contains(combatant) ? combatant : null;
			this.FireChanged();
		}
		#endregion

		#region Join and leave
		/// <summary>
		/// Gets the number of members (without hidden members).
		/// </summary>
		public virtual int Size
		{
			get { return this.member.Count - this.hidden.Count; }
		}

		/// <summary>
		/// Gets the number of battle group members.
		/// </summary>
		public virtual int BattleSize
		{
			get { return this.battle.Count; }
		}

		/// <summary>
		/// Gets the number of battle reserve members.
		/// </summary>
		public virtual int BattleReserveSize
		{
			get { return this.battleReserve.Count; }
		}

		/// <summary>
		/// A combatant joins the group: it's added to the members (and the battle group while not full)
		/// and becomes the leader if the group has none; the player group's members are registered
		/// in the scene. A size limit of 0 or below is unlimited.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="showNotification">True, if a notification is shown.</param>
		/// <param name="showConsole">True, if a console text is shown.</param>
		/// <returns>True, if the combatant joined.</returns>
		public virtual bool Join(Combatant combatant, bool showNotification, bool showConsole)
		{
			if (combatant == null || this.member.Contains(combatant) || this.IsFull)
			{
				return false;
			}
			if (combatant.Group != null && combatant.Group != this)
			{
				combatant.Group.Remove(combatant, false, false, false, false);
			}
			this.inactive.Remove(combatant);
			this.member.Add(combatant);
			combatant.SetGroup(this);
			if (this == ORK.Game.ActiveGroup)
			{
				ORK.Game.Combatants.Add(combatant, false);
			}
			if (!this.noBattleJoinFlag && this.battle.Count < this.MaxBattleSize)
			{
				this.battle.Add(combatant);
			}
			if (this.leader == null)
			{
				this.leader = combatant;
			}
			if (this.inventory != null)
			{
				this.inventory.UpdateSize();
			}
			this.MarkResetStatus();
			this.FireChanged();
			return true;
		}

		/// <summary>
		/// A combatant leaves the group: it's kept as inactive member (it can rejoin) and gets an own group.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="destroyPrefab">True, if the combatant's prefab is destroyed.</param>
		/// <param name="showNotification">True, if a notification is shown.</param>
		/// <param name="showConsole">True, if a console text is shown.</param>
		public virtual void Leave(Combatant combatant, bool destroyPrefab, bool showNotification, bool showConsole)
		{
			if (this.Remove(combatant, false, destroyPrefab, showNotification, showConsole))
			{
				this.inactive.Add(combatant);
			}
		}

		/// <summary>
		/// Removes a combatant from the group (the inactive members too); it gets a new own group of the faction.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		/// <param name="removeInactive">True, if it's also removed from the inactive members.</param>
		/// <param name="destroyPrefab">True, if the combatant's prefab is destroyed.</param>
		/// <param name="showNotification">True, if a notification is shown.</param>
		/// <param name="showConsole">True, if a console text is shown.</param>
		/// <returns>True, if the combatant was a member.</returns>
		public virtual bool Remove(Combatant combatant, bool removeInactive, bool destroyPrefab, bool showNotification, bool showConsole)
		{
			if (removeInactive)
			{
				this.inactive.Remove(combatant);
			}
			if (combatant == null || !this.member.Remove(combatant))
			{
				return false;
			}
			this.battle.Remove(combatant);
			this.battleReserve.Remove(combatant);
			this.lockedBattle.Remove(combatant);
			this.hidden.Remove(combatant);
			if (this.lockedLeader == combatant)
			{
				this.lockedLeader = null;
			}
			if (this.leader == combatant)
			{
				this.leader = this.battle.Count > 0 ? this.battle[0] : (this.member.Count > 0 ? this.member[0] : null);
			}
			if (destroyPrefab)
			{
				combatant.Object.DestroyPrefab();
			}
			if (combatant.Group == this)
			{
				combatant.SetGroup(new Group(this.faction));
			}
			if (this.inventory != null)
			{
				this.inventory.UpdateSize();
			}
			this.MarkResetStatus();
			this.FireChanged();
			return true;
		}

		/// <summary>
		/// A member joins the battle group (if not full).
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <returns>True, if it joined.</returns>
		public virtual bool JoinBattle(Combatant combatant)
		{
			if (this.member.Contains(combatant) && !this.battle.Contains(combatant) &&
				this.battle.Count < this.MaxBattleSize)
			{
				this.battleReserve.Remove(combatant);
				this.battle.Add(combatant);
				this.FireChanged();
				return true;
			}
			return false;
		}

		/// <summary>
		/// A member leaves the battle group (locked battle members stay).
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <param name="destroyPrefab">True, if the member's prefab is destroyed.</param>
		public virtual void LeaveBattle(Combatant combatant, bool destroyPrefab)
		{
			if (!this.lockedBattle.Contains(combatant) && this.battle.Remove(combatant))
			{
				if (destroyPrefab)
				{
					combatant.Object.DestroyPrefab();
				}
				this.FireChanged();
			}
		}

		/// <summary>
		/// A member joins the battle reserve (if not in the battle group).
		/// </summary>
		/// <param name="combatant">The member.</param>
		public virtual void JoinBattleReserve(Combatant combatant)
		{
			if (this.member.Contains(combatant) && !this.battle.Contains(combatant) &&
				!this.battleReserve.Contains(combatant))
			{
				this.battleReserve.Add(combatant);
				this.FireChanged();
			}
		}

		/// <summary>
		/// A member leaves the battle reserve.
		/// </summary>
		/// <param name="combatant">The member.</param>
		public virtual void LeaveBattleReserve(Combatant combatant)
		{
			if (this.battleReserve.Remove(combatant))
			{
				this.FireChanged();
			}
		}

		/// <summary>
		/// Locks or unlocks a battle member (locked members can't leave the battle group).
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <param name="doLock">True to lock, false to unlock.</param>
		public virtual void LockBattleMember(Combatant combatant, bool doLock)
		{
			if (doLock)
			{
				if (this.member.Contains(combatant) && !this.lockedBattle.Contains(combatant))
				{
					if (!this.battle.Contains(combatant))
					{
						this.battleReserve.Remove(combatant);
						this.battle.Add(combatant);
					}
					this.lockedBattle.Add(combatant);
					this.FireChanged();
				}
			}
			else if (this.lockedBattle.Remove(combatant))
			{
				this.FireChanged();
			}
		}

		/// <summary>
		/// Hides or shows a member.
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <param name="doHide">True to hide, false to show.</param>
		public virtual void HideMember(Combatant combatant, bool doHide)
		{
			if (doHide)
			{
				if (this.member.Contains(combatant) && !this.hidden.Contains(combatant))
				{
					this.hidden.Add(combatant);
					this.FireChanged();
				}
			}
			else if (this.hidden.Remove(combatant))
			{
				this.FireChanged();
			}
		}

		/// <summary>
		/// True if the battle member can be exchanged with the other member (both members, one in battle, not locked).
		/// </summary>
		/// <param name="battleMember">The battle member.</param>
		/// <param name="combatant">The member taking its place.</param>
		public virtual bool CanChangeBattle(Combatant battleMember, Combatant combatant)
		{
			return battleMember != combatant &&
				this.battle.Contains(battleMember) && !this.lockedBattle.Contains(battleMember) &&
				this.member.Contains(combatant) && !this.battle.Contains(combatant);
		}

		/// <summary>
		/// Exchanges a battle member with another member (the other takes its battle position).
		/// </summary>
		/// <param name="battleMember">The battle member.</param>
		/// <param name="combatant">The member taking its place.</param>
		public virtual void ChangeBattle(Combatant battleMember, Combatant combatant)
		{
			if (this.CanChangeBattle(battleMember, combatant))
			{
				int index = this.battle.IndexOf(battleMember);
				this.battle[index] = combatant;
				int reserveIndex = this.battleReserve.IndexOf(combatant);
				if (reserveIndex >= 0)
				{
					this.battleReserve[reserveIndex] = battleMember;
				}
				if (this.leader == battleMember)
				{
					this.leader = combatant;
				}
				this.FireChanged();
			}
		}

		/// <summary>
		/// Removes battle members above the maximum battle group size (unlocked members from the end).
		/// </summary>
		public virtual void CheckMaxBattleGroup()
		{
			int max = this.MaxBattleSize;
			for (int i = this.battle.Count - 1; i >= 0 && this.battle.Count > max; i--)
			{
				if (!this.lockedBattle.Contains(this.battle[i]))
				{
					this.battle.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Removes reserve members that joined the battle group or left the group.
		/// </summary>
		public virtual void CheckMaxBattleReserve()
		{
			for (int i = this.battleReserve.Count - 1; i >= 0; i--)
			{
				if (this.battle.Contains(this.battleReserve[i]) || !this.member.Contains(this.battleReserve[i]))
				{
					this.battleReserve.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Sorts the battle group by the members' join order.
		/// </summary>
		public virtual void SortBattleGroupWithEmptyPositions()
		{
			this.battle.Sort(delegate(Combatant a, Combatant b)
			{
				return this.member.IndexOf(a).CompareTo(this.member.IndexOf(b));
			});
		}

		/// <summary>
		/// Sorts the members in the order of the group (battle members first) for display.
		/// </summary>
		/// <param name="list">The members to sort.</param>
		public virtual void SortVisual(List<Combatant> list)
		{
			list.Sort(delegate(Combatant a, Combatant b)
			{
				return this.GetVisualIndex(a).CompareTo(this.GetVisualIndex(b));
			});
		}

		/// <summary>
		/// Gets the display index: battle members, battle reserve, then the others.
		/// </summary>
		/// <param name="combatant">The member.</param>
		protected virtual int GetVisualIndex(Combatant combatant)
		{
			int index = this.battle.IndexOf(combatant);
			if (index >= 0)
			{
				return index;
			}
			index = this.battleReserve.IndexOf(combatant);
			if (index >= 0)
			{
				return this.member.Count + index;
			}
			return this.member.Count * 2 + this.member.IndexOf(combatant);
		}
		#endregion

		#region Members
		/// <summary>
		/// True if the combatant is a member.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsMember(Combatant combatant)
		{
			return this.member.Contains(combatant);
		}

		/// <summary>
		/// True if the combatant is a battle group member.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsBattleMember(Combatant combatant)
		{
			return this.battle.Contains(combatant);
		}

		/// <summary>
		/// True if the combatant is a battle reserve member.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsBattleReserveMember(Combatant combatant)
		{
			return this.battleReserve.Contains(combatant);
		}

		/// <summary>
		/// True if the group has battle reserve members.
		/// </summary>
		public virtual bool HasBattleReserve()
		{
			return this.battleReserve.Count > 0;
		}

		/// <summary>
		/// True if the combatant is a locked battle member.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsLockedBattleMember(Combatant combatant)
		{
			return this.lockedBattle.Contains(combatant);
		}

		/// <summary>
		/// True if the combatant is a hidden member.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsHiddenMember(Combatant combatant)
		{
			return this.hidden.Contains(combatant);
		}

		/// <summary>
		/// True if the combatant is an inactive member.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsInactive(Combatant combatant)
		{
			return this.inactive.Contains(combatant);
		}

		/// <summary>
		/// Gets all members (in the order they joined).
		/// </summary>
		public virtual List<Combatant> GetGroup()
		{
			return new List<Combatant>(this.member);
		}

		/// <summary>
		/// Gets the battle group members.
		/// </summary>
		public virtual List<Combatant> GetBattle()
		{
			return new List<Combatant>(this.battle);
		}

		/// <summary>
		/// Adds the battle group members to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetBattle(ref List<Combatant> list)
		{
			list.AddRange(this.battle);
		}

		/// <summary>
		/// Gets all members sorted: battle members, battle reserve, then the others.
		/// </summary>
		public virtual List<Combatant> GetBattleSorted()
		{
			List<Combatant> list = new List<Combatant>(this.member);
			this.SortVisual(list);
			return list;
		}

		/// <summary>
		/// Adds the battle reserve members to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetBattleReserve(ref List<Combatant> list)
		{
			list.AddRange(this.battleReserve);
		}

		/// <summary>
		/// Gets the battle reserve members.
		/// </summary>
		public virtual List<Combatant> GetBattleReserve()
		{
			return new List<Combatant>(this.battleReserve);
		}

		/// <summary>
		/// Gets the members created from a combatant setting.
		/// </summary>
		/// <param name="setting">The combatant setting.</param>
		public virtual List<Combatant> GetMembers(CombatantSetting setting)
		{
			List<Combatant> list = new List<Combatant>();
			for (int i = 0; i < this.member.Count; i++)
			{
				if (this.member[i].Setting == setting)
				{
					list.Add(this.member[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the members of a combatant type.
		/// </summary>
		/// <param name="type">The combatant type.</param>
		/// <param name="useSubTypes">True, if members of the type's sub types are included.</param>
		public virtual List<Combatant> GetMembers(CombatantType type, bool useSubTypes)
		{
			List<Combatant> list = new List<Combatant>();
			for (int i = 0; i < this.member.Count; i++)
			{
				if (this.member[i].Setting.IsType(type, useSubTypes))
				{
					list.Add(this.member[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Adds the members not in the battle group to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetNonBattle(ref List<Combatant> list)
		{
			for (int i = 0; i < this.member.Count; i++)
			{
				if (!this.battle.Contains(this.member[i]))
				{
					list.Add(this.member[i]);
				}
			}
		}

		/// <summary>
		/// Adds the locked battle members to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetLockedBattle(ref List<Combatant> list)
		{
			list.AddRange(this.lockedBattle);
		}

		/// <summary>
		/// Adds the members to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetGroup(ref List<Combatant> list)
		{
			list.AddRange(this.member);
		}

		/// <summary>
		/// Adds the hidden members to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetHiddenGroup(ref List<Combatant> list)
		{
			list.AddRange(this.hidden);
		}

		/// <summary>
		/// Adds the inactive members to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetInactiveGroup(ref List<Combatant> list)
		{
			list.AddRange(this.inactive);
		}

		/// <summary>
		/// Adds the members of a menu scope (without hidden members) to the list.
		/// </summary>
		/// <param name="scope">The scope.</param>
		/// <param name="list">The list.</param>
		public virtual void GetMembers(MenuCombatantScope scope, ref List<Combatant> list)
		{
			List<Combatant> source;
			if (MenuCombatantScope.Current == scope)
			{
				source = new List<Combatant>();
				if (this.leader != null)
				{
					source.Add(this.leader);
				}
			}
			else if (MenuCombatantScope.Battle == scope || MenuCombatantScope.BattleParty == scope)
			{
				source = this.battle;
			}
			else if (MenuCombatantScope.BattleAllSorted == scope)
			{
				source = this.GetBattleSorted();
			}
			else
			{
				source = this.member;
			}
			for (int i = 0; i < source.Count; i++)
			{
				if (!this.hidden.Contains(source[i]) && !list.Contains(source[i]))
				{
					list.Add(source[i]);
				}
			}
		}

		/// <summary>
		/// Gets the member at the index, the first member if the index is out of range (null for an empty group).
		/// </summary>
		/// <param name="index">The index.</param>
		public virtual Combatant MemberAt(int index)
		{
			return this.member.Count > 0 ? this.member[index >= 0 && index < this.member.Count ? index : 0] : null;
		}

		/// <summary>
		/// Gets the battle member at the index, the first battle member if the index is out of range
		/// (null for an empty battle group).
		/// </summary>
		/// <param name="index">The index.</param>
		public virtual Combatant BattleMemberAt(int index)
		{
			return this.battle.Count > 0 ? this.battle[index >= 0 && index < this.battle.Count ? index : 0] : null;
		}

		/// <summary>
		/// Gets the index of a member.
		/// </summary>
		/// <param name="combatant">The member.</param>
		public virtual int GetMemberIndex(Combatant combatant)
		{
			return this.member.IndexOf(combatant);
		}

		/// <summary>
		/// Gets the index of a battle member.
		/// </summary>
		/// <param name="combatant">The member.</param>
		public virtual int GetBattleMemberIndex(Combatant combatant)
		{
			return this.battle.IndexOf(combatant);
		}

		/// <summary>
		/// Gets the member at an offset to a member (wrapping around).
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="onlyBattle">True, if only battle members are counted.</param>
		public virtual Combatant GetOffset(Combatant combatant, int offset, bool onlyBattle)
		{
			List<Combatant> list = onlyBattle ? this.battle : this.member;
			int index = list.IndexOf(combatant);
			if (index < 0 || list.Count == 0)
			{
				return null;
			}
			index = (index + offset) % list.Count;
			if (index < 0)
			{
				index += list.Count;
			}
			return list[index];
		}

		/// <summary>
		/// Gets the member at an offset to a member among the members of a scope (wrapping around).
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="scope">The members counted (e.g. the battle members).</param>
		/// <returns>The member at the offset, null if the member isn't in the scope.</returns>
		public virtual Combatant GetOffset(Combatant combatant, int offset, MenuCombatantScope scope)
		{
			List<Combatant> list = new List<Combatant>();
			this.GetMembers(scope, ref list);
			int index = list.IndexOf(combatant);
			if (index < 0)
			{
				return null;
			}
			index = (index + offset) % list.Count;
			if (index < 0)
			{
				index += list.Count;
			}
			return list[index];
		}

		/// <summary>
		/// Gets the next member in a direction that the player can control (wrapping around).
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <param name="change">The direction (positive or negative).</param>
		/// <param name="onlyBattle">True, if only battle members are used.</param>
		/// <param name="notDead">True, if dead members are skipped.</param>
		public virtual Combatant GetOffsetControllable(Combatant combatant, int change, bool onlyBattle, bool notDead)
		{
			List<Combatant> list = onlyBattle ? this.battle : this.member;
			int step = change < 0 ? -1 : 1;
			for (int i = 1; i <= list.Count; i++)
			{
				Combatant next = this.GetOffset(combatant, step * i, onlyBattle);
				if (next != null && !this.hidden.Contains(next) &&
					!next.Setting.AI.notControllable && (!notDead || !next.Status.IsDead))
				{
					return next;
				}
			}
			return combatant;
		}

		/// <summary>
		/// Gets the first member created from the combatant setting.
		/// </summary>
		/// <param name="setting">The combatant setting.</param>
		public virtual Combatant GetMember(CombatantSetting setting)
		{
			for (int i = 0; i < this.member.Count; i++)
			{
				if (this.member[i].Setting == setting)
				{
					return this.member[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the first battle member created from the combatant setting.
		/// </summary>
		/// <param name="setting">The combatant setting.</param>
		public virtual Combatant GetBattle(CombatantSetting setting)
		{
			for (int i = 0; i < this.battle.Count; i++)
			{
				if (this.battle[i].Setting == setting)
				{
					return this.battle[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the first member of a combatant type.
		/// </summary>
		/// <param name="type">The combatant type.</param>
		/// <param name="useSubTypes">True, if members of the type's sub types are included.</param>
		public virtual Combatant GetMember(CombatantType type, bool useSubTypes)
		{
			for (int i = 0; i < this.member.Count; i++)
			{
				if (this.member[i].Setting.IsType(type, useSubTypes))
				{
					return this.member[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the first member or inactive member created from the combatant setting.
		/// </summary>
		/// <param name="setting">The combatant setting.</param>
		public virtual Combatant Get(CombatantSetting setting)
		{
			Combatant combatant = this.GetMember(setting);
			return combatant != null ? combatant : this.GetInactive(setting);
		}

		/// <summary>
		/// Gets the first inactive member created from the combatant setting.
		/// </summary>
		/// <param name="setting">The combatant setting.</param>
		public virtual Combatant GetInactive(CombatantSetting setting)
		{
			for (int i = 0; i < this.inactive.Count; i++)
			{
				if (this.inactive[i].Setting == setting)
				{
					return this.inactive[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the number of members created from the combatant setting.
		/// </summary>
		/// <param name="setting">The combatant setting.</param>
		public virtual int MemberCount(CombatantSetting setting)
		{
			int count = 0;
			for (int i = 0; i < this.member.Count; i++)
			{
				if (this.member[i].Setting == setting)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Gets the number of members created from the combatant setting.
		/// </summary>
		/// <param name="setting">The combatant setting.</param>
		public virtual int GetMemberCount(CombatantSetting setting)
		{
			return this.MemberCount(setting);
		}

		/// <summary>
		/// Gets the number of members of a combatant type.
		/// </summary>
		/// <param name="type">The combatant type.</param>
		/// <param name="useSubTypes">True, if sub types count.</param>
		public virtual int GetMemberCount(CombatantType type, bool useSubTypes)
		{
			int count = 0;
			for (int i = 0; i < this.member.Count; i++)
			{
				if (this.member[i].Setting.IsType(type, useSubTypes))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Gets the members that learned the ability (or have it as group ability).
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual List<Combatant> GetAbilityOwners(AbilityShortcut ability)
		{
			List<Combatant> list = new List<Combatant>();
			if (ability != null)
			{
				for (int i = 0; i < this.member.Count; i++)
				{
					if (this.member[i].Abilities.Has(ability.Setting))
					{
						list.Add(this.member[i]);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Adds the sellable members (not the leader) of the item types to the list (e.g. of a shop).
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="types">The item types, all for null or empty.</param>
		/// <param name="checkParent">True, if sub types count.</param>
		public virtual void GetSellable(ref List<ShopWrapperShortcut> list, List<ItemType> types, bool checkParent)
		{
			for (int i = 0; i < this.member.Count; i++)
			{
				if (this.member[i] != this.leader)
				{
					CombatantShortcut shortcut = new CombatantShortcut(this.member[i], 1);
					if (shortcut.Sellable)
					{
						bool typeMatch = types == null || types.Count == 0;
						for (int j = 0; !typeMatch && j < types.Count; j++)
						{
							typeMatch = shortcut.IsItemType(types[j], checkParent);
						}
						if (typeMatch)
						{
							list.Add(new ShopWrapperShortcut(shortcut, null));
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the sellable members (not the leader) of an item type to the list (e.g. of a shop).
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="type">The item type, all for null.</param>
		/// <param name="checkParent">True, if sub types count.</param>
		public virtual void GetSellable(ref List<ShopWrapperShortcut> list, ItemType type, bool checkParent)
		{
			this.GetSellable(ref list, type != null ? new List<ItemType>() { type } : null, checkParent);
		}

		/// <summary>
		/// True if all battle members are dead.
		/// </summary>
		public virtual bool AllDeadBattle()
		{
			for (int i = 0; i < this.battle.Count; i++)
			{
				if (!this.battle[i].Status.IsDead)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Marks the status of all members for recalculation.
		/// </summary>
		public virtual void MarkResetStatus()
		{
			for (int i = 0; i < this.member.Count; i++)
			{
				this.member[i].Status.MarkResetStatus();
			}
		}

		/// <summary>
		/// A combatant of the group's faction changed its aggression: members that react to the faction
		/// become aggressive too.
		/// </summary>
		/// <param name="combatant">The combatant that became aggressive.</param>
		/// <param name="aggressor">The aggressor.</param>
		public virtual void AggressionChangeFaction(Combatant combatant, Combatant aggressor)
		{
			for (int i = 0; i < this.member.Count; i++)
			{
				if (this.member[i] != combatant && !this.member[i].IsAggressive &&
					this.member[i].Setting.AI.aggressionReactFaction)
				{
					this.member[i].ChangeAggressionState(aggressor, true, false,
						this.member[i].Setting.AI.aggressionReactFactionMoveAI);
				}
			}
		}
		#endregion

		#region Instances
		/// <summary>
		/// Destroys the game objects of the members.
		/// </summary>
		/// <param name="includeLeader">True, if the leader's game object is destroyed too.</param>
		public virtual void DestroyInstances(bool includeLeader)
		{
			for (int i = 0; i < this.member.Count; i++)
			{
				if (includeLeader || this.member[i] != this.leader)
				{
					this.member[i].Object.DestroyPrefab();
				}
			}
		}

		/// <summary>
		/// Spawns the members around the leader (battle members or all members).
		/// </summary>
		/// <param name="onlyBattleGroup">True, if only battle members are spawned.</param>
		/// <param name="spawnLeader">True, if the leader is spawned too (else it must already be spawned).</param>
		public virtual void SpawnGroup(bool onlyBattleGroup, bool spawnLeader)
		{
			if (this.leader == null || (!spawnLeader && this.leader.GameObject == null))
			{
				return;
			}
			Vector3 position = this.leader.GameObject != null ? this.leader.GameObject.transform.position : Vector3.zero;
			Vector3 rotation = this.leader.GameObject != null ? this.leader.GameObject.transform.eulerAngles : Vector3.zero;
			if (spawnLeader && this.leader.GameObject == null)
			{
				this.leader.Object.SpawnAccess(position, true, rotation, false, Vector3.one);
			}
			List<Combatant> list = onlyBattleGroup ? this.battle : this.member;
			float distance = ORK.GameSettings.playerGroup.spawnDistance;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != this.leader && list[i].GameObject == null && !this.hidden.Contains(list[i]))
				{
					Vector3 offset = Quaternion.Euler(0, rotation.y + 180 + (i - list.Count / 2.0f) * 30, 0) * Vector3.forward * distance;
					list[i].Object.SpawnAccess(position + offset, true, rotation, false, Vector3.one);
				}
			}
		}

		/// <summary>
		/// Regenerates the members of a scope.
		/// </summary>
		/// <param name="scope">The members.</param>
		/// <param name="reviveDead">True, if dead members are revived.</param>
		public virtual void Regenerate(MenuCombatantScope scope, bool reviveDead)
		{
			List<Combatant> list = new List<Combatant>();
			this.GetMembers(scope, ref list);
			for (int i = 0; i < list.Count; i++)
			{
				list[i].Status.Regenerate(reviveDead);
			}
		}
		#endregion

		#region Formation
		/// <summary>
		/// Sets the formation of the group.
		/// </summary>
		/// <param name="formation">The formation, null to end it.</param>
		public virtual void SetFormation(Formation formation)
		{
			this.formation = formation;
			this.FireChanged();
		}

		/// <summary>
		/// True if the group uses a formation.
		/// </summary>
		public virtual bool InFormation
		{
			get { return this.formation != null; }
		}

		/// <summary>
		/// True if the group uses the formation.
		/// </summary>
		/// <param name="formation">The formation.</param>
		public virtual bool IsFormation(Formation formation)
		{
			return this.formation == formation;
		}

		/// <summary>
		/// True if the member has a position in the group's formation.
		/// </summary>
		/// <param name="combatant">The member.</param>
		public virtual bool IsInFormation(Combatant combatant)
		{
			return this.formation != null && this.battle.IndexOf(combatant) >= 0 &&
				this.battle.IndexOf(combatant) < this.formation.battlePosition.Length;
		}

		/// <summary>
		/// Gets the battle position of a member in the group's formation.
		/// </summary>
		/// <param name="combatant">The member.</param>
		/// <param name="position">Receives the position.</param>
		/// <returns>True, if the member has a formation position.</returns>
		public virtual bool GetFormationBattlePosition(Combatant combatant, out Vector3 position)
		{
			position = Vector3.zero;
			Combatant leader = this.BattleLeader;
			if (this.IsInFormation(combatant) && leader != null && leader.GameObject != null)
			{
				position = this.formation.Place(this.formation.battlePosition[this.battle.IndexOf(combatant)].GetPosition(
					leader.GameObject.transform, combatant.Object.Radius));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the group's battle grid formation.
		/// </summary>
		public virtual GroupGridFormation GridFormation
		{
			get
			{
				if (this.gridFormation == null)
				{
					this.gridFormation = new GroupGridFormation(this);
				}
				return this.gridFormation;
			}
		}

		/// <summary>
		/// True if the group uses a battle grid formation.
		/// </summary>
		public virtual bool InGridFormation
		{
			get { return this.gridFormation != null && this.gridFormation.InFormation; }
		}
		#endregion

		#region Averages
		/// <summary>
		/// Gets the average of a value of the members.
		/// </summary>
		/// <param name="list">The members.</param>
		/// <param name="value">Gets a member's value.</param>
		protected virtual float Average(List<Combatant> list, System.Func<Combatant, float> value)
		{
			if (list.Count == 0)
			{
				return 0;
			}
			float sum = 0;
			for (int i = 0; i < list.Count; i++)
			{
				sum += value(list[i]);
			}
			return sum / list.Count;
		}

		/// <summary>
		/// Gets the members' average level (whole levels).
		/// </summary>
		public virtual int AverageLevel
		{
			get { return (int)this.Average(this.member, c => c.Status.Level); }
		}

		/// <summary>
		/// Gets the battle members' average level (whole levels).
		/// </summary>
		public virtual int AverageBattleLevel
		{
			get { return (int)this.Average(this.battle, c => c.Status.Level); }
		}

		/// <summary>
		/// Gets the members' average class level (whole levels).
		/// </summary>
		public virtual int AverageClassLevel
		{
			get { return (int)this.Average(this.member, c => c.Class.Level); }
		}

		/// <summary>
		/// Gets the battle members' average class level (whole levels).
		/// </summary>
		public virtual int AverageBattleClassLevel
		{
			get { return (int)this.Average(this.battle, c => c.Class.Level); }
		}

		/// <summary>
		/// Gets the members' average turn.
		/// </summary>
		public virtual float AverageTurn
		{
			get { return this.Average(this.member, c => c.Battle.Turn); }
		}

		/// <summary>
		/// Gets the battle members' average turn.
		/// </summary>
		public virtual float AverageBattleTurn
		{
			get { return this.Average(this.battle, c => c.Battle.Turn); }
		}

		/// <summary>
		/// Gets the members' average turn value.
		/// </summary>
		public virtual float AverageTurnValue
		{
			get { return this.Average(this.member, c => c.Battle.TurnValue); }
		}

		/// <summary>
		/// Gets the battle members' average turn value.
		/// </summary>
		public virtual float AverageBattleTurnValue
		{
			get { return this.Average(this.battle, c => c.Battle.TurnValue); }
		}

		/// <summary>
		/// Gets the members' average action bar.
		/// </summary>
		public virtual float AverageActionBar
		{
			get { return this.Average(this.member, c => c.Battle.ActionBar); }
		}

		/// <summary>
		/// Gets the battle members' average action bar.
		/// </summary>
		public virtual float AverageBattleActionBar
		{
			get { return this.Average(this.battle, c => c.Battle.ActionBar); }
		}

		/// <summary>
		/// Gets the members' average used action bar.
		/// </summary>
		public virtual float AverageUsedActionBar
		{
			get { return this.Average(this.member, c => c.Battle.UsedActionBar); }
		}

		/// <summary>
		/// Gets the battle members' average used action bar.
		/// </summary>
		public virtual float AverageBattleUsedActionBar
		{
			get { return this.Average(this.battle, c => c.Battle.UsedActionBar); }
		}

		/// <summary>
		/// Gets the members' average action time.
		/// </summary>
		public virtual float AverageActionTime
		{
			get { return this.Average(this.member, c => c.Battle.ActionTime); }
		}

		/// <summary>
		/// Gets the battle members' average action time.
		/// </summary>
		public virtual float AverageBattleActionTime
		{
			get { return this.Average(this.battle, c => c.Battle.ActionTime); }
		}

		/// <summary>
		/// Gets the members' average maximum action time.
		/// </summary>
		public virtual float AverageActionTimeMax
		{
			get { return this.Average(this.member, c => c.Battle.ActionTimeMax); }
		}

		/// <summary>
		/// Gets the battle members' average maximum action time.
		/// </summary>
		public virtual float AverageBattleActionTimeMax
		{
			get { return this.Average(this.battle, c => c.Battle.ActionTimeMax); }
		}
		#endregion

		#region Tick and save game
		/// <summary>
		/// Ticks the members that aren't ticked by the combatants in the scene (e.g. not spawned members).
		/// </summary>
		/// <param name="time">Game time.</param>
		/// <param name="battleTime">Battle time.</param>
		public virtual void Tick(float time, float battleTime)
		{
			for (int i = 0; i < this.member.Count; i++)
			{
				if (ORK.Game.Combatants.Get(this.member[i].GUID) == null)
				{
					this.member[i].Tick(time, battleTime);
				}
			}
		}

		/// <summary>
		/// Saves the group with its members.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("guid", this.guid);
			if (this.faction != null)
			{
				data.Set("faction", this.faction.GUID);
			}
			data.Set("inputID", this.inputID);
			data.Set("sizeLimit", this.sizeLimit);
			data.Set("maxBattleSize", this.maxBattleSize);
			data.Set("noBattleJoin", this.noBattleJoinFlag);
			DataObject[] members = new DataObject[this.member.Count];
			for (int i = 0; i < members.Length; i++)
			{
				members[i] = this.member[i].SaveGame();
				members[i].Set("inBattle", this.battle.Contains(this.member[i]));
				members[i].Set("inReserve", this.battleReserve.Contains(this.member[i]));
				members[i].Set("locked", this.lockedBattle.Contains(this.member[i]));
				members[i].Set("hidden", this.hidden.Contains(this.member[i]));
				members[i].Set("leader", this.leader == this.member[i]);
			}
			data.Set("members", members);
			if (this.inventory != null)
			{
				data.Set("inventory", this.inventory.SaveGame());
			}
			return data;
		}

		/// <summary>
		/// Loads the group's settings (not the members and the inventory, see LoadMembers).
		/// </summary>
		/// <param name="data">The saved data.</param>
		public virtual void LoadGame(DataObject data)
		{
			if (data == null)
			{
				return;
			}
			data.Get("guid", ref this.guid);
			string factionGUID = "";
			if (data.Get("faction", ref factionGUID))
			{
				this.faction = ORK.Factions.Get(factionGUID);
			}
			data.Get("inputID", ref this.inputID);
			data.Get("sizeLimit", ref this.sizeLimit);
			data.Get("maxBattleSize", ref this.maxBattleSize);
			data.Get("noBattleJoin", ref this.noBattleJoinFlag);
		}

		/// <summary>
		/// Loads the members of the group from saved data, then the group's inventory (the groups
		/// are in place by then).
		/// </summary>
		/// <param name="data">The group's saved data.</param>
		/// <param name="loadPositions">True, if the members' positions are loaded.</param>
		public virtual void LoadMembers(DataObject data, bool loadPositions)
		{
			DataObject[] members = data.GetFileArray("members");
			if (members == null)
			{
				return;
			}
			bool noBattleJoin = this.noBattleJoinFlag;
			this.noBattleJoinFlag = true;
			for (int i = 0; i < members.Length; i++)
			{
				Combatant combatant = new Combatant(members[i], loadPositions, this);
				this.Join(combatant, false, false);
				bool flag = false;
				if (members[i].Get("inBattle", ref flag) && flag)
				{
					this.battle.Add(combatant);
				}
				flag = false;
				if (members[i].Get("inReserve", ref flag) && flag)
				{
					this.battleReserve.Add(combatant);
				}
				flag = false;
				if (members[i].Get("locked", ref flag) && flag)
				{
					this.lockedBattle.Add(combatant);
				}
				flag = false;
				if (members[i].Get("hidden", ref flag) && flag)
				{
					this.hidden.Add(combatant);
				}
				flag = false;
				if (members[i].Get("leader", ref flag) && flag)
				{
					this.leader = combatant;
				}
			}
			this.noBattleJoinFlag = noBattleJoin;
			if (data.Contains<DataObject>("inventory"))
			{
				this.Inventory.LoadGame(data.GetFile("inventory"));
			}
			this.FireChanged();
		}
		#endregion
	}
}
