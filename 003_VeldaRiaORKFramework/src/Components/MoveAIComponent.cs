using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Moves its combatant on its own: to a set target (hunting it or idling around it), along
	/// waypoints, to a point of interest, hunting detected enemies or idly around its start
	/// position, within its move AI range and areas.
	/// </summary>
	[AddComponentMenu("")]
	public class MoveAIComponent : MonoBehaviour
	{
		/// <summary>
		/// The used move AI settings.
		/// </summary>
		public MoveAISetting settings;

		/// <summary>
		/// The move AI settings the component was created with.
		/// </summary>
		public MoveAISetting originalSettings;

		/// <summary>
		/// The position idle movement is centered on.
		/// </summary>
		public Vector3 startPosition;

		/// <summary>
		/// The combatant that is moved.
		/// </summary>
		protected Combatant combatant;

		/// <summary>
		/// The use mode of the move AI.
		/// </summary>
		protected MoveAIUseMode useMode = MoveAIUseMode.Auto;

		/// <summary>
		/// The set target, or null.
		/// </summary>
		protected GameObject target;

		/// <summary>
		/// The mode used for the set target.
		/// </summary>
		protected MoveAIMode targetMode = MoveAIMode.Hunt;

		/// <summary>
		/// The waypoints.
		/// </summary>
		protected List<Vector3> waypoints = new List<Vector3>();

		/// <summary>
		/// The index of the current waypoint.
		/// </summary>
		protected int waypointIndex = 0;

		/// <summary>
		/// The waypoints are visited in random order.
		/// </summary>
		protected bool randomWaypoints = false;

		/// <summary>
		/// The point of interest moved to, or null.
		/// </summary>
		protected PointOfInterest pointOfInterest;

		/// <summary>
		/// The range movement is limited to, or null.
		/// </summary>
		protected MoveAIRangeComponent moveAIRange;

		/// <summary>
		/// The current idle position.
		/// </summary>
		protected Vector3 idlePosition;

		/// <summary>
		/// An idle position is set.
		/// </summary>
		protected bool hasIdlePosition = false;

		/// <summary>
		/// The combatant that is moved.
		/// </summary>
		public Combatant Combatant
		{
			get { return this.combatant; }
			set { this.combatant = value; }
		}

		/// <summary>
		/// The move AI doesn't move (e.g. while a shop is open).
		/// </summary>
		public bool Blocked
		{
			get;
			set;
		}

		/// <summary>
		/// The use mode of the move AI.
		/// </summary>
		public MoveAIUseMode UseMode
		{
			get { return this.useMode; }
			set { this.useMode = value; }
		}

		/// <summary>
		/// The angle to the target the combatant stops at, null for none.
		/// </summary>
		public float? StopAngle
		{
			get;
			set;
		}

		/// <summary>
		/// Uses other move AI settings.
		/// </summary>
		/// <param name="moveAI">The move AI settings.</param>
		public virtual void ChangeMoveAI(MoveAISetting moveAI)
		{
			if (moveAI != null)
			{
				this.settings = moveAI;
				this.useMode = moveAI.useMode;
			}
		}

		/// <summary>
		/// Limits the movement to a range.
		/// </summary>
		/// <param name="range">The range, null for none.</param>
		public virtual void SetMoveAIRange(MoveAIRangeComponent range)
		{
			this.moveAIRange = range;
		}

		/// <summary>
		/// The move AI can be used (not blocked, a used mode and allowed in battle).
		/// </summary>
		/// <returns><c>true</c> if it can be used.</returns>
		public virtual bool CanUse()
		{
			return !this.Blocked && this.settings != null && MoveAIUseMode.None != this.useMode &&
				this.combatant != null && !this.combatant.Status.IsDead &&
				(!this.combatant.Battle.InBattle ||
					(ORK.Battle.System != null && ORK.Battle.System.allowMoveAI));
		}

		/// <summary>
		/// Sets the target.
		/// </summary>
		/// <param name="newTarget">The target.</param>
		/// <param name="mode">Hunt the target or idle around it.</param>
		public virtual void SetTarget(GameObject newTarget, MoveAIMode mode)
		{
			this.target = newTarget;
			this.targetMode = mode;
			this.hasIdlePosition = false;
		}

		/// <summary>
		/// Sets a combatant as the target (its game object).
		/// </summary>
		/// <param name="newTarget">The target combatant.</param>
		/// <param name="mode">Hunt the target or idle around it.</param>
		public virtual void SetTarget(Combatant newTarget, MoveAIMode mode)
		{
			this.SetTarget(newTarget != null ? newTarget.GameObject : null, mode);
		}

		/// <summary>
		/// Removes the target.
		/// </summary>
		/// <param name="stop">The combatant stops moving.</param>
		public virtual void ClearTarget(bool stop)
		{
			this.target = null;
			if (stop)
			{
				this.Stop();
			}
		}

		/// <summary>
		/// Checks if a combatant is the move AI's target.
		/// </summary>
		/// <param name="other">The combatant.</param>
		/// <returns><c>true</c> if it is the target.</returns>
		public virtual bool IsTarget(Combatant other)
		{
			return other != null && this.target != null && other.GameObject == this.target;
		}

		/// <summary>
		/// Sets waypoint positions.
		/// </summary>
		/// <param name="positions">The positions.</param>
		/// <param name="randomOrder">The waypoints are visited in random order.</param>
		public virtual void SetWaypoints(List<Vector3> positions, bool randomOrder)
		{
			this.waypoints = new List<Vector3>(positions);
			this.randomWaypoints = randomOrder;
			this.waypointIndex = randomOrder && this.waypoints.Count > 0 ? Random.Range(0, this.waypoints.Count) : 0;
		}

		/// <summary>
		/// Sets waypoint objects (their current positions are used).
		/// </summary>
		/// <param name="objects">The objects.</param>
		/// <param name="randomOrder">The waypoints are visited in random order.</param>
		public virtual void SetWaypoints(List<GameObject> objects, bool randomOrder)
		{
			List<Vector3> positions = new List<Vector3>();
			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i] != null)
				{
					positions.Add(objects[i].transform.position);
				}
			}
			this.SetWaypoints(positions, randomOrder);
		}

		/// <summary>
		/// Removes the waypoints.
		/// </summary>
		public virtual void ClearWaypoints()
		{
			this.waypoints.Clear();
			this.waypointIndex = 0;
		}

		/// <summary>
		/// Sets the point of interest moved to.
		/// </summary>
		/// <param name="poi">The point of interest, null to remove it.</param>
		public virtual void SetPointOfInterest(PointOfInterest poi)
		{
			this.pointOfInterest = poi;
		}

		/// <summary>
		/// Stops moving (until a new position is chosen).
		/// </summary>
		public virtual void Stop()
		{
			this.hasIdlePosition = false;
			if (this.combatant != null && this.combatant.GameObject != null)
			{
				this.idlePosition = this.combatant.GameObject.transform.position;
			}
		}

		/// <summary>
		/// Places the combatant at its position in the group's formation (the leader's position
		/// is the new start position).
		/// </summary>
		public virtual void UpdateFormation()
		{
			if (this.combatant != null && this.combatant.Group.Leader != null &&
				this.combatant.Group.Leader != this.combatant &&
				this.combatant.Group.Leader.GameObject != null)
			{
				this.startPosition = this.combatant.Group.Leader.GameObject.transform.position;
				this.hasIdlePosition = false;
			}
		}

		/// <summary>
		/// Moves the combatant each frame.
		/// </summary>
		protected virtual void Update()
		{
			if (this.CanUse() && this.combatant.GameObject != null)
			{
				Vector3 destination;
				if (this.GetDestination(out destination))
				{
					this.MoveTo(destination);
				}
			}
		}

		/// <summary>
		/// Chooses where the combatant moves to: the set target, a point of interest, the next
		/// waypoint, a detected enemy or an idle position around the start position.
		/// </summary>
		/// <param name="destination">The position.</param>
		/// <returns><c>true</c> if the combatant moves.</returns>
		protected virtual bool GetDestination(out Vector3 destination)
		{
			Vector3 position = this.combatant.GameObject.transform.position;
			if (this.target != null)
			{
				if (MoveAIMode.Hunt == this.targetMode)
				{
					destination = this.GetStopPosition(this.target.transform);
					return true;
				}
				this.startPosition = this.target.transform.position;
			}
			else if (this.pointOfInterest != null)
			{
				destination = this.pointOfInterest.transform.position;
				return true;
			}
			else if (this.waypoints.Count > 0)
			{
				destination = this.waypoints[this.waypointIndex];
				if (Vector3.Distance(position, destination) <= this.settings.stopDistance)
				{
					this.waypointIndex = this.randomWaypoints ?
						Random.Range(0, this.waypoints.Count) :
						(this.waypointIndex + 1) % this.waypoints.Count;
					destination = this.waypoints[this.waypointIndex];
				}
				return true;
			}
			else
			{
				Combatant enemy = this.FindDetectedEnemy();
				if (enemy != null)
				{
					destination = this.GetStopPosition(enemy.GameObject.transform);
					return true;
				}
			}
			if (!this.hasIdlePosition ||
				Vector3.Distance(position, this.idlePosition) <= this.settings.stopDistance)
			{
				Vector2 offset = Random.insideUnitCircle * this.settings.idleRadius;
				this.idlePosition = this.startPosition + new Vector3(offset.x, 0, offset.y);
				this.hasIdlePosition = true;
			}
			destination = this.idlePosition;
			return true;
		}

		/// <summary>
		/// Gets the position next to a target the combatant stops at (at the stop angle).
		/// </summary>
		/// <param name="targetTransform">The target.</param>
		/// <returns>The position.</returns>
		protected virtual Vector3 GetStopPosition(Transform targetTransform)
		{
			if (this.StopAngle.HasValue)
			{
				return targetTransform.position +
					Quaternion.Euler(0, this.StopAngle.Value, 0) * targetTransform.forward * this.settings.stopDistance;
			}
			return targetTransform.position;
		}

		/// <summary>
		/// Finds an enemy detected by the move AI.
		/// </summary>
		/// <returns>The enemy, or null.</returns>
		protected virtual Combatant FindDetectedEnemy()
		{
			if (this.settings.useDetection)
			{
				List<Combatant> combatants = ORK.Game.Combatants.Get(this.combatant, true, null,
					Consider.Yes, Consider.No, Consider.Ignore, null);
				for (int i = 0; i < combatants.Count; i++)
				{
					if (this.settings.Detect(this.combatant, combatants[i]))
					{
						return combatants[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Moves the combatant towards a position (limited by range and areas).
		/// </summary>
		/// <param name="destination">The position.</param>
		protected virtual void MoveTo(Vector3 destination)
		{
			Transform mover = this.combatant.GameObject.transform;
			if (this.moveAIRange != null)
			{
				destination = this.moveAIRange.Clamp(destination);
			}
			ORK.Game.Scene.GetPointWithinMoveAIArea(this.combatant, ref destination, mover.position);
			Vector3 direction = destination - mover.position;
			direction.y = 0;
			float distance = direction.magnitude;
			if (distance > this.settings.stopDistance)
			{
				float step = Mathf.Min(this.settings.speed * Time.deltaTime, distance - this.settings.stopDistance);
				mover.position += direction.normalized * step;
				mover.rotation = Quaternion.LookRotation(direction.normalized);
			}
		}

		/// <summary>
		/// Saves the state of the move AI.
		/// </summary>
		/// <returns>The data.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("startPosition", new float[] { this.startPosition.x, this.startPosition.y, this.startPosition.z });
			data.Set("useMode", (int)this.useMode);
			data.Set("blocked", this.Blocked);
			return data;
		}

		/// <summary>
		/// Loads the state of the move AI.
		/// </summary>
		/// <param name="data">The data.</param>
		public virtual void LoadGame(DataObject data)
		{
			if (data != null)
			{
				float[] position = null;
				data.Get("startPosition", ref position);
				if (position != null && position.Length == 3)
				{
					this.startPosition = new Vector3(position[0], position[1], position[2]);
				}
				int mode = (int)this.useMode;
				data.Get("useMode", ref mode);
				this.useMode = (MoveAIUseMode)mode;
				bool blocked = this.Blocked;
				data.Get("blocked", ref blocked);
				this.Blocked = blocked;
			}
		}
	}
}
