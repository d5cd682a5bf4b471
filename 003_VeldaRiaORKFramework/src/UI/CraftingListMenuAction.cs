/*
 * A menu action that puts an inventory item, equipment or currency of the menu screen's combatant
 * on that combatant's crafting list. It opens a quantity selection in give mode whose chosen
 * amount is handed to the crafting list's add delegate.
 */
#pragma warning disable 1591

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Crafting List", "Adds an item/equipment/currency to the user's crafting list.")]
	public class CraftingListMenuAction : BaseMenuAction
	{
		public QuantityCall quantity = new QuantityCall();

		public CraftingListMenuAction()
		{
		}

		public override string ToString()
		{
			return "Crafting List";
		}

		public override bool EditorNeedButton
		{
			get
			{
				return true;
			}
		}

		public override bool CanUse(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent)
		{
			return	ShortcutHelper.IsInventoryShortcut(shortcut) &&
					base.CanUse(shortcut, parent);
		}

		public override bool Use(IShortcut shortcut, ORKFramework.UI.Parts.BaseMenuPart parent,
			SubMenu subMenu, bool useAction)
		{
			if (CanUse(shortcut, parent))
			{
				// The first registered currency is used for the quantity data, together with how
				// much of it the combatant holds.
				Currency defaultCurrency = ORK.Currencies.Get(0);
				QuantityData data = new QuantityData(parent.Screen.Combatant, parent.Screen.pauseGame,
					null, shortcut, shortcut.Quantity, parent.Screen.Combatant.Inventory.GetCount(shortcut),
					defaultCurrency, parent.Screen.Combatant.Inventory.GetCurrency(defaultCurrency),
					QuantitySelectionMode.Give,
					parent.Screen.Combatant.Inventory.Crafting.AddCraftingItemDelegate, null, null);
				// A null quantity setting falls back to the default quantity call, so the
				// selection still opens.
				if (this.quantity!=null)
				{
					this.quantity.Call(data);
				}
				else
				{
					QuantityCall.CallDefault(data);
				}
				return true;
			}
			return false;
		}
	}
}
