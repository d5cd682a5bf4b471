using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Inventory slot random bonus type.
	/// </summary>
	[EditorSettingInfo("Inventory Slot", "Add a random bonus to a combatant's inventory slots.", "")]
	public class InventorySlotRandomBonusType : BaseRandomBonusType
	{
		/// <summary>
		/// The inventory slot bonus.
		/// </summary>
		public RandomFloat bonus = new RandomFloat();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.InventorySlotRandomBonusType"/> class.
		/// </summary>
		public InventorySlotRandomBonusType()
		{
		}

		public override string ToString()
		{
			return "Inventory slot "+this.bonus;
		}
		
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// With checkChance false the bonus always applies.
			if (!checkChance || this.CheckChance())
			{
				instance.InitChances();
				// Slot 11 of the chance bonus array holds the inventory slot bonus, stored as a
				// float.
				instance.chanceBonus[11] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
