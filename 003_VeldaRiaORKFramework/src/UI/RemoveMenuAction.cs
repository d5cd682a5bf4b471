using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI.Parts;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A menu action that removes an item/equipment.
	/// </summary>
	[EditorSettingInfo(
		"Remove",
		"Removes an item/equipment.")]
	public class RemoveMenuAction : BaseMenuAction
	{
		/// <summary>
		/// Visual settings of the quantity call.
		/// </summary>
		public QuantityCall quantity = new QuantityCall();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public RemoveMenuAction() : base()
		{
			
		}

		/// <summary>
		/// Gets the name of the type.
		/// </summary>
		/// <returns>The name of the type.</returns>
		public override string ToString()
		{
			return "Remove";
		}

		/// <summary>
		/// Can the shortcut be used with this action?
		/// </summary>
		/// <param name="shortcut">The menu shortcut.</param>
		/// <param name="parent">The parent part.</param>
		/// <returns>Returns <c>true</c> if the shortcut can be used with this action, <c>false</c> otherwise.</returns>
		public override bool CanUse(IShortcut shortcut, BaseMenuPart parent)
		{
			// Only items the shortcut reports as dropable can be removed; the base checks still
			// apply on top of that.
			return shortcut.IsDropable()
				&& base.CanUse(shortcut, parent);
		}

		/// <summary>
		/// Execute the action.
		/// </summary>
		/// <param name="shortcut">The menu shortcut that is related to the action.</param>
		/// <param name="parent">The parent menu part.</param>
		/// <param name="subMenu">The sub menu for additional settings.</param>
		/// <param name="useAction">The use action set for the quantity call.</param>
		/// <returns>Returns <c>true</c> if the master menu screen should close.</returns>
		public override bool Use(IShortcut shortcut, BaseMenuPart parent, SubMenu subMenu, bool useAction)
		{
			if(this.CanUse(shortcut, parent) == true)
			{
				// The quantity dialogue is always given the currency at index 0, both as the
				// currency and as the amount the combatant holds of it.
				Currency currency = ORK.Currencies.Get(0);
				// The maximum is the combatant's current inventory count of this shortcut, so the
				// selection can never remove more than is held.
				QuantityData qdata = new QuantityData(
					parent.Screen.Combatant,
					parent.Screen.pauseGame,
					null,
					shortcut,
					shortcut.Quantity,
					parent.Screen.Combatant.Inventory.GetCount(shortcut),
					currency,
					parent.Screen.Combatant.Inventory.GetCurrency(currency),
					QuantitySelectionMode.Remove,
					null,
					new RemoveQuantity(parent.Screen.Combatant.Inventory.RemoveAccess),
					null);
				// A null quantity setting falls back to the default quantity call rather than
				// failing.
				if(this.quantity != null)
				{
					this.quantity.Call(qdata);
				}
				else
				{
					QuantityCall.CallDefault(qdata);
				}
			}

			// Removing never closes the menu screen, whether or not the action could be used.
			return false;
		}

		/// <summary>
		/// Gets the button for the sub menu.
		/// </summary>
		/// <param name="parent">The parent part.</param>
		/// <param name="subMenu">The sub menu.</param>
		/// <param name="item">The divider settings.</param>
		/// <param name="shortcut">The menu shortcut.</param>
		/// <returns>The button content.</returns>
		public override UIButtonInputContent GetSubMenuButton(
			BaseMenuPart parent,
			SubMenu subMenu,
			SubMenuItem item,
			IShortcut shortcut)
		{
			// Items with their own content use their own button; otherwise the shared default
			// remove button is used.
			UIButtonInputContent content = item.ownContent
				? item.button.GetContent()
				: ORK.UISettings.defaultButtons.removeButton.GetContent();
			// The button is still shown when the action can't be used, but it is inactive.
			content.IsActive = this.CanUse(shortcut, parent);

			return content;
		}
	}
}
