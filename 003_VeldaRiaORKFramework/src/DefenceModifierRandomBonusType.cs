/*
 * Adds a rolled value to one defence modifier attribute's bonus on a status bonus instance, if a
 * modifier asset is selected and the optional chance check passes. The return value tells whether
 * anything was added.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Defence modifier random bonus.
	/// </summary>
	[EditorSettingInfo("Defence Modifier",
		"Add a random bonus to a defence modifier.")]
	public class DefenceModifierRandomBonusType : BaseRandomBonusType
	{
		///
		public DefenceModifierAttributeSelection defenceModifier =
			new DefenceModifierAttributeSelection();
		///
		public RandomFloat bonus = new RandomFloat();
		
		///
		public override string ToString()
		{
			return this.defenceModifier.ToString()
				+ " " + this.bonus.ToString();
		}
		
		///
		public override bool GetBonus(StatusBonusInstance instance, bool checkChance)
		{
			if (this.defenceModifier.modifier.StoredAsset != null &&
				(!checkChance || this.CheckChance()))
			{
				// Creates the defence modifier arrays on first use, since they stay null until a
				// bonus is written.
				instance.InitDefenceModifiers();
				// This is additive: rolls of 5 and -2 raise this attribute's bonus by 3.
				instance.defenceModifier[this.defenceModifier.modifier.StoredAsset.Settings.ID].
					bonus[this.defenceModifier.index] += this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
