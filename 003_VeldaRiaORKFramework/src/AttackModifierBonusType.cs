/*
 * Adds a flat amount to one attribute of a chosen attack modifier in a status preview; the
 * attribute is picked by a modifier asset plus an index, and nothing is added when no asset is
 * selected.
 */
namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	using UnityEngine;

	[EditorSettingInfo("Attack Modifier", "Add a bonus to an attack modifier.")]
	public class AttackModifierBonusType : BaseBonusType 
	{
		public AttackModifierAttributeSelection modifier = new AttackModifierAttributeSelection();

		[EditorHelp("Attribute Bonus", "Set the value by which this attack modifier attribute will be changed.\n" +
									"Use positive numbers to increase damage, negative numbers to reduce damage.")]
		public float bonus = 0;

		public AttackModifierBonusType()
		{}

		public override string ToString()
		{
			return this.modifier.ToString()+" "+this.bonus;
		}

		public override void GetBonus(StatusPreviewInformation info)
		{
			if(this.modifier.modifier.StoredAsset != null)
			{
				// Bonuses from several sources sum in this slot, e.g. 0 plus 5 and then -2 leaves
				// 3.
				info.attackModifier[this.modifier.modifier.StoredAsset.Settings.ID].bonus[this.modifier.index] += this.bonus;
			}
		}
	}
}
