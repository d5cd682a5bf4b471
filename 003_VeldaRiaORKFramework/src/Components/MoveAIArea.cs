using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// An area (box around this game object) where move AIs are allowed to move, or which they
	/// must not enter.
	/// </summary>
	public class MoveAIArea : MonoBehaviour
	{
		/// <summary>
		/// The settings of the area.
		/// </summary>
		public MoveAIAreaSettings settings = new MoveAIAreaSettings();

		/// <summary>
		/// The size of the area.
		/// </summary>
		public Vector3 size = new Vector3(10, 10, 10);

		/// <summary>
		/// Registers the area with the scene.
		/// </summary>
		protected virtual void OnEnable()
		{
			ORK.Game.Scene.AddMoveAIArea(this);
		}

		/// <summary>
		/// Removes the area from the scene.
		/// </summary>
		protected virtual void OnDisable()
		{
			ORK.Game.Scene.RemoveMoveAIArea(this);
		}

		/// <summary>
		/// Checks if a point is within the area (ignoring height).
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns><c>true</c> if within.</returns>
		public virtual bool IsWithin(Vector3 point)
		{
			Vector3 center = this.transform.position;
			return Mathf.Abs(point.x - center.x) <= this.size.x / 2 &&
				Mathf.Abs(point.z - center.z) <= this.size.z / 2;
		}

		/// <summary>
		/// Moves a point to the closest point on the area's border.
		/// </summary>
		/// <param name="point">The point.</param>
		public virtual void ClosestPoint(ref Vector3 point)
		{
			Vector3 center = this.transform.position;
			float halfX = this.size.x / 2;
			float halfZ = this.size.z / 2;
			float x = Mathf.Clamp(point.x, center.x - halfX, center.x + halfX);
			float z = Mathf.Clamp(point.z, center.z - halfZ, center.z + halfZ);
			if (this.IsWithin(point))
			{
				// Inside: the nearest border edge is used.
				float toLeft = point.x - (center.x - halfX);
				float toRight = center.x + halfX - point.x;
				float toBack = point.z - (center.z - halfZ);
				float toFront = center.z + halfZ - point.z;
				float min = Mathf.Min(Mathf.Min(toLeft, toRight), Mathf.Min(toBack, toFront));
				if (min == toLeft)
				{
					x = center.x - halfX;
				}
				else if (min == toRight)
				{
					x = center.x + halfX;
				}
				else if (min == toBack)
				{
					z = center.z - halfZ;
				}
				else
				{
					z = center.z + halfZ;
				}
			}
			point = new Vector3(x, point.y, z);
		}
	}

	/// <summary>
	/// The settings of a move AI area.
	/// </summary>
	public class MoveAIAreaSettings : BaseData
	{
		[EditorHelp("Allow Move AI", "Move AIs are allowed to move within the area.\nIf disabled, move AIs can't enter the area.", "")]
		public bool allowMoveAI = true;

		[EditorHelp("Used In Field", "The area is used outside of battles.", "")]
		public bool usedInField = true;

		[EditorHelp("Used In Battle", "The area is used in battles.", "")]
		public bool usedInBattle = true;

		/// <summary>
		/// Creates new area settings.
		/// </summary>
		public MoveAIAreaSettings()
		{
		}
	}
}
