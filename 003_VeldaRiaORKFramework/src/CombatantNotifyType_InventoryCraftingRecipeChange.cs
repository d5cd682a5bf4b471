using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework
{

	/// <summary>
	/// Filters inventory content changes down to crafting recipe shortcuts and forwards matches to
	/// the notify. One wrapper per combatant is kept so it can be unsubscribed.
	/// </summary>
	[EditorSettingInfo("Inventory Crafting Recipe Change", "Get notified by crafting recipe changes in the combatant's inventory.")]
	public class CombatantNotifyType_InventoryCraftingRecipeChange : BaseCombatantNotifyType
	{
		
		//--------------------------------------------------
		// variables
		//--------------------------------------------------
		
		/// <summary>The list of registered notify. In order to prevent double registering.</summary>
		protected Dictionary<Combatant, InventoryChanged> changed;
		
		/// <summary>If true, will notify for any crafting recipe state.</summary>
		[EditorHelp("Any Crafting Recipe", "Notifies if any crafting recipe was added or removed.\nIf disabled, only notifies for a defined crafting recipe's change.")]
		public bool any = true;
		
		/// <summary>The crafting recipe asset.</summary>
		[EditorHelp("Crafting Recipe", "Select the crafting recipe that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<CraftingRecipeAsset> recipe;
		
		/// <summary>If true, will notify for additions.</summary>
		[EditorHelp("Crafting Recipe Added", "Notify when a crafting recipe was added.")]
		[EditorSeparator()]
		public bool added = true;
		
		/// <summary>If true, will notify for removals.</summary>
		[EditorHelp("Crafting Recipe Removed", "Notify when a crafting recipe was removed.")]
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
					// quantity of 0 never notifies. The type check guards the cast below.
					if(shortcut is CraftingRecipeShortcut && ((this.added == true && quantity > 0) || (this.removed == true && quantity < 0)) &&
						(this.any == true || this.recipe.Is(((CraftingRecipeShortcut)shortcut).Setting) == true))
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
