using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// The player is taken to be the leader of the active group, not any group member.
	/// </summary>
	[EditorSettingInfo("Is Player", "Checks if the HUD user is the player (requires a combatant).")]
	public class IsPlayerHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// States if it has to be the player.
		/// </summary>
		[EditorHelp("Is Player", "Select the required player state:\n" +
		                         "- Yes: The HUD user is the player.\n" +
		                         "- No: The HUD user is not the player.\n" +
		                         "- Ignore: Ignores this condition.")]
		public Consider isPlayer = Consider.Ignore;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Is Player";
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
			if (this.isPlayer == Consider.Yes) {
				Combatant combatant = call.User.ToCombatant();

				// Compared by reference against the current leader, so it follows leader swaps.
				return combatant != null && ORK.Game.ActiveGroup.Leader == combatant;
			} else if (Consider.No == this.isPlayer)
			{
				Combatant combatant = call.User.ToCombatant();

				// No still needs a combatant; a non-combatant user fails both Yes and No.
				return combatant != null && ORK.Game.ActiveGroup.Leader != combatant;
			}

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
			// The player handler change event is what triggers a recheck when the leader changes.
			ORK.Game.PlayerHandler.ChangedSimple += notify;
		}
		/// <summary>
		/// Unregisters the notify callback of this HUD condition.
		/// </summary>
		/// <param name="call">The call making the check.</param>
		/// <param name="notify">The notify callback.</param>
		public override void Unregister(DataCall call, Notify notify)
		{
			ORK.Game.PlayerHandler.ChangedSimple -= notify;
		}
	}
}
