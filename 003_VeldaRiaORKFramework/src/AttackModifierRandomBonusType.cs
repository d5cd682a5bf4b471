/*
 * Adds a rolled value to one attack modifier attribute's bonus on a status bonus instance, if a
 * modifier asset is selected and the optional chance check passes. The return value tells whether
 * anything was added.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Attack modifier random bonus.
	/// </summary>
	[EditorSettingInfo("Attack Modifier",
		"Add a random bonus to an attack modifier.")]
	public class AttackModifierRandomBonusType : BaseRandomBonusType
	{
		///
		public AttackModifierAttributeSelection attackModifier =
			new AttackModifierAttributeSelection();
		///
		public RandomFloat bonus = new RandomFloat();
		
		///
		public override string ToString()
		{
			return this.attackModifier.ToString()
				+ " " + this.bonus.ToString();
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			if (this.attackModifier.modifier.StoredAsset != null &&
				(!checkChance || this.CheckChance()))
			{
				// Creates the modifier arrays on first use, since the instance keeps them null
				// until a bonus is written.
				instance.InitAttackModifiers();
				// This is additive, unlike the factor type: rolls of 5 and -2 raise this
				// attribute's bonus by 3.
				instance.attackModifier[this.attackModifier.modifier.StoredAsset.Settings.ID].
					bonus[this.attackModifier.index] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
