/*
 * Adds the configured amount to slot 1 of the preview's chanceBonus array, the slot this type uses
 * for counter attacks.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Counter Chance", "Add a bonus to the combatant's counter attack chance.", "")]
	public class CounterChanceBonusType : BaseBonusType 
	{
		[EditorHelp("Counter Bonus", "Bonus added to the combatant's counter attack chance.", "")]
		public float bonus = 0;

		public CounterChanceBonusType()
		{}

		public override string ToString()
		{
			return "Counter "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several counter bonuses sum.
			info.chanceBonus[1] += this.bonus;
		}
	}
}
