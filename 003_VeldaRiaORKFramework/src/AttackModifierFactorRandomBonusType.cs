/*
 * Multiplies one attack modifier attribute's factor on a status bonus instance by a rolled value.
 * A modifier asset must be selected and the optional chance check must pass. The return value
 * tells whether the bonus was applied, which the First mode of RandomStatusBonusSettings uses for
 * counting.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Attack modifier factor random bonus.
	/// </summary>
	[EditorSettingInfo("Attack Modifier Factor",
		"Change an attack modifier attribute's factor - " +
			"the default factor is 1, i.e. using the defined value and bonuses.\n" +
		"E.g. a factor of 0 will give immunity, 0.5 will half the value, " +
			"2 will double the value.\n" +
		"Factor changes are multiplied by each other, i.e. 1 * factor A * factor B * etc.")]
	public class AttackModifierFactorRandomBonusType : BaseRandomBonusType
	{
		///
		public AttackModifierAttributeSelection attackModifier =
			new AttackModifierAttributeSelection();
		///
		public RandomFloat bonus = new RandomFloat();
		
		///
		public override string ToString()
		{
			// Reads as the modifier selection, the word factor and the random range, which
			// distinguishes it from the additive attack modifier bonus in editor foldouts.
			return this.attackModifier.ToString()
				+ " factor " + this.bonus.ToString();
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			// Without a selected asset nothing is written. With checkChance false the caller has
			// already chosen this bonus, as Chance Selection does.
			if (this.attackModifier.modifier.StoredAsset != null &&
				(!checkChance || this.CheckChance()))
			{
				// The modifier arrays stay null until a bonus is written, so they are created here
				// before indexing.
				instance.InitAttackModifiers();
				// Each roll multiplies the stored factor, so rolls of 0.5 and 4 on a factor of 1
				// leave 2. The slot comes from the modifier's ID and the attribute index.
				instance.attackModifier[this.attackModifier.modifier.StoredAsset.Settings.ID].
					factor[this.attackModifier.index] *= this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
