using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Interface of menu parts whose content can be sorted by a sort menu action.
	/// </summary>
	public interface ISortableMenu
	{
		/// <summary>
		/// Sorts the displayed content.
		/// </summary>
		/// <param name="sorter">The sorting.</param>
		void SortContent(AdvancedContentSorter sorter);
	}

	/// <summary>
	/// Interface of menu parts where shortcuts can be merged by a merge menu action.
	/// </summary>
	public interface IMergeableMenu
	{
		/// <summary>
		/// Starts merging a shortcut.
		/// </summary>
		/// <param name="action">The merge action.</param>
		/// <param name="shortcut">The shortcut.</param>
		void StartMerge(MergeMenuAction action, IShortcut shortcut);
	}

	/// <summary>
	/// Interface of menu parts where shortcuts can be moved by a move menu action.
	/// </summary>
	public interface IMoveableMenu
	{
		/// <summary>
		/// Starts moving a shortcut.
		/// </summary>
		/// <param name="action">The move action.</param>
		/// <param name="shortcut">The shortcut.</param>
		void StartMove(MoveMenuAction action, IShortcut shortcut);
	}

	/// <summary>
	/// Interface of things a menu screen uses when it's closed (e.g. to call another menu screen).
	/// </summary>
	public interface IMenuCallOnClose
	{
		/// <summary>
		/// Gets if the music is resumed when the menu screen closes.
		/// </summary>
		bool ResumeMusic
		{
			get;
		}

		/// <summary>
		/// Uses it after the menu screen closed.
		/// </summary>
		/// <param name="origin">The menu screen that closed.</param>
		void Use(MenuScreen origin);
	}
}
