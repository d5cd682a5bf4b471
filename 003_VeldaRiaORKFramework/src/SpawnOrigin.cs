using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Spawn origin.
	/// </summary>
	public class SpawnOrigin
	{
		///////////////////
		// variables
		///////////////////
		
		/// <summary>
		/// The group.
		/// </summary>
		protected Group group;
		
		/// <summary>
		/// The spawner.
		/// </summary>
		protected CombatantSpawner spawner;
		
		/// <summary>
		/// The spawner index.
		/// </summary>
		protected int spawnerIndex = -1;
		
		/// <summary>
		/// The despawn time.
		/// </summary>
		protected float despawnTime = -1.0f;
		
		///////////////////
		// constructor
		///////////////////
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.SpawnOrigin"/> class.
		/// </summary>
		/// <param name="group">Group.</param>
		/// <param name="despawnTime">Despawn time.</param>
		public SpawnOrigin(Group group, float despawnTime)
		{
			this.group = group;
			this.despawnTime = despawnTime;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.SpawnOrigin"/> class.
		/// </summary>
		/// <param name="group">Group.</param>
		/// <param name="spawner">Spawner.</param>
		/// <param name="spawnerIndex">Spawner index.</param>
		/// <param name="despawnTime">Despawn time.</param>
		public SpawnOrigin(Group group, CombatantSpawner spawner, int spawnerIndex, float despawnTime)
		{
			this.group = group;
			this.spawner = spawner;
			this.spawnerIndex = spawnerIndex;
			this.despawnTime = despawnTime;
		}
		
		///////////////////
		// public
		///////////////////
		
		/// <summary>
		/// Gets the spawner.
		/// </summary>
		/// <value>The spawner.</value>
		public virtual CombatantSpawner Spawner
		{
			get
			{
				return this.spawner;
			}
		}
		
		/// <summary>
		/// Checks the respawn.
		/// </summary>
		/// <param name="force">If set to <c>true</c> force.</param>
		/// <param name="destroyInstances">If set to <c>true</c> destroy instances.</param>
		public virtual void CheckRespawn(bool force, bool destroyInstances)
		{
			if (this.spawner != null)
			{
				bool realCheck = true;
				// Respawn is only checked for real when every battle member is dead; an empty
				// group counts as all dead.
				List<Combatant> combatants = this.group.GetBattle();
				for (int cnt = 0; cnt < combatants.Count; cnt++)
				{
					if (CombatantDeathState.Dead != combatants[cnt].Status.DeathState)
					{
						realCheck = false;
						break;
					}
				}
				
				// force calls the spawner even with living members, passing realCheck so the
				// spawner can tell a forced call from a real one.
				if (force || realCheck)
				{
					this.spawner.CheckRespawn(this.spawnerIndex, this.group, destroyInstances, realCheck);
				}
			}
		}
		
		/// <summary>
		/// Despawn tick.
		/// </summary>
		/// <param name="delta">Delta.</param>
		public virtual void DespawnTick(float delta)
		{
			// A despawn time of zero or less disables the timed despawn; the countdown fires
			// CheckDespawn once when it reaches zero and then stops, since the value stays at or
			// below zero.
			if (this.despawnTime > 0.0f)
			{
				this.despawnTime -= delta;
				if (this.despawnTime <= 0.0f)
				{
					this.CheckDespawn(false);
				}
			}
		}
		
		/// <summary>
		/// Checks the despawn.
		/// </summary>
		/// <param name="force">If set to <c>true</c> force.</param>
		public virtual void CheckDespawn(bool force)
		{
			if (this.spawner != null)
			{
				List<Combatant> combatants = this.group.GetBattle();
				for (int cnt = 0; cnt < combatants.Count; cnt++)
				{
					// Despawn is skipped entirely while any member is in battle, and it is not
					// retried by the tick afterwards.
					if (combatants[cnt].Battle.InBattle)
					{
						return;
					}
				}
				
				this.Despawn();
			}
		}
		
		/// <summary>
		/// Despawn this instance.
		/// </summary>
		public virtual void Despawn()
		{
			// Instances are destroyed even without a spawner; the spawner is only told afterwards
			// so it can update its own state for this index.
			ORK.Access.Group.DestroyInstances(this.group, true);
			if (this.spawner != null)
			{
				this.spawner.Despawn(this.spawnerIndex, this.group);
			}
		}
		
		/// <summary>
		/// Owns the move AI.
		/// </summary>
		/// <returns><c>true</c>, if move AI was owned, <c>false</c> otherwise.</returns>
		public virtual bool OwnMoveAI()
		{
			// Without a spawner there is no move AI source, so defaults (false or null) are
			// returned.
			if (this.spawner != null)
			{
				return this.spawner.OwnMoveAI(this.spawnerIndex);
			}
			return false;
		}

		/// <summary>
		/// Gets the move AI.
		/// </summary>
		/// <returns>The move AI.</returns>
		public virtual MoveAISetting GetMoveAI()
		{
			if (this.spawner != null)
			{
				return this.spawner.GetMoveAI(this.spawnerIndex);
			}
			return null;
		}
		
		/// <summary>
		/// Determines whether this instance is block move AI.
		/// </summary>
		/// <returns><c>true</c> if this instance is block move AI; otherwise, <c>false</c>.</returns>
		public virtual bool IsBlockMoveAI()
		{
			if (this.spawner != null)
			{
				return this.spawner.IsBlockMoveAI(this.spawnerIndex);
			}
			return false;
		}
		
		/// <summary>
		/// Gets the move AI range.
		/// </summary>
		/// <returns>The move AI range.</returns>
		public virtual MoveAIRangeComponent GetMoveAIRange()
		{
			if (this.spawner != null)
			{
				return this.spawner.GetMoveAIRange(this.spawnerIndex);
			}
			return null;
		}
	}
}
