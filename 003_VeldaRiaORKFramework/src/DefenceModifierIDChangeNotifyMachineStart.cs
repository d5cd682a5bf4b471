/*
 * Starts a machine when a defence modifier ID of a combatant changes. Register gets the combatant
 * and attaches notify directly to the SimpleChanged event of every defence modifier ID in its
 * status, or only to the one for the selected asset. There is no direction filter, so each
 * reported change notifies. Unregister detaches notify the same way and forgets the combatant.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Defence Modifier ID Change", "Start the machine when a combatant's defence modifier ID changes.")]
	public class DefenceModifierIDChangeNotifyMachineStart : BaseNotifyMachineStart
	{
		[EditorHelp("Defence Modifier", "Select the defence modifier that will be used.", "")]
		[EditorCondition("any", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<DefenceModifierAsset> modifier;

		protected Combatant registeredCombatant = null;

		public NotifyMachineStartCombatantSource combatantSource = new NotifyMachineStartCombatantSource();
		[EditorHelp("Any Defence Modifier", "Starts when any of the combatant's defence modifiers changes.")]
		[EditorSeparator]
		public bool any = true;

		//! @cond
		public DefenceModifierIDChangeNotifyMachineStart()
		{
		}

		public override void Register(GameObject machineObject, Notify notify)
		{
			// Unregister runs only while a combatant is still held, so notify leaves the earlier
			// combatant before a new one is looked up.
			if (this.registeredCombatant != null)
			{
				this.Unregister(machineObject, notify);
			}
			
			this.registeredCombatant = this.combatantSource.GetCombatant(machineObject);
			if (this.registeredCombatant != null)
			{
				if (this.any)
				{
					for (int i = 0; i < ORK.DefenceModifiers.Count; ++i)
					{
						this.registeredCombatant.Status.GetDefenceModifierID(i).SimpleChanged += notify;
					}
				} else if (this.modifier.StoredAsset != null)
				{
					this.registeredCombatant.Status.GetDefenceModifierID(this.modifier.StoredAsset.Settings).SimpleChanged += notify;
				}
			}
		}
			
		public override void Unregister(GameObject machineObject, Notify notify)
		{
			if (this.registeredCombatant != null)
			{
				if (this.any) {
					for (int i = 0; i < ORK.DefenceModifiers.Count; ++i)
					{
						this.registeredCombatant.Status.GetDefenceModifierID(i).SimpleChanged -= notify;
					}
				} else if (this.modifier.StoredAsset != null)
				{
					this.registeredCombatant.Status.GetDefenceModifierID(this.modifier.StoredAsset.Settings).SimpleChanged -= notify;
				}
			}
			
			this.registeredCombatant = null;
		}
		//! @endcond
	}
}
