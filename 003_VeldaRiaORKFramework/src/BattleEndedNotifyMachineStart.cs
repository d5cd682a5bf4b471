/*
 * Starts a machine when a battle ends, either on the chosen Battle component or, with any set, on
 * every battle through the static global event.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Battle Ended", "Start the machine when a defined or any 'Battle'component's battle was finished (after battle end schematic).")]
	public class BattleEndedNotifyMachineStart : BaseNotifyMachineStart
	{
		[EditorHelp("Battle", "Select the 'Battle' component that will be used.")]
		[EditorInfo(allowSceneObjects=true)]
		[EditorCondition("any", false)]
		[EditorEndCondition]
		[EditorDefaultValue(null)]
		public BattleComponent battleComponent = null;
		[EditorHelp("Any Battle", "Any starting battle will start the machine.\n" +
			"If disabled, only a battle started by a defined 'Battle' component will start the machine.")]
		public bool any = false;

		//! @cond
		public BattleEndedNotifyMachineStart()
		{
		}
		
		public override void Register(UnityEngine.GameObject machineObject, Notify notify)
		{
			// Removing notify before adding it keeps a repeated Register from subscribing the same
			// delegate twice.
			this.Unregister(machineObject, notify);
			
			if (this.any)
			{
				BattleComponent.GlobalNotifyBattleEnded += notify;
			}
			else if (this.battleComponent != null)
			{
				this.battleComponent.NotifyBattleEnded += notify;
			}
		}

		public override void Unregister(UnityEngine.GameObject machineObject, Notify notify)
		{
			// Picks the event to leave from the current value of any, the same test Register uses.
			if (this.any)
			{
				BattleComponent.GlobalNotifyBattleEnded -= notify;
			}
			else if (this.battleComponent != null)
			{
				this.battleComponent.NotifyBattleEnded -= notify;
			}
		}
		//! @endcond
	}
}
