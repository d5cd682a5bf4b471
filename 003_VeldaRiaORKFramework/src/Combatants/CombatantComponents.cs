using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Links a game object to the combatant it's the instance of.
	/// </summary>
	[AddComponentMenu("")]
	public class CombatantComponent : MonoBehaviour
	{
		/// <summary>
		/// The combatant.
		/// </summary>
		protected Combatant combatant;

		/// <summary>
		/// Gets or sets the combatant; a combatant set on its game object is registered in the scene.
		/// </summary>
		public virtual Combatant Combatant
		{
			get { return this.combatant; }
			set
			{
				this.combatant = value;
				if (this.combatant != null)
				{
					ORK.Game.Combatants.Add(this.combatant, false);
				}
			}
		}

		/// <summary>
		/// True if destroying the component doesn't reset the combatant's game object (e.g. when the
		/// instance is replaced).
		/// </summary>
		public virtual bool PreventDestroyReset
		{
			get;
			set;
		}

		/// <summary>
		/// The combatant loses its game object when the component is destroyed and is no longer
		/// registered in the scene (unless it got another game object).
		/// </summary>
		protected virtual void OnDestroy()
		{
			if (!this.PreventDestroyReset && this.combatant != null &&
				(this.combatant.GameObject == this.gameObject || this.combatant.GameObject == null))
			{
				this.combatant.Object.SetGameObjectSimple(null);
				ORK.Game.Combatants.Remove(this.combatant);
			}
		}
	}

	/// <summary>
	/// A trigger area of a combatant: it knows how long other combatants have been within it.
	/// </summary>
	public class CombatantTriggerComponent : MonoBehaviour
	{
		/// <summary>
		/// The tags of the trigger.
		/// </summary>
		public string[] tags = new string[0];

		/// <summary>
		/// The combatants within the trigger and the time they entered.
		/// </summary>
		protected Dictionary<Combatant, float> inside = new Dictionary<Combatant, float>();

		/// <summary>
		/// Gets or sets the combatant the trigger belongs to.
		/// </summary>
		public virtual Combatant Owner
		{
			get;
			set;
		}

		/// <summary>
		/// True if the trigger is active and enabled.
		/// </summary>
		public virtual bool IsActive
		{
			get { return this.isActiveAndEnabled; }
		}

		/// <summary>
		/// Checks the trigger's tags.
		/// </summary>
		/// <param name="checkTags">The tags.</param>
		/// <param name="needed">All or one of the tags must be a tag of the trigger.</param>
		public virtual bool CheckTags(string[] checkTags, Needed needed)
		{
			for (int i = 0; i < checkTags.Length; i++)
			{
				bool found = System.Array.IndexOf(this.tags, checkTags[i]) >= 0;
				if (Needed.One == needed && found)
				{
					return true;
				}
				else if (Needed.All == needed && !found)
				{
					return false;
				}
			}
			return Needed.All == needed;
		}

		/// <summary>
		/// True if the combatant is within the trigger.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual bool Contains(Combatant combatant)
		{
			return combatant != null && this.inside.ContainsKey(combatant);
		}

		/// <summary>
		/// Gets how long the combatant has been within the trigger, -1 if it isn't.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual float GetTime(Combatant combatant)
		{
			float time = 0;
			if (combatant != null && this.inside.TryGetValue(combatant, out time))
			{
				return Time.time - time;
			}
			return -1;
		}

		/// <summary>
		/// Adds the combatants within the trigger to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		public virtual void GetInTrigger(ref List<Combatant> list)
		{
			foreach (KeyValuePair<Combatant, float> pair in this.inside)
			{
				if (!list.Contains(pair.Key))
				{
					list.Add(pair.Key);
				}
			}
		}

		/// <summary>
		/// Adds the combatants whose time within the trigger passes the check to the list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="value">The check value.</param>
		/// <param name="value2">The second check value (ranges).</param>
		/// <param name="type">The check type.</param>
		public virtual void GetInTrigger(ref List<Combatant> list, float value, float value2, ValueCheckType type)
		{
			foreach (KeyValuePair<Combatant, float> pair in this.inside)
			{
				if (!list.Contains(pair.Key) && ValueHelper.CheckValue(Time.time - pair.Value, value, value2, type))
				{
					list.Add(pair.Key);
				}
			}
		}

		/// <summary>
		/// A combatant entered the trigger.
		/// </summary>
		/// <param name="other">The entering collider.</param>
		protected virtual void OnTriggerEnter(Collider other)
		{
			Combatant combatant = ORKComponentHelper.GetCombatant(other.gameObject);
			if (combatant != null && combatant != this.Owner && !this.inside.ContainsKey(combatant))
			{
				this.inside.Add(combatant, Time.time);
			}
		}

		/// <summary>
		/// A combatant left the trigger.
		/// </summary>
		/// <param name="other">The leaving collider.</param>
		protected virtual void OnTriggerExit(Collider other)
		{
			Combatant combatant = ORKComponentHelper.GetCombatant(other.gameObject);
			if (combatant != null)
			{
				this.inside.Remove(combatant);
			}
		}
	}

	/// <summary>
	/// A zone combatants aren't spawned in.
	/// </summary>
	public class BlockCombatantSpawn : BaseZoneComponent
	{
		/// <summary>
		/// Registers the zone with the scene.
		/// </summary>
		protected override void Register()
		{
			ORK.Game.Scene.AddNoSpawn(this);
		}

		/// <summary>
		/// Unregisters the zone from the scene.
		/// </summary>
		protected override void Unregister()
		{
			ORK.Game.Scene.RemoveNoSpawn(this);
		}
	}

	/// <summary>
	/// Spawns combatant groups at its position, despawns and respawns them.
	/// </summary>
	public class CombatantSpawner : MonoBehaviour
	{
		/// <summary>
		/// The spawned combatants.
		/// </summary>
		public SpawnerCombatant[] combatant = new SpawnerCombatant[0];

		/// <summary>
		/// The ID the spawner's states are saved under (empty to not save them).
		/// </summary>
		public string spawnerID = "";

		/// <summary>
		/// The spawned groups by combatant index.
		/// </summary>
		protected Dictionary<int, Group> spawned = new Dictionary<int, Group>();

		/// <summary>
		/// The remaining respawn times by combatant index.
		/// </summary>
		protected Dictionary<int, float> respawn = new Dictionary<int, float>();

		/// <summary>
		/// The indexes whose groups were killed (not respawned after loading).
		/// </summary>
		protected List<int> killed = new List<int>();

		/// <summary>
		/// Fired when a group was spawned.
		/// </summary>
		public event Notify NotifySpawned;

		/// <summary>
		/// Fired when a group was despawned.
		/// </summary>
		public event Notify NotifyDespawned;

		/// <summary>
		/// Fired when a group was killed.
		/// </summary>
		public event Notify NotifyAnyKilled;

		/// <summary>
		/// Fired when all spawned groups were killed.
		/// </summary>
		public event Notify NotifyAllKilled;

		/// <summary>
		/// Spawns the combatants (except the ones saved as killed).
		/// </summary>
		protected virtual void Start()
		{
			DataObject data = this.spawnerID != "" ?
				ORK.Game.Scene.GetSpawnerData(SceneManager.GetActiveScene().name, this.spawnerID) : null;
			int[] dead = null;
			if (data != null && data.Get("killed", ref dead) && dead != null)
			{
				this.killed.AddRange(dead);
			}
			for (int i = 0; i < this.combatant.Length; i++)
			{
				if (!this.killed.Contains(i))
				{
					this.Spawn(i);
				}
			}
		}

		/// <summary>
		/// Spawns the combatants that aren't spawned (e.g. started by a schematic).
		/// </summary>
		public virtual void ExternalStart()
		{
			for (int i = 0; i < this.combatant.Length; i++)
			{
				if (!this.spawned.ContainsKey(i))
				{
					this.respawn.Remove(i);
					this.Spawn(i);
				}
			}
		}

		/// <summary>
		/// Counts down the respawn times.
		/// </summary>
		protected virtual void Update()
		{
			if (this.respawn.Count > 0)
			{
				List<int> keys = new List<int>(this.respawn.Keys);
				for (int i = 0; i < keys.Count; i++)
				{
					float time = this.respawn[keys[i]] - Time.deltaTime;
					if (time <= 0)
					{
						this.respawn.Remove(keys[i]);
						this.Spawn(keys[i]);
					}
					else
					{
						this.respawn[keys[i]] = time;
					}
				}
			}
		}

		/// <summary>
		/// Spawns the group of a combatant index (by its chance), if the position isn't in a no spawn zone.
		/// </summary>
		/// <param name="index">The combatant index.</param>
		public virtual void Spawn(int index)
		{
			SpawnerCombatant setting = this.combatant[index];
			if (this.spawned.ContainsKey(index) || ORK.Game.Scene.WithinNoSpawn(this.transform.position) ||
				!Maki.GameSettings.CheckRandom(setting.combatant.chance))
			{
				return;
			}
			Group group = setting.combatant.GetGroup(true, this.transform.position);
			if (group != null && group.Leader != null)
			{
				group.SpawnOrigin = new SpawnOrigin(group, this, index, setting.despawn ? setting.despawnTime : -1);
				setting.UseGroupSettings(group);
				Vector3 rotation = setting.randomRotation ? new Vector3(0, Random.Range(0.0f, 360.0f), 0) : this.transform.eulerAngles;
				if (group.Leader.GameObject == null)
				{
					group.Leader.Object.SpawnAccess(this.transform.position, true, rotation, setting.setScale, setting.scale);
				}
				this.spawned[index] = group;
				this.killed.Remove(index);
				if (this.NotifySpawned != null)
				{
					this.NotifySpawned();
				}
			}
		}

		/// <summary>
		/// Checks the respawn of a spawned group: killed groups are respawned after the respawn time.
		/// </summary>
		/// <param name="index">The combatant index.</param>
		/// <param name="group">The group.</param>
		/// <param name="destroyInstances">True, if the group's instances are destroyed.</param>
		/// <param name="realCheck">True, if all battle members are dead.</param>
		public virtual void CheckRespawn(int index, Group group, bool destroyInstances, bool realCheck)
		{
			if (index < 0 || index >= this.combatant.Length)
			{
				return;
			}
			if (destroyInstances)
			{
				ORK.Access.Group.DestroyInstances(group, true);
			}
			this.spawned.Remove(index);
			if (realCheck)
			{
				this.killed.Add(index);
				if (this.NotifyAnyKilled != null)
				{
					this.NotifyAnyKilled();
				}
				if (this.spawned.Count == 0 && this.NotifyAllKilled != null)
				{
					this.NotifyAllKilled();
				}
			}
			if (this.combatant[index].respawn)
			{
				this.respawn[index] = this.combatant[index].respawnTime;
			}
		}

		/// <summary>
		/// A spawned group was despawned; it's respawned after the respawn time.
		/// </summary>
		/// <param name="index">The combatant index.</param>
		/// <param name="group">The group.</param>
		public virtual void Despawn(int index, Group group)
		{
			if (this.spawned.Remove(index))
			{
				if (this.NotifyDespawned != null)
				{
					this.NotifyDespawned();
				}
				if (index >= 0 && index < this.combatant.Length && this.combatant[index].respawn)
				{
					this.respawn[index] = this.combatant[index].respawnTime;
				}
			}
		}

		/// <summary>
		/// Despawns all spawned groups (their instances are destroyed); they can be spawned again
		/// (e.g. by an external start), no respawn is started.
		/// </summary>
		public virtual void Despawn()
		{
			List<int> keys = new List<int>(this.spawned.Keys);
			for (int i = 0; i < keys.Count; i++)
			{
				Group group = this.spawned[keys[i]];
				// removed first, so the group's despawn doesn't start a respawn
				this.spawned.Remove(keys[i]);
				ORK.Access.Group.DestroyInstances(group, true);
			}
			this.respawn.Clear();
			if (keys.Count > 0 && this.NotifyDespawned != null)
			{
				this.NotifyDespawned();
			}
		}

		/// <summary>
		/// True if the combatant index uses its own move AI.
		/// </summary>
		/// <param name="index">The combatant index.</param>
		public virtual bool OwnMoveAI(int index)
		{
			return index >= 0 && index < this.combatant.Length && this.combatant[index].ownMoveAI;
		}

		/// <summary>
		/// Gets the own move AI of the combatant index, null if none.
		/// </summary>
		/// <param name="index">The combatant index.</param>
		public virtual MoveAISetting GetMoveAI(int index)
		{
			return this.OwnMoveAI(index) && this.combatant[index].moveAI.StoredAsset != null ?
				this.combatant[index].moveAI.StoredAsset.Settings : null;
		}

		/// <summary>
		/// True if the move AI of the combatant index is blocked.
		/// </summary>
		/// <param name="index">The combatant index.</param>
		public virtual bool IsBlockMoveAI(int index)
		{
			return index >= 0 && index < this.combatant.Length && this.combatant[index].blockMoveAI;
		}

		/// <summary>
		/// Gets the move AI range of the combatant index, null if none.
		/// </summary>
		/// <param name="index">The combatant index.</param>
		public virtual MoveAIRangeComponent GetMoveAIRange(int index)
		{
			return index >= 0 && index < this.combatant.Length ? this.combatant[index].moveAIRange : null;
		}

		/// <summary>
		/// Saves which spawned groups were killed.
		/// </summary>
		public virtual void StoreSpawned()
		{
			if (this.spawnerID != "")
			{
				DataObject data = new DataObject();
				data.Set("killed", this.killed.ToArray());
				ORK.Game.Scene.SetSpawnerData(SceneManager.GetActiveScene().name, this.spawnerID, data);
			}
		}
	}
}

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A spawn point: combatants (e.g. the player) are spawned at its position by its ID.
	/// </summary>
	public class SpawnPoint : MonoBehaviour
	{
		/// <summary>
		/// The spawn points of the scene.
		/// </summary>
		protected static List<SpawnPoint> spawnPoints = new List<SpawnPoint>();

		/// <summary>
		/// The ID of the spawn point.
		/// </summary>
		public int spawnID = 0;

		/// <summary>
		/// Uses the spawn point's rotation.
		/// </summary>
		public bool setRotation = true;

		/// <summary>
		/// Uses the spawn point's scale.
		/// </summary>
		public bool setScale = false;

		/// <summary>
		/// Registers the spawn point.
		/// </summary>
		protected virtual void OnEnable()
		{
			SpawnPoint.spawnPoints.Add(this);
		}

		/// <summary>
		/// Unregisters the spawn point.
		/// </summary>
		protected virtual void OnDisable()
		{
			SpawnPoint.spawnPoints.Remove(this);
		}

		/// <summary>
		/// Gets the active spawn point with the ID, null if none.
		/// </summary>
		/// <param name="id">The spawn ID.</param>
		public static SpawnPoint GetSpawnPoint(int id)
		{
			for (int i = 0; i < SpawnPoint.spawnPoints.Count; i++)
			{
				if (SpawnPoint.spawnPoints[i] != null && SpawnPoint.spawnPoints[i].spawnID == id)
				{
					return SpawnPoint.spawnPoints[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Sets the position (and rotation and scale, if used) to the spawn point's.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="rotation">The rotation (euler angles).</param>
		/// <param name="scale">The scale.</param>
		public virtual void GetVector3s(ref Vector3 position, ref Vector3 rotation, ref Vector3 scale)
		{
			position = this.transform.position;
			if (this.setRotation)
			{
				rotation = this.transform.eulerAngles;
			}
			if (this.setScale)
			{
				scale = this.transform.localScale;
			}
		}
	}
}
