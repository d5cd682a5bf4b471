// Stand-in for the base framework (VeldaRia.Makinom): sorting of content (by name or ID) and of types.
using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// What content is sorted by.
	/// </summary>
	public enum ContentSortType
	{
		None,
		Name,
		ID
	}

	/// <summary>
	/// Sorts content by name or ID.
	/// </summary>
	public class ContentSorter : BaseData
	{
		[EditorHelp("Sort By", "Select how the content will be sorted:\n- None: Not sorted.\n- Name: By name.\n- ID: By ID.", "")]
		public ContentSortType sortBy = ContentSortType.Name;

		[EditorHelp("Invert Order", "Sort in inverted order.", "")]
		public bool invert = false;

		public ContentSorter()
		{
		}

		/// <summary>
		/// Compares two contents by the sort type (null last).
		/// </summary>
		protected virtual int Compare(IContent x, IContent y)
		{
			if(x == null || y == null)
			{
				return (x == null ? 1 : 0) - (y == null ? 1 : 0);
			}
			if(this.sortBy == ContentSortType.Name)
			{
				return string.Compare(x.GetName(), y.GetName(), StringComparison.CurrentCulture);
			}
			else if(this.sortBy == ContentSortType.ID)
			{
				return x.ID.CompareTo(y.ID);
			}
			return 0;
		}

		/// <summary>
		/// Sorts the list (stable, entries that compare equal keep their order; entries that aren't
		/// contents come last).
		/// </summary>
		public virtual void Sort<T>(ref List<T> list, bool invert = false)
		{
			if(list == null || this.sortBy == ContentSortType.None)
			{
				return;
			}
			bool inverse = this.invert != invert;
			List<KeyValuePair<int, T>> indexed = new List<KeyValuePair<int, T>>();
			for(int i = 0; i < list.Count; i++)
			{
				indexed.Add(new KeyValuePair<int, T>(i, list[i]));
			}
			indexed.Sort(delegate(KeyValuePair<int, T> a, KeyValuePair<int, T> b)
			{
				int result = this.Compare(a.Value as IContent, b.Value as IContent);
				if(inverse)
				{
					result = -result;
				}
				return result != 0 ? result : a.Key.CompareTo(b.Key);
			});
			for(int i = 0; i < indexed.Count; i++)
			{
				list[i] = indexed[i].Value;
			}
		}
	}

	/// <summary>
	/// Sorts the content of an owner (e.g. the inventory of a combatant) by name or ID.
	/// </summary>
	public class AdvancedContentSorter : ContentSorter
	{
		public AdvancedContentSorter()
		{
		}

		/// <summary>
		/// Sorts the owner's content.
		/// </summary>
		public virtual void Sort<T>(object owner, ref List<T> list, bool invert = false)
		{
			this.Sort(ref list, invert);
		}
	}

	/// <summary>
	/// Sorts types by name or ID.
	/// </summary>
	public class TypeSorter : ContentSorter
	{
		public TypeSorter()
		{
		}
	}
}
