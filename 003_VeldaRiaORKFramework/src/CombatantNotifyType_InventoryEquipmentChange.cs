using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework
{

	/// <summary>
	/// Filters inventory content changes down to equipment shortcuts and forwards matches to the
	/// notify. One wrapper per combatant is kept so it can be unsubscribed.
	/// </summary>
	[EditorSettingInfo("Inventory Equipment Change", "Get notified by equipment changes in the combatant's inventory.")]
	public class CombatantNotifyType_InventoryEquipmentChange : BaseCombatantNotifyType
	{
		
		//--------------------------------------------------
		// variables
		//--------------------------------------------------
		
		/// <summary>The list of registered notify. In order to prevent double registering.</summary>
		protected Dictionary<Combatant, InventoryChanged> changed;
		
		/// <summary>If true, will notify for any equipment state.</summary>
		[EditorHelp("Any Equipment", "Notifies if any equipment was added or removed.\nIf disabled, only notifies for a defined equipment's change.")]
		public bool any = true;
		
		/// <summary>The equipment asset.</summary>
		[EditorHelp("Equipment", "Select the equipment that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<EquipmentAsset> equipment;
		
		/// <summary>If true, will notify for additions.</summary>
		[EditorHelp("Equipment Added", "Notify when an equipment was added.")]
		[EditorSeparator()]
		public bool added = true;
		
		/// <summary>If true, will notify for removals.</summary>
		[EditorHelp("Equipment Removed", "Notify when an equipment was removed.")]
		public bool removed = true;
		
		
		//--------------------------------------------------
		// init functions
		//--------------------------------------------------
		
		/// <summary>
		/// Registers the notify with the combatant.
		/// </summary>
		/// <param name="combatant">The combatant whose notify setting is registered.</param>
		/// <param name="notify">The target of the notify.</param>
		public override void Register(Combatant combatant, VeldaRia.Makinom.Notify notify)
		{
			if(combatant != null)
			{
				if(this.changed == null)
				{
					this.changed = new Dictionary<Combatant, InventoryChanged>();
				}
				else if(this.changed.ContainsKey(combatant) == true)
				{
					// Replaces an earlier wrapper for the same combatant, so a repeated Register
					// does not notify twice.
					this.Unregister(combatant, notify);
				}
				InventoryChanged changed = (inventory, quantity, shortcut, showNotification, showConsole) =>
				{
					// Quantity is the signed change: positive for added, negative for removed. A
					// quantity of 0 never notifies. Only EquipShortcut entries pass, which guards
					// the cast below.
					if(shortcut is EquipShortcut && ((this.added == true && quantity > 0) || (this.removed == true && quantity < 0)) &&
						(this.any == true || this.equipment.Is(((EquipShortcut)shortcut).Setting) == true))
					{
						notify();
					}
				};
				this.changed.Add(combatant, changed);
				combatant.Inventory.ContentChanged += changed;
			}
		}
		
		/// <summary>
		/// Unregisters the notify from the combatant.
		/// </summary>
		/// <param name="combatant">The combatant whose notify setting is registered.</param>
		/// <param name="notify">The target of the notify.</param>
		public override void Unregister(Combatant combatant, VeldaRia.Makinom.Notify notify)
		{
			if(combatant != null && this.changed != null)
			{
				InventoryChanged changed = null;
				if(this.changed.TryGetValue(combatant, out changed) == true)
				{
					this.changed.Remove(combatant);
					combatant.Inventory.ContentChanged -= changed;
				}
			}
		}
	}
}
