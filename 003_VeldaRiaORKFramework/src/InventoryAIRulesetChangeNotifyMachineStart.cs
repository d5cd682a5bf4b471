/*
 * Starts a machine when an AI ruleset enters or leaves a combatant's inventory. Register adds a
 * filtering delegate to the ContentChanged event of the inventory belonging to the combatant that
 * combatantSource yields. Unregister detaches the delegate and resets the stored combatant and
 * delegate.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Inventory AI Ruleset Change", "Start the machine when AI rulesets in a combatant's inventory changes.")]
	public class InventoryAIRulesetChangeNotifyMachineStart: BaseNotifyMachineStart
	{
		public NotifyMachineStartCombatantSource combatantSource = new NotifyMachineStartCombatantSource();
		
		[EditorHelp("Any AI Ruleset", "Starts when any AI ruleset was added or removed.")]
		[EditorSeparator]
		public bool any = true;
		
		[EditorHelp("AI Ruleset", "Select the AI ruleset that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<AIRulesetAsset> ruleset;
		
		[EditorHelp("AI Ruleset Added", "Start the machine when an AI ruleset was added.")]
		[EditorSeparator]
		public bool added = true;
		
		[EditorHelp("AI Ruleset Removed", "Start the machine when an AI ruleset was removed.")]
		public bool removed = true;
		
		protected InventoryChanged changed;
		protected Combatant registeredCombatant;

		/// <summary>
		/// Create an instance of <see cref="InventoryAIRulesetChangeNotifyMachineStart"/>.
		/// </summary>
		public InventoryAIRulesetChangeNotifyMachineStart()
		{
		}
		
		/// <summary>
		/// Register your notify method.
		/// </summary>
		/// <param name="machineObject">The machine object.</param>
		/// <param name="notify">Method to call for notification.</param>
		public override void Register(GameObject machineObject, Notify notify)
		{
			if(this.registeredCombatant != null)
				this.Unregister(machineObject, notify);
			// Without any and without a selected ruleset asset, no combatant is looked up and no
			// handler is added.
			if(this.any || this.ruleset.StoredAsset != null)
			{
				this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
				if(this.registeredCombatant != null)
				{
					if(this.changed == null)
					{
						this.changed = delegate(Inventory inventory, int quantity, IInventoryShortcut shortcut, bool showNotification, bool showConsole)
						{
							// Only AIRulesetShortcut entries pass. A positive quantity counts as
							// added and a negative one as removed, so with added on and removed
							// off, a change of -2 is ignored while +2 starts the machine. Quantity
							// 0 matches neither.
							if(shortcut as AIRulesetShortcut != null && ((this.added == true && quantity > 0) || (this.removed == true && quantity < 0)) && (this.any == true || this.ruleset.Is(((AIRulesetShortcut)shortcut).Setting)))
							{
								notify();
							}
						};
					}
					this.registeredCombatant.Inventory.ContentChanged += this.changed;
				}
			}
		}

		/// <summary>
		/// Unregister your notify method.
		/// </summary>
		/// <param name="machineObject">The machine object.</param>
		/// <param name="notify">Method to call for notification.</param>
		public override void Unregister(GameObject machineObject, Notify notify)
		{
			// Both fields must be set for a subscription to exist; an earlier Register that found
			// no combatant leaves nothing to remove.
			if(this.registeredCombatant != null && this.changed != null)
			{
				this.registeredCombatant.Inventory.ContentChanged -= this.changed;
			}
			this.changed = null;
			this.registeredCombatant = null;
		}
	}
}
