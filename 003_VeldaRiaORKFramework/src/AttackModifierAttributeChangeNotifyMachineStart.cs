/*
 * Starts a machine when an attack modifier attribute value of a combatant goes up or down.
 * Register gets the combatant from combatantSource and builds one filtering handler. It attaches
 * that handler to the Changed event of every attack modifier in the combatant's status, or only to
 * the selected attribute's modifier. Unregister removes the handler from the same events and
 * clears both handler and combatant, so the next Register builds a new handler around its own
 * notify.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Attack Modifier Attribute Change", "Start the machine when a combatant's attack modifier attribute value changes.")]
	public class AttackModifierAttributeChangeNotifyMachineStart : BaseNotifyMachineStart
	{
		[EditorCondition("any", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AttackModifierAttributeSelection attribute;

		protected NotifyCombatantInt2Float changed = null;
		protected Combatant registeredCombatant = null;

		public NotifyMachineStartCombatantSource combatantSource = new NotifyMachineStartCombatantSource();
		[EditorHelp("Any Attack Modifier", "Starts when any of the combatant's attack modifier attribute values changes.")]
		[EditorSeparator]
		public bool any = true;
		[EditorHelp("Positive Changes", "Positive changes (increasing the value) to the status value will start the machine.")]
		[EditorSeparator]
		public bool positiveChanges = true;
		[EditorHelp("Negative Changes", "Negative changes (decreasing the value) to the status value will start the machine.")]
		public bool negativeChanges = true;

		//! @cond
		public AttackModifierAttributeChangeNotifyMachineStart()
		{
		}

		public override void Register(GameObject machineObject, Notify notify)
		{
			// Drops an earlier subscription first, so calling Register twice doesn't leave the
			// handler on the old combatant's events.
			if (this.registeredCombatant != null)
			{
				this.Unregister(machineObject, notify);
			}
			
			this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
			if (this.registeredCombatant != null)
			{
				if (this.changed == null)
				{
					this.changed = delegate(Combatant c, int id, int id2, float change)
					{
						// id2 is compared with the selected attribute index, and with any set
						// every attribute passes. A change of exactly zero never notifies: a
						// change of 1.5 needs positiveChanges, and a change of -2 needs
						// negativeChanges.
						if (this.any || this.attribute.index == id2)
						{
							if ((this.positiveChanges && change > 0) || (this.negativeChanges && change < 0))
							{
								notify();
							}
						}
					};
				}
				
				if (this.any)
				{
					for (int i = 0; i < ORK.AttackModifiers.Count; ++i)
					{
						this.registeredCombatant.Status.GetAttackModifier(i).Changed
							+= this.changed;
					}
				}
				else
				{
					AttackModifierValues modifier = this.attribute.GetModifier(this.registeredCombatant);
					if (modifier != null)
					{
						modifier.Changed += this.changed;
					}
				}
			}
		}

		public override void Unregister(GameObject machineObject, Notify notify)
		{
			// The events to leave are found again from the current any and attribute values, so
			// these are expected to match the ones used in Register.
			if (this.registeredCombatant != null && this.changed != null)
			{
				if (this.any)
				{
					for (int i = 0; i < ORK.AttackModifiers.Count; ++i)
					{
						this.registeredCombatant.Status.GetAttackModifier(i).Changed
							-= this.changed;
					}
				}
				else
				{
					AttackModifierValues modifier = this.attribute.GetModifier(this.registeredCombatant);
					if (modifier != null)
					{
						modifier.Changed -= this.changed;
					}
				}
			}
			
			this.changed = null;
			this.registeredCombatant = null;
		}
		//! @endcond
	}
}
