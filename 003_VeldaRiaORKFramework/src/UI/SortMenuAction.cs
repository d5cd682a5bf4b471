using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using System.Linq;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Called via an input action.
	/// Sorts the currently displayed items/equipment/etc.
	/// Sorting an inventory container will permanently change the slot assignment to the new sorting.
	/// </summary>
	[EditorSettingInfo("Sort", "Sorts the currently displayed items/equipment/etc.\nSorting an inventory container will permanently change the slot assignment to the new sorting.")]
	public class SortMenuAction : BaseMenuAction
	{
		//=========================================================================================
		// properties
		//=========================================================================================
		/// <summary>
		/// Gets the string that should be used in the selection box for this menu action.
		/// </summary>
		public override string ToString()
		{
			return "Sort";
		}
		
		/// <summary>
		/// Gets a value indicating whether this action is possible (to have in the action setting) to be called via a button.
		/// </summary>
		public override bool EditorNeedButton
		{
			get
			{
				return true;
			}
		}

		//=========================================================================================
		// functions
		//=========================================================================================
		/// <summary>
		/// Checks whether this menu action can be used on the given shortcut and parent.
		/// </summary>
		/// <param name="shortcut">The shortcut to use.</param>
		/// <param name="parent">The parent menu part to use.</param>
		public override bool CanUse(IShortcut shortcut, BaseMenuPart parent)
		{
			// Any shortcut is accepted here, because sorting applies to the whole shown content of
			// the parent menu rather than to the selected entry.
			return parent is ISortableMenu && base.CanUse(shortcut, parent);
		}

		/// <summary>
		/// Called to execute this action.
		/// </summary>
		/// <param name="shortcut">The shortcut from which the action was called.</param>
		/// <param name="parent">The parent menu part from which the action was called.</param>
		/// <param name="subMenu">The submenu that called this action (null if not called via submenu).</param>
		/// <param name="useAction">True if this action was called via an action button.</param>
		/// <returns>False if the action did start some asynchronous action (would stop normal input and mode transition).</returns>
		public override bool Use(IShortcut shortcut, BaseMenuPart parent, SubMenu subMenu, bool useAction)
		{
			// The sorter is passed through as configured. For inventory containers, sorting
			// permanently reassigns slots, so it cannot be undone by reopening the menu.
			if (this.CanUse(shortcut, parent))
			{
				((ISortableMenu)parent).SortContent(this.contentSorter);
				return true;
			}
			return false;
		}

		//=========================================================================================
		// variables
		//=========================================================================================
		/// <summary>
		/// Defines how the displayed content will be sorted.
		/// </summary>
		public AdvancedContentSorter contentSorter = new AdvancedContentSorter();
	}
}
