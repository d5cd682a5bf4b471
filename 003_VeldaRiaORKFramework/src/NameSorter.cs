/*
 * Orders integer keys by the names the GetName delegate returns for them, compared with CompareTo;
 * invert swaps the operands, giving descending order.
 */
using System;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework
{
	public class NameSorter : IComparer<int>
	{
		private GetName GetName;
		private bool invert = false;

		public NameSorter(GetName getName, bool invert)
		{
			this.GetName = getName;
			this.invert = invert;
		}

		public int Compare(int x, int y)
		{
			if (this.invert)
			{
				return this.GetName(y).CompareTo(this.GetName(x));
			}
			else
			{
				return this.GetName(x).CompareTo(this.GetName(y));
			}
		}
	}
}
