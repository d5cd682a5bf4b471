/*
 * A menu action that drops a droppable item or equipment of the menu screen's combatant into the
 * game world. It opens a quantity selection in drop mode, which uses the inventory's drop access
 * as its callback, so the actual removal happens once an amount is chosen.
 */
#pragma warning disable 1591

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Drop", "Drops an item/equipment into the game world (which will remove it from the inventory).")]
	public class DropMenuAction : BaseMenuAction
	{
		public QuantityCall quantity = new QuantityCall();

		public DropMenuAction()
		{
		}

		public override string ToString()
		{
			return "Drop";
		}

		public override bool CanUse(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent)
		{
			return shortcut.IsDropable() && base.CanUse(shortcut, parent);
		}

		public override bool Use(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, bool useAction)
		{
			if (this.CanUse(shortcut, parent))
			{
				// The shortcut's quantity, its count in the inventory, the first registered
				// currency and the combatant's amount of it are all passed to the selection.
				Currency defaultCurrency = ORK.Currencies.Get(0);
				QuantityData data = new QuantityData(parent.Screen.Combatant, parent.Screen.pauseGame,
					null, shortcut, shortcut.Quantity, parent.Screen.Combatant.Inventory.GetCount(shortcut),
					defaultCurrency, parent.Screen.Combatant.Inventory.GetCurrency(defaultCurrency),
					QuantitySelectionMode.Drop, null,
					parent.Screen.Combatant.Inventory.DropAccess, null);
				if (this.quantity!=null)
				{
					this.quantity.Call(data);
				}
				else
				{
					QuantityCall.CallDefault(data);
				}
			}
			// The result is false both when the action can't be used and after the quantity
			// selection was opened.
			return false;
		}

		public override UIButtonInputContent GetSubMenuButton(ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, SubMenuItem item, IShortcut shortcut)
		{
			UIButtonInputContent result = item.ownContent ?
				item.button.GetContent() :
				ORK.UISettings.defaultButtons.dropButton.GetContent();
			// Inactive when the shortcut can't be dropped or the conditions fail.
			result.IsActive = this.CanUse(shortcut, parent);
			return result;
		}
	}
}
