using UnityEngine;
using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Handles all combatants/entities of a scene.
	/// </summary>
	public class CombatantHandler
	{
		// changed event.
		protected Notify changeHandler;
		
		// combatant added event.
		protected NotifyCombatant addedHandler;
		
		// combatant removed event.
		protected NotifyCombatant removedHandler;
		
		// combatant handler.
		protected GUIDCollection<Combatant> combatants = new GUIDCollection<Combatant>();
		
		// group handler.
		protected GUIDCollection<Group> groups = new GUIDCollection<Group>();
		
		// group count list.
		protected Dictionary<Group, int> groupCount = new Dictionary<Group, int>();
		
		// locked.
		protected List<Combatant> locked = new List<Combatant>();
		
		// in battle.
		protected List<Combatant> inBattle = new List<Combatant>();

		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantHandler"/> class.
		/// </summary>
		public CombatantHandler()
		{

		}
		
		/// <summary>
		/// Fire the changed event.
		/// </summary>
		public virtual void FireChanged()
		{
			if(this.changeHandler != null)
			{
				this.changeHandler();
			}
		}
		
		/// <summary>
		/// Clear the combatants.
		/// </summary>
		/// <param name="clearLocked">If set to <c>true</c> include locked combatants.</param>
		public virtual void Clear(bool clearLocked)
		{
			List<Combatant> cleared = this.combatants.Values;
			for(int i = 0; i < cleared.Count; i++)
			{
				if(clearLocked == true || this.locked.Contains(cleared[i]) == false)
				{
					Maki.Game.Variables.Changed -= cleared[i].VariablesHaveChanged;
				}
			}
			// The combatant, battle and group collections are all emptied before locked combatants
			// are added back. Without that, the group counts would double count them.
			this.combatants.Clear();
			this.inBattle.Clear();
			
			this.groups.Clear();
			this.groupCount.Clear();
			
			if(clearLocked == true)
			{
				this.locked.Clear();
			}
			else
			{
				// Locked combatants survive the clear and are registered again from scratch. Their
				// group counts are rebuilt through AddGroup, the in-battle list is rebuilt from
				// each one's own InBattle flag, and the added event fires again for each of them.
				for(int i = 0; i < this.locked.Count; i++)
				{
					this.combatants.Add(this.locked[i]);
					this.AddGroup(this.locked[i].Group);
					
					if(this.locked[i].Battle.InBattle == true)
					{
						this.inBattle.Add(this.locked[i]);
					}
					
					if(this.addedHandler != null)
					{
						this.addedHandler(this.locked[i]);
					}
				}
			}
			
			this.FireChanged();
		}
		
		/// <summary>
		/// Ticks all combatants.
		/// </summary>
		public virtual void Tick()
		{
			// Both deltas are read once per tick, so every combatant and the active group advance
			// by the same time step.
			float deltaTime = Maki.Game.DeltaTime;
			float deltaBTime = ORK.Game.DeltaBattleTime;
			
			List<Combatant> combatants = this.combatants.Values;
			for(int i = 0; i < combatants.Count; i++)
			{
				combatants[i].Tick(deltaTime, deltaBTime);
			}
			
			// The active group is ticked after all registered combatants.
			ORK.Game.ActiveGroup.Tick(deltaTime, deltaBTime);
		}
		
		/// <summary>
		/// Update the animations.
		/// </summary>
		public virtual void UpdateAnimations()
		{
			List<Combatant> combatants = this.combatants.Values;
			for(int i = 0; i < combatants.Count; i++)
			{
				combatants[i].Animations.UpdateAnimations();
			}
		}
		
		
		// GUIDCollection functions //
		
		/// <summary>
		/// Creates an unique GUID for a Combatant.
		/// </summary>
		/// <returns>The GUID.</returns>
		public virtual string CreateGUID()
		{
			return this.combatants.CreateGUID();
		}
		
		/// <summary>
		/// Get the combatant with the specified GUID.
		/// </summary>
		/// <param name="guid">GUID.</param>
		public virtual Combatant Get(string guid)
		{
			return this.combatants.Get(guid);
		}
		
		/// <summary>
		/// Get the combatant with the specified id.
		/// </summary>
		/// <param name="id">ID.</param>
		public virtual Combatant Get(int id)
		{
			List<Combatant> combatants = this.combatants.Values;
			for(int i = 0; i < combatants.Count; i++)
			{
				// This is a linear scan that returns the first combatant with a matching ID, or
				// null if none matches.
				if(combatants[i] != null && combatants[i].ID == id)
				{
					return combatants[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Combatant changed his GUID.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="oldGUID">Old GUID.</param>
		public virtual void GUIDChanged(Combatant combatant, string oldGUID)
		{
			this.combatants.GUIDChanged(combatant, oldGUID);
		}
		
		
		/* GroupCollection functions */
		
		/// <summary>
		/// Create an unique GUID for a Group.
		/// </summary>
		public virtual string CreateGroupGUID()
		{
			return this.groups.CreateGUID();
		}
		
		/// <summary>
		/// Get the group with the specified GUID.
		/// </summary>
		/// <param name="guid">GUID.</param>
		public virtual Group GetGroup(string guid)
		{
			return this.groups.Get(guid);
		}
		
		/// <summary>
		/// Group changed his GUID.
		/// </summary>
		/// <param name="group">Group.</param>
		/// <param name="oldGUID">Old GUID.</param>
		public virtual void GUIDChanged(Group group, string oldGUID)
		{
			this.groups.GUIDChanged(group, oldGUID);
		}

		/// <summary>
		/// Add the group.
		/// </summary>
		/// <param name="group">Group.</param>
		public virtual void AddGroup(Group group)
		{
			this.groups.AddIfNotYetAdded(group);
			
			// groupCount holds one count per registered combatant in the group. For example, three
			// combatants of the same group give a count of 3, and the group stays in the
			// collection until all three have been removed.
			if(this.groupCount.ContainsKey(group))
			{
				this.groupCount[group] ++;
			}
			else
			{
				this.groupCount.Add(group, 1);
			}
		}
		
		/// <summary>
		/// Remove the group.
		/// </summary>
		/// <param name="group">Group.</param>
		public virtual void RemoveGroup(Group group)
		{
			// A group that is not counted is ignored. When a count reaches 0, both the count entry
			// and the group itself are dropped.
			if(this.groupCount.ContainsKey(group))
			{
				this.groupCount[group] --;
				if(this.groupCount[group] == 0)
				{
					this.groupCount.Remove(group);
					this.groups.Remove(group);
				}
			}
		}
		
		
		// OTHER //
		
		/// <summary>
		/// Occurs when the handler changed.
		/// </summary>
		public virtual event Notify Changed
		{
			add
			{
				// Combining and removing delegates by hand behaves the same as += and -= on the
				// other events.
				this.changeHandler = (Notify)System.Delegate.Combine(this.changeHandler, value);
			}
			
			remove
			{
				this.changeHandler = (Notify)System.Delegate.Remove(this.changeHandler, value);
			}
		}
		
		/// <summary>
		/// Occurs when a combatant was added.
		/// </summary>
		public virtual event NotifyCombatant Added
		{
			add
			{
				this.addedHandler += value;
			}
			
			remove
			{
				this.addedHandler -= value;
			}
		}
		
		/// <summary>
		/// Occurs when a combatant was removed.
		/// </summary>
		public virtual event NotifyCombatant Removed
		{
			add
			{
				this.removedHandler += value;
			}
			
			remove
			{
				this.removedHandler -= value;
			}
		}
		
		/// <summary>
		/// Add the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void Add(Combatant combatant, bool isJoiningBattle)
		{
			// Adding a combatant that is already registered does nothing. No events fire and the
			// group count is not raised.
			if(this.combatants.Contains(combatant) == false)
			{
				this.combatants.Add(combatant);
				this.AddGroup(combatant.Group);
				
				if(combatant.Battle.InBattle == true)
				{
					// in battle
					this.AddInBattle(combatant);
				}
				
				// This subscription is balanced by the unsubscribe in Remove. Locked combatants
				// that survive Clear are not subscribed a second time.
				Maki.Game.Variables.Changed += combatant.VariablesHaveChanged;
				
				// Auto-join happens only for combatants not already joining, and only inside a
				// real-time battle area. The group must be the active group, share the current
				// battle system, or have no battle system of its own.
				if(isJoiningBattle == false
				   && ORK.Battle.IsRealTimeArea() == true
				   && (!(combatant.Group != ORK.Game.ActiveGroup && ORK.Battle.System != combatant.Group.BattleSystem) || combatant.Group.BattleSystem == null))
				{
					ORK.Battle.Join(combatant);
				}
				
				this.FireChanged();
				
				if(this.addedHandler != null)
				{
					this.addedHandler(combatant);
				}
			}
		}
		
		/// <summary>
		/// Remove the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void Remove(Combatant combatant)
		{
			// Locked combatants are never removed here; they stay registered until unlocked.
			// Clear(true) is the only other way to drop them.
			if(this.combatants.Contains(combatant) == true && this.locked.Contains(combatant) == false)
			{
				this.RemoveInBattle(combatant);
				this.combatants.Remove(combatant);
				this.RemoveGroup(combatant.Group);

				// The active group's combatants do not get InstanceRemoved when they leave the
				// handler, so they keep their instance state.
				if(ORK.Game.ActiveGroup != combatant.Group)
				{
					combatant.InstanceRemoved();
				}

				Maki.Game.Variables.Changed -= combatant.VariablesHaveChanged;
				
				this.FireChanged();
				
				if(this.removedHandler != null)
				{
					this.removedHandler(combatant);
				}
			}
		}
		
		/// <summary>
		/// Add the combatant to the battle list.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void AddInBattle(Combatant combatant)
		{
			// Duplicates are ignored, so each combatant appears at most once in the in-battle
			// list.
			if(this.inBattle.Contains(combatant) == false)
			{
				this.inBattle.Add(combatant);
			}
		}
		
		/// <summary>
		/// Remove the combatant from the battle list.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void RemoveInBattle(Combatant combatant)
		{
			if(this.inBattle.Contains(combatant) == true)
			{
				this.inBattle.Remove(combatant);
			}
		}
		
		/// <summary>
		/// Get a list of combatants currently within a battle.
		/// </summary>
		/// <returns>In battle list.</returns>
		public List<Combatant> GetInBattle()
		{
			// This returns the live internal list, not a copy. Changes made by callers affect the
			// handler's battle state.
			return this.inBattle;
		}
		
		/// <summary>
		/// Lock the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual void Lock(Combatant combatant)
		{
			// Locking is idempotent. Locking a combatant does not register it in the handler.
			if(this.locked.Contains(combatant) == false)
			{
				this.locked.Add(combatant);
			}
		}
		
		/// <summary>
		/// Is the combatant locked?
		/// </summary>
		/// <returns><c>true</c>, if locked, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool IsLocked(Combatant combatant)
		{
			return this.locked.Contains(combatant);
		}
		
		/// <summary>
		/// Unlock the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public virtual bool Unlock(Combatant combatant)
		{
			// Returns true only if the combatant was actually locked.
			if(this.locked.Contains(combatant) == true)
			{
				this.locked.Remove(combatant);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Lock all combatants of the battle group.
		/// </summary>
		public virtual void LockBattle()
		{
			// This locks only combatants that are currently flagged as in battle, so they survive
			// the next Clear(false).
			List<Combatant> combatants = this.combatants.Values;
			for(int i = 0; i < combatants.Count; i++)
			{
				if(combatants[i].Battle.InBattle == true)
				{
					this.Lock(combatants[i]);
				}
			}
		}
		
		/// <summary>
		/// Unlock all combatants of the battle group.
		/// </summary>
		public virtual void UnlockBattle()
		{
			List<Combatant> combatants = this.combatants.Values;
			for(int i = 0; i < combatants.Count; i++)
			{
				if(combatants[i].Battle.InBattle == true)
				{
					this.Unlock(combatants[i]);
				}
			}
		}

		/// <summary>
		/// Spawn battle combatants.
		/// </summary>
		public virtual void SpawnBattle()
		{
			List<Combatant> combatants = this.combatants.Values;
			for(int i = 0; i < combatants.Count; i++)
			{
				// This only spawns combatants that are in battle, have no game object yet, and
				// have a battle spot. Dead combatants are spawned only if they belong to the
				// active group.
				if(combatants[i].Battle.InBattle == true
				   && combatants[i].GameObject == null
				   && combatants[i].Object.BattleSpot != null
				   && (combatants[i].Status.IsDead == false || combatants[i].Group == ORK.Game.ActiveGroup))
				{
					combatants[i].Object.SpawnAccess(combatants[i].Object.BattleSpot.transform.position,
					                                 ORK.BattleSpots.useRotation,
					                                 combatants[i].Object.BattleSpot.transform.eulerAngles,
					                                 ORK.BattleSpots.useScale,
					                                 combatants[i].Object.BattleSpot.transform.localScale);
				}
			}
		}
		
		/// <summary>
		/// Starts a realtime area battle (early join).
		/// </summary>
		public virtual void StartRealTimeAreaBattle()
		{
			List<Combatant> combatants = this.combatants.Values;
			for(int i = 0; i < combatants.Count; i++)
			{
				// This is the same join condition as in Add, applied to every registered
				// combatant, without the real-time area check.
				if(!(combatants[i].Group != ORK.Game.ActiveGroup && ORK.Battle.System != combatants[i].Group.BattleSystem) ||
				   combatants[i].Group.BattleSystem == null)
				{
					ORK.Battle.Join(combatants[i]);
				}
			}
		}

		/// <summary>
		/// End the battle.
		/// </summary>
		public virtual void EndBattle()
		{
			// This ends every combatant in the in-battle list whose flag is still set, including
			// ending their group's grid formation. Only after the loop is the list cleared, so
			// nothing is removed from it while it is being iterated.
			for(int i = 0; i < this.inBattle.Count; i++)
			{
				if(this.inBattle[i].Battle.InBattle == true)
				{
					if(this.inBattle[i].Group.InGridFormation == true)
					{
						this.inBattle[i].Group.GridFormation.EndFormation(null);
					}
					
					this.inBattle[i].Battle.EndBattle();

					ORK.Battle.ReviveBonus(this.inBattle[i]);
					ORK.Battle.EndBonus(this.inBattle[i]);
				}
			}
			this.inBattle.Clear();
			
			// The active group is handled separately from the in-battle list. Its battle members
			// are ended even if they were never registered in this handler.
			if(ORK.Game.ActiveGroup.InGridFormation == true)
			{
				ORK.Game.ActiveGroup.GridFormation.EndFormation(null);
			}
			
			List<Combatant> battle = ORK.Game.ActiveGroup.GetBattle();
			for(int i = 0; i < battle.Count; i++)
			{
				// The InBattle check skips members already ended by the first loop, so ReviveBonus
				// and EndBonus are not applied to them twice.
				if(battle[i].Battle.InBattle == true)
				{
					battle[i].Battle.EndBattle();
					
					ORK.Battle.ReviveBonus(battle[i]);
					ORK.Battle.EndBonus(battle[i]);
				}
			}
		}
		
		/// <summary>
		/// Checks the death of all combatant, who have not yet died.
		/// </summary>
		public virtual void CheckDeath()
		{
			List<Combatant> combatants = this.combatants.Values;
			for(int i = 0; i < combatants.Count; i++)
			{
				if(combatants[i].Status.IsDead == false)
				{
					combatants[i].Status.CheckDeath();
				}
			}
		}


		/// <summary>
		/// Get all combatants.
		/// </summary>
		/// <returns>Combatants.</returns>
		public virtual List<Combatant> GetAll()
		{
			// This returns a copy, so callers can change it without touching the handler.
			return new List<Combatant>(this.combatants.Values);
		}
		
		/// <summary>
		/// Get specific combatants.
		/// </summary>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="isDead">Is Dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		public virtual List<Combatant> Get(bool addPlayerGroup, Consider isDead, Consider inBattle)
		{
			List<Combatant> list = new List<Combatant>();
			this.Get(ref list, addPlayerGroup, isDead, inBattle);
			return list;
		}
		
		/// <summary>
		/// Get specific combatants.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="isDead">Is Dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		public virtual void Get(ref List<Combatant> list, bool addPlayerGroup, Consider isDead, Consider inBattle)
		{
			List<Combatant> combatants = this.combatants.Values;
			for(int i = 0; i < combatants.Count; i++)
			{
				if(combatants[i] != null
				   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
				   && TargetHelper.CheckDeath(combatants[i], isDead)
				   && TargetHelper.CheckInBattle(combatants[i], inBattle))
				{
					list.Add(combatants[i]);
				}
			}
		}

		/// <summary>
		/// Get combatants from user.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isEnemy">Is enemy consider.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		public virtual List<Combatant> Get(Combatant user, bool addPlayerGroup, IRange range, Consider isEnemy, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			List<Combatant> list = new List<Combatant>();
			this.Get(ref list, user, addPlayerGroup, range, isEnemy, isDead, inBattle, check);
			return list;
		}
		
		/// <summary>
		/// Get combatants from user.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isEnemy">Is enemy consider.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		public virtual void Get(ref List<Combatant> list, Combatant user, bool addPlayerGroup, IRange range, Consider isEnemy, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			// A null user is allowed only when enemy status is ignored. Otherwise the query
			// returns nothing.
			if(user != null || Consider.Ignore == isEnemy)
			{
				if(range == null || range.IsInfinity == true)
				{
					// When in-battle filtering is set to Yes, the smaller in-battle list is
					// scanned instead of all combatants. The CheckInBattle filter is still applied
					// to it.
					List<Combatant> combatants = (Consider.Yes == inBattle)
						? this.inBattle
						: this.combatants.Values;
					
					for(int i = 0; i < combatants.Count; i++)
					{
						if(combatants[i] != null
						   && (Consider.Ignore == isEnemy || ((isEnemy == Consider.Yes) == user.IsEnemy(combatants[i])))
						   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
						   && TargetHelper.CheckDeath(combatants[i], isDead)
						   && TargetHelper.CheckInBattle(combatants[i], inBattle)
						   && (check == null || check(user, combatants[i])))
						{
							list.Add(combatants[i]);
						}
					}
				}
				else
				{
					List<Combatant> combatants = (Consider.Yes == inBattle)
						? this.inBattle
						: this.combatants.Values;
					
					for(int i = 0; i < combatants.Count; i++)
					{
						if(combatants[i] != null
						   && (Consider.Ignore == isEnemy || ((isEnemy == Consider.Yes) == user.IsEnemy(combatants[i])))
						   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
						   && TargetHelper.CheckDeath(combatants[i], isDead)
						   && TargetHelper.CheckInBattle(combatants[i], inBattle)
						   && range.InRange(user.GameObject, combatants[i].GameObject)
						   && (check == null || check(user, combatants[i])))
						{
							list.Add(combatants[i]);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Get allies and enemy combatants from user.
		/// </summary>
		/// <param name="allies">Allies.</param>
		/// <param name="enemies">Enemies.</param>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		/// <param name="check">Additional check.</param>
		public virtual void Get(ref List<Combatant> allies, ref List<Combatant> enemies, Combatant user, bool addPlayerGroup, IRange range, Consider isDead = Consider.Ignore, Consider inBattle = Consider.Ignore, CheckCombatant2 check = null)
		{
			if(user != null)
			{
				if(range == null || range.IsInfinity == true)
				{
					List<Combatant> combatants = (Consider.Yes == inBattle)
						? this.inBattle
						: this.combatants.Values;
					
					for(int i = 0; i < combatants.Count; i++)
					{
						if(combatants[i] != null
						   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
						   && TargetHelper.CheckDeath(combatants[i], isDead)
						   && TargetHelper.CheckInBattle(combatants[i], inBattle)
						   && (check == null || check(user, combatants[i])))
						{
							// Every candidate that passes the filters goes into exactly one of the
							// two lists, based on the user's view of it.
							if(user.IsEnemy(combatants[i]))
							{
								enemies.Add(combatants[i]);
							}
							else
							{
								allies.Add(combatants[i]);
							}
						}
					}
				}
				else
				{
					List<Combatant> combatants = (Consider.Yes == inBattle)
						? this.inBattle
						: this.combatants.Values;
					
					for(int i = 0; i < combatants.Count; i++)
					{
						if(combatants[i] != null
						   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
						   && TargetHelper.CheckDeath(combatants[i], isDead)
						   && TargetHelper.CheckInBattle(combatants[i], inBattle)
						   && range.InRange(user.GameObject, combatants[i].GameObject)
						   && (check == null || check(user, combatants[i])))
						{
							if(user.IsEnemy(combatants[i]))
							{
								enemies.Add(combatants[i]);
							}
							else
							{
								allies.Add(combatants[i]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Get combatants from the position.
		/// </summary>
		/// <param name="position">Position.</param>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isEnemy">Is enemy consider.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		/// <param name="check">Additional check.</param>
		public virtual List<Combatant> Get(Vector3 position, Combatant user, bool addPlayerGroup, IRange range, Consider isEnemy, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			List<Combatant> list = new List<Combatant>();
			this.Get(ref list, position, user, addPlayerGroup, range, isEnemy, isDead, inBattle, check);
			return list;
		}
		
		/// <summary>
		/// Get combatants from the position.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="position">Position.</param>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isEnemy">Is enemy consider.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		/// <param name="check">Additional check.</param>
		public virtual void Get(ref List<Combatant> list, Vector3 position, Combatant user, bool addPlayerGroup, IRange range, Consider isEnemy, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			if(user != null || Consider.Ignore == isEnemy)
			{
				if(range == null || range.IsInfinity == true)
				{
					List<Combatant> combatants = (Consider.Yes == inBattle)
						? this.inBattle
						: this.combatants.Values;
					
					for(int i = 0; i < combatants.Count; i++)
					{
						if(combatants[i] != null
						   && (Consider.Ignore == isEnemy || ((isEnemy == Consider.Yes) == user.IsEnemy(combatants[i])))
						   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
						   && TargetHelper.CheckDeath(combatants[i], isDead)
						   && TargetHelper.CheckInBattle(combatants[i], inBattle)
						   && (check == null || check(user, combatants[i])))
						{
							list.Add(combatants[i]);
						}
					}
				}
				else
				{
					List<Combatant> combatants = (Consider.Yes == inBattle)
						? this.inBattle
						: this.combatants.Values;
					
					for(int i = 0; i < combatants.Count; i++)
					{
						if(combatants[i] != null
						   && (Consider.Ignore == isEnemy || ((isEnemy == Consider.Yes) == user.IsEnemy(combatants[i])))
						   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
						   && TargetHelper.CheckDeath(combatants[i], isDead)
						   && TargetHelper.CheckInBattle(combatants[i], inBattle)
						   && range.InRange(position, combatants[i].GameObject)
						   && (check == null || check(user, combatants[i])))
						{
							list.Add(combatants[i]);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Get combatants in grid range.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="ignoreCellSize">Ignore cell size for range checks.</param>
		/// <param name="blockDiagonalDistance1">Block diagonal distance with 1.</param>
		/// <param name="minDistance">Minimum distance.</param>
		/// <param name="maxDistance">Maximum distance.</param>
		/// <param name="isEnemy">Is enemy consider.</param>
		/// <param name="isDead">Is Dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		/// <param name="check">Cell origin check.</param>
		public virtual void GetInGridRange(ref List<Combatant> list, Combatant user, bool addPlayerGroup, bool ignoreCellSize, bool blockDiagonalDistance1, int minDistance, int maxDistance, Consider isEnemy, Consider isDead, Consider inBattle, GridCellOriginCheck check)
		{
			// The user must be standing on a grid cell, and candidates without a cell are skipped.
			if(user != null && user.Grid.Cell != null)
			{
				if(ignoreCellSize == true)
				{
					List<Combatant> combatants = (Consider.Yes == inBattle)
						? this.inBattle
						: this.combatants.Values;

					for(int i = 0; i < combatants.Count; i++)
					{
						if(combatants[i] != null
						   && combatants[i].Grid.Cell != null
						   && (Consider.Ignore == isEnemy || ((isEnemy == Consider.Yes) == user.IsEnemy(combatants[i])))
						   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
						   && TargetHelper.CheckDeath(combatants[i], isDead)
						   && TargetHelper.CheckInBattle(combatants[i], inBattle)
						   && user.Grid.InRangeNoCellSize(combatants[i], blockDiagonalDistance1, minDistance, maxDistance, check)
						  )
						{
							list.Add(combatants[i]);
						}
					}
				}
				else
				{
					List<Combatant> combatants = (Consider.Yes == inBattle)
						? this.inBattle
						: this.combatants.Values;
					
					for(int i = 0; i < combatants.Count; i++)
					{
						if(combatants[i] != null
						   && combatants[i].Grid.Cell != null
						   && (Consider.Ignore == isEnemy || ((isEnemy == Consider.Yes) == user.IsEnemy(combatants[i])))
						   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
						   && TargetHelper.CheckDeath(combatants[i], isDead)
						   && TargetHelper.CheckInBattle(combatants[i], inBattle)
						   && user.Grid.InRange(combatants[i], blockDiagonalDistance1, minDistance, maxDistance, check)
						  )
						{
							list.Add(combatants[i]);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Get combatants from cell.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="user">User.</param>
		/// <param name="origin">Origin.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="ignoreCellSize">If set to <c>true</c> ignore cell size.</param>
		/// <param name="blockDiagonalDistance1">If set to <c>true</c> block diagonal distance1.</param>
		/// <param name="minDistance">Minimum distance.</param>
		/// <param name="maxDistance">Max distance.</param>
		/// <param name="isEnemy">Is enemy.</param>
		/// <param name="isDead">Is dead.</param>
		/// <param name="inBattle">If set to <c>true</c> in battle.</param>
		/// <param name="check">Check. </param>
		public virtual void GetInGridRange(ref List<Combatant> list, Combatant user, Components.BattleGridCellComponent origin, bool addPlayerGroup, bool ignoreCellSize, bool blockDiagonalDistance1, int minDistance, int maxDistance, Consider isEnemy, Consider isDead, Consider inBattle, GridCellOriginCheck check)
		{
			if(user != null && origin != null)
			{
				List<Combatant> combatants = (Consider.Yes == inBattle)
					? this.inBattle
					: this.combatants.Values;
				
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null
					   && combatants[i].Grid.Cell != null
					   && list.Contains(combatants[i]) == false
					   && (Consider.Ignore == isEnemy || ((isEnemy == Consider.Yes) == user.IsEnemy(combatants[i])))
					   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
					   && TargetHelper.CheckDeath(combatants[i], isDead)
					   && TargetHelper.CheckInBattle(combatants[i], inBattle)
					   && combatants[i].Grid.InRange(origin, blockDiagonalDistance1, minDistance, maxDistance, check)
					  )
					{
						list.Add(combatants[i]);
					}
				}
			}
		}

		/// <summary>
		/// Get all factions.
		/// </summary>
		/// <returns>Factions.</returns>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		public virtual List<FactionSetting> GetFactions(Combatant user, bool addPlayerGroup, IRange range, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			List<FactionSetting> list = new List<FactionSetting>();
			if(range == null || range.IsInfinity == true)
			{
				List<Combatant> combatants = (Consider.Yes == inBattle)
					? this.inBattle
					: this.combatants.Values;
				
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null
					   && list.Contains(combatants[i].Group.Faction) == false
					   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
					   && TargetHelper.CheckDeath(combatants[i], isDead)
					   && TargetHelper.CheckInBattle(combatants[i], inBattle)
					   && (check == null || check(user, combatants[i])))
					{
						list.Add(combatants[i].Group.Faction);
					}
				}
			}
			else
			{
				List<Combatant> combatants = (Consider.Yes == inBattle)
					? this.inBattle
					: this.combatants.Values;
				
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null
					   && list.Contains(combatants[i].Group.Faction) == false
					   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
					   && TargetHelper.CheckDeath(combatants[i], isDead)
					   && TargetHelper.CheckInBattle(combatants[i], inBattle)
					   && range.InRange(user.GameObject, combatants[i].GameObject)
					   && (check == null || check(user, combatants[i])))
					{
						list.Add(combatants[i].Group.Faction);
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// Get all faction members.
		/// </summary>
		/// <returns>The faction members.</returns>
		/// <param name="user">User.</param>
		/// <param name="faction">Faction.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		public virtual List<Combatant> GetFactionMembers(Combatant user, FactionSetting faction, bool addPlayerGroup, IRange range, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			List<Combatant> list = new List<Combatant>();
			if(range == null || range.IsInfinity == true)
			{
				List<Combatant> combatants = (Consider.Yes == inBattle)
					? this.inBattle
					: this.combatants.Values;
				
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null
					   && combatants[i].Group.Faction == faction
					   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
					   && TargetHelper.CheckDeath(combatants[i], isDead)
					   && TargetHelper.CheckInBattle(combatants[i], inBattle)
					   && (check == null || check(user, combatants[i])))
					{
						list.Add(combatants[i]);
					}
				}
			}
			else
			{
				List<Combatant> combatants = (Consider.Yes == inBattle)
					? this.inBattle
					: this.combatants.Values;
				
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null
					   && combatants[i].Group.Faction == faction
					   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
					   && TargetHelper.CheckDeath(combatants[i], isDead)
					   && TargetHelper.CheckInBattle(combatants[i], inBattle)
					   && range.InRange(user.GameObject, combatants[i].GameObject)
					   && (check == null || check(user, combatants[i])))
					{
						list.Add(combatants[i]);
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// Get a list of faction groups.
		/// </summary>
		/// <returns>Faction groups.</returns>
		/// <param name="faction">Faction.</param>
		public virtual List<Group> GetFactionGroups(FactionSetting faction)
		{
			List<Group> list = new List<Group>();
			List<Group> groups = this.groups.Values;
			for(int i = 0; i < groups.Count; i++)
			{
				// groups holds each group once, so the Contains test only keeps the result free of
				// duplicates.
				if(groups[i] != null && groups[i].Faction == faction && list.Contains(groups[i]) == false)
				{
					list.Add(groups[i]);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Get groups.
		/// </summary>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="isEnemy">Is enemy consider.</param>
		public virtual List<Group> GetGroups(Combatant user, bool addPlayerGroup, Consider isEnemy)
		{
			List<Group> list = new List<Group>();
			List<Group> groups = this.groups.Values;
			for(int i = 0; i < groups.Count; i++)
			{
				if(groups[i] != null
				   && (addPlayerGroup == true || ORK.Game.ActiveGroup != groups[i])
				   && list.Contains(groups[i]) == false
				   && (Consider.Ignore == isEnemy || ((isEnemy == Consider.Yes) == groups[i].IsEnemy(user))))
				{
					list.Add(groups[i]);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Notifies a given combatant faction that aggression changed.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="aggressor">Aggressor.</param>
		public virtual void NotifyFactionAggressionStateChange(Combatant combatant, Combatant aggressor)
		{
			FactionSetting faction = combatant.Group.Faction;

			List<Group> groups = this.groups.Values;
			for(int i = 0; i < groups.Count; i++)
			{
				// Every registered group of the combatant's faction is notified, including the
				// combatant's own group.
				if(groups[i] != null && groups[i].Faction == faction)
				{
					groups[i].AggressionChangeFaction(combatant, aggressor);
				}
			}
		}
		
		/// <summary>
		/// Get the combatants sorted by faction.
		/// </summary>
		/// <returns>Dictionary of combatants, sorted by faction.</returns>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isDead">Is dead.</param>
		/// <param name="inBattle">In battle.</param>
		/// <param name="check">Check.</param>
		public virtual Dictionary<FactionSetting, List<Combatant>> GetByFaction(Combatant user, bool addPlayerGroup, IRange range, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			Dictionary<FactionSetting, List<Combatant>> list = new Dictionary<FactionSetting, List<Combatant>>();
			if(range == null || range.IsInfinity == true)
			{
				List<Combatant> combatants = (Consider.Yes == inBattle)
					? this.inBattle
					: this.combatants.Values;
				
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null
					   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
					   && TargetHelper.CheckDeath(combatants[i], isDead)
					   && TargetHelper.CheckInBattle(combatants[i], inBattle)
					   && (check == null || check(user, combatants[i]))
					  )
					{
						// The first combatant seen for a faction creates that faction's list, and
						// later ones are appended to it.
						if(list.ContainsKey(combatants[i].Group.Faction) == true)
						{
							list[combatants[i].Group.Faction].Add(combatants[i]);
						}
						else
						{
							List<Combatant> newList = new List<Combatant>();
							newList.Add(combatants[i]);
							list.Add(combatants[i].Group.Faction, newList);
						}
					}
				}
			}
			else
			{
				List<Combatant> combatants = (Consider.Yes == inBattle)
					? this.inBattle
					: this.combatants.Values;
				
				for(int i = 0; i < combatants.Count; i++)
				{
					if(combatants[i] != null
					   && (addPlayerGroup == true || ORK.Game.ActiveGroup != combatants[i].Group)
					   && TargetHelper.CheckDeath(combatants[i], isDead)
					   && TargetHelper.CheckInBattle(combatants[i], inBattle)
					   && range.InRange(user.GameObject, combatants[i].GameObject)
					   && (check == null || check(user, combatants[i])))
					{
						if(list.ContainsKey(combatants[i].Group.Faction) == true)
						{
							list[combatants[i].Group.Faction].Add(combatants[i]);
						}
						else
						{
							List<Combatant> newList = new List<Combatant>();
							newList.Add(combatants[i]);
							list.Add(combatants[i].Group.Faction, newList);
						}
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// Get a random combatant
		/// </summary>
		/// <returns>Combatant.</returns>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isEnemy">Is enemy consider.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		public virtual Combatant GetRandom(Combatant user, bool addPlayerGroup, IRange range, Consider isEnemy, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			List<Combatant> combatants = this.Get(user, addPlayerGroup, range, isEnemy, isDead, inBattle, check);
			if(combatants.Count > 0)
			{
				// The upper bound is exclusive, so the index always falls within the list.
				return combatants[UnityWrapper.Range(0, combatants.Count)];
			}
			return null;
		}
		
		/// <summary>
		/// Get the combatnat offset from current.
		/// </summary>
		/// <returns>Combatant.</returns>
		/// <param name="current">Current.</param>
		/// <param name="add">Offset.</param>
		/// <param name="sortType">Sort type.</param>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isEnemy">Is enemy consider.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		public virtual Combatant GetOffset(Combatant current, int add, TargetSelectionSortType sortType, Combatant user, bool addPlayerGroup, IRange range, Consider isEnemy, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			List<Combatant> combatants = this.Get(user, addPlayerGroup, range, isEnemy, isDead, inBattle, check);
			
			if(TargetSelectionSortType.Distance == sortType)
			{
				// Targets are sorted by distance or screen position, so that stepping by an offset
				// moves through them in a predictable order.
				combatants.Sort(new CombatantDistanceSorter(user, false, true, false));
			}
			else if(TargetSelectionSortType.ScreenPosition == sortType)
			{
				combatants.Sort(new CombatantScreenSorter(
					(current != null && current.GameObject != null)
						? VectorHelper.WorldToScreenPosition(current.GameObject.transform.position).x
						: Maki.UISystem.defaultScreen.x / 2,
					false));
			}
			
			if(combatants.Count > 0)
			{
				if(current != null)
				{
					for(int i = 0; i < combatants.Count; i++)
					{
						if(combatants[i] == current)
						{
							// The offset wraps around at both ends, but only by one step. For
							// example, with 4 targets, current at index 3 and add +1 gives index
							// 0, and current at 0 and add -1 gives index 3. Any larger overshoot
							// also lands on the last or the first target.
							if(i + add < 0)
							{
								return combatants[combatants.Count - 1];
							}
							else if(i + add >= combatants.Count)
							{
								return combatants[0];
							}
							return combatants[i + add];
						}
					}
				}
				// If current is null or not in the list, a positive offset starts at the first
				// target and any other offset starts at the last.
				return combatants[(add > 0) ? 0 : combatants.Count - 1];
			}
			return null;
		}
		
		/// <summary>
		/// Get the nearest combatant.
		/// </summary>
		/// <returns>Combatant.</returns>
		/// <param name="user">User.</param>
		/// <param name="addPlayerGroup">If set to <c>true</c> add player group.</param>
		/// <param name="range">Range.</param>
		/// <param name="isEnemy">Is enemy consider.</param>
		/// <param name="isDead">Is dead consider.</param>
		/// <param name="inBattle">In battle consider.</param>
		public virtual Combatant GetNearest(Combatant user, bool addPlayerGroup, IRange range, Consider isEnemy, Consider isDead, Consider inBattle, CheckCombatant2 check)
		{
			List<Combatant> combatants = this.Get(user, addPlayerGroup, range, isEnemy, isDead, inBattle, check);
			
			Combatant result = null;
			float distance = Mathf.Infinity;
			
			if(user != null && user.GameObject != null && combatants.Count > 0)
			{
				for(int i = 0; i < combatants.Count; i++)
				{
					// The user itself and combatants without a game object are skipped. If the
					// user has no game object, the result is null.
					if(combatants[i] != user && combatants[i].GameObject != null)
					{
						float dist = Vector3.Distance(user.GameObject.transform.position, combatants[i].GameObject.transform.position);
						if(dist < distance)
						{
							result = combatants[i];
							distance = dist;
						}
					}
				}
			}
			
			return result;
		}
	}
}
