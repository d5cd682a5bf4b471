using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Reuse HUD condition.
	/// </summary>
	[EditorSettingInfo("Reuse", "Checks if the HUD user is an ability/item with reuse time/turns.")]
	public class ReuseHUDCondition : BaseHUDCondition
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		[EditorHelp("Has Reuse Time/Turns", "Select if the HUD user has to be an ability or item using reuse time/turns:\n- Yes: The HUD user is an ability or item using reuse time/turns.\n- No: The HUD user isn't an ability or item using reuse time/turns.\n- Ignore: Ignores this condition.", "")]
		/// <summary>Status of has reuse.</summary>
		public Consider hasReuse = Consider.Ignore;
		
		/// <summary>
		/// Only shown and used when hasReuse is Yes.
		/// </summary>
		[EditorHelp("Is Blocked", "Reuse is currently blocked.")]
		[EditorCondition("hasReuse", Consider.Yes)]
		[EditorEndCondition]
		/// <summary>Is the reuse blocked?</summary>
		public bool isBlocked = false;
		
		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ReuseHUDCondition"/> class.
		/// </summary>
		public ReuseHUDCondition()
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
			return "Reuse";
		}
		
		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <param name="call">Call.</param>
		public override bool Check(DataCall call)
		{		
			if (this.hasReuse == Consider.Yes)
			{
				// The user may be a reuse object itself or give one through its shortcut.
				var reuse = call.User as IReuseTime;
				if (reuse == null)
				{
					reuse = call.User.ToShortcut() as IReuseTime;
				}
				// Null when the user is not a combatant; the reuse setting is then looked up with
				// a null user.
				var user = call.User.ToCombatant();
				
				// With isBlocked, a user that is not a combatant always fails, since blocking is
				// per combatant.
				return (reuse != null
				        && reuse.GetReuseTimeSetting(user) != null
				        && (!this.isBlocked
				            || (user != null && reuse.IsReuseBlocked(user))));
			}
			else if (Consider.No == this.hasReuse)
			{
				var reuse = call.User as IReuseTime;
				if (reuse == null)
				{
					reuse = call.User.ToShortcut() as IReuseTime;
				}
				
				// No passes when the user has no reuse or no reuse setting.
				return (reuse == null
				        || reuse.GetReuseTimeSetting(call.User.ToCombatant()) == null);
			}
			return true;
		}
		
		/// <summary>
		/// Register the specified call, notify and unregisterHandlers.
		/// </summary>
		/// <param name="call">Call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Unregister handlers.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Only a blocked check changes over time, so only then is the combatant's reuse event
			// watched.
			if (this.hasReuse == Consider.Yes
			    && this.isBlocked)
			{
				var c = call.User.ToCombatant();
				if (c != null)
				{
					c.Events.ReuseTimeChanged += notify;
				}
			}
		}
		/// <summary>
		/// Unregister the specified call and notify.
		/// </summary>
		/// <param name="call">Call.</param>
		/// <param name="notify">Notify.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			// Same test as Register, so only a handler that was added gets removed.
			if (this.hasReuse == Consider.Yes
			    && this.isBlocked)
			{
				var c = call.User.ToCombatant();
				if (c != null)
				{
					c.Events.ReuseTimeChanged -= notify;
				}
			}
		}
	}
}
