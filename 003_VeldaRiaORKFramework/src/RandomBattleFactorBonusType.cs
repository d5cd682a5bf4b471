/*
 * Adds the configured amount to slot 12 of the preview's chanceBonus array, the slot this type
 * uses for the random battle factor.
 */
namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Random Battle Factor", "Add a bonus to the random battle factor (player group only).", "")]
	public class RandomBattleFactorBonusType : BaseBonusType 
	{
		[EditorHelp("Random Battle Bonus", "Bonus added to the random battle factor.\n" +
										"Only the bonus of player battle group combatants is used.\n" +
		                                "A negative bonus to reduces the chances for random battles occurring.", "")]
		public float bonus = 0;

		public RandomBattleFactorBonusType()
		{}

		public override string ToString()
		{
			return "Random battle factor "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// Adds the value no matter which group the combatant is in; negative values lower the
			// slot, e.g. -0.25 twice gives -0.5.
			info.chanceBonus[12] += this.bonus;
		}
	}
}
