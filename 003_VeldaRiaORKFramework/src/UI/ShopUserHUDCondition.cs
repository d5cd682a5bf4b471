using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Yes and No both need a combatant; a non-combatant fails either way.
	/// </summary>
	[EditorSettingInfo("Shop User", "Checks if the HUD user is a combatant and user of an open shop (requires a combatant).")]
	public class ShopUserHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// States if it has to be a shop user.
		/// </summary>
		[EditorHelp("Is Shop User", "Select the required shop user state:\n" +
		                            "- Yes: The HUD user is the user of an open shop.\n" +
		                            "- No: The HUD user isn't the user of an open shop.\n" +
		                            "- Ignore: Ignores this condition.")]
		public Consider isShopUser = Consider.Ignore;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Shop User";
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
			if (this.isShopUser == Consider.Yes)
			{
				Combatant combatant = call.User.ToCombatant();
				
				// Uses the open shop state, with no live update registered to follow it.
				return combatant != null && ORK.Menu.IsShopUser(combatant);
			}
			else if (Consider.No == this.isShopUser)
			{
				Combatant combatant = call.User.ToCombatant();

				return combatant != null && !ORK.Menu.IsShopUser(combatant);
			}

			return true;
		}
	}
}
