/*
 * Adds the configured amount to slot 0 of the preview's chanceBonus array, the slot this type uses
 * for hit chance.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Hit Chance", "Add a bonus to the combatant's hit chance.", "")]
	public class HitChanceBonusType : BaseBonusType 
	{
		[EditorHelp("Hit Bonus", "Bonus added to the combatant's hit chance.", "")]
		public float bonus = 0;

		public HitChanceBonusType()
		{}

		public override string ToString()
		{
			return "Hit "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several hit bonuses sum.
			info.chanceBonus[0] += this.bonus;
		}
	}
}
