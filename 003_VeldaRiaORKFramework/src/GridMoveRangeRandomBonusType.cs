using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Grid move range random bonus type.
	/// </summary>
	[EditorSettingInfo("Grid Move Range", "Add a random bonus to a combatant's grid move range.", "")]
	public class GridMoveRangeRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The grid move range bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.GridMoveRangeRandomBonusType"/> class.
		/// </summary>
		public GridMoveRangeRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Grid move range "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 14 of the chance bonus array holds the grid move range; the value is stored
				// as a float.
				instance.chanceBonus[14] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
