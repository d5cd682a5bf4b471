using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Durability HUD condition.
	/// </summary>
	[EditorSettingInfo("Durability", "Checks if the HUD user is an equipment that uses durability.")]
	public class DurabilityHUDCondition : BaseHUDCondition
	{
		//--------------------------------------------------
		// ATTRIBUTES
		//--------------------------------------------------
		[EditorHelp("Is Equip Durability", "Select if the HUD user has to be an equipment that uses durability:\n- Yes: The HUD user is an equipment using durability.\n- No: The HUD user isn't an equipment using durability.\n- Ignore: Ignores this condition.", "")]
		/// <summary>Status of is durability.</summary>
		public Consider isEquipDurability = Consider.Yes;
		
		
		//--------------------------------------------------
		// CONSTRUCTORS & DESTRUCTORS
		//--------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.DurabilityHUDCondition"/> class.
		/// </summary>
		public DurabilityHUDCondition()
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
			return "Durability";
		}
		
		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <param name="call">Call.</param>
		public override bool Check(DataCall call)
		{
			// Yes needs an equipment shortcut with durability; No passes for non-equipment too;
			// Ignore always passes.
			if (this.isEquipDurability == Consider.Yes)
			{
				var shortcut = EquipShortcut.GetEquipShortcut(call.User);
				// A durability of -1 means the equipment does not use durability.
				return (shortcut != null
				        && shortcut.Durability != -1f);
			}
			else if (Consider.No == this.isEquipDurability)
			{
				var shortcut = EquipShortcut.GetEquipShortcut(call.User);
				return (shortcut == null
				        || shortcut.Durability == -1f);
			}
			return true;
		}
	}
}
