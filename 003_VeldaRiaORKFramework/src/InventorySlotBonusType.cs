/*
 * Adds the configured amount to slot 11 of the preview's chanceBonus array, the slot this type
 * uses for inventory slots.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Inventory Slot", "Add a bonus to the combatant's inventory slots.", "")]
	public class InventorySlotBonusType : BaseBonusType 
	{
		[EditorHelp("Inventory Slot Bonus", "Bonus added to the combatant's inventory slots.\n" +
		                                   "Inventory slots are used by inventory containers, see 'Inventory > Inventory Containers'.", "")]
		public float bonus = 0;

		public InventorySlotBonusType()
		{}

		public override string ToString()
		{
			return "Inventory slot "+this.bonus;
		}

		
		public override void GetBonus(StatusPreviewInformation info)
		{
			// The float is added unrounded, so fractional values build up across bonuses, e.g. 0.5
			// twice gives 1; a bonus of 0 changes nothing.
			info.chanceBonus[11] += this.bonus;
		}
	}
}
