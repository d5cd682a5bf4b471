using UnityEngine;
using VeldaRia.Makinom;


namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Forwards the notify straight to the combatant's event with no wrapper and no bookkeeping.
	/// Registering twice adds it twice, and each Unregister removes one copy.
	/// </summary>
	[EditorSettingInfo("Class Level Up", "Get notified by a class level up of the combatant.")]
	public class CombatantNotifyType_ClassLevelUp : BaseCombatantNotifyType
	{
		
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
				combatant.Events.ClassLevelChangedSimple += notify;
			}
		}
		
		/// <summary>
		/// Unregisters the notify from the combatant.
		/// </summary>
		/// <param name="combatant">The combatant whose notify setting is registered.</param>
		/// <param name="notify">The target of the notify.</param>
		public override void Unregister(Combatant combatant, VeldaRia.Makinom.Notify notify)
		{
			if(combatant != null)
			{
				// Removes the same notify instance, so the caller must pass the delegate it
				// registered.
				combatant.Events.ClassLevelChangedSimple -= notify;
			}
		}
	}
}
