using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Defaults to Yes, unlike most conditions here, so a freshly added one needs an enabled
	/// passive ability.
	/// </summary>
	[EditorSettingInfo("Passive Ability State", "Checks if the HUD user is a passive ability that is enabled.")]
	public class PassiveAbilityStateHUDCondition : BaseHUDCondition
	{
		/// <summary>
		/// States if it has to be a passive ability that is enabled.
		/// </summary>
		[EditorHelp("Is Enabled", "Select if the HUD user has to be a passive ability that is enabled:\n" +
		                          "- Yes: The HUD user is a passive ability that is enabled.\n" +
		                          "- No: The HUD user is a passive ability that is disabled.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider isPassiveAbilityEnabled = Consider.Yes;

		/// <summary>
		/// ToString function.
		/// </summary>
		public override string ToString()
		{
			return "Passive Ability State";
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
			if (this.isPassiveAbilityEnabled == Consider.Yes)
			{
				AbilityShortcut abilityShortcut = AbilityShortcut.GetAbilityShortcut(call.User);

				return abilityShortcut != null && abilityShortcut.IsPassive && abilityShortcut.IsPassiveEnabled;
			}
			else if (Consider.No == this.isPassiveAbilityEnabled)
			{
				AbilityShortcut abilityShortcut = AbilityShortcut.GetAbilityShortcut(call.User);

				// No needs a passive ability that is disabled; active abilities and non-abilities
				// fail.
				return abilityShortcut != null && abilityShortcut.IsPassive && !abilityShortcut.IsPassiveEnabled;
			}

			return true;
		}
	}
}
