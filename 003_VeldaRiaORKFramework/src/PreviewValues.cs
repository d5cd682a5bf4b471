/*
 * Holds a preview's action bar and grid move changes; CompareTo tells whether two previews match.
 */
namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Holds the information about a preview.
	/// </summary>
	public class PreviewValues
	{
		#region Properties
		public float usedActionBarChange = 0f;
		public float gridMoveRangeChange = 0f;
		public int gridMoveStatusValueChange = 0;
		#endregion



		#region Methods
		/// <summary>
		/// True only if all three fields are exactly equal; a null other throws.
		/// </summary>
		public bool CompareTo(PreviewValues other)
		{
			return this.usedActionBarChange == other.usedActionBarChange &&
				this.gridMoveRangeChange == other.gridMoveRangeChange &&
				this.gridMoveStatusValueChange == other.gridMoveStatusValueChange;
		}
		#endregion
	}
}
