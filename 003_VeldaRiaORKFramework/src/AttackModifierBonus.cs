/*
 * Holds one attack modifier attribute adjustment and folds it into a shared array of modifier
 * changes. GetBonus adds the flat bonus and, when enabled, multiplies in the factor. Several
 * bonuses can therefore build up in the same slots in any order. The array is indexed first by the
 * modifier's settings ID, then by the attribute index.
 */
using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>Attack modifier bonus.</summary>
	public class AttackModifierBonus : BaseData, IFoldoutInfo
	{
		public AttackModifierAttributeSelection modifier = new AttackModifierAttributeSelection();

		[EditorHelp("Attribute Bonus", "Set the value by which this attack modifier attribute will be changed.\nUse positive numbers to increase damage, negative numbers to reduce damage.")]
		public float bonus = 0;

		[EditorHelp("Change Factor", "Change the attribute's factor - the default factor is 1, i.e. using the defined value and bonuses.\nE.g. a factor of 0 will give immunity, 0.5 will half the value, 2 will double the value.\nFactor changes are multiplied by each other, i.e. 1 * factor A * factor B * etc.")]
		public bool changeFactor = false;

		[EditorHelp("Factor", "Define the factor that will be used.\nE.g. a factor of 0 will give immunity, 0.5 will halve the value, 2 will double the value.\nFactor changes are multiplied by each other, i.e. 1 * factor A * factor B * etc.")]
		[EditorIndent]
		[EditorCondition("changeFactor", true)]
		[EditorEndCondition]
		public float factor = 1;

		#region --- --- ---

		public virtual string GetFoldoutInfo()
		{
			return this.modifier.ToString();
		}

		/// <summary>
		/// Gets the attribute bonus.
		/// </summary>
		/// <param name="bonus">The bonus.</param>
		public virtual void GetBonus(ref ModifierChange[] bonus)
		{
			if (this.modifier.modifier.StoredAsset != null)
			{
				// Bonuses sum and factors multiply. Starting from a fresh ModifierChange (bonus 0,
				// factor 1), bonuses of 5 and -2 give 3, and factors of 0.5 and 2 give 1, so
				// GetFactoredBonus returns 3.
				bonus[this.modifier.modifier.StoredAsset.Settings.ID].bonus[this.modifier.index] += this.bonus;
				if (this.changeFactor == true)
				{
					bonus[this.modifier.modifier.StoredAsset.Settings.ID].factor[this.modifier.index] *= this.factor;
				}
			}
		}


		#endregion --- --- ---
	}
}
