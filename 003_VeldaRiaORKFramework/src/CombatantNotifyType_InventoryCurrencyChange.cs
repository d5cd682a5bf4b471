using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework
{

	/// <summary>
	/// Filters inventory content changes down to currency shortcuts and forwards matches to the
	/// notify. One wrapper per combatant is kept so it can be unsubscribed.
	/// </summary>
	[EditorSettingInfo("Inventory Currency Change", "Get notified by currency changes in the combatant's inventory.")]
	public class CombatantNotifyType_InventoryCurrencyChange : BaseCombatantNotifyType
	{
		
		//--------------------------------------------------
		// variables
		//--------------------------------------------------
		
		/// <summary>The list of registered notify. In order to prevent double registering.</summary>
		protected Dictionary<Combatant, InventoryChanged> changed;
		
		/// <summary>If true, will notify for any currency state.</summary>
		[EditorHelp("Any Currency", "Notifies if any currency was added or removed.\nIf disabled, only notifies for a defined currency's change.")]
		public bool any = true;
		
		/// <summary>The currency asset.</summary>
		[EditorHelp("Currency", "Select the currency that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<CurrencyAsset> currency;
		
		/// <summary>If true, will notify for additions.</summary>
		[EditorHelp("Currency Added", "Notify when a currency was added.")]
		[EditorSeparator()]
		public bool added = true;
		
		/// <summary>If true, will notify for removals.</summary>
		[EditorHelp("Currency Removed", "Notify when a currency was removed.")]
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
					// Quantity is the signed amount: +50 notifies if added is enabled, -50 if
					// removed is enabled, and 0 never does. The type check guards the cast below.
					if(shortcut is CurrencyShortcut && ((this.added == true && quantity > 0) || (this.removed == true && quantity < 0)) &&
						(this.any == true || this.currency.Is(((CurrencyShortcut)shortcut).Setting) == true))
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
