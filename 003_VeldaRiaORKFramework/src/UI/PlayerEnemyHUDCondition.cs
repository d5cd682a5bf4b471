using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Enemy state is judged against the active group leader.
	/// </summary>
	[EditorSettingInfo("Player Enemy", "Checks if the HUD user is an enemy of the player (requires a combatant).")]
	public class PlayerEnemyHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// States if it has to be an enemy of the player.
		/// </summary>
		[EditorHelp("Is Player Enemy", "Select the required player enemy state:\n" +
		                               "- Yes: The HUD user is an enemy of the player.\n" +
		                               "- No: The HUD user is an ally of the player (or player group member).\n" +
		                               "- Ignore: Ignores this condition.")]
		public Consider isPlayerEnemy = Consider.Ignore;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Player Enemy";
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
				
				return combatant != null && combatant.IsEnemy(ORK.Game.ActiveGroup.Leader);
			}
			else if (Consider.No == this.isPlayerEnemy)
			{
				Combatant combatant = call.User.ToCombatant();
				
				// No counts any combatant that isn't an enemy of the leader, the leader included.
				return combatant != null && !combatant.IsEnemy(ORK.Game.ActiveGroup.Leader);
			}

			return true;
		}
	}
}
