/*
 * Starts a machine whenever a status change of a combatant leaves the configured status conditions
 * valid. Register gets the combatant from combatantSource and gives condition a handler to call on
 * that combatant's status changes. The handler checks the conditions and notifies only when they
 * pass. Unregister detaches the handler and clears it along with the combatant.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Combatant Status Condition", "Start the machine when defined status conditions of a combatant are valid.")]
	public class CombatantStatusConditionNotifyMachineStart : BaseNotifyMachineStart
	{
		protected Notify changed = null;
		protected Combatant registeredCombatant = null;

		public NotifyMachineStartCombatantSource combatantSource = new NotifyMachineStartCombatantSource();
		[EditorSeparator]
		public StatusConditionSettings condition = new StatusConditionSettings();
		
		//! @cond
		public CombatantStatusConditionNotifyMachineStart()
		{
		}
		
		public override void Register(GameObject machineObject, Notify notify)
		{
			if (this.registeredCombatant != null)
			{
				this.Unregister(machineObject, notify);
			}
			
			this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
			if (this.registeredCombatant != null)
			{
				if (this.changed == null)
				{
					this.changed = delegate()
					{
						// The check runs against the registered combatant on each reported change,
						// so the machine can start again on every change while the conditions stay
						// true.
						if (this.condition.Check(this.registeredCombatant))
						{
							notify();
						}
					};
				}
				
				condition.RegisterStatusChanges(this.registeredCombatant, this.changed);
			}
		}
		
		public override void Unregister(GameObject machineObject, Notify notify)
		{
			if (this.registeredCombatant != null && this.changed != null)
			{
				this.condition.UnregisterStatusChanges(this.registeredCombatant, this.changed);
			}
			
			this.changed = null;
			this.registeredCombatant = null;
		}
		//! @endcond
	}
}
