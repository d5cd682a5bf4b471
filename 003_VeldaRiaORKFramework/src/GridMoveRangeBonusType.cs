/*
 * Adds the configured amount to slot 14 of the preview's chanceBonus array, the slot this type
 * uses for grid move range.
 */
namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Grid Move Range", "Add a bonus to the combatant's grid move range.", "")]
	public class GridMoveRangeBonusType : BaseBonusType 
	{
		[EditorHelp("Grid Move Range Bonus", "Bonus added to the combatant's grid move range.\n" +
		                                    "The grid move range defines how far a combatant can move when using the move command in grid battles.", "")]
		public float bonus = 0;

		public GridMoveRangeBonusType()
		{}

		public override string ToString()
		{
			return "Grid move range "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			// The value is a float and is added as it is, with no rounding to whole cells; several
			// bonuses sum, e.g. 1 and 0.5 give 1.5.
			info.chanceBonus[14] += this.bonus;
		}
	}
}
