/*
 * Adds a flat amount to one attribute of a chosen defence modifier in a status preview; the
 * attribute is picked by a modifier asset plus an index, and nothing is added when no asset is
 * selected.
 */
namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Defence Modifier", "Add a bonus to a defence modifier.", "")]
	public class DefenceModifierBonusType : BaseBonusType 
	{
		public DefenceModifierAttributeSelection modifier = new DefenceModifierAttributeSelection();

		[EditorHelp("Attribute Bonus", "Set the value by which this attribute will be changed.\n" +
									"Use positive numbers to increase damage, negative numbers to reduce damage.", "")]
		public float bonus = 0;

		public DefenceModifierBonusType()
		{}

		public override string ToString()
		{
			return this.modifier.ToString()+" "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			if(this.modifier.modifier.StoredAsset != null)
			{
				// Bonuses from several sources sum in this slot, e.g. 0 plus 4 and then -1 leaves
				// 3.
				info.defenceModifier[this.modifier.modifier.StoredAsset.Settings.ID].bonus[this.modifier.index] += this.bonus;
			}
		}
	}
}
