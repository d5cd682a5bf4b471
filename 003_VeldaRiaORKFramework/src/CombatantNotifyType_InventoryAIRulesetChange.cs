using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;


namespace VeldaRia.ORKFramework
{

	/// <summary>
	/// Filters inventory content changes down to AI ruleset shortcuts and forwards matches to the
	/// notify. One wrapper per combatant is kept so it can be unsubscribed.
	/// </summary>
	[EditorSettingInfo("Inventory AI Ruleset Change", "Get notified by AI ruleset changes in the combatant's inventory.")]
	public class CombatantNotifyType_InventoryAIRulesetChange : BaseCombatantNotifyType
	{
		
		//--------------------------------------------------
		// variables
		//--------------------------------------------------
		
		/// <summary>The list of registered notify. In order to prevent double registering.</summary>
		protected Dictionary<Combatant, InventoryChanged> changed;
		
		/// <summary>If true, will notify for any AI ruleset state.</summary>
		[EditorHelp("Any AI Ruleset", "Notifies if any AI ruleset was added or removed.\nIf disabled, only notifies for a defined AI ruleset's change.")]
		public bool any = true;
		
		/// <summary>The AI ruleset asset.</summary>
		[EditorHelp("AI Ruleset", "Select the AI ruleset that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<AIRulesetAsset> ruleset;
		
		/// <summary>If true, will notify for additions.</summary>
		[EditorHelp("AI Ruleset Added", "Notify when an AI ruleset was added.")]
		[EditorSeparator()]
		public bool added = true;
		
		/// <summary>If true, will notify for removals.</summary>
		[EditorHelp("AI Ruleset Removed", "Notify when an AI ruleset was removed.")]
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
					if(shortcut is AIRulesetShortcut && ((this.added == true && quantity > 0) || (this.removed == true && quantity < 0)) &&
						(this.any == true || this.ruleset.Is(((AIRulesetShortcut)shortcut).Setting) == true))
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
