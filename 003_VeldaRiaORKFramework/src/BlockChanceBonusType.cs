/*
 * Adds the configured amount to slot 3 of the preview's chanceBonus array, the slot this type uses
 * for block.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Block Chance", "Add a bonus to the combatant's block chance.", "")]
	public class BlockChanceBonusType : BaseBonusType 
	{
		[EditorHelp("Block Bonus", "Bonus added to the combatant's block chance.", "")]
		public float bonus = 0;

		public BlockChanceBonusType()
		{}

		public override string ToString()
		{
			return "Block "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// An unconditional add: 0 changes nothing, and several block bonuses sum.
			info.chanceBonus[3] += this.bonus;
		}
	}
}
