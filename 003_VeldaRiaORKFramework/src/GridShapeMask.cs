using VeldaRia.Makinom;
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A cell of a grid shape mask.
	/// </summary>
	public class GridShapeCell : BaseData
	{
		/// <summary>
		/// The coordinate of this cell.
		/// </summary>
		public CubeCoord	coord;

		/// <summary>
		/// Is this cell selected?
		/// </summary>
		public bool			selected = false;


		///
		public GridShapeCell()
		{
		}

		///
		public GridShapeCell(CubeCoord coord)
		{
			this.coord = coord;
		}
	}



	/// <summary>
	/// Grid Shape mask.
	/// </summary>
	public class GridShapeMask : BaseData
	{
		///<summary>The range to use for the editor.</summary>
		public int				range = 1;

		///<summary>The cells defining what is in the mask.</summary>
		public GridShapeCell[]	cell = new GridShapeCell[0];

		/// <summary>
		/// These caches are built only by CoordCount. GetRotatedCoord and both Contains overloads
		/// read them without building them, so CoordCount must be read first.
		/// </summary>
		private List<CubeCoord>	enabledCoords = null;
		private HashSet<CubeCoord>	hashCoords = null;
		private Dictionary<int, List<CubeCoord>> rotatedCoords = null;


		///<summary>Creates a new shape mask with a range of 1.</summary>
		public GridShapeMask()
		{
			Create(1);
		}

		///<summary>Creates a new shape mask with a given range.</summary>
		public GridShapeMask(int range)
		{
			Create(range);
		}


		/// <summary>
		/// Gets the number of cells used in this shape mask.
		/// </summary>
		/// <value>The coord count.</value>
		public int CoordCount
		{
			get
			{
				// Only the first read builds the caches. Null cells and unselected cells are left
				// out.
				if (enabledCoords == null)
				{
					enabledCoords = new List<CubeCoord>();
					hashCoords = new HashSet<CubeCoord>();
					rotatedCoords = new Dictionary<int, List<CubeCoord>>();

					if (cell != null)
					{
						for (int i=0; i<cell.Length; i++)
						{
							if (cell[i] != null && cell[i].selected)
							{
								enabledCoords.Add(cell[i].coord);
								hashCoords.Add(cell[i].coord);
							}
						}
					}
				}

				return enabledCoords.Count;
			}
		}


		/// <summary>
		/// Returns a rotated coord of the given index.
		/// </summary>
		/// <returns>The rotated coord.</returns>
		/// <param name="index">Index.</param>
		/// <param name="turns">Turns.</param>
		public CubeCoord GetRotatedCoord(int index, int turns)
		{
			if (turns == 0)
			{
				// With no turns the unrotated list is used. index must be in 0 to CoordCount-1.
				return enabledCoords[index];
			}
			else
			{
				List<CubeCoord> rot;
				// Each turn count gets its rotated list built once, on first use, and then cached
				// under that value.
				if (!rotatedCoords.TryGetValue(turns, out rot))
				{
					rot = new List<CubeCoord>();
					
					for (int i=0; i<enabledCoords.Count; i++)
					{
						rot.Add(enabledCoords[i].Rotate(turns));
					}
					rotatedCoords.Add(turns, rot);
				}

				return rot[index];
			}
		}

		/// <summary>
		/// Checks if this shape mask contains a coord.
		/// </summary>
		/// <returns><c>true</c> if the shape mask contains the coord; otherwise, <c>false</c>.</returns>
		/// <param name="coord">Coord.</param>
		public bool Contains(CubeCoord coord)
		{
			return hashCoords.Contains(coord);
		}

		/// <summary>
		/// Checks if this shape mask contains a coord when rotates by X 60° steps.
		/// </summary>
		/// <returns><c>true</c> if the shape mask contains the coord; otherwise, <c>false</c>.</returns>
		/// <param name="coord">Coord.</param>
		/// <param name="turns">Turns.</param>
		public bool Contains(CubeCoord coord, int turns)
		{
			if (turns == 0)
			{
				return hashCoords.Contains(coord);
			}
			else
			{
				List<CubeCoord> rot;
				if (!rotatedCoords.TryGetValue(turns, out rot))
				{
					rot = new List<CubeCoord>();
					
					for (int i=0; i<enabledCoords.Count; i++)
					{
						rot.Add(enabledCoords[i].Rotate(turns));
					}
					rotatedCoords.Add(turns, rot);
				}

				// Rotated coords are searched linearly, unlike the hashed unrotated check.
				return rot.Contains(coord);
			}
		}


		/// <summary>
		/// Creates empty grid.
		/// </summary>
		public void Create(int range)
		{
			this.range = range;

			// The layout depends on the global grid type at creation time. For any other type the
			// existing cell array is left unchanged.
			if (ORK.BattleGridSettings.type == BattleGridType.Square)
			{
				// square
				int length = this.range*2+1;
				this.cell = new GridShapeCell[length*length];
				int n = 0;
				for (int x=-this.range; x<=this.range; x++)
				{
					for (int y=-this.range; y<=this.range; y++)
					{
						this.cell[n++] = new GridShapeCell(new CubeCoord(x, y, 0));
					}
				}
			}
			else if (BattleGridType.Hexagonal == ORK.BattleGridSettings.type)
			{
				// hex
				List<GridShapeCell> cells = new List<GridShapeCell>();
				// Hex layout: x, y and x+y each stay within the range, and z = -x-y keeps the
				// coordinates summing to zero. A range of 1 gives 2+3+2 = 7 cells.
				for (int x=-range; x<=range; x++)
				{
					int y1 = Mathf.Max(-range, -x-range);
					int y2 = Mathf.Min(range, -x+range);
					for (int y=y1; y<=y2; y++)
					{
						cells.Add(new GridShapeCell(new CubeCoord(x, y, (-x-y))));
					}
				}
				this.cell = cells.ToArray();
			}
		}


		/// <summary>Sets all cells selected or deselected.</summary>
		public void SelectAll(bool state)
		{
			for (int i=0; i<this.cell.Length; i++)
			{
				// Null entries are skipped.
				if (this.cell[i] != null)
				{
					this.cell[i].selected = state;
				}
			}
		}
	}
}
