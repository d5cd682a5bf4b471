using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Yes and No both fail for a non-combatant.
	/// </summary>
	[EditorSettingInfo("Is In Bestiary", "Checks if the HUD user is added to the bestiary (requires a combatant).\n" +
	                                     "Bestiary is only used for enemies of the player.")]
	public class IsInBestiaryHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// States if it has to be in the bestiary.
		/// </summary>
		[EditorHelp("Is In Bestiary", "Select the required bestiary state:\n" +
		                              "- Yes: The HUD user is in the bestiary.\n" +
		                              "- No: The HUD user is not in the bestiary.\n" +
		                              "- Ignore: Ignores this condition.")]
		public Consider isPlayerEnemy = Consider.Ignore;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Is In Bestiary";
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
					// Having a bestiary object is what counts as being in the bestiary.
					return combatant.Bestiary != null;
				}
				return false;
			}
			else if (Consider.No == this.isPlayerEnemy)
			{
				Combatant combatant = call.User.ToCombatant();
				
				if (combatant != null)
				{
					return combatant.Bestiary == null;
				}
				return false;
			}
			
			// Reached only for Ignore.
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
			// Rechecks on every bestiary change so adding an entry updates the element.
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
