using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;


namespace VeldaRia.ORKFramework
{

	/// <summary>
	/// Filters inventory content changes down to AI behaviour shortcuts and forwards matches to the
	/// notify. One wrapper per combatant is kept so it can be unsubscribed.
	/// </summary>
	[EditorSettingInfo("Inventory AI Behaviour Change", "Get notified by AI behaviour changes in the combatant's inventory.")]
	public class CombatantNotifyType_InventoryAIBehaviourChange : BaseCombatantNotifyType
	{
		
		//--------------------------------------------------
		// variables
		//--------------------------------------------------
		
		/// <summary>The list of registered notify. In order to prevent double registering.</summary>
		protected Dictionary<Combatant, InventoryChanged> changed;
		
		/// <summary>If true, will notify for any AI behaviour state.</summary>
		[EditorHelp("Any AI Behaviour", "Notifies if any AI behaviour was added or removed.\nIf disabled, only notifies for a defined AI behaviour's change.")]
		public bool any = true;
		
		/// <summary>The AI behaviour asset.</summary>
		[EditorHelp("AI Behaviour", "Select the AI behaviour that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<AIBehaviourAsset> behaviour;
		
		/// <summary>If true, will notify for additions.</summary>
		[EditorHelp("AI Behaviour Added", "Notify when an AI behaviour was added.")]
		[EditorSeparator()]
		public bool added = true;
		
		/// <summary>If true, will notify for removals.</summary>
		[EditorHelp("AI Behaviour Removed", "Notify when an AI behaviour was removed.")]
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
					// quantity of 0 never notifies. The type check comes first so the cast below
					// is only made on a matching shortcut.
					if(shortcut is AIBehaviourShortcut && ((this.added == true && quantity > 0) || (this.removed == true && quantity < 0)) &&
						(this.any == true || this.behaviour.Is(((AIBehaviourShortcut)shortcut).Setting) == true))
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
