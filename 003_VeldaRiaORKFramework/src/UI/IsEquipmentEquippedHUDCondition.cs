/*
 * A HUD condition that resolves the HUD user to an equip shortcut and tests whether that shortcut
 * is equipped on a combatant. Users that don't resolve to an equip shortcut fail both Yes and No.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Is Equipment Equipped", "Checks if the HUD user is an equipment that is currently equipped by a combatant.")]
	public class IsEquipmentEquippedHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Is Equipped", "Select if the HUD user has to be an equipment that is currently equipped by a combatant:\n" +
		                          "- Yes: The HUD user is an equipment that is equipped.\n" +
		                          "- No: The HUD user is an equipment that isn't equipped.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider isEquipped = Consider.Ignore;

		public IsEquipmentEquippedHUDCondition()
			: base()
		{}

		public override string ToString()
		{
			return "Is Equipment Equipped";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.isEquipped)
			{
			    // A non-null EquippedOn counts as equipped.
			    var equipShortcut = EquipShortcut.GetEquipShortcut(call.User);
				if (equipShortcut != null)
				{
					return equipShortcut.EquippedOn != null;
                }

				return false;
            }
			else if (Consider.No == this.isEquipped)
			{
                // No also needs an equip shortcut, so non-equipment users return false here
                // instead of passing.
                var equipShortcut = EquipShortcut.GetEquipShortcut(call.User);
				if (equipShortcut != null)
				{
					return equipShortcut.EquippedOn == null;
				}

				return false;
			}
			else
			{
				return true;
			}
		}
	}
}
