using System;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The coordinate of a battle grid cell. Hexagonal grids use cube coordinates (x + y + z = 0),
	/// square grids use x and y (z is 0).
	/// </summary>
	[Serializable]
	public struct CubeCoord : IEquatable<CubeCoord>
	{
		/// <summary>
		/// The x coordinate.
		/// </summary>
		public int x;

		/// <summary>
		/// The y coordinate.
		/// </summary>
		public int y;

		/// <summary>
		/// The z coordinate.
		/// </summary>
		public int z;

		/// <summary>
		/// Creates a coordinate.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="z">The z coordinate.</param>
		public CubeCoord(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// The grid is square (not hexagonal).
		/// </summary>
		private static bool IsSquare
		{
			get { return BattleGridType.Square == ORK.BattleGridSettings.type; }
		}

		/// <summary>
		/// Creates a coordinate from a vector.
		/// </summary>
		/// <param name="vector">The vector.</param>
		/// <returns>The coordinate.</returns>
		public static CubeCoord FromVector3(Vector3 vector)
		{
			return new CubeCoord(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y), Mathf.RoundToInt(vector.z));
		}

		/// <summary>
		/// Converts the coordinate to a vector.
		/// </summary>
		/// <returns>The vector.</returns>
		public Vector3 ToVector3()
		{
			return new Vector3(this.x, this.y, this.z);
		}

		/// <summary>
		/// Checks if two coordinates of a square grid are diagonal neighbours.
		/// </summary>
		/// <param name="a">The first coordinate.</param>
		/// <param name="b">The second coordinate.</param>
		/// <returns><c>true</c> if diagonal neighbours.</returns>
		public static bool IsSquareDiagonal(CubeCoord a, CubeCoord b)
		{
			return CubeCoord.IsSquare && Math.Abs(a.x - b.x) == 1 && Math.Abs(a.y - b.y) == 1;
		}

		/// <summary>
		/// The distance in cells to another coordinate.
		/// </summary>
		/// <param name="other">The other coordinate.</param>
		/// <returns>The distance.</returns>
		public int Distance(CubeCoord other)
		{
			return this.Distance(other, false);
		}

		/// <summary>
		/// The distance in cells to another coordinate. Square grids count diagonal steps as 1,
		/// unless diagonal distance 1 is blocked (diagonal neighbours are at distance 2).
		/// </summary>
		/// <param name="other">The other coordinate.</param>
		/// <param name="blockDiagonalDistance1">Diagonal neighbours aren't at distance 1.</param>
		/// <returns>The distance.</returns>
		public int Distance(CubeCoord other, bool blockDiagonalDistance1)
		{
			int dx = Math.Abs(this.x - other.x);
			int dy = Math.Abs(this.y - other.y);
			if (CubeCoord.IsSquare)
			{
				if (blockDiagonalDistance1 && dx == 1 && dy == 1)
				{
					return 2;
				}
				return Math.Max(dx, dy);
			}
			return (dx + dy + Math.Abs(this.z - other.z)) / 2;
		}

		/// <summary>
		/// Rotates the coordinate around the origin, by 60 degrees a turn on hexagonal grids and
		/// 90 degrees a turn on square grids.
		/// </summary>
		/// <param name="turns">The number of turns.</param>
		/// <returns>The rotated coordinate.</returns>
		public CubeCoord Rotate(int turns)
		{
			CubeCoord coord = this;
			if (CubeCoord.IsSquare)
			{
				turns = ((turns % 4) + 4) % 4;
				for (int i = 0; i < turns; i++)
				{
					coord = new CubeCoord(-coord.y, coord.x, 0);
				}
			}
			else
			{
				turns = ((turns % 6) + 6) % 6;
				for (int i = 0; i < turns; i++)
				{
					coord = new CubeCoord(-coord.z, -coord.x, -coord.y);
				}
			}
			return coord;
		}

		/// <summary>
		/// The offset between two coordinates.
		/// </summary>
		public static CubeCoord operator -(CubeCoord a, CubeCoord b)
		{
			return new CubeCoord(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		/// <summary>
		/// The sum of two coordinates.
		/// </summary>
		public static CubeCoord operator +(CubeCoord a, CubeCoord b)
		{
			return new CubeCoord(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static bool operator ==(CubeCoord a, CubeCoord b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(CubeCoord a, CubeCoord b)
		{
			return !a.Equals(b);
		}

		public bool Equals(CubeCoord other)
		{
			return this.x == other.x && this.y == other.y && this.z == other.z;
		}

		public override bool Equals(object obj)
		{
			return obj is CubeCoord && this.Equals((CubeCoord)obj);
		}

		public override int GetHashCode()
		{
			return (this.x * 73856093) ^ (this.y * 19349663) ^ (this.z * 83492791);
		}

		public override string ToString()
		{
			return "(" + this.x + ", " + this.y + ", " + this.z + ")";
		}
	}
}
