using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Hit chance random bonus type.
	/// </summary>
	[EditorSettingInfo("Hit Chance", "Add a random bonus to a combatant's hit chance.", "")]
	public class HitChanceRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The hit chance bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.HitChanceRandomBonusType"/> class.
		/// </summary>
		public HitChanceRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Hit "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 0 of the chance bonus array holds the hit chance; repeated bonuses
				// accumulate.
				instance.chanceBonus[0] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
