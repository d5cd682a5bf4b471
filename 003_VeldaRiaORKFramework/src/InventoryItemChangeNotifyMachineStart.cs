using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notifies when an item changed in the character’s inventory.
	/// </summary>
	[EditorSettingInfo("Inventory Item Change", "Start the machine when items in a combatant's inventory changes.")]
	public class InventoryItemChangeNotifyMachineStart : BaseNotifyMachineStart
	{
		/// <summary>
		/// The item that will be refreshed.
		/// </summary>
		[EditorHelp("Item", "Select the item that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<ItemAsset> item;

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
		/// Must any item be registered.
		/// </summary>
		[EditorHelp("Any Item", "Starts when any item was added or removed.")]
		[EditorSeparator()]
		public bool any = true;

		/// <summary>
		/// Must items be added.
		/// </summary>
		[EditorHelp("Item Added", "Start the machine when an item was added.")]
		[EditorSeparator()]
		public bool added = true;

		/// <summary>
		/// Must items be removed.
		/// </summary>
		[EditorHelp("Item Removed", "Start the machine when an item was removed.")]
		public bool removed = true;

		/// <inheritdoc/>
		public override void Register(GameObject machineObject, Notify notify)
		{
			// Detaching the earlier handler first prevents duplicate starts when Register is
			// called again.
			if (registeredCombatant != null)
			{
				this.Unregister(machineObject, notify);
			}
			// check if the base item is defined.
			if (any || this.item.StoredAsset != null)
			{
				// Without a combatant nothing is subscribed, leaving both fields null.
				this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
				if (this.registeredCombatant != null)
				{
					if (this.changed == null)
					{
						// The handler lives in a field so Unregister removes the same delegate
						// instance.
						this.changed = (inventory, quantity, shortcut, showNotification, showConsole) =>
						{
							// Non-item changes are ignored, and the quantity sign picks added or
							// removed; zero never notifies.
							if (shortcut is ItemShortcut && ((added && quantity > 0) || (removed && quantity < 0)) &&
								((any) || (this.item.Is((((ItemShortcut)shortcut).Setting)))))
							{
								notify();
							}
						};
					}

					// Subscribed even when both flags are off; the handler then never fires.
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
			// Clearing lets the next Register resolve the combatant and handler afresh.
			this.changed = null;
			this.registeredCombatant = null;
		}
	}
}
