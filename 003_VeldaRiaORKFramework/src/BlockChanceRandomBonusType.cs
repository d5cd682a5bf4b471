using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Block chance random bonus type.
	/// </summary>
	[EditorSettingInfo("Block Chance", "Add a random bonus to a combatant's block chance.", "")]
	public class BlockChanceRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The block chance bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BlockChanceRandomBonusType"/> class.
		/// </summary>
		public BlockChanceRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Block "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies; otherwise the base chance roll
			// decides.
			if (!checkChance || this.CheckChance())
			{
				// InitChances runs before writing so the chance bonus array exists.
				instance.InitChances();
				// Slot 3 of the chance bonus array holds the block chance; the random value is
				// added on each successful call.
				instance.chanceBonus[3] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
