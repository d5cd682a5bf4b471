using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Item limit random bonus type.
	/// </summary>
	[EditorSettingInfo("Item Limit", "Add a random bonus to a combatant's item limit.", "")]
	public class ItemLimitRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The item limit bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ItemLimitRandomBonusType"/> class.
		/// </summary>
		public ItemLimitRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Item limit "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 10 of the chance bonus array holds the item limit, added as a float.
				instance.chanceBonus[10] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
