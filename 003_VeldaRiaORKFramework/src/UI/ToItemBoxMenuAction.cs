/*
 * Menu action that moves part of an inventory stack into an item box. Use builds a QuantityData in
 * Give mode for the screen's combatant. It has an add callback that stores the chosen shortcut in
 * the box and uses the inventory's RemoveAccess as the removal step. The data then goes to the
 * configured quantity call or, if that is null, the default one. Use always returns false.
 */
using System;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// To item box menu action.
	/// </summary>
	[EditorSettingInfo("To Item Box", "Stores an item/equipment/etc. into an item box (via box ID).")]
	public class ToItemBoxMenuAction : BaseMenuAction
	{
		[EditorHelp("Box ID", "Define the box ID that will be used.\n" +
			"Box ID's are defined in the 'Item Collector' of the item box and are used to " +
			"remember the content of the box.")]
		public StringValue<GameObjectSelection> boxID = new StringValue<GameObjectSelection>();
		/// <summary>
		/// Passed straight to AddToItemBox for each stored shortcut.
		/// </summary>
		[EditorHelp("Use Stack Type", "Items and equipment will be added to the item box " +
			"according to their inventory stack type (e.g. auto stack).\n" +
			"If disabled, items/equipment will be added as is, i.e. with their defined quantity " +
			"without grouping them together.", "")]
		[EditorSeparator]
		public bool useAddType = false;
		public QuantityCall quantity = new QuantityCall();

		#region implemented abstract members of BaseTypeData
		public override string ToString()
		{
			return "Item Box";
		}
		#endregion
		#region implemented abstract members of BaseMenuAction
		public override bool EditorNeedButton { get   {
				return true;
			}
		}
		public override bool IsUse { get   {
				return true;
			}
		}
		public override bool CanUse(IShortcut shortcut, BaseMenuPart parent)
		{
			return shortcut is IInventoryShortcut && base.CanUse(shortcut, parent);
		}
		public override bool Use(IShortcut shortcut, BaseMenuPart parent, SubMenu subMenu, bool useAction)
		{
			if(CanUse(shortcut, parent))
			{
				// Each chosen shortcut is wrapped in a one-element list for AddToItemBox. The box
				// ID is resolved through the combatant's Call when the callback runs, not when Use
				// starts.
				var addQuantity = new AddQuantity((IShortcut shortcut2, bool showNotification, bool showConsole,
					bool markNewContent) =>
				{
					List<IShortcut> shortcuts = new List<IShortcut>();
					shortcuts.Add(shortcut2);
					ORK.Game.Scene.AddToItemBox(boxID.GetValue(parent.Screen.Combatant.Call),
						shortcuts, useAddType);
					return true;
				});
				// The currency at index 0 and the inventory's amount of it are passed along with
				// the stack's quantity and its inventory count.
				var cur = ORK.Currencies.Get(0);
				var data = new QuantityData(parent.Screen.Combatant, parent.Screen.pauseGame,
					null, shortcut, shortcut.Quantity, 
					parent.Screen.Combatant.Inventory.GetCount(shortcut), cur, parent.Screen.Combatant.Inventory.GetCurrency(cur),
					QuantitySelectionMode.Give, addQuantity, parent.Screen.Combatant.Inventory.RemoveAccess, null);
				if(quantity != null)
				{
					quantity.Call(data);
				}
				else
				{
					QuantityCall.CallDefault(data);
				}
			}	

			return false;
		}
		#endregion
	}
}
