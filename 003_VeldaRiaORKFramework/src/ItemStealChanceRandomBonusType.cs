using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Item steal chance random bonus type.
	/// </summary>
	[EditorSettingInfo("Item Steal Chance", "Add a random bonus to a combatant's item steal chance.", "")]
	public class ItemStealChanceRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The item steal chance bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ItemStealChanceRandomBonusType"/> class.
		/// </summary>
		public ItemStealChanceRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Item steal "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 8 of the chance bonus array holds the item steal chance; values accumulate.
				instance.chanceBonus[8] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
