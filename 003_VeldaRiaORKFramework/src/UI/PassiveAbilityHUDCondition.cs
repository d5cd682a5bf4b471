using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Passive ability HUD condition.
	/// </summary>
	[EditorSettingInfo("Passive Ability", "Checks if the HUD user is a passive ability.")]
	public class PassiveAbilityHUDCondition : BaseHUDCondition
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		[EditorHelp("Is Passive Ability", "Select if the HUD user has to be a passive ability:\n- Yes: The HUD user is a passive ability.\n- No: The HUD user isn't a passive ability.\n- Ignore: Ignores this condition.", "")]
		/// <summary>Status of is passive ability.</summary>
		public Consider isPassiveAbility = Consider.Yes;
		
		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.PassiveAbilityHUDCondition"/> class.
		/// </summary>
		public PassiveAbilityHUDCondition()
		{
		}
		
		
		//--------------------------------------------------
		// SET / GET
		//--------------------------------------------------
		
		
		//--------------------------------------------------
		// CLASS MEHTODS
		//--------------------------------------------------
		/// <summary>
		/// To string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return "Passive Ability";
		}

		
		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <param name="call">Call.</param>
		public override bool Check(DataCall call)
		{		
			// Yes needs a passive ability; No passes for users that are not abilities; Ignore
			// always passes.
			if (this.isPassiveAbility == Consider.Yes)
			{
				// Returns null when the user holds no ability.
				var shortcut = AbilityShortcut.GetAbilityShortcut(call.User);
				return (shortcut != null
				        && shortcut.IsPassive);
			}
			else if (Consider.No == this.isPassiveAbility)
			{
				var shortcut = AbilityShortcut.GetAbilityShortcut(call.User);
				return (shortcut == null
				        || !shortcut.IsPassive);
			}
			return true;
		}
	}
}
