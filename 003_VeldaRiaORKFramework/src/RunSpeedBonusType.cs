/*
 * Adds the configured amount to slot 6 of the preview's chanceBonus array, the slot this type uses
 * for run speed.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Run Speed", "Add a bonus to the combatant's run speed.", "")]
	public class RunSpeedBonusType : BaseBonusType 
	{
		[EditorHelp("Run Speed Bonus", "Bonus added to the run speed of the combatant.", "")]
		public float bonus = 0;

		public RunSpeedBonusType()
		{}

		public override string ToString()
		{
			return "Run speed "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several run speed bonuses sum.
			info.chanceBonus[6] += this.bonus;
		}
	}
}
