/*
 * Connects a combatant's status value change events to a Notify callback, filtered by the sign of
 * the change. Register builds one handler per combatant, stores it in the changed dictionary and
 * subscribes it to every status value or to the one selected value. Unregister looks that stored
 * handler up and detaches it in the same way, based on the any and statusValue settings as they
 * are at the time of the call.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status value change combatant notify type.
	/// Allows notifications when a status value changed.
	/// </summary>
	[EditorSettingInfo("Status Value Change", "Get notified by status value changes of the combatant.")]
	public class CombatantNotifyType_StatusValueChange : BaseCombatantNotifyType
	{
		[EditorHelp("Any Status Value", "Notifies of any status value's change.\n" +
			"If disabled, only notifies for a defined status value's change.")]
		public bool any = true;
		
		[EditorHelp("Status Value", "Select the status value that will be used.")]
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<StatusValueAsset> statusValue;
		
		[EditorHelp("Positive Changes", "Positive changes (refresh) to the status value will notify.")]
		[EditorSeparator()]
		public bool positiveChanges = true;
		
		[EditorHelp("Negative Changes", "Negative changes (damage) to the status value will notify.")]
		public bool negativeChanges = true;
		
		/// <summary>
		/// Keeps the exact handler registered for each combatant, so Unregister can remove that
		/// same delegate instance.
		/// </summary>
		protected Dictionary<Combatant, NotifyStatusValueChanged> changed;
		
		/// <summary>
		/// Registers notify to the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notify.</param>
		public override void Register(Combatant combatant, Notify notify)
		{
			if(combatant != null)
			{
				if(this.changed == null)
				{
					this.changed = new Dictionary<Combatant, NotifyStatusValueChanged>();
				}
				else if(this.changed.ContainsKey(combatant))
				{
					// Registering a combatant again first removes the old handler, so each
					// combatant keeps at most one entry and subscription.
					this.Unregister(combatant, notify);
				}
				
				NotifyStatusValueChanged changed = new NotifyStatusValueChanged(
					delegate(Combatant c, StatusValue statusValue, int change)
					{
						// A change of 0 never notifies; with both flags on, +5 and -5 each notify.
						if((this.positiveChanges && change > 0) || (this.negativeChanges && change < 0))
						{
							notify.Invoke();
						}
					});
				
				this.changed.Add(combatant, changed);
				
				if(this.any)
				{
					// register any
					for(int i = 0; i < ORK.StatusValues.Count; i++)
					{
						// The same handler is added to each status value, by index from 0 up to
						// the ORK status value count.
						combatant.Status[i].ValueChanged += changed;
					}
				}
				else if(this.statusValue.StoredAsset != null)
				{
					combatant.Status.Get(this.statusValue.StoredAsset.Settings).ValueChanged += changed;
				}
			}
		}
		
		/// <summary>
		/// Unregisters notify to the combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notify.</param>
		public override void Unregister(Combatant combatant, Notify notify)
		{
			if(combatant != null && this.changed != null)
			{
				NotifyStatusValueChanged changed = null;
				// Combatants that were never registered are ignored.
				if(this.changed.TryGetValue(combatant, out changed))
				{
					this.changed.Remove(combatant);
					
					if(this.any)
					{
						// unregister any
						for(int i = 0; i < ORK.StatusValues.Count; i++)
						{
							combatant.Status[i].ValueChanged -= changed;
						}
					}
					else if(this.statusValue.StoredAsset != null)
					{
						combatant.Status.Get(this.statusValue.StoredAsset.Settings).ValueChanged -= changed;
					}
				}
			}
		}
	}
}
