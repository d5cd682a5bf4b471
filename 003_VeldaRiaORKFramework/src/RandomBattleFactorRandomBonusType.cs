using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Random battle factor random bonus type.
	/// </summary>
	[EditorSettingInfo("Random Battle Factor", "Add a random bonus to the random battle factor (player group only).", "")]
	public class RandomBattleFactorRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The random battle factor bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.RandomBattleFactorRandomBonusType"/> class.
		/// </summary>
		public RandomBattleFactorRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Random battle factor "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 12 of the chance bonus array holds the random battle factor; the editor
				// text limits it to the player group.
				instance.chanceBonus[12] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
