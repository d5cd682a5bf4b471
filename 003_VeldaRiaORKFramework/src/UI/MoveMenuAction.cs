using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using System.Linq;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Called via an input action.
	/// Moves a stack of items/equipment/etc. to an afterwards selected inventory container slot.
	/// </summary>
	[EditorSettingInfo("Move (Inventory Container Slot)", "Moves a stack of items/equipment/etc. to an afterwards selected inventory container slot.\nCurrently only supported by 'Inventory Container' menu parts.\nUse 'Accept' key to move and 'Cancel' key to cancel out of the move selection.")]
	public class MoveMenuAction : BaseMenuAction
	{
		//=========================================================================================
		// properties
		//=========================================================================================
		/// <summary>
		/// Gets the string that should be used in the selection box for this menu action.
		/// </summary>
		public override string ToString()
		{
			return "Move";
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
			// Both type checks come first so that Use can cast the parent to IMoveableMenu without
			// a further check; only inventory shortcuts can be moved.
			return parent is IMoveableMenu && shortcut is IInventoryShortcut && base.CanUse(shortcut, parent);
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
			// CanUse is checked again here because Use can be reached without a prior CanUse call;
			// the casts below rely on it having passed.
			if (this.CanUse(shortcut, parent))
			{
				((IMoveableMenu)parent).StartMove(this, shortcut);
			}
			// Always false, even when the move starts: the slot selection that follows runs
			// asynchronously, so normal input and mode transition must stay stopped.
			return false;
		}

		//=========================================================================================
		// variables
		//=========================================================================================
		/// <summary>
		/// True to highlight the input of the moving content.
		/// </summary>
		[EditorHelp("Highlight Input", "Highlight the moving content's input with a defined color.")]
		public bool highlightInput = false;
		/// <summary>
		/// Defines the color used to highlight the moving content's input.
		/// </summary>
		[EditorHelp("Color", "Select the color used to highlight the moving content's input.")]
		[EditorIndent]
		[EditorCondition("highlightInput", true)]
		[EditorEndCondition]
		public Color highlightColor = Color.white;
	}
}
