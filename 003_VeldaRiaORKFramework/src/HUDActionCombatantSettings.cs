using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The HUD action's combatant settings.
	/// </summary>
	public class HUDActionCombatantSettings : BaseData
	{
		[EditorHelp("Combatant", "Select which combatant will be used:" +
		            "\n- User: The action's user." +
		            "\n- Target: The action's target.", "")]
		public HUDActionCombatantType type = HUDActionCombatantType.User;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.HUDActionCombatantSettings"/> class.
		/// </summary>
		public HUDActionCombatantSettings()
		{

		}

		/// <summary>
		/// Gets the combatant from the action.
		/// </summary>
		/// <returns>The combatant.</returns>
		/// <param name="action">The action.</param>
		public virtual Combatant GetCombatant(BaseAction action)
		{
			if(this.type == HUDActionCombatantType.User)
			{
				return action.User;
			}
			else if(HUDActionCombatantType.Target == this.type)
			{
				// Returns the first non-null target in list order. If there are no targets, or all
				// of them are null, the method falls through and returns null.
				if(action.target != null)
				{
					for(int c = 0; c < action.target.Count; c++)
					{
						if(action.target[c] != null)
						{
							return action.target[c];
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Registers the notify method to the action.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="notify">The notify method.</param>
		public virtual void Register(BaseAction action, Notify notify)
		{
			// Only the Target mode listens for target changes, because the user of an action does
			// not change; Unregister must check the same condition, or the handlers would not be
			// removed in pairs.
			if(HUDActionCombatantType.Target == this.type)
			{
				action.TargetsChanged += notify;
			}
		}
		
		/// <summary>
		/// Unregisters the notify method from the action.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="notify">The notify method.</param>
		public virtual void Unregister(BaseAction action, Notify notify)
		{
			if(HUDActionCombatantType.Target == this.type)
			{
				action.TargetsChanged -= notify;
			}
		}
	}
}
