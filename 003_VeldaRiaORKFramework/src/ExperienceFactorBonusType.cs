/*
 * Adds the configured amount to slot 13 of the preview's chanceBonus array, the slot this type
 * uses for the experience factor.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Experience Factor", "Add a bonus to the combatant's experience factor.", "")]
	public class ExperienceFactorBonusType : BaseBonusType 
	{
		[EditorHelp("Experience Factor Bonus", "Bonus added to the combatant's experience factor.\n" +
		                                       "The experience factor is used to multiply the experience a combatant gains through battle.\n" +
		                                       "E.g. an experience factor of 1 means default experience gain, while a factor of 2 will double the experience gain.", "")]
		public float bonus = 0;

		public ExperienceFactorBonusType()
		{}

		public override string ToString()
		{
			return "Experience factor "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// Although the target is a factor, bonuses add here rather than multiply: two bonuses
			// of 0.5 raise the slot by 1.0, and a bonus of 0 changes nothing.
			info.chanceBonus[13] += this.bonus;
		}
	}
}
