/*
 * Adds the configured amount to slot 10 of the preview's chanceBonus array, the slot this type
 * uses for item limit.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Item Limit", "Add a bonus to the combatant's item limit.", "")]
	public class ItemLimitBonusType : BaseBonusType {
		[EditorHelp("Item Limit Bonus", "Bonus added to the combatant's item limit.", "")]
		public float bonus = 0;

		public ItemLimitBonusType()
		{}

		public override string ToString()
		{
			return "Item limit "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several item limit bonuses sum.
			info.chanceBonus[10] += this.bonus;
		}
	}
}
