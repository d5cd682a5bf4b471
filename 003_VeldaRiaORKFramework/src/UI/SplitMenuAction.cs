using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;
using System.Linq;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Called via an input action.
	/// Splits a stack of items/equipment/etc. into 2 stacks.
	/// </summary>
	[EditorSettingInfo("Split", "Splits a stack of items/equipment/etc. into 2 stacks.")]
	public class SplitMenuAction : BaseMenuAction
	{
		//=========================================================================================
		// properties
		//=========================================================================================
		/// <summary>
		/// Gets the string that should be used in the selection box for this menu action.
		/// </summary>
		public override string ToString()
		{
			return "Split";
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
			// The shortcut is cast with 'as', so a non-inventory shortcut reaches CanSplit as
			// null; whether it can be split is left entirely to the inventory.
			return parent.Screen.Combatant.Inventory.CanSplit(shortcut as IInventoryShortcut) && base.CanUse(shortcut, parent);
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
			if (this.CanUse(shortcut, parent))
			{
				// Only the default currency is supplied, because the quantity dialogue requires
				// one even though splitting involves no price.
				Currency currency = ORK.Currencies.Get(0);
				QuantityData quantityData = new QuantityData(parent.Screen.Combatant, parent.Screen.pauseGame, 
					(tmpShortcut, quantity, mode) =>
					{
						// A quantity of zero means nothing was chosen for the new stack, so no
						// split is performed.
						if( quantity > 0 )
						{
							parent.Screen.Combatant.Inventory.SplitAccess(tmpShortcut, quantity);
						}
					},
					shortcut,
					shortcut.Quantity - 1,
					shortcut.Quantity,
					currency, parent.Screen.Combatant.Inventory.GetCurrency(currency), QuantitySelectionMode.Give);
				// With the maximum quantity of Quantity - 1, at least one item is left in the
				// original stack, so neither stack ends up empty. For example, a stack of 5 starts
				// at 1 moved and at most 4.
				if (this.quantity != null)
				{
					this.quantity.Call(quantityData);
				}
				else
				{
					QuantityCall.CallDefault(quantityData);
				}
			}
			// Always false, because the split happens later in the callback after the quantity
			// selection.
			return false;
		}

		//=========================================================================================
		// variables
		//=========================================================================================
		/// <summary>
		/// The quantity selection used before splitting.
		/// </summary>
		public QuantityCall quantity = new QuantityCall();
	}
}
