/*
 * A HUD condition that checks the cart state of a shop content shortcut and notifies the HUD when
 * that state changes. Check, Register and Unregister each convert the HUD user to a
 * ShopWrapperShortcut on their own. Users that aren't one fail both Yes and No and get no
 * subscription.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("In Shopping Cart", "Checks if the HUD user is a shop content currently in a shopping cart.")]
	public class InShoppingCartHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("In Shopping Cart", "Select the required shopping cart state:\n" +
		                          "- Yes: The HUD user is a shop content in a shopping cart.\n" +
		                          "- No: The HUD user is a shop content not in a shopping cart.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider inShoppingCart = Consider.Ignore;

		public InShoppingCartHUDCondition()
			: base()
		{}

		public override string ToString()
		{
			return "In Shopping Cart";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.inShoppingCart)
			{
				return (ORKComponentHelper.ToShortcut(call.User) is ShopWrapperShortcut shortcut
				        && shortcut.IsInCart);
			}
			else if (Consider.No == this.inShoppingCart)
			{
				// Users that aren't a ShopWrapperShortcut fail here too, so No means a shop
				// content outside the cart, not any user outside the cart.
				return (ORKComponentHelper.ToShortcut(call.User) is ShopWrapperShortcut shortcut
				        && !shortcut.IsInCart);
			}
			else
			{
				return true;
			}
		}

		public override void Register(Makinom.DataCall call, Makinom.Notify notify,
		                              ref List<Makinom.VariableHandler> unregisterHandlers)
		{
			// The shortcut holds notify on CartStateChanged until Unregister removes the same
			// delegate.
			if (ORKComponentHelper.ToShortcut(call.User) is ShopWrapperShortcut shortcut)
			{
				shortcut.CartStateChanged += notify;
			}
		}

		public override void Unregister(Makinom.DataCall call, Makinom.Notify notify)
		{
			if (ORKComponentHelper.ToShortcut(call.User) is ShopWrapperShortcut shortcut)
			{
				shortcut.CartStateChanged -= notify;
			}
		}
	}
}
