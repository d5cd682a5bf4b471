/*
 * Holds the player's groups in a dictionary keyed by integer group ID, with activeID marking the
 * one in use. The handler has a single lazily created instance, and Init seeds it with group 0,
 * which RemoveGroup refuses to remove. Switching the active group, or replacing the group under
 * the active ID, carries the leader's position and rotation over to a newly spawned leader,
 * optionally destroys the old group's instances, and raises change events. The spawn methods pick
 * the field leader instead of the leader when the one-shot forceFieldLeader flag is set, then
 * clear it. SaveGame and LoadGame write and read activeID and each group under its ID as a string
 * key.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

using UnityEngine;

namespace VeldaRia.ORKFramework
{
	public class ORKPlayerHandler : ISaveData
	{
		/// <summary>
		/// Each public event stores its subscribers in the matching private delegate field declared
		/// below, which the Fire methods and SetActiveGroup invoke.
		/// </summary>
		public event PlayerChanged Changed { add { changedHandler += value; } remove { changedHandler -= value; } }
		public event Notify ChangedSimple { add { simpleChangedHandler += value; } remove { simpleChangedHandler -= value; } }
		public event Notify GroupChanged { add { groupChangedHandler += value; } remove { groupChangedHandler -= value; } }
		public event Notify ActiveGroupChanged { add { activeGroupChangedHandler += value; } remove { activeGroupChangedHandler -= value; } }

		/// <summary>
		/// The detailed handler runs before the parameterless one, and the null checks make an
		/// event with no subscribers a no-op.
		/// </summary>
		public void FirePlayerChanged (Combatant newPlayer, Combatant oldPlayer)
		{
			if (changedHandler != null) changedHandler(newPlayer, oldPlayer);
			if (simpleChangedHandler != null) simpleChangedHandler();
		}
		public void FireGroupChanged()
		{
			if (groupChangedHandler != null) groupChangedHandler();
		}

		/// <summary>
		/// Key of the active entry in playerGroup; ActiveGroup indexes the dictionary directly, so
		/// every other member relies on this key being present.
		/// </summary>
		private int activeID = 0;
		/// <summary>
		/// One-shot switch: the next spawn call that picks its combatant uses the field leader
		/// instead of the leader, then resets this to false.
		/// </summary>
		private bool forceFieldLeader = false;
		private static ORKPlayerHandler instance;
		private Dictionary <int, Group> playerGroup;

		private PlayerChanged changedHandler;
		private Notify simpleChangedHandler;
		private Notify groupChangedHandler;
		private Notify activeGroupChangedHandler;

		/// <summary>
		/// A second construction logs an error and returns before assigning or initialising, so the
		/// first instance stays in place.
		/// </summary>
		private ORKPlayerHandler()
		{
			if (instance != null)
			{
				Debug.LogError("You can't create two instances of PlayerHandler!");
				return;
			}
			
			instance = this;
			this.Init ();
		}
		public static ORKPlayerHandler Instance 
		{ 
			get 
			{
				if (instance == null)
				{
					// The result is discarded because the constructor itself stores the new object
					// in instance.
					new ORKPlayerHandler ();
				}
				return instance; 
			} 
		}
		/// <summary>
		/// Drops every group but a fresh group 0 and resets activeID to 0; event subscribers are
		/// kept.
		/// </summary>
		public void Init()
		{
			this.activeID = 0;
			this.playerGroup = new Dictionary <int, Group>();
			this.playerGroup.Add (0, new Group (FactionSetting.Get (ORK.GameSettings.playerGroup.faction)));
		}
		public void CheckMaxBattleGroups()
		{
			foreach (var entry in playerGroup)
			{
				entry.Value.CheckMaxBattleGroup();
			}
		}
		public void CheckMaxBattleReserves()
		{
			foreach (var entry in playerGroup)
			{
				entry.Value.CheckMaxBattleReserve();
			}
		}
		public bool ForceFieldLeader
		{
			get { return this.forceFieldLeader; }
			set { this.forceFieldLeader = value; }
		}
		public Group ActiveGroup { get { return this.playerGroup[this.activeID]; } }

		/// <summary>
		/// Does nothing when groupID is already active, and creates the target group if it is
		/// missing.
		/// </summary>
		public void SetActiveGroup (int groupID, bool spawnNew, bool destroyOld)
		{
			if (groupID != this.activeID)
			{
				Group oldGroup = this.ActiveGroup;

				if (!this.playerGroup.ContainsKey (groupID))
                {
                    this.AddGroup (groupID);
                }

				// Set before spawning so that SpawnPlayer, which reads ActiveGroup, spawns the new
				// group's leader.
				this.activeID = groupID;

				// Position and rotation are read before DestroyInstances removes the old leader's
				// object; the new leader spawns there with unit scale, which is not applied.
				if (spawnNew && oldGroup.Leader != null && oldGroup.Leader.GameObject != null)
				{
					var pos = oldGroup.Leader.GameObject.transform.position;
					var rot = oldGroup.Leader.GameObject.transform.eulerAngles;
					
					if (destroyOld)
					{
						ORK.Access.Group.DestroyInstances (oldGroup, true);
					}

					this.SpawnPlayer (pos, true, rot, false, Vector3.one);
				}
				else if (destroyOld)
				{
					ORK.Access.Group.DestroyInstances (oldGroup, true);
				}

				// When spawnNew is set, a successful SpawnPlayer already assigns ControlledPlayer.
				// If spawnNew is set but the old leader had no object, nothing is spawned and
				// ControlledPlayer is left unchanged.
				if (!spawnNew && this.ActiveGroup.Leader != null && this.ActiveGroup.Leader.GameObject != null)
				{
					ORK.Control.ControlledPlayer = this.ActiveGroup.Leader.GameObject;
				}

				// Both groups are notified, then ActiveGroupChanged fires, only when the active ID
				// really changed.
				oldGroup.FireChanged ();
				this.ActiveGroup.FireChanged ();

				if (this.activeGroupChangedHandler != null) this.activeGroupChangedHandler ();
			}
		}
		/// <summary>
		/// For an unknown ID the group is only added, with no destroy and no events. For a known ID
		/// the old group is swapped out, and only if that ID is active is the player moved to the
		/// new leader.
		/// </summary>
		public void SetGroup (int groupID, Group newGroup, bool destroyOld)
		{
            Group oldGroup = null;

            if (this.playerGroup.TryGetValue (groupID, out oldGroup))
            {
                this.playerGroup[groupID] = newGroup;

                if (this.activeID == groupID)
                {
                    if (oldGroup.Leader != null && oldGroup.Leader.GameObject != null)
                    {
                        var pos = oldGroup.Leader.GameObject.transform.position;
                        var rot = oldGroup.Leader.GameObject.transform.eulerAngles;

                        if (destroyOld)
                        {
                            ORK.Access.Group.DestroyInstances (oldGroup, true);
                        }

                        // ActiveGroup already returns newGroup here, so the spawn uses its leader,
                        // and only when that leader has no object yet.
                        if (newGroup.Leader != null && newGroup.Leader.GameObject == null)
                        {
                            this.SpawnPlayer (pos, true, rot, false, Vector3.one);
                        }
                    }
                    else if (destroyOld)
                    {
                        ORK.Access.Group.DestroyInstances (oldGroup, true);
                    }

                    if (newGroup.Leader != null && newGroup.Leader.GameObject != null)
                    {
                        ORK.Control.ControlledPlayer = newGroup.Leader.GameObject;
                    }

                    oldGroup.FireChanged ();
                    newGroup.FireChanged ();
                
                    if (this.activeGroupChangedHandler != null) this.activeGroupChangedHandler ();
                }
                else
                {
                    if (destroyOld)
                    {
                        ORK.Access.Group.DestroyInstances (oldGroup, true);
                    }
                    
                    oldGroup.FireChanged ();
                    newGroup.FireChanged ();
                }
            }
            else
            {
                this.playerGroup.Add (groupID, newGroup);
            }
        }
        /// <summary>
        /// Idempotent; each new group gets the faction from the player group settings, as in Init.
        /// </summary>
        public void AddGroup (int groupID)
        {
            if (!this.playerGroup.ContainsKey (groupID))
            {
                this.playerGroup.Add (groupID, new Group (FactionSetting.Get (ORK.GameSettings.playerGroup.faction)));
            }
        }
        public void RemoveGroup (int groupID)
        {
            // Group 0 can never be removed. Removing the active group first switches to group 0,
            // spawning its leader at the old position and destroying the removed group's
            // instances.
            if (groupID != 0 && this.playerGroup.ContainsKey (groupID))
            {
                if (this.activeID == groupID) this.SetActiveGroup (0, true, true);
                this.playerGroup.Remove (groupID);
            }
        }
        /// <summary>
        /// Never fails on an unknown ID, because the group is created first.
        /// </summary>
        public Group GetGroup (int groupID)
        {
            this.AddGroup (groupID);
            return this.playerGroup[groupID];
        }
        /// <summary>
        /// Returns the first key whose group equals the argument, or -1 when none matches.
        /// </summary>
        public int GetGroupID (Group group)
        {
            foreach (var entry in this.playerGroup)
            {
                if (entry.Value == group)
                {
                    return entry.Key;
                }
            }
            return -1;
        }
        public List <Group> GetAllGroups (bool includeActive)
        {
            List <Group> groups = new List<Group> ();
            foreach (var entry in this.playerGroup)
            {
                // Null entries, which SetGroup or ReplaceGroup can store, are skipped.
                if (entry.Value != null && (includeActive || entry.Key != this.activeID))
                {
                    groups.Add (entry.Value);
                }
            }
            return groups;
        }
        /// <summary>
        /// Unlike SetGroup, this only stores the group: no instances are destroyed, no player is
        /// moved and no events fire.
        /// </summary>
        public void ReplaceGroup (int groupID, Group newGroup)
        {
            if (this.GroupExists (groupID))
            {
                this.playerGroup[groupID] = newGroup;
            }
            else
            {
                this.playerGroup.Add (groupID, newGroup);
            }
        }
        public bool GroupExists (int groupID)
        {
            return (this.playerGroup.ContainsKey (groupID));
        }
        public bool IsActiveGroup (int groupID)
        {
            return (this.activeID == groupID);
        }
        /// <summary>
        /// Returns the first match from the inactive groups, following dictionary enumeration
        /// order, or null.
        /// </summary>
        public Combatant GetMemberFromInactiveGroup (CombatantSetting combatant)
        {
			foreach (var entry in this.playerGroup)
            {
                if (entry.Key != this.activeID)
                {
                    var member = entry.Value.GetMember (combatant);
                    if (member != null)
                    {
                        return member;
                    }
                }
            }
            return null;
        }
        public bool IsPlayerGroup (Group group)
        {
            return (this.playerGroup.ContainsValue (group));
        }
        public virtual void FindInteractionControllers ()
        {
	        if (ORK.GameControls.inputIDSettings.addInteractionControllers)
	        {
                var list = this.ActiveGroup.GetGroup ();
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && Maki.Game.Player.GameObject != list[i].GameObject && list[i].IsInputIDSet ())
                    {
                        Maki.Game.Interactions.AddInteractionControllersFrom (list[i].GameObject);
                    }
                }
            }
        }
        /// <summary>
        /// The controlled object wins, and the active leader's object is the fallback.
        /// </summary>
        public GameObject GetPlayer ()
        {
            if (ORK.Control.ControlledPlayer != null)
            {
                return ORK.Control.ControlledPlayer;
            }
            else if (this.ActiveGroup.Leader != null && this.ActiveGroup.Leader.GameObject != null)
            {
                return this.ActiveGroup.Leader.GameObject;
            }
            return null;
        }
        public object GetFormulaObject ()
        {
            return this.ActiveGroup.Leader;
        }
        public bool IsPlayer (Combatant c)
        {
            return (this.ActiveGroup.Leader == c);
        }
        /// <summary>
        /// No-op when newPlayer is already the field leader; newPlayer is dereferenced
        /// unconditionally, so it must not be null.
        /// </summary>
        public void SetPlayer (Combatant newPlayer, bool moveOldBack)
        {
            if (newPlayer != this.ActiveGroup.FieldLeader)
            {
                bool hasGameObject = false;
                Vector3 pos = Vector3.zero;
                Vector3 rot = Vector3.zero;
                bool setScale = false;
                Vector3 scale = Vector3.one;

                var oldFieldLeader = this.ActiveGroup.FieldLeader;
                if (oldFieldLeader != null)
                {
                    oldFieldLeader.Inventory.showNotifications = false;
                    if (oldFieldLeader.GameObject != null)
                    {
                        Maki.Game.Interactions.RemoveInteractionControllersFrom (oldFieldLeader.GameObject);

                        hasGameObject = true;
                        // The old leader's prefab is replaced only when the new leader has no
                        // object. Scale carries over only if switchKeepScale is on, so otherwise
                        // the new leader spawns with its position and rotation but default scale.
                        if (newPlayer.GameObject == null)
                        {
                            pos = oldFieldLeader.GameObject.transform.position;
                            rot = oldFieldLeader.GameObject.transform.eulerAngles;
                            scale = oldFieldLeader.GameObject.transform.localScale;

                            if (ORK.GameControls.switchKeepScale)
                            {
                                setScale = true;
                            }
                            oldFieldLeader.Object.DestroyPrefabAccess ();
                        }
                    }
                }

                // If the old field leader had no object, the new one is not spawned and
                // ControlledPlayer may become null.
                if (newPlayer.GameObject == null && hasGameObject)
                {
                    newPlayer.Object.SpawnAccess (pos, true, rot, setScale, scale);
                }

                ORK.Control.ControlledPlayer = newPlayer.GameObject;
                ORK.Access.Group.SetLeader (this.ActiveGroup, newPlayer, moveOldBack);

                newPlayer.Inventory.showNotifications = true;

                this.FirePlayerChanged (newPlayer, oldFieldLeader);
            }
        }
        
        /// <summary>
        /// Only moves control and inventory notifications between the two combatants, both of which
        /// must be non-null; it does not change the group's leader or spawn anything.
        /// </summary>
        public virtual void ChangePlayer (Combatant oldPlayer, Combatant newPlayer)
        {
            oldPlayer.Inventory.showNotifications = false;

            ORK.Control.ControlledPlayer = newPlayer.GameObject;

            newPlayer.Inventory.showNotifications = true;

            this.FirePlayerChanged (newPlayer, oldPlayer);
        }
        
        /// <summary>
        /// Returns true only when the spawn point exists, a combatant is chosen and it has an
        /// object after spawning. A missing spawn point returns false without clearing
        /// forceFieldLeader.
        /// </summary>
        public virtual bool SpawnPlayer (int spawnID, Vector3 offset)
		{
			var spawn = SpawnPoint.GetSpawnPoint (spawnID);
			if (spawn != null)
			{
                Combatant player = (this.forceFieldLeader ? this.ActiveGroup.FieldLeader : this.ActiveGroup.Leader);
                this.forceFieldLeader = false;

				if (player == null)
				{
					Debug.LogWarning ("Set a player before spawning it!");
				}
				else
				{
					player.Object.SpawnAccess (spawn, offset);
					if (player.GameObject != null)
					{
						ORK.Control.ControlledPlayer = player.GameObject;
						
						// The rest of the group spawns when spawnGroup is on and either
						// onlyInBattleArea is off or a real-time battle is running.
						if (ORK.GameSettings.playerGroup.spawnGroup && 
							(!ORK.GameSettings.playerGroup.onlyInBattleArea || (ORK.Battle.IsRealTime() && ORK.Control.InBattle)))
						{
							ORK.Access.Group.SpawnGroup (this.ActiveGroup, true, false);
						}
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// The combatant is chosen here; the overload below then clears the flag.
		/// </summary>
		public virtual bool SpawnPlayer (Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale)
		{
			return this.SpawnPlayer ((this.forceFieldLeader ? this.ActiveGroup.FieldLeader : this.ActiveGroup.Leader), position, 
			                   setRotation, rotation, setScale, scale);
		}
		protected virtual bool SpawnPlayer (Combatant player, Vector3 position, bool setRotation, Vector3 rotation, 
                                        bool setScale, Vector3 scale)
		{
            this.ForceFieldLeader = false;

			if (player == null)
			{
				Debug.LogWarning ("Set a player before spawning it!");
			}
			else
			{
				player.Object.SpawnAccess (position, setRotation, rotation, setScale, scale);
				if (player.GameObject != null)
				{
					ORK.Control.ControlledPlayer = player.GameObject;
					if (ORK.GameSettings.playerGroup.spawnGroup && 
					    (!ORK.GameSettings.playerGroup.onlyInBattleArea || ORK.Battle.IsRealTime () && ORK.Control.InBattle))
					{
						ORK.Access.Group.SpawnGroup (this.ActiveGroup, true, false);
					}
					return true;
				}
			}
			return false;
		}
        
		/// <summary>
		/// Same selection and group-spawn rule as SpawnPlayer, but it reports no result.
		/// </summary>
		public void SpawnPlayerAtLastPosition ()
		{
                Combatant player = (this.forceFieldLeader ? this.ActiveGroup.FieldLeader : this.ActiveGroup.Leader);
                this.forceFieldLeader = false;

			if (player == null)
			{
				Debug.LogWarning ("Set a player before spawning it!");
			}
			else
			{
				player.Object.SpawnAtLastPositionAccess ();
				if (player.GameObject != null)
				{
					ORK.Control.ControlledPlayer = player.GameObject;
					
					if (ORK.GameSettings.playerGroup.spawnGroup && 
						(!ORK.GameSettings.playerGroup.onlyInBattleArea || (ORK.Battle.IsRealTime() && ORK.Control.InBattle)))
					{
						ORK.Access.Group.SpawnGroup (this.ActiveGroup, true, false);
					}
				}
			}
		}

		/// <summary>
		/// If the field leader has no object, the first battle member that has one is replaced by
		/// the leader, which spawns with that member's position, rotation and scale; later members
		/// are not looked at.
		/// </summary>
		public void AfterBattleSpawn ()
		{
			var leader = this.ActiveGroup.FieldLeader;
			if (leader != null && leader.GameObject == null)
			{
				var list = this.ActiveGroup.GetBattle();
				for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && list[i].GameObject != null)
                    {
                        var pos = list[i].GameObject.transform.position;
                        var rot = list[i].GameObject.transform.eulerAngles;
                        var scale = list[i].GameObject.transform.localScale;

                        list[i].Object.DestroyPrefabAccess ();
                        this.SpawnPlayer (leader, pos, true, rot, true, scale);
                        break;
                    }
                }
			}
		}

		/// <summary>
		/// Keys are "activeID" plus each group ID as a string, for example group 2 under "2".
		/// </summary>
		public DataObject SaveGame ()
		{
			DataObject data = new DataObject ();
			
			data.Set ("activeID", this.activeID);
			
			foreach (var entry in this.playerGroup)
			{
				data.Set (entry.Key.ToString(), entry.Value.SaveGame ());
			}
			return data;
		}
		
		public void LoadGame (DataObject data)
		{
			if (data != null)
			{
				// The old groups are discarded; activeID is passed by ref, so it keeps its
				// previous value if the key is absent.
				this.playerGroup = new Dictionary <int, Group> ();

                data.Get("activeID", ref this.activeID);

                var obj = data.GetData <DataObject> (typeof(DataObject));
				
				if (obj != null && obj.Count > 0)
				{
					foreach (var entry in obj)
					{
						// Each key must parse as an int, or int.Parse throws.
						this.playerGroup.Add (int.Parse(entry.Key), new Group (entry.Value));
					}

					// read from dico again, because of possible circular dependencies
					foreach (var entry in obj)
					{
						this.playerGroup[int.Parse(entry.Key)].LoadMembers (entry.Value, ORK.SaveGameSettings.saveGroupPosition);
					}
				}
				
				// If activeID is not among the loaded keys, ActiveGroup throws a
				// KeyNotFoundException here.
				if (this.ActiveGroup.Leader != null)
				{
					ORK.Control.ControlledPlayer = this.ActiveGroup.Leader.GameObject;
					this.ActiveGroup.Leader.Inventory.showNotifications = true;
				}

                // Called even when the leader is null.
                ORK.Game.Quests.RegisterAfterLoad (this.ActiveGroup.Leader);
            }
		}
	}
}
