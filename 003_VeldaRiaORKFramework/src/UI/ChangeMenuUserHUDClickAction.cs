using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Change menu user HUD click action.
	/// </summary>
	[EditorSettingInfo("Change Menu User", "Changes the menu user to the HUD's user (if it's a combatant).")]
	public class ChangeMenuUserHUDClickAction : BaseHUDClickAction
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		[EditorHelp("Player Only", "Only changes the menu screen user if the HUD user is a player controlled combatant.")]
		/// <summary>Player combatants only?</summary>
		public bool playerOnly = true;

		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.ChangeMenuUserHUDClickAction"/> class.
		/// </summary>
		public ChangeMenuUserHUDClickAction()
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
			// Only combatant users qualify; any other HUD user makes the click return false.
			var combatant = call.User.ToCombatant();
			
			if (combatant != null
			    && (!this.playerOnly || combatant.IsPlayerControlled())
			    && (ORK.Menu.AnyMenu || ORK.Menu.AnyShop))
			{
				ORK.Menu.ChangeUser(combatant, true, true);
				// Returning true marks the click as handled.
				return true;
			}
			return false;
		}
	}
}
