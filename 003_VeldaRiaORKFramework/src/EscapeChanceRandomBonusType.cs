using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Escape chance random bonus type.
	/// </summary>
	[EditorSettingInfo("Escape Chance", "Add a random bonus to a combatant's escape chance.", "")]
	public class EscapeChanceRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The escape chance bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.EscapeChanceRandomBonusType"/> class.
		/// </summary>
		public EscapeChanceRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Escape "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 4 of the chance bonus array holds the escape chance; the random value adds
				// to what is already there.
				instance.chanceBonus[4] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
