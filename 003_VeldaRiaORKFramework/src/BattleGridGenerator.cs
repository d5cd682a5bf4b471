using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Helpers for laying out grid cells: the start position of a grid around an anchor and
	/// the blocked check of a cell's raycast.
	/// </summary>
	public static class BattleGridGenerator
	{
		/// <summary>
		/// Gets the position of the first cell (first row, first column) relative to the anchor point.
		/// Columns run toward +X from the start, rows toward -Z (XZ plane) or -Y (XY plane).
		/// </summary>
		/// <returns>The start position.</returns>
		/// <param name="anchor">Which point of the grid is placed at the anchor point.</param>
		/// <param name="rows">The span of the rows in cells (from the first to the last cell center).</param>
		/// <param name="columns">The span of the columns in cells.</param>
		/// <param name="offset">The distance between cells (x: columns, y: rows).</param>
		public static Vector3 GetGridStartPosition(TextAnchor anchor, float rows, float columns, Vector2 offset)
		{
			float width = columns * offset.x;
			float height = rows * offset.y;

			// left anchors start at the anchor point, right anchors end there
			float x = 0;
			if (TextAnchor.UpperCenter == anchor ||
				TextAnchor.MiddleCenter == anchor ||
				TextAnchor.LowerCenter == anchor)
			{
				x = -width / 2.0f;
			}
			else if (TextAnchor.UpperRight == anchor ||
				TextAnchor.MiddleRight == anchor ||
				TextAnchor.LowerRight == anchor)
			{
				x = -width;
			}

			// upper anchors start at the anchor point, lower anchors end there (rows run down)
			float top = 0;
			if (TextAnchor.MiddleLeft == anchor ||
				TextAnchor.MiddleCenter == anchor ||
				TextAnchor.MiddleRight == anchor)
			{
				top = height / 2.0f;
			}
			else if (TextAnchor.LowerLeft == anchor ||
				TextAnchor.LowerCenter == anchor ||
				TextAnchor.LowerRight == anchor)
			{
				top = height;
			}

			if (HorizontalPlaneType.XZ == Maki.GameSettings.horizontalPlane)
			{
				return new Vector3(x, 0, top);
			}
			return new Vector3(x, top, 0);
		}

		/// <summary>
		/// Checks if a cell's raycast is blocked, i.e. a sphere cast (cell size times the size factor)
		/// along the ray hits the blocked layer mask before or at the found position.
		/// The raycast output is set to the blocking hit.
		/// </summary>
		/// <returns><c>true</c> if the cell is blocked.</returns>
		/// <param name="origin">The origin of the raycast.</param>
		/// <param name="direction">The direction of the raycast.</param>
		/// <param name="blockedLayerMask">The layer mask of blocking objects.</param>
		/// <param name="sphereCastSize">The factor of the cell size used by the sphere cast.</param>
		/// <param name="cellSize">The cell size.</param>
		/// <param name="raycastOut">The found raycast position.</param>
		public static bool CheckBlockedRaycast(Vector3 origin, Vector3 direction, LayerMask blockedLayerMask,
			float sphereCastSize, float cellSize, ref RaycastOutput raycastOut)
		{
			RaycastHit hit;
			float distance = raycastOut != null ? raycastOut.distance : Mathf.Infinity;
			if (Physics.SphereCast(origin, cellSize * sphereCastSize * 0.5f, direction, out hit, distance, blockedLayerMask))
			{
				raycastOut = new RaycastOutput(hit.point, hit.normal, hit.distance, hit.transform);
				return true;
			}
			return false;
		}
	}
}
