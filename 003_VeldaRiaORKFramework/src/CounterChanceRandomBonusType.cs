using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Counter chance random bonus type.
	/// </summary>
	[EditorSettingInfo("Counter Chance", "Add a random bonus to a combatant's counter chance.", "")]
	public class CounterChanceRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The counter chance bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CounterChanceRandomBonusType"/> class.
		/// </summary>
		public CounterChanceRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Counter "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// Skipping the chance roll applies the bonus unconditionally.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 1 of the chance bonus array holds the counter chance, and the bonus adds to
				// any value already there.
				instance.chanceBonus[1] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
