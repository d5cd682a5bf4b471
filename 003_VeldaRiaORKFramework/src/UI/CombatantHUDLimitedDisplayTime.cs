using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant HUD limited display time.
	/// </summary>
	public class CombatantHUDLimitedDisplayTime : BaseData
	{
		/// <summary>
		/// Each entry registers the same notify callback on the combatant. An empty array registers
		/// nothing.
		/// </summary>
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorArray("Add Status Change Notification", "Adds a status change that will notify this HUD.", "", "Remove", "Removes this status change notification.", "",
			isCopy = true, isMove = true,
			foldout = true, 
			foldoutText = new string[]{"Status Change Notification",
				"Define the status change that'll notify this HUD and displays it (if the other display conditions are valid).", ""})]
        /// <summary>
        /// Notify types.
        /// </summary>
		public CombatantNotifyType[] notifyBy;		
		
		[EditorHelp("Use Limited Time Display", 
				"Only display the HUD for a defined time after getting notified by a status change of the combatant.\n" +
				"The other display conditions are still used to determine if the HUD will be displayed.")]
        /// <summary>
        /// The use limited time display.
        /// </summary>
		public bool useLimitedTimeDisplay = false;
		/// <summary>
		/// The editor keeps this at 0 or above.
		/// </summary>
		[EditorHelp("Display Time (s)", "The time in seconds the HUD will be displayed after getting notified of a defined status change.\n" +
				"Additional status change notifications will reset the display time.")]
		[EditorLimit(0f)]
		[EditorCondition("useLimitedTimeDisplay", true)]
        /// <summary>
        /// The display time.
        /// </summary>
		public float displayTime = 5.0f;


		/// <summary>
		/// Register the specified combatant and notify.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notify.</param>
		public virtual void Register(Combatant combatant, Notify notify)
		{
			// Every notify type in the array receives the same combatant and callback.
			for(int n = 0; n < this.notifyBy.Length; n++)
			{
				this.notifyBy[n].settings.Register(combatant, notify);
			}
		}
		/// <summary>
		/// Unregister the specified combatant and notify.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="notify">Notify.</param>
		public virtual void Unregister(Combatant combatant, Notify notify)
		{
			// Needs the same combatant and callback that were passed to Register. Otherwise the
			// registrations made there are not undone.
			for(int n = 0; n < this.notifyBy.Length; n++)
			{
				this.notifyBy[n].settings.Unregister(combatant, notify);
			}
		}
	}
}
