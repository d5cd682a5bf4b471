using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A line highlight of grid cells: a line prefab is drawn along the border of the
	/// highlighted cells.
	/// </summary>
	public class LineGridHighlight : BaseData
	{
		[EditorHelp("Line Prefab", "The prefab used to draw the line.", "")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		[EditorHelp("Enclosed Cells", "Cells enclosed by highlighted cells are highlighted as well.", "")]
		public bool enclosedCells = false;

		/// <summary>
		/// Creates a new line highlight.
		/// </summary>
		public LineGridHighlight()
		{
		}
	}
}
