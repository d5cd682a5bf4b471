using System.Collections.Generic;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Sorts grid cells by their distance to an origin cell.
	/// </summary>
	public class GridDistanceSorter : IComparer<BattleGridCellComponent>
	{
		/// <summary>
		/// The origin cell.
		/// </summary>
		protected BattleGridCellComponent origin;

		/// <summary>
		/// Sorts the farthest cells first.
		/// </summary>
		protected bool invert = false;

		/// <summary>
		/// Creates a sorter.
		/// </summary>
		/// <param name="origin">The origin cell.</param>
		/// <param name="invert">Sorts the farthest cells first.</param>
		public GridDistanceSorter(BattleGridCellComponent origin, bool invert)
		{
			this.origin = origin;
			this.invert = invert;
		}

		/// <summary>
		/// Compares the distances of two cells to the origin.
		/// </summary>
		public int Compare(BattleGridCellComponent x, BattleGridCellComponent y)
		{
			int result = this.origin.CubeCoord.Distance(x.CubeCoord).CompareTo(
				this.origin.CubeCoord.Distance(y.CubeCoord));
			return this.invert ? -result : result;
		}
	}
}
