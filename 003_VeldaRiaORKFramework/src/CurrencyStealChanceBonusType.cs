/*
 * Adds the configured amount to slot 9 of the preview's chanceBonus array, the slot this type uses
 * for currency steal chance.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Currency Steal Chance", "Add a bonus to the combatant's currency steal chance.", "")]
	public class CurrencyStealChanceBonusType : BaseBonusType 
	{
		[EditorHelp("Currency Steal Bonus", "Bonus added to the combatant's currency steal chance.", "")]
		public float bonus = 0;

		public CurrencyStealChanceBonusType()
		{}

		public override string ToString()
		{
			return "Currency steal "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several currency steal bonuses sum.
			info.chanceBonus[9] += this.bonus;
		}
	}
}
