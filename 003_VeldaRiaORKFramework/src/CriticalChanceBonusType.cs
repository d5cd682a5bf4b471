/*
 * Adds the configured amount to slot 2 of the preview's chanceBonus array, the slot this type uses
 * for critical hits.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Critical Chance", "Add a bonus to the combatant's critical hit chance.", "")]
	public class CriticalChanceBonusType : BaseBonusType 
	{
		[EditorHelp("Critical Bonus", "Bonus added to the combatant's critical hit chance.", "")]
		public float bonus = 0;

		public CriticalChanceBonusType()
		{}

		public override string ToString()
		{
			return "Critical "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several critical bonuses sum.
			info.chanceBonus[2] += this.bonus;
		}
	}
}
