using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Distance helper.
	/// </summary>
	public static class DistanceHelper
	{
		/// <summary>
		/// Gets the average distance.
		/// </summary>
		/// <returns>The average.</returns>
		/// <param name="user">User.</param>
		/// <param name="list">List.</param>
		/// <param name="ignoreHeightDistance">If set to <c>true</c> ignore height distance.</param>
		/// <param name="ignComRad">If set to <c>true</c> ignore combatant radius.</param>
		/// <param name="horizontalPlane">Horizontal plane.</param>
		public static float GetAverage(Combatant user, List<Combatant> list, bool ignoreHeightDistance, bool ignComRad, 
			HorizontalPlaneType horizontalPlane)
		{
			// Only targets with a game object are counted, so targets without one do not pull the
			// average down. For example, distances of 2 and 4, plus one skipped target, give 3.
			float distance = 0.0f;
			int count = 0;

			if (user != null && user.GameObject != null && list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null && list[i].GameObject != null)
					{
						distance += user.Object.DistanceTo(list[i], ignoreHeightDistance, ignComRad, horizontalPlane);
						count++;
					}
				}
			}

			// Zero is returned when nothing was measured, which cannot be told apart from a real
			// average of zero.
			return count > 0 ? distance / count : 0.0f;
		}

		/// <summary>
		/// Gets the average grid distance.
		/// </summary>
		/// <returns>The average grid.</returns>
		/// <param name="user">User.</param>
		/// <param name="list">List.</param>
		/// <param name="blockDiagonalDistance1">If set to <c>true</c> block diagonal distance 1.</param>
		/// <param name="ignoreSizeCells">If set to <c>true</c> ignore size cells.</param>
		public static float GetAverageGrid(Combatant user, List<Combatant> list, bool blockDiagonalDistance1, bool ignoreSizeCells)
		{
			// This works in cell units. When size cells are ignored, only the anchor cells are
			// compared; otherwise each target adds the average distance over its occupied cells.
			float distance = 0.0f;
			int count = 0;

			if (ORK.Battle.Grid != null && user != null && user.Grid.Cell != null && list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null && list[i].Grid.Cell != null)
					{
						distance += ignoreSizeCells ? user.Grid.Cell.CubeCoord.Distance(list[i].Grid.Cell.CubeCoord, 
							blockDiagonalDistance1) : user.Grid.GetAverageDistance(list[i], blockDiagonalDistance1);
						count++;
					}
				}
			}

			return count > 0 ? distance / count : 0.0f;
		}

		/// <summary>
		/// Gets the nearest distance.
		/// </summary>
		/// <returns>The nearest.</returns>
		/// <param name="user">User.</param>
		/// <param name="list">List.</param>
		/// <param name="ignoreHeightDistance">If set to <c>true</c> ignore height distance.</param>
		/// <param name="ignComRad">If set to <c>true</c> ignore combatant radius.</param>
		/// <param name="horizontalPlane">Horizontal plane.</param>
		public static float GetNearest(Combatant user, List<Combatant> list, bool ignoreHeightDistance, 
			bool ignComRad, HorizontalPlaneType horizontalPlane)
		{
			// Positive infinity stays as the result when no valid target exists, so callers should
			// treat it as "none found".
			float distance = float.PositiveInfinity;

			if (user != null && user.GameObject != null && list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null && list[i].GameObject != null)
					{
						float d = user.Object.DistanceTo(list[i], ignoreHeightDistance, ignComRad, horizontalPlane);
						if (d < distance)
						{
							distance = d;
						}
					}
				}
			}

			return distance;
		}

		/// <summary>
		/// Gets the nearest grid.
		/// </summary>
		/// <returns>The nearest grid.</returns>
		/// <param name="user">User.</param>
		/// <param name="list">List.</param>
		/// <param name="blockDiagonalDistance1">If set to <c>true</c> block diagonal distance 1.</param>
		/// <param name="ignoreSizeCells">If set to <c>true</c> ignore size cells.</param>
		public static int GetNearestGrid(Combatant user, List<Combatant> list, bool blockDiagonalDistance1, bool ignoreSizeCells)
		{
			// When no target is on a cell, int.MaxValue is returned. Adding to this value would
			// overflow.
			int distance = int.MaxValue;

			if (ORK.Battle.Grid != null && user != null && user.Grid.Cell != null && list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null && list[i].Grid.Cell != null)
					{
						int d = ignoreSizeCells ? user.Grid.Cell.CubeCoord.Distance(list[i].Grid.Cell.CubeCoord, 
							blockDiagonalDistance1) : user.Grid.GetLowestDistance(list[i], blockDiagonalDistance1);
						if (d < distance)
						{
							distance = d;
						}
					}
				}
			}

			return distance;
		}

		/// <summary>
		/// Gets the farthest distance.
		/// </summary>
		/// <returns>The farthest.</returns>
		/// <param name="user">User.</param>
		/// <param name="list">List.</param>
		/// <param name="ignoreHeightDistance">If set to <c>true</c> ignore height distance.</param>
		/// <param name="ignComRad">If set to <c>true</c> ignore combatant radius.</param>
		/// <param name="horizontalPlane">Horizontal plane.</param>
		public static float GetFarthest(Combatant user, List<Combatant> list, bool ignoreHeightDistance, 
			bool ignComRad, HorizontalPlaneType horizontalPlane)
		{
			// Zero is returned both for an empty list and for targets at distance zero.
			float distance = 0.0f;

			if (user != null && user.GameObject != null && list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null && list[i].GameObject != null)
					{
						float d = user.Object.DistanceTo(list[i], ignoreHeightDistance, ignComRad, horizontalPlane);
						if (distance < d)
						{
							distance = d;
						}
					}
				}
			}

			return distance;
		}

		/// <summary>
		/// Gets the farthest grid.
		/// </summary>
		/// <returns>The farthest grid.</returns>
		/// <param name="user">User.</param>
		/// <param name="list">List.</param>
		/// <param name="blockDiagonalDistance1">If set to <c>true</c> block diagonal distance 1.</param>
		/// <param name="ignoreSizeCells">If set to <c>true</c> ignore size cells.</param>
		public static float GetFarthestGrid(Combatant user, List<Combatant> list, bool blockDiagonalDistance1, bool ignoreSizeCells)
		{
			// The integer cell distances are widened to float, so the result always holds a whole
			// number.
			float distance = 0.0f;

			if (ORK.Battle.Grid != null && user != null && user.Grid.Cell != null && list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] != null && list[i].Grid.Cell != null)
					{
						float d = ignoreSizeCells ? user.Grid.Cell.CubeCoord.Distance(list[i].Grid.Cell.CubeCoord, 
							blockDiagonalDistance1) : user.Grid.GetFarthestDistance(list[i], blockDiagonalDistance1);
						if (distance < d)
						{
							distance = d;
						}
					}
				}
			}

			return distance;
		}
	}
}
