using UnityEngine;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// Limits the movement of move AIs to a range around this game object.
	/// </summary>
	public class MoveAIRangeComponent : MonoBehaviour
	{
		/// <summary>
		/// The radius of the range.
		/// </summary>
		public float radius = 20;

		/// <summary>
		/// Checks if a position is within the range.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns><c>true</c> if within.</returns>
		public virtual bool IsWithin(Vector3 position)
		{
			return Vector3.Distance(this.transform.position, position) <= this.radius;
		}

		/// <summary>
		/// Moves a position into the range.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns>The position within the range.</returns>
		public virtual Vector3 Clamp(Vector3 position)
		{
			Vector3 offset = position - this.transform.position;
			if (offset.magnitude > this.radius)
			{
				return this.transform.position + offset.normalized * this.radius;
			}
			return position;
		}
	}
}
