using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Yes and No both need a combatant; only Ignore passes without one.
	/// </summary>
	[EditorSettingInfo("Is Bestiary Complete", "Checks if the HUD user's bestiary entry is complete (requires a combatant).\n" +
	                                           "Bestiary is only used for enemies of the player.")]
	public class IsBestiaryCompleteHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// States if the bestiary entry has to be complete.
		/// </summary>
		[EditorHelp("Is Bestiary Complete", "Select the required bestiary state:\n" +
		                                   "- Yes: The HUD user's bestiary entry is complete.\n" +
		                                   "- No: The HUD user's bestiary entry isn't complete (also valid for not in the bestiary).\n" +
		                                   "- Ignore: Ignores this condition.")]
		public Consider isPlayerEnemy = Consider.Ignore;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Is Bestiary Complete";
		}
		/// <summary>
		/// Checks the HUD condition.
		/// Called at the time required for a check on the HUD condition.
		/// Might not be called if <see cref="BaseHUDCondition.Register"/> was used to call another function.
		/// </summary>
		/// <param name="call">
		/// The call making the check.
		/// It can be changed later on to send the HUD item to be checked to the action as an item.
		/// </param>
		/// <returns>Returns if this HUD condition is valid.</returns>
		public override bool Check(DataCall call)
		{
			if (this.isPlayerEnemy == Consider.Yes)
			{
				Combatant combatant = call.User.ToCombatant();

				if (combatant != null)
				{
					// A combatant with no bestiary entry counts as incomplete.
					return combatant.Bestiary != null && combatant.Bestiary.IsComplete;
				}
				return false;
			}
			else if (Consider.No == this.isPlayerEnemy)
			{
				Combatant combatant = call.User.ToCombatant();

				if (combatant != null)
				{
					// No passes for a missing entry as well as an incomplete one, but still fails
					// for a non-combatant.
					return combatant.Bestiary == null || !combatant.Bestiary.IsComplete;
				}
				return false;
			}
			
			// Ignore passes for any HUD user, combatant or not.
			return true;
		}

		/// <summary>
		/// Registers anything needed to this HUD condition for the live update.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		/// <param name="unregisterHandlers">The unregister handlers to store unregister functions.</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Any bestiary change triggers a recheck, since entries can be added or completed
			// during play.
			ORK.Game.Bestiary.Changed += notify;
		}
		/// <summary>
		/// Unregisters the notify callback of this HUD condition.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			ORK.Game.Bestiary.Changed -= notify;
		}
	}
}
