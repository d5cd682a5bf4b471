/*
 * Holds one editor-configured random bonus for an attack modifier attribute and adds a rolled
 * amount into an array of modifier changes, optionally gated by a percent chance check.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class RandomAttackModifierBonus : BaseData, IFoldoutInfo
	{
		public AttackModifierAttributeSelection attackModifier = new AttackModifierAttributeSelection();
		public RandomFloat bonus = new RandomFloat();
		
		[EditorHelp("Use Chance", "Use a chance check to determine if this random bonus will be added.", "")]
		[EditorSeparator]
		public bool useChance = false;
		
		[EditorHelp("Chance (%)", "The chance this random bonus will be added.", "")]
		[EditorCondition("useChance", true)]
		[EditorEndCondition()]
		public float chance = 100;

		public RandomAttackModifierBonus()
		{
			
		}
		
		public virtual string GetFoldoutInfo()
		{
			return this.attackModifier.ToString();
		}

		/// <summary>
		/// Used for bonus calculations.
		/// </summary>
		/// <returns>True if the bonus was added</returns>
		public bool GetBonus(ref ModifierChange[] change)
		{
			if (change == null)
			{
				// A null array is replaced with a new attack modifier array, which reaches the
				// caller through ref.
				change = ModifierChange.CreateAttackModifier();
			}
			// Nothing is added when no modifier asset is selected. With useChance off the bonus
			// applies, otherwise CheckRandom decides. The entry is picked by the asset's settings
			// ID and the attribute index, and += accumulates onto earlier bonuses.
			if (this.attackModifier.modifier.StoredAsset != null &&
			    (this.useChance == false || Maki.GameSettings.CheckRandom(this.chance) == true))
			{
				// bonus percent
				change[this.attackModifier.modifier.StoredAsset.Settings.ID].bonus[this.attackModifier.index]
					+= this.bonus.GetValue();
				return true;
			}
			return false;
		}
	}
}
