/*
 * Starts a machine on one chosen event of a CombatantSpawner component: spawned, despawned, any
 * killed or all killed. Register first unregisters, then adds notify only to the event that
 * startType picks. Unregister removes notify from the event picked by startType as it is at the
 * time of the call. Without a spawner component neither method does anything.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Combatant Spawner", "Start the machine when a defined 'Combatant Spawner' component spawns or despawns combatants, or reports killed combatants.")]
	public class CombatantSpawnerNotifyMachineStart : BaseNotifyMachineStart
	{
		[EditorHelp("Combatant Spawner", "Select the 'Combatant Spawner' component that will be used.")]
		[EditorInfo(allowSceneObjects=true)]
		public CombatantSpawner spawnerComponent = null;
		/// <summary>
		/// Defaults to AllKilled. It decides which single spawner event notify is attached to.
		/// </summary>
		[EditorHelp("Start By", "Select by which action of the spawner the machine will be started:\n" +
			"- Spawned: The combatants where spawned.\n" +
			"- Despawned: The combatants where despawned.\n" +
			"- Any Killed: Any of the spawned combatants (whole group) was killed.\n" +
			"- All Killed: All spawned combatants where killed (i.e. spawned count is 0, respawns can prevent this from happening).\n" +
			"Please note that kills are only reported after a battle ended (immediately for 'Real Time Battle Area' battles).")]
		public StartType startType = StartType.AllKilled;

		//! @cond
		public CombatantSpawnerNotifyMachineStart()
		{
		}
		
		public override void Register(GameObject machineObject, Notify notify)
		{
			// Detaching first means a second Register keeps one subscription instead of two.
			this.Unregister(machineObject, notify);
			
			if (this.spawnerComponent != null)
			{
				// The four branches cover every StartType value, so each one maps to exactly one
				// spawner event.
				if (this.startType == CombatantSpawnerNotifyMachineStart.StartType.Spawned)
				{
					this.spawnerComponent.NotifySpawned += notify;
				}
				else if (StartType.Despawned == this.startType)
				{
					this.spawnerComponent.NotifyDespawned += notify;
				}
				else if (StartType.AnyKilled == this.startType)
				{
					this.spawnerComponent.NotifyAnyKilled += notify;
				}
				else if (StartType.AllKilled == this.startType)
				{
					this.spawnerComponent.NotifyAllKilled += notify;
				}
			}
		}

		/// <summary>
		/// Mirrors Register branch by branch, so a notify added for a given startType is removed
		/// from that same event.
		/// </summary>
		public override void Unregister(GameObject machineObject, Notify notify)
		{
			if (this.spawnerComponent != null)
			{
				if (this.startType == CombatantSpawnerNotifyMachineStart.StartType.Spawned)
				{
					this.spawnerComponent.NotifySpawned -= notify;
				}
				else if (StartType.Despawned == this.startType)
				{
					this.spawnerComponent.NotifyDespawned -= notify;
				}
				else if (StartType.AnyKilled == this.startType)
				{
					this.spawnerComponent.NotifyAnyKilled -= notify;
				}
				else if (StartType.AllKilled == this.startType)
				{
					this.spawnerComponent.NotifyAllKilled -= notify;
				}
			}
		}
		//! @endcond
		
		public enum StartType
		{
			Spawned,
			Despawned,
			AnyKilled,
			AllKilled
		}
	}
}
