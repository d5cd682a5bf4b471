using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Select target HUD click action.
	/// </summary>
	[EditorSettingInfo("Select Target", "Selects the HUD's user as a target in battle (like clicking on a combatant's game object).\nOnly used if the HUD's user is a combatant.")]
	public class SelectTargetHUDClickAction : BaseHUDClickAction
	{
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.SelectTargetHUDClickAction"/> class.
		/// </summary>
		public SelectTargetHUDClickAction()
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
			// Handling is left to the battle system; false means it did not accept the combatant
			// as a target.
			var combatant = call.User.ToCombatant();
			
			if (combatant != null
			    && ORK.Battle.CombatantClicked(combatant))
			{
				return true;
			}
			return false;
		}
	}
}
