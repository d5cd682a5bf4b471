using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Notifies when a crafting recipe changed in the character’s inventory.
	/// </summary>
	[EditorSettingInfo("Inventory Crafting Recipe Change", "Start the machine when crafting recipes in a combatant's inventory changes.")]
	public class InventoryCraftingRecipeChangeNotifyMachineStart : BaseNotifyMachineStart
	{
		/// <summary>
		/// The crafting recipe that will be refreshed.
		/// </summary>
		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<CraftingRecipeAsset> recipe;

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
		/// Must any crafting recipe be registered.
		/// </summary>
		[EditorHelp("Any Crafting Recipe", "Starts when any crafting recipe was added or removed.")]
		[EditorSeparator()]
		public bool any = true;

		/// <summary>
		/// Must crafting recipes be added.
		/// </summary>
		[EditorHelp("Crafting Recipe Added", "Start the machine when a crafting recipe was added.")]
		[EditorSeparator()]
		public bool added = true;

		/// <summary>
		/// Must crafting recipes be removed.
		/// </summary>
		[EditorHelp("Crafting Recipe Removed", "Start the machine when a crafting recipe was removed.")]
		public bool removed = true;

		/// <inheritdoc/>
		public override void Register(GameObject machineObject, Notify notify)
		{
			// Register can run again while a combatant is still attached, so the old handler is
			// detached first; otherwise the same machine would fire once per earlier registration.
			if (registeredCombatant != null)
			{
				this.Unregister(machineObject, notify);
			}
			// check if the base recipe is defined.
			if (any || this.recipe.StoredAsset != null)
			{
				// When the source yields no combatant, nothing is subscribed and the fields stay
				// null, so a later Unregister does nothing.
				this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
				if (this.registeredCombatant != null)
				{
					if (this.changed == null)
					{
						// The handler is built once and kept in a field so the same delegate
						// instance can be removed again in Unregister.
						this.changed = (inventory, quantity, shortcut, showNotification, showConsole) =>
						{
							// The event fires for every inventory change, so the shortcut type
							// check filters to recipes; a zero quantity never starts the machine.
							if (shortcut is CraftingRecipeShortcut && ((added && quantity > 0) || (removed && quantity < 0)) &&
								((any) || (this.recipe.Is((((CraftingRecipeShortcut)shortcut).Setting)))))
							{
								notify();
							}
						};
					}

					// The handler is added unconditionally even when both added and removed are
					// false; it then simply never calls notify.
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
			// Clearing both fields lets the next Register rebuild the handler and pick the
			// combatant again from the source.
			this.changed = null;
			this.registeredCombatant = null;
		}
	}
}
