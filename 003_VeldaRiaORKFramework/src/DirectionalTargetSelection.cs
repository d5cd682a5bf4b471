/*
 * Picks the next target on screen in the direction of two axis inputs, from a list of combatants,
 * game objects or world positions. Each Select overload projects the current target to screen
 * space, or uses the screen center when there is none, and asks the matching Find for the best
 * candidate in that direction. When nothing is found and looping is on, Select searches again from
 * the opposite screen edge. A shared timeout field throttles how often a new pick can happen:
 * SetData resets it, each successful pick pushes it forward, and HasInput checks it too.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Directional target selection.
	/// </summary>
	public class DirectionalTargetSelection : BaseData
	{
		///////////////////
		// config
		///////////////////
		
		/// <summary>
		/// Loop target selection.
		/// </summary>
		[EditorHelp("Loop", "Loop the target selection and search from the other side of the screen when no target is found in a direction.", "")]
		public bool loop = true;
		
		/// <summary>
		/// Maximum selection per second.
		/// </summary>
		[EditorHelp("Selection Timeout (s)", "The time in seconds between allowing 2 target selections.", "")]
		[EditorLimit(0.0f, false)]
		public float selectionTimeout = 0.2f;
		
		/// <summary>
		/// The horizontal input.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Horizontal Input")]
		public AxisControl horizontalInput = new AxisControl();
		
		/// <summary>
		/// The vertical input.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Vertical Input")]
		public AxisControl verticalInput = new AxisControl();
		
		///////////////////
		// variables
		///////////////////
		
		/// <summary>
		/// The timeout.
		/// </summary>
		protected float timeout = -1.0f;
		
		///////////////////
		// constructor
		///////////////////
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.DirectionalTargetSelection"/> class.
		/// </summary>
		public DirectionalTargetSelection()
		{
		}
		
		///////////////////
		// public
		///////////////////
		
		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			// Resets the throttle so a selection is allowed right after settings are loaded, since
			// -1 is below any realtimeSinceStartup value.
			this.timeout = -1.0f;
		}
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="VeldaRia.ORKFramework.DirectionalTargetSelection"/> has input.
		/// </summary>
		/// <returns><c>true</c> if this instance has input; otherwise, <c>false</c>.</returns>
		public virtual bool HasInput()
		{
			// Uses realtime rather than scaled game time, so the timeout still runs out while the
			// time scale is zero or slowed.
			return this.timeout <= Time.realtimeSinceStartup && 
				(this.horizontalInput.HasInput() || this.verticalInput.HasInput());
		}
		
		/// <summary>
		/// Select the specified current and available.
		/// </summary>
		/// <param name="current">Current.</param>
		/// <param name="available">Available.</param>
		/// <param name="found">Found.</param>
		public virtual bool Select(Combatant current, List<Combatant> available, out Combatant found)
		{
			found = null;
			// Selection is skipped while throttled, and also when a current combatant exists but
			// has no game object, since its screen position can't be computed.
			if (this.timeout <= Time.realtimeSinceStartup && 
			    (current == null || current.GameObject != null))
			{
				float horizontal = this.horizontalInput.GetAxis(false);
				float vertical = this.verticalInput.GetAxis(false);
				// Both axes at zero leaves found null, so the method returns false without
				// touching the timeout.
				if (horizontal != 0.0f || vertical != 0.0f)
				{
					// With no current combatant, the search starts from the screen center.
					Vector3 screenPosition = current != null ? 
						VectorHelper.WorldToScreenPosition(current.GameObject.transform.position) : 
						VectorHelper.GetScreenCenter();
					// If nothing lies ahead, the origin moves to the opposite screen edge for each
					// pressed axis and Find runs again. For example, pressing right from x=900
					// with nothing further right restarts at x=0, so the search continues from the
					// left edge; the other coordinate is kept when only one axis is pressed.
					if (!this.Find(horizontal, vertical, screenPosition, current, available, out found) && this.loop)
					{
						if (horizontal < 0)
						{
							screenPosition.x = Screen.width;
						}
						else if (horizontal > 0)
						{
							screenPosition.x = 0.0f;
						}
						// Vertical input is negated in Find, so positive vertical points toward
						// smaller screen y. That is why vertical > 0 restarts from y =
						// Screen.height and vertical < 0 restarts from y = 0.
						if (vertical < 0)
						{
							screenPosition.y = 0.0f;
						}
						else if (vertical > 0)
						{
							screenPosition.y = Screen.height;
						}
						this.Find(horizontal, vertical, screenPosition, current, available, out found);
					}
				}
				
				if (found != null)
				{
					// Only a successful pick starts the throttle. With selectionTimeout 0.2 and a
					// pick at t=10.0, the next pick is allowed once realtime reaches 10.2.
					this.timeout = Time.realtimeSinceStartup + this.selectionTimeout;
				}
			}
			
			return found != null;
		}
		
		/// <summary>
		/// Find the specified horizontal, vertical, screenPosition, current and available.
		/// </summary>
		/// <param name="horizontal">Horizontal.</param>
		/// <param name="vertical">Vertical.</param>
		/// <param name="screenPosition">Screen position.</param>
		/// <param name="current">Current.</param>
		/// <param name="available">Available.</param>
		/// <param name="found">Found.</param>
		protected virtual bool Find(float horizontal, float vertical, Vector3 screenPosition, Combatant current, List<Combatant> available, out Combatant found)
		{
			// Each candidate scores dot(direction, delta) / |delta|², so nearer and better aligned
			// targets win. With direction (1,0,0), a target at delta (100,0) scores 100/10000 =
			// 0.01, and one at (100,100) scores 100/20000 = 0.005, so the first is chosen.
			Vector3 direction = new Vector3(horizontal, -vertical, 0.0f);
			
			float foundValue = float.NegativeInfinity;
			int foundIndex = -1;
			for (int cnt = 0; cnt < available.Count; cnt++)
			{
				// Null entries, the current combatant and combatants without a game object are
				// skipped before any screen projection.
				if (available[cnt] != null && 
				    available[cnt] != current &&
				    available[cnt].GameObject != null)
				{
					Vector3 position = VectorHelper.WorldToScreenPosition(available[cnt].GameObject.transform.position);
					Vector3 delta = position - screenPosition;
					float dot = Vector3.Dot(direction, delta);
					// Only candidates strictly ahead count. Targets that are perpendicular,
					// behind, or exactly at the origin have a dot of zero or less, which also
					// keeps the division from using a zero squared length.
					if (dot > 0.0f)
					{
						float value = dot / delta.sqrMagnitude;
						// The strict comparison keeps the earlier list entry when two scores tie.
						if (value > foundValue)
						{
							foundValue = value;
							foundIndex = cnt;
						}
					}
				}
			}
			
			// foundIndex stays -1 when the list is empty or no candidate lies ahead.
			if (foundIndex == -1)
			{
				found = null;
				return false;
			}
			
			found = available[foundIndex];
			return true;
		}

		/// <summary>
		/// Select the specified current and available.
		/// </summary>
		/// <param name="current">Current.</param>
		/// <param name="available">Available.</param>
		/// <param name="found">Found.</param>
		public virtual bool Select(GameObject current, List<GameObject> available, out GameObject found)
		{
			found = null;
			// Unlike the combatant overload, a null current lets selection through even while
			// throttled, and the search starts from the screen center.
			if (this.timeout <= Time.realtimeSinceStartup || current == null)
			{
				float horizontal = this.horizontalInput.GetAxis(false);
				float vertical = this.verticalInput.GetAxis(false);
				if (horizontal != 0.0f || vertical != 0.0f)
				{
					Vector3 screenPosition = current != null ? 
						VectorHelper.WorldToScreenPosition(current.transform.position) : 
						VectorHelper.GetScreenCenter();
					if (!this.Find(horizontal, vertical, screenPosition, current, available, out found) && this.loop)
					{
						if (horizontal < 0)
						{
							screenPosition.x = Screen.width;
						}
						else if (horizontal > 0)
						{
							screenPosition.x = 0.0f;
						}
						if (vertical < 0)
						{
							screenPosition.y = 0.0f;
						}
						else if (vertical > 0)
						{
							screenPosition.y = Screen.height;
						}
						this.Find(horizontal, vertical, screenPosition, current, available, out found);
					}
				}
				
				if (found != null)
				{
					this.timeout = Time.realtimeSinceStartup + this.selectionTimeout;
				}
			}
			
			return found != null;
		}
		
		/// <summary>
		/// Find the specified horizontal, vertical, screenPosition, current and available.
		/// </summary>
		/// <param name="horizontal">Horizontal.</param>
		/// <param name="vertical">Vertical.</param>
		/// <param name="screenPosition">Screen position.</param>
		/// <param name="current">Current.</param>
		/// <param name="available">Available.</param>
		/// <param name="found">Found.</param>
		protected virtual bool Find(float horizontal, float vertical, Vector3 screenPosition, 
			GameObject current, List<GameObject> available, out GameObject found)
		{
			Vector3 direction = new Vector3(horizontal, -vertical, 0.0f);
			
			float foundValue = float.NegativeInfinity;
			int foundIndex = -1;
			for (int cnt = 0; cnt < available.Count; cnt++)
			{
				// Only null entries and the current object are skipped; each remaining entry is
				// projected from its transform position.
				if (available[cnt] != null && available[cnt] != current)
				{
					Vector3 position = VectorHelper.WorldToScreenPosition(available[cnt].transform.position);
					Vector3 delta = position - screenPosition;
					float dot = Vector3.Dot(direction, delta);
					if (dot > 0.0f)
					{
						float value = dot / delta.sqrMagnitude;
						if (value > foundValue)
						{
							foundValue = value;
							foundIndex = cnt;
						}
					}
				}
			}
			
			if (foundIndex == -1)
			{
				found = null;
				return false;
			}
			
			found = available[foundIndex];
			return true;
		}

		/// <summary>
		/// Select the specified current and available.
		/// </summary>
		/// <param name="current">Current.</param>
		/// <param name="available">Available.</param>
		/// <param name="found">Found.</param>
		public virtual bool Select(Vector3 current, List<Vector3> available, out Vector3 found)
		{
			// found starts as current, so "nothing picked" shows as found equal to current rather
			// than null. Vector3.negativeInfinity is treated as "no current position": it bypasses
			// the throttle and starts the search from the screen center.
			found = current;
			if (this.timeout <= Time.realtimeSinceStartup || current.Equals(Vector3.negativeInfinity))
			{
				float horizontal = this.horizontalInput.GetAxis(false);
				float vertical = this.verticalInput.GetAxis(false);
				if (horizontal != 0.0f || vertical != 0.0f)
				{
					Vector3 screenPosition = !current.Equals(Vector3.negativeInfinity) ? 
						VectorHelper.WorldToScreenPosition(current) : 
						VectorHelper.GetScreenCenter();
					if (!this.Find(horizontal, vertical, screenPosition, current, available, out found) && this.loop)
					{
						if (horizontal < 0)
						{
							screenPosition.x = Screen.width;
						}
						else if (horizontal > 0)
						{
							screenPosition.x = 0.0f;
						}
						if (vertical < 0)
						{
							screenPosition.y = 0.0f;
						}
						else if (vertical > 0)
						{
							screenPosition.y = Screen.height;
						}
						this.Find(horizontal, vertical, screenPosition, current, available, out found);
					}
				}
				
				// Unity's == on Vector3 is an approximate comparison, while Equals is exact. A
				// pick counts only when both say it differs from current, so a point within that
				// tolerance of current neither starts the timeout nor returns true.
				if (found != current && !found.Equals(current))
				{
					this.timeout = Time.realtimeSinceStartup + this.selectionTimeout;
				}
			}
			
			return found != current && !found.Equals(current);
		}
		
		/// <summary>
		/// Find the specified horizontal, vertical, screenPosition, current and available.
		/// </summary>
		/// <param name="horizontal">Horizontal.</param>
		/// <param name="vertical">Vertical.</param>
		/// <param name="screenPosition">Screen position.</param>
		/// <param name="current">Current.</param>
		/// <param name="available">Available.</param>
		/// <param name="found">Found.</param>
		protected virtual bool Find(float horizontal, float vertical, Vector3 screenPosition, 
			Vector3 current, List<Vector3> available, out Vector3 found)
		{
			Vector3 direction = new Vector3(horizontal, -vertical, 0.0f);
			
			float foundValue = float.NegativeInfinity;
			int foundIndex = -1;
			for (int cnt = 0; cnt < available.Count; cnt++)
			{
				// Uses the approximate == as well, so points nearly equal to the current position
				// are never candidates.
				if (available[cnt] != current)
				{
					Vector3 position = VectorHelper.WorldToScreenPosition(available[cnt]);
					Vector3 delta = position - screenPosition;
					float dot = Vector3.Dot(direction, delta);
					if (dot > 0.0f)
					{
						float value = dot / delta.sqrMagnitude;
						if (value > foundValue)
						{
							foundValue = value;
							foundIndex = cnt;
						}
					}
				}
			}
			
			if (foundIndex == -1)
			{
				// On failure, found is reset to current, so Select's final comparison sees no
				// change.
				found = current;
				return false;
			}
			
			found = available[foundIndex];
			return true;
		}
	}
}
