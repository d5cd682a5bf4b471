using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant status HUD condition.
	/// </summary>
	[EditorSettingInfo("Combatant Status", "Check status conditions of a combatant.")]
	public class CombatantStatusHUDCondition : BaseHUDCondition
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		/// <summary>The combatant.</summary>
		public GameObjectSelection combatant = new GameObjectSelection();

		/// <summary>
		/// A missing combatant fails the check whatever the status conditions are.
		/// </summary>
		[EditorSeparator]
		/// <summary>The status conditions.</summary>
		public StatusConditionSettings statusConditions = new StatusConditionSettings();

		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.CombatantStatusHUDCondition"/> class.
		/// </summary>
		public CombatantStatusHUDCondition()
		{
		}
		
		
		//--------------------------------------------------
		// SET / GET
		//--------------------------------------------------
		
		
		//--------------------------------------------------
		// CLASS MEHTODS
		//--------------------------------------------------
		/// <summary>
		/// To string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return "Combatant Status";
		}

		
		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <param name="call">Call.</param>
		public override bool Check(DataCall call)
		{
			// The combatant is resolved again on every call, so it follows changes of the HUD
			// user.
			var c = this.combatant.GetCombatant(call);
			return c != null
				&& this.statusConditions.Check(c);
		}

		
		/// <summary>
		/// Register the specified call, notify and unregisterHandlers.
		/// </summary>
		/// <param name="call">Call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Unregister handlers.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Without a combatant nothing is registered; Unregister resolves it the same way, so
			// the pairs must match.
			var c = this.combatant.GetCombatant(call);
			
			if (c != null)
			{
				// The HUD is notified on status changes of this combatant only.
				this.statusConditions.RegisterStatusChanges(c, notify);
			}
		}

		
		/// <summary>
		/// Unregister the specified call and notify.
		/// </summary>
		/// <param name="call">Call.</param>
		/// <param name="notify">Notify.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			var c = this.combatant.GetCombatant(call);
			
			if (c != null)
			{
				this.statusConditions.UnregisterStatusChanges(c, notify);
			}
		}
	}
}
