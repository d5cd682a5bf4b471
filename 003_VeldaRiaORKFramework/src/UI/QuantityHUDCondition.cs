using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The default check is quantity greater than 1, so a single item fails it.
	/// </summary>
	[EditorSettingInfo("Quantity", "Checks if the HUD user is an inventory content (item, equipment, etc.) matching a defined quantity check.")]
	public class QuantityHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// The value check the current quantity is checked against.
		/// </summary>
		[EditorHelp("Quantity Check", "Define the quantity check that must be valid.")]
		public ValueCheck check = new ValueCheck(ValueCheckType.IsGreater, 1, 0);
		
		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Quantity";
		}
		/// <summary>
		/// Checks the HUD condition.
		/// Called at the time required for a check on the HUD condition.
		/// Might not be called if <see cref="BaseHUDCondition.Register"/> was used to call another function.
		/// </summary>
		/// <param name="call">
		/// The call making the check.
		/// It can be changed later on to send the HUD item to be checked to the action as an item.
		/// </param>
		/// <returns>Returns if this HUD condition is valid.</returns>
		public override bool Check(DataCall call)
		{
			IShortcut shortcut = call.User.ToShortcut();

			// Non-inventory shortcuts always fail, whatever check is configured.
			if (shortcut is IInventoryShortcut)
			{
				return this.check.Check(shortcut.Quantity);
			}
			return false;
		}

		/// <summary>
		/// Registers anything needed to this HUD condition for the live update.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		/// <param name="unregisterHandlers">The unregister handlers to store unregister functions.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Only inventory shortcuts have a quantity event, so other users get no live update.
			IShortcut shortcut = call.User.ToShortcut();
			
			if (shortcut is IInventoryShortcut)
			{
				((IInventoryShortcut)shortcut).SimpleQuantityChanged += notify;
            }
		}
		/// <summary>
		/// Unregisters the notify callback of this HUD condition.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			// Resolves the shortcut again from the user, so the user must still resolve to the
			// same shortcut as when it was registered.
			IShortcut shortcut = call.User.ToShortcut();
			
			if (shortcut is IInventoryShortcut)
			{
				((IInventoryShortcut)shortcut).SimpleQuantityChanged -= notify;
            }
		}
	}
}
