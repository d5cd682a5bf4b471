/*
 * Multiplies one defence modifier attribute's factor on a status bonus instance by a rolled value.
 * A modifier asset must be selected and the optional chance check must pass. The return value
 * tells whether the bonus was applied, so counting selection modes can rely on it.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defence modifier factor random bonus.
	/// </summary>
	[EditorSettingInfo("Defence Modifier Factor",
		"Change a defence modifier attribute's factor - " +
			"the default factor is 1, i.e. using the defined value and bonuses.\n" +
		"E.g. a factor of 0 will give immunity, 0.5 will half the value, " +
			"2 will double the value.\n" +
		"Factor changes are multiplied by each other, i.e. 1 * factor A * factor B * etc.")]
	public class DefenceModifierFactorRandomBonusType : BaseRandomBonusType
	{
		///
		public DefenceModifierAttributeSelection defenceModifier =
			new DefenceModifierAttributeSelection();
		///
		public RandomFloat bonus = new RandomFloat();
		
		///
		public override string ToString()
		{
			// Includes the word factor so this entry can be told apart from the additive defence
			// modifier bonus in editor foldouts.
			return this.defenceModifier.ToString()
				+ " factor " + this.bonus.ToString();
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// Without a selected asset nothing is written. With checkChance false the caller has
			// already chosen this bonus, as Chance Selection does.
			if (this.defenceModifier.modifier.StoredAsset != null &&
				(!checkChance || this.CheckChance()))
			{
				// The defence modifier arrays are null until first needed, so they are created
				// before indexing.
				instance.InitDefenceModifiers();
				// Each roll multiplies the factor, so 0.5 then 4 on a factor of 1 gives 2. The
				// slot is chosen by the modifier's ID and the attribute index.
				instance.defenceModifier[this.defenceModifier.modifier.StoredAsset.Settings.ID].
					factor[this.defenceModifier.index] *= this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
