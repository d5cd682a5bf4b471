/*
 * Adds the configured amount to slot 7 of the preview's chanceBonus array, the slot this type uses
 * for sprint speed.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Sprint Speed", "Add a bonus to the combatant's sprint speed.", "")]
	public class SprintSpeedBonusType : BaseBonusType 
	{
		[EditorHelp("Sprint Speed Bonus", "Bonus added to the sprint speed of the combatant.", "")]
		public float bonus = 0;

		public SprintSpeedBonusType()
		{}

		public override string ToString()
		{
			return "Sprint speed "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several sprint speed bonuses sum.
			info.chanceBonus[7] += this.bonus;
		}
	}
}
