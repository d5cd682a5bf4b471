using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notifies when an equipment changed in the character’s inventory.
	/// </summary>
	[EditorSettingInfo("Inventory Equipment Change", "Start the machine when equipment in a combatant's inventory changes.")]
	public class InventoryEquipmentChangeNotifyMachineStart : BaseNotifyMachineStart
	{
		/// <summary>
		/// The equipment that will be refreshed.
		/// </summary>
		[EditorHelp("Equipment", "Select the equipment that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<EquipmentAsset> equipment;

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
		/// Must any equipment be registered.
		/// </summary>
		[EditorHelp("Any Equipment", "Starts when any equipment was added or removed.")]
		[EditorSeparator()]
		public bool any = true;

		/// <summary>
		/// Must equipments be added.
		/// </summary>
		[EditorHelp("Equipment Added", "Start the machine when an equipment was added.")]
		[EditorSeparator()]
		public bool added = true;

		/// <summary>
		/// Must equipments be removed.
		/// </summary>
		[EditorHelp("Equipment Removed", "Start the machine when an equipment was removed.")]
		public bool removed = true;

		/// <inheritdoc/>
		public override void Register(GameObject machineObject, Notify notify)
		{
			// Unregistering first keeps a re-registration from stacking a second handler on the
			// same inventory.
			if (registeredCombatant != null)
			{
				this.Unregister(machineObject, notify);
			}
			// check if the base equipment is defined.
			if (any || this.equipment.StoredAsset != null)
			{
				// A null combatant leaves the trigger unsubscribed until the next Register.
				this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
				if (this.registeredCombatant != null)
				{
					if (this.changed == null)
					{
						// Stored so the identical delegate can be detached in Unregister.
						this.changed = (inventory, quantity, shortcut, showNotification, showConsole) =>
						{
							// Only equipment shortcuts pass; the quantity sign decides added or
							// removed, and a zero change never notifies.
							if (shortcut is EquipShortcut && ((added && quantity > 0) || (removed && quantity < 0)) &&
								((any) || (this.equipment.Is((((EquipShortcut)shortcut).Setting)))))
							{
								notify();
							}
						};
					}

					// The event is joined regardless of the added and removed flags; the filter
					// does the rest.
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
			// Cleared so the following Register builds a new handler for whichever combatant the
			// source returns then.
			this.changed = null;
			this.registeredCombatant = null;
		}
	}
}
