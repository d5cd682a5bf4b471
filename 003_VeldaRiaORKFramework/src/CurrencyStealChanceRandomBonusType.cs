using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Currency steal chance random bonus type.
	/// </summary>
	[EditorSettingInfo("Currency Steal Chance", "Add a random bonus to a combatant's currency steal chance.", "")]
	public class CurrencyStealChanceRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The currency steal chance bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CurrencyStealChanceRandomBonusType"/> class.
		/// </summary>
		public CurrencyStealChanceRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Currency steal "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies; otherwise the base chance roll
			// decides.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 9 of the chance bonus array holds the currency steal chance; several
				// bonuses sum there.
				instance.chanceBonus[9] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
