using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The sorting options of a menu screen or shop, changed by the sort keys of the options.
	/// </summary>
	public class SortingOptionSettings : BaseData
	{
		/// <summary>
		/// The sorting options.
		/// </summary>
		[EditorArray("Add Sort Option", "Adds a sort option.", "",
			"Remove", "Removes this sort option.", "", isCopy = true, isMove = true)]
		public SortOption[] sortOption = new SortOption[0];

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public SortingOptionSettings()
		{
		}

		/// <summary>
		/// Changes the current sorting option when the sort key of another option is pressed.
		/// </summary>
		/// <param name="inputID">The input ID.</param>
		/// <param name="index">The index of the current sorting option.</param>
		/// <returns><c>true</c> if the sorting option changed.</returns>
		public virtual bool ChangeSorting(int inputID, ref int index)
		{
			for (int i = 0; i < this.sortOption.Length; i++)
			{
				if (i != index &&
					this.sortOption[i].useSortKey &&
					this.sortOption[i].sortKey != null &&
					this.sortOption[i].sortKey.GetButton(inputID))
				{
					index = i;
					return true;
				}
			}
			return false;
		}
	}
}
