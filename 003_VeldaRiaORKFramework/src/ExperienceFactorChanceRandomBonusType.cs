using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Experience factor chance random bonus type.
	/// </summary>
	[EditorSettingInfo("Experience Factor", "Add a random bonus to a combatant's experience factor.", "")]
	public class ExperienceFactorChanceRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The experience factor chance bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ExperienceFactorChanceRandomBonusType"/> class.
		/// </summary>
		public ExperienceFactorChanceRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Experience factor "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 13 of the chance bonus array holds the experience factor, though it is not
				// a chance; values add up.
				instance.chanceBonus[13] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
