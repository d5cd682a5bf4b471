/*
 * A HUD condition that checks whether the HUD user is an EquipmentSlot. For Yes only, it can also
 * check whether that slot holds equipment.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Is Equipment Slot", "Checks if the HUD user is an equipment slot.")]
	public class IsEquipmentSlotHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("Is Equipment Slot", "Select if the HUD user has to be an equipment slot:\n" +
		                          "- Yes: The HUD user is an equipment slot.\n" +
		                          "- No: The HUD user isn't an equiment slot.\n" +
		                          "- Ignore: Ignores this condition.")]
		public Consider isEquipmentSlot = Consider.Ignore;
		[EditorHelp("Is Equipped", "Select if the equipment slot has to be equipped with an equipment:\n" +
		                          "- Yes: The equipment slot has to be equipped.\n" +
		                          "- No: The equipment slot has to be empty.\n" +
		                          "- Ignore: Ignores this condition.")]
		[EditorCondition("isEquipmentSlot", Consider.Yes)]
		[EditorEndCondition]
		public Consider isEquipped = Consider.Ignore;

		public IsEquipmentSlotHUDCondition()
			: base()
		{ }

		public override string ToString()
		{
			return "Is Equipment Slot";
		}

		public override bool Check(Makinom.DataCall call)
		{
			if (Consider.Yes == this.isEquipmentSlot)
			{
			    if (call.User is EquipmentSlot equipmentSlot)
				{
					if (Consider.Ignore == this.isEquipped)
					{
						return true;
					}
					else
					{
						// Compares the slot's state with the wanted one: with isEquipped set to No
						// the test becomes Equipped == false, so only empty slots pass; with Yes
						// only filled slots pass.
						return equipmentSlot.Equipped == (this.isEquipped == Consider.Yes);
					}
                }
                else
                {
                    return false;
                }
            }
			else if (Consider.No == this.isEquipmentSlot)
			{
				// No passes every user that isn't an EquipmentSlot, including a null user, since
				// is yields false for null. isEquipped plays no part here.
				return !(call.User is EquipmentSlot);
			}
			else
			{
				return true;
			}
		}
	}
}
