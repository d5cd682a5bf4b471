using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Change player HUD click action.
	/// </summary>
	[EditorSettingInfo("Change Player", "Changes the player combatant (i.e. leader of the player group) to the HUD's user (only for player group members).")]
	public class ChangePlayerHUDClickAction : BaseHUDClickAction
	{
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ChangePlayerHUDClickAction"/> class.
		/// </summary>
		public ChangePlayerHUDClickAction()
		{
		}

		
		//--------------------------------------------------
		// SET / GET
		//--------------------------------------------------
		
		//--------------------------------------------------
		// CLASS MEHTODS
		//--------------------------------------------------
		/// <summary>
		/// Click the specified origin and call.
		/// </summary>
		/// <returns>The click.</returns>
		/// <param name="origin">Origin.</param>
		/// <param name="call">Call.</param>
		public override bool Click(IUIBase origin, DataCall call)
		{
			// Only player controlled combatants that are not already the active group leader can
			// become the player.
			var combatant = call.User.ToCombatant();
			
			if (combatant != null
			    && combatant.IsPlayerControlled()
			    && combatant != ORK.Game.ActiveGroup.Leader)
			{
				// Returns true only when the leader was actually changed.
				ORK.Game.PlayerHandler.SetPlayer(combatant, false);
				return true;
			}
			return false;
		}
	}
}
