using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Critical chance random bonus type.
	/// </summary>
	[EditorSettingInfo("Critical Chance", "Add a random bonus to a combatant's critical hit chance.", "")]
	public class CriticalChanceRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The critical chance bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CriticalChanceRandomBonusType"/> class.
		/// </summary>
		public CriticalChanceRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Critical "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 2 holds the critical chance; InitChances above makes sure the array exists
				// before the add.
				instance.chanceBonus[2] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
