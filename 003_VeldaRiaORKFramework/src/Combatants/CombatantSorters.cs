using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Sorts combatants by their distance to a combatant (nearest first, or farthest first when inverted).
	/// </summary>
	public class CombatantDistanceSorter : IComparer<Combatant>
	{
		/// <summary>
		/// The combatant the distances are measured from.
		/// </summary>
		protected Combatant origin;

		/// <summary>
		/// True if the height difference is ignored.
		/// </summary>
		protected bool ignoreHeightDistance;

		/// <summary>
		/// True if the combatants' radius isn't subtracted.
		/// </summary>
		protected bool ignoreRadius;

		/// <summary>
		/// True if the farthest combatant comes first.
		/// </summary>
		protected bool inverse;

		/// <summary>
		/// Creates a distance sorter.
		/// </summary>
		/// <param name="origin">The combatant the distances are measured from.</param>
		/// <param name="ignoreHeightDistance">True, if the height difference is ignored.</param>
		/// <param name="ignoreRadius">True, if the combatants' radius isn't subtracted.</param>
		/// <param name="inverse">True, if the farthest combatant comes first.</param>
		public CombatantDistanceSorter(Combatant origin, bool ignoreHeightDistance, bool ignoreRadius, bool inverse)
		{
			this.origin = origin;
			this.ignoreHeightDistance = ignoreHeightDistance;
			this.ignoreRadius = ignoreRadius;
			this.inverse = inverse;
		}

		/// <summary>
		/// Compares the distances of two combatants.
		/// </summary>
		public int Compare(Combatant x, Combatant y)
		{
			float distanceX = this.origin.Object.DistanceTo(x, this.ignoreHeightDistance, this.ignoreRadius, Maki.GameSettings.horizontalPlane);
			float distanceY = this.origin.Object.DistanceTo(y, this.ignoreHeightDistance, this.ignoreRadius, Maki.GameSettings.horizontalPlane);
			return this.inverse ? distanceY.CompareTo(distanceX) : distanceX.CompareTo(distanceY);
		}
	}

	/// <summary>
	/// Sorts combatants by their distance to a position (nearest first, or farthest first when inverted).
	/// </summary>
	public class CombatantPositionDistanceSorter : IComparer<Combatant>
	{
		/// <summary>
		/// The position the distances are measured from.
		/// </summary>
		protected Vector3 position;

		/// <summary>
		/// The axes that are ignored.
		/// </summary>
		protected AxisBool ignoreDistance;

		/// <summary>
		/// True if the farthest combatant comes first.
		/// </summary>
		protected bool inverse;

		/// <summary>
		/// Creates a position distance sorter.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="ignoreDistance">The axes that are ignored.</param>
		/// <param name="inverse">True, if the farthest combatant comes first.</param>
		public CombatantPositionDistanceSorter(Vector3 position, AxisBool ignoreDistance, bool inverse)
		{
			this.position = position;
			this.ignoreDistance = ignoreDistance;
			this.inverse = inverse;
		}

		/// <summary>
		/// Gets the distance of a combatant to the position (combatants without game object are the farthest).
		/// </summary>
		protected virtual float GetDistance(Combatant combatant)
		{
			if (combatant == null || combatant.GameObject == null)
			{
				return float.MaxValue;
			}
			Vector3 difference = combatant.GameObject.transform.position - this.position;
			if (this.ignoreDistance != null)
			{
				if (this.ignoreDistance.x)
				{
					difference.x = 0;
				}
				if (this.ignoreDistance.y)
				{
					difference.y = 0;
				}
				if (this.ignoreDistance.z)
				{
					difference.z = 0;
				}
			}
			return difference.magnitude;
		}

		/// <summary>
		/// Compares the distances of two combatants.
		/// </summary>
		public int Compare(Combatant x, Combatant y)
		{
			float distanceX = this.GetDistance(x);
			float distanceY = this.GetDistance(y);
			return this.inverse ? distanceY.CompareTo(distanceX) : distanceX.CompareTo(distanceY);
		}
	}

	/// <summary>
	/// Sorts combatants by their battle grid distance to a combatant (nearest first, or farthest first when inverted).
	/// </summary>
	public class CombatantGridDistanceSorter : IComparer<Combatant>
	{
		/// <summary>
		/// The combatant the distances are measured from.
		/// </summary>
		protected Combatant origin;

		/// <summary>
		/// True if a diagonal step counts as distance 1.
		/// </summary>
		protected bool blockDiagonalDistance1;

		/// <summary>
		/// True if only the main cells are used, not the size cells.
		/// </summary>
		protected bool ignoreSizeCells;

		/// <summary>
		/// True if the farthest combatant comes first.
		/// </summary>
		protected bool inverse;

		/// <summary>
		/// Creates a grid distance sorter.
		/// </summary>
		/// <param name="origin">The combatant the distances are measured from.</param>
		/// <param name="blockDiagonalDistance1">True, if a diagonal step counts as distance 1.</param>
		/// <param name="ignoreSizeCells">True, if only the main cells are used.</param>
		/// <param name="inverse">True, if the farthest combatant comes first.</param>
		public CombatantGridDistanceSorter(Combatant origin, bool blockDiagonalDistance1, bool ignoreSizeCells, bool inverse)
		{
			this.origin = origin;
			this.blockDiagonalDistance1 = blockDiagonalDistance1;
			this.ignoreSizeCells = ignoreSizeCells;
			this.inverse = inverse;
		}

		/// <summary>
		/// Gets the grid distance of a combatant (combatants without cell are the farthest).
		/// </summary>
		protected virtual int GetDistance(Combatant combatant)
		{
			if (combatant == null || combatant.Grid.Cell == null)
			{
				return int.MaxValue;
			}
			return this.ignoreSizeCells ?
				this.origin.Grid.GetLowestDistance(combatant.Grid.Cell, this.blockDiagonalDistance1) :
				this.origin.Grid.GetLowestDistance(combatant, this.blockDiagonalDistance1);
		}

		/// <summary>
		/// Compares the grid distances of two combatants.
		/// </summary>
		public int Compare(Combatant x, Combatant y)
		{
			int distanceX = this.GetDistance(x);
			int distanceY = this.GetDistance(y);
			return this.inverse ? distanceY.CompareTo(distanceX) : distanceX.CompareTo(distanceY);
		}
	}

	/// <summary>
	/// Sorts combatants by their horizontal screen position, starting at a screen position and going right
	/// (left when inverted), wrapping around.
	/// </summary>
	public class CombatantScreenSorter : IComparer<Combatant>
	{
		/// <summary>
		/// The horizontal screen position the order starts at.
		/// </summary>
		protected float start;

		/// <summary>
		/// True if the order goes to the left.
		/// </summary>
		protected bool inverse;

		/// <summary>
		/// Creates a screen sorter.
		/// </summary>
		/// <param name="start">The horizontal screen position the order starts at.</param>
		/// <param name="inverse">True, if the order goes to the left.</param>
		public CombatantScreenSorter(float start, bool inverse)
		{
			this.start = start;
			this.inverse = inverse;
		}

		/// <summary>
		/// Gets a combatant's position in the order (its offset from the start, wrapped to the right).
		/// </summary>
		protected virtual float GetOrder(Combatant combatant)
		{
			if (combatant == null || combatant.GameObject == null)
			{
				return float.MaxValue;
			}
			float x = VectorHelper.WorldToScreenPosition(combatant.GameObject.transform.position).x;
			float offset = this.inverse ? this.start - x : x - this.start;
			return offset < 0 ? offset + Screen.width * 2 : offset;
		}

		/// <summary>
		/// Compares the screen positions of two combatants.
		/// </summary>
		public int Compare(Combatant x, Combatant y)
		{
			return this.GetOrder(x).CompareTo(this.GetOrder(y));
		}
	}

	/// <summary>
	/// Sorts combatants by a value of a status value (lowest first, or highest first when inverted).
	/// </summary>
	public class StatusValueSorter : IComparer<Combatant>
	{
		/// <summary>
		/// The status value.
		/// </summary>
		protected StatusValueSetting status;

		/// <summary>
		/// The used value.
		/// </summary>
		protected StatusValueGetValue usedValue;

		/// <summary>
		/// True if the highest value comes first.
		/// </summary>
		protected bool inverse;

		/// <summary>
		/// Creates a status value sorter.
		/// </summary>
		/// <param name="status">The status value.</param>
		/// <param name="usedValue">The used value.</param>
		/// <param name="inverse">True, if the highest value comes first.</param>
		public StatusValueSorter(StatusValueSetting status, StatusValueGetValue usedValue, bool inverse)
		{
			this.status = status;
			this.usedValue = usedValue;
			this.inverse = inverse;
		}

		/// <summary>
		/// Gets the used value of the combatant's status value.
		/// </summary>
		protected virtual int GetValue(Combatant combatant)
		{
			StatusValue value = combatant.Status.Get(this.status);
			if (StatusValueGetValue.MinValue == this.usedValue)
			{
				return value.GetMinValue();
			}
			else if (StatusValueGetValue.MaxValue == this.usedValue)
			{
				return value.GetMaxValue();
			}
			else if (StatusValueGetValue.PreviewValue == this.usedValue)
			{
				return value.GetPreviewValue(true);
			}
			else if (StatusValueGetValue.PreviewMinValue == this.usedValue)
			{
				return value.GetMinValue();
			}
			else if (StatusValueGetValue.PreviewMaxValue == this.usedValue)
			{
				return value.GetPreviewMaxValue();
			}
			return value.GetValue();
		}

		/// <summary>
		/// Compares the status values of two combatants.
		/// </summary>
		public int Compare(Combatant x, Combatant y)
		{
			int valueX = this.GetValue(x);
			int valueY = this.GetValue(y);
			return this.inverse ? valueY.CompareTo(valueX) : valueX.CompareTo(valueY);
		}
	}
}
