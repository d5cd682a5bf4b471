using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Ability use count HUD condition.
	/// </summary>
	[EditorSettingInfo("Ability Use Count", "Checks if the HUD user is an ability with use count.")]
	public class AbilityUseCountHUDCondition : BaseHUDCondition
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		[EditorHelp("Has Ability Use Count", "Select if the HUD user has to be an ability that uses use count:\n- Yes: The HUD user is an ability using use count.\n- No: The HUD user isn't an ability using use count.\n- Ignore: Ignores this condition.", "")]
		/// <summary>Status of has use count.</summary>
		public Consider hasAbilityUseCount = Consider.Ignore;
		
		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.AbilityUseCountHUDCondition"/> class.
		/// </summary>
		public AbilityUseCountHUDCondition()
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
			return "Ability Use Count";
		}
		
		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <param name="call">Call.</param>
		public override bool Check(DataCall call)
		{
			// Yes needs an ability shortcut that has a use count; No passes for non-abilities too;
			// Ignore always passes.
			if (this.hasAbilityUseCount == Consider.Yes)
			{
				// Returns null when the user holds no ability, which fails Yes and passes No.
				var shortcut = AbilityShortcut.GetAbilityShortcut(call.User);
				return (shortcut != null
				        && shortcut.HasUseCount);
			}
			else if (Consider.No == this.hasAbilityUseCount)
			{
				var shortcut = AbilityShortcut.GetAbilityShortcut(call.User);
				return (shortcut == null
				        || !shortcut.HasUseCount);
			}
			return true;
		}
	}
}
