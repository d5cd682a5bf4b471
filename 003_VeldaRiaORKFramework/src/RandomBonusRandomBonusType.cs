/*
 * Wraps a nested set of random bonuses as a single bonus entry, so a group with its own selection
 * mode and count can sit inside another list.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Random bonus random bonus.
	/// </summary>
	[EditorSettingInfo("Random Bonus",
		"Add a set of random bonuses.")]
	public class RandomBonusRandomBonusType : BaseRandomBonusType
	{
		///
		public RandomStatusBonusSettings bonus = new RandomStatusBonusSettings();
		
		///
		public override string ToString()
		{
			return "Random Bonus";
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// An empty nested set reports false even when the chance check would pass, so it does
			// not count as applied.
			if (this.bonus.Has && (!checkChance || this.CheckChance()))
			{
				this.bonus.GetBonus(instance);
				return true;
			}
			return false;
		}
	}
}
