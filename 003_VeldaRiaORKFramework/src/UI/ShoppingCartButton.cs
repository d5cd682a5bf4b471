/*
 * Settings of one button in the shopping cart choice: its type decides what the button does,
 * afterItems places it before or after the cart's items, and addMaxQuantity applies only to Add
 * All buttons.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class ShoppingCartButton : BaseData
	{
		/// <summary>
		/// The button type.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Confrim the cart.
			/// </summary>
			Confirm,
			/// <summary>
			/// Cancel the cart (back to list).
			/// </summary>
			Cancel,
			/// <summary>
			/// Add all available items.
			/// </summary>
			AddAll,
			/// <summary>
			/// Remove all items.
			/// </summary>
			RemoveAll
		}

		[EditorHelp("Button Type", "Select the type of the button:\n"+
			"- Confirm: Confirms buying/selling everything in the cart.\n"+
			"- Cancel: Cancels the cart (back to the item list).\n"+
			"- Add All: Adds all items currently listed in the item list (takes input filters into account).\n"+
			"- Remove All: Removes all items from the cart.")]
		public Type type = Type.Confirm;
		[EditorHelp("After Items", "This button will be added after the items in the cart.\n"+
			"If disabled, the button is added before the items.")]
		public bool afterItems = true;
		[EditorHelp("Add Max Quantity", "Add the maximum possible quantity (available/allowed items).\n"+
			"If disabled, a quantity of 1 will be added.")]
		[EditorCondition("type", Type.AddAll)]
		[EditorEndCondition]
		public bool addMaxQuantity = false;
		/// <summary>
		/// Defaults to content named "Confirm", matching the default type.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Button")]
		public ContentInputCustom button = new ContentInputCustom("Confirm");

		public ShoppingCartButton()
		{
		}

		public ShoppingCartButton(Type type)
		{
			this.type = type;
			// The button text defaults to the enum name; for example, Type.AddAll gives "AddAll"
			// and Type.RemoveAll gives "RemoveAll".
			this.button = new ContentInputCustom(this.type.ToString());
		}
	}
}
