/*
 * Multiplies the factor of one defence modifier attribute in a status preview by a configured
 * value, so several such bonuses combine by product rather than by sum; nothing changes when no
 * modifier asset is selected.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Defence Modifier Factor", "Change the defence modifier attribute's factor - the default factor is 1, i.e. using the defined value and bonuses.\n" +
		"E.g. a factor of 0 will give immunity, 0.5 will half the value, 2 will double the value.\n" +
		"Factor changes are multiplied by each other, i.e. 1 * factor A * factor B * etc.", "")]
	public class DefenceModifierFactorBonusType : BaseBonusType 
	{
		public DefenceModifierAttributeSelection modifier = new DefenceModifierAttributeSelection();

		[EditorHelp("Factor", "Define the factor that will be used.\n" +
			"E.g. a factor of 0 will give immunity, 0.5 will halve the value, 2 will double the value.\nFactor changes are multiplied by each other, i.e. 1 * factor A * factor B * etc.")]
		public float factor = 1;

		public DefenceModifierFactorBonusType()
		{}

		public override string ToString()
		{
			return this.modifier.ToString()+" factor "+this.factor;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			if(this.modifier.modifier.StoredAsset != null)
			{
				// Order does not matter: factors 0.5 and 2 applied to 1 give 1 either way, and a
				// factor of 0 anywhere keeps the result at 0.
				info.defenceModifier[this.modifier.modifier.StoredAsset.Settings.ID].factor[this.modifier.index] *= this.factor;
			}
		}
	}
}
