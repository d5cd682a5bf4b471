using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notifies when a currency changed in the character’s inventory.
	/// </summary>
	[EditorSettingInfo("Inventory Currency Change", "Start the machine when currencies in a combatant's inventory changes.")]
	public class InventoryCurrencyChangeNotifyMachineStart : BaseNotifyMachineStart
	{
		/// <summary>
		/// The currency that will be refreshed.
		/// </summary>
		[EditorHelp("Currency", "Select the currency that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<CurrencyAsset> currency;

		/// <summary>
		/// Change event for the inventory.
		/// </summary>
		protected InventoryChanged changed;

		/// <summary>
		/// The registered combatant.
		/// </summary>
		protected Combatant registeredCombatant = null;

		/// <summary>
		/// The combatant source.
		/// </summary>
		public NotifyMachineStartCombatantSource combatantSource = new NotifyMachineStartCombatantSource();

		/// <summary>
		/// Must any currency be registered.
		/// </summary>
		[EditorHelp("Any Currency", "Starts when any currency was added or removed.")]
		[EditorSeparator()]
		public bool any = true;

		/// <summary>
		/// Must currencies be added.
		/// </summary>
		[EditorHelp("Currency Added", "Start the machine when a currency was added.")]
		[EditorSeparator()]
		public bool added = true;

		/// <summary>
		/// Must currencies be removed.
		/// </summary>
		[EditorHelp("Currency Removed", "Start the machine when a currency was removed.")]
		public bool removed = true;

		/// <inheritdoc/>
		public override void Register(GameObject machineObject, Notify notify)
		{
			// A repeated Register detaches the earlier subscription first, so one currency change
			// never starts the machine twice.
			if (registeredCombatant != null)
			{
				this.Unregister(machineObject, notify);
			}
			// check if the base currency is defined.
			if (any || this.currency.StoredAsset != null)
			{
				// With no combatant found, no handler is attached and Unregister later has nothing
				// to remove.
				this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
				if (this.registeredCombatant != null)
				{
					if (this.changed == null)
					{
						// Kept in a field so Unregister can remove exactly this delegate instance
						// from the event.
						this.changed = (inventory, quantity, shortcut, showNotification, showConsole) =>
						{
							// Only currency changes pass; a positive quantity counts as added, a
							// negative one as removed, and zero is ignored.
							if (shortcut is CurrencyShortcut && ((added && quantity > 0) || (removed && quantity < 0)) &&
								((any) || (this.currency.Is((((CurrencyShortcut)shortcut).Setting)))))
							{
								notify();
							}
						};
					}

					// Both flags off still subscribes the handler, which then never notifies.
					this.registeredCombatant.Inventory.ContentChanged += this.changed;
				}
			}
		}

		/// <inheritdoc/>
		public override void Unregister(GameObject machineObject, Notify notify)
		{
			if (this.registeredCombatant != null && this.changed != null)
			{
				this.registeredCombatant.Inventory.ContentChanged -= this.changed;
			}
			// Resetting both fields forces the next Register to resolve the combatant anew.
			this.changed = null;
			this.registeredCombatant = null;
		}
	}
}
