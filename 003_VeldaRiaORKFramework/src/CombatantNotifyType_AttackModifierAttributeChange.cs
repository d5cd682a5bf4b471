using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework
{

	/// <summary>
	/// Wraps the plain notify in a filter delegate per combatant, so the exact delegate instance
	/// can be found again and removed from every modifier event it was added to.
	/// </summary>
	[EditorSettingInfo("Attack Modifier Attribute Change", "Get notified by attack modifier attribute value changes of the combatant.")]
	public class CombatantNotifyType_AttackModifierAttributeChange : BaseCombatantNotifyType
	{
		
		//--------------------------------------------------
		// variables
		//--------------------------------------------------
		
		/// <summary>The list of registered notify. In order to prevent double registering.</summary>
		protected Dictionary<Combatant, NotifyCombatantInt2Float> changed;
		
		/// <summary>If true, will notify for any attribute value of the attack modifier.</summary>
		[EditorHelp("Any Attack Modifier", "Notifies of any attack modifier attribute value's change.\nIf disabled, only notifies for a defined attack modifier attribute value's change.")]
		public bool any = true;
		
		/// <summary>The attack modifier attribute of an attack modifier.</summary>
		[EditorCondition("any", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AttackModifierAttributeSelection attribute;
		
		/// <summary>Enable to notify on positive changes.</summary>
		[EditorHelp("Positive Changes", "Positive changes (increasing the value) to the attribute will notify.")]
		[EditorSeparator()]
		public bool positiveChanges = true;
		
		/// <summary>Enable to notify on negative changes.</summary>
		[EditorHelp("Negative Changes", "Negative changes (decreasing the value) to the attribute will notify.")]
		public bool negativeChanges = true;
		
		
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
					this.changed = new Dictionary<Combatant, NotifyCombatantInt2Float>();
				}
				else if(this.changed.ContainsKey(combatant) == true)
				{
					// Registering the same combatant twice first removes the old wrapper, so at
					// most one filter delegate per combatant stays subscribed.
					this.Unregister(combatant, notify);
				}
				NotifyCombatantInt2Float changed = delegate(Combatant c, int id, int id2, float change)
				{
					// A change of exactly 0 never notifies, even with both directions enabled. The
					// attribute index is only compared when any is false.
					if((this.any == true || this.attribute.index == id2) &&
						((this.positiveChanges == true && change > 0.0f) || (this.negativeChanges == true && change < 0.0f)))
					{
						notify();
					}
				};
				this.changed.Add(combatant, changed);
				// Unregister reads any again to choose which events to leave. Changing any between
				// Register and Unregister can leave the delegate subscribed.
				if(this.any == true)
				{
					// Subscribes to every attack modifier defined in ORK.AttackModifiers. With 3
					// defined modifiers, the one delegate is added three times, once per modifier.
					for(int i = 0; i < ORK.AttackModifiers.Count; i++)
					{
						combatant.Status.GetAttackModifier(i).Changed += changed;
					}
				}
				else
				{
					AttackModifierValues modifier = this.attribute.GetModifier(combatant);
					// A selection that resolves to no modifier for this combatant subscribes
					// nothing, but the dictionary entry is kept.
					if(modifier != null)
					{
						modifier.Changed += changed;
					}
				}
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
				NotifyCombatantInt2Float changed = null;
				if(this.changed.TryGetValue(combatant, out changed) == true)
				{
					// The entry is removed before unsubscribing, so a later Register starts a
					// fresh wrapper.
					this.changed.Remove(combatant);
					if(this.any == true)
					{
						for(int i = 0; i < ORK.AttackModifiers.Count; i++)
						{
							combatant.Status.GetAttackModifier(i).Changed -= changed;
						}
					}
					else
					{
						AttackModifierValues modifier = this.attribute.GetModifier(combatant);
						if(modifier != null)
						{
							modifier.Changed -= changed;
						}
					}
				}
			}
		}
	}
}
