/*
 * Adds the configured amount to slot 4 of the preview's chanceBonus array, the slot this type uses
 * for escape.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Escape Chance", "Add a bonus to the combatant's escape chance.", "")]
	public class EscapeChanceBonusType : BaseBonusType 
	{
		[EditorHelp("Escape Bonus", "Bonus added to the combatant's escape chance.", "")]
		public float bonus = 0;

		public EscapeChanceBonusType()
		{}

		public override string ToString()
		{
			return "Escape "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several escape bonuses sum.
			info.chanceBonus[4] += this.bonus;
		}
	}
}
