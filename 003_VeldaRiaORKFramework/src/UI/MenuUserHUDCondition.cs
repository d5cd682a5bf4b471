using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Both Yes and No need a combatant; a non-combatant fails either way.
	/// </summary>
	[EditorSettingInfo("Menu User", "Checks if the HUD user is a combatant and user of an open menu screen (requires a combatant).")]
	public class MenuUserHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// States if it has to be a menu user.
		/// </summary>
		[EditorHelp("Is Menu User", "Select the required menu user state:\n" +
		                            "- Yes: The HUD user is the user of an open menu screen.\n" +
		                            "- No: The HUD user isn't the user of an open menu screen.\n" +
		                            "- Ignore: Ignores this condition.")]
		public Consider isMenuUser = Consider.Ignore;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Menu User";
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
			if (this.isMenuUser == Consider.Yes)
			{
				Combatant combatant = call.User.ToCombatant();
				
				// There is no live update here, so the result only changes when the HUD rechecks
				// for some other reason.
				return combatant != null && ORK.Menu.IsMenuUser(combatant);
			}
			else if (Consider.No == this.isMenuUser)
			{
				Combatant combatant = call.User.ToCombatant();

				return combatant != null && !ORK.Menu.IsMenuUser(combatant);
			}

			return true;
		}
	}
}
