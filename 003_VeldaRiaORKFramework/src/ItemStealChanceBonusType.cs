/*
 * Adds the configured amount to slot 8 of the preview's chanceBonus array, the slot this type uses
 * for item steal chance.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Item Steal Chance", "Add a bonus to the combatant's item steal chance.", "")]
	public class ItemStealChanceBonusType : BaseBonusType 
	{
		[EditorHelp("Item Steal Bonus", "Bonus added to the combatant's item steal chance.", "")]
		public float bonus = 0;

		public ItemStealChanceBonusType()
		{}

		public override string ToString()
		{
			return "Item steal "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several item steal bonuses sum.
			info.chanceBonus[8] += this.bonus;
		}
	}
}
