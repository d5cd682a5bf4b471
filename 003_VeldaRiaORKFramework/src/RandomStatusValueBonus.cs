/*
 * Adds a random bonus, optionally gated by a chance roll, to one entry of a status value array
 * indexed by status value ID. GetBonus draws a random amount. It either adds that amount directly
 * or treats it as a percent of the entry's current value. It returns true only when the bonus was
 * added.
 */
using System;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>Random status value bonus.</summary>
	public class RandomStatusValueBonus : BaseData, IFoldoutInfo
	{
		[EditorHelp("Status Value", "Select the 'Normal' or 'Experience' status value that will receive a random bonus.", "")]
		[EditorAssetSelectionCondition("type", StatusValueType.Consumable, false)]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();

		[EditorHelp("Set In", "Either set the bonus in Percent of the current status value or the given Value.\nE.g. a value of 50 set in Percent will add a bonus of 50% to the status value.", "")]
		public ValueSetter setIn = ValueSetter.Value;

		[EditorHelp("Rounding", "Round the percent change value:\n- Default: Uses the default rounding defined in 'Game > Game Settings'.\n- None: No rounding.\n- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorIndent]
		[EditorCondition("setIn", ValueSetter.Percent)]
		[EditorEndCondition]
		public Rounding rounding = Rounding.Default;

		/// <summary>The random bonus.</summary>
		public RandomFloat bonus = new RandomFloat();

		[EditorHelp("Use Chance", "Use a chance check to determine if this random bonus will be added.", "")]
		[EditorSeparator]
		public bool useChance = false;

		[EditorHelp("Chance (%)", "The chance this random bonus will be added.", "")]
		[EditorCondition("useChance", true)]
		[EditorEndCondition]
		public float chance = 100f;

		#region --- --- ---

		public virtual string GetFoldoutInfo()
		{
			return this.status.ToString();
		}

		/// <summary>Calculates the bonus.</summary>
		/// <param name="sv">The status value array to add the bonus to.</param>
		public virtual bool GetBonus(ref int[] sv)
		{
			if (this.status.StoredAsset != null)
			{
				// When useChance is off, no random roll is made and the bonus always applies.
				if (!this.useChance || Maki.GameSettings.CheckRandom(this.chance))
				{
					if (this.setIn == ValueSetter.Percent)
					{
						// The percent is taken of the array's current entry. An entry of 200 with
						// a drawn 15 adds 30, giving 230; the rounded result is then truncated to
						// an int.
						sv[this.status.StoredAsset.Settings.ID] += (int)ValueHelper.GetRounded(sv[this.status.StoredAsset.Settings.ID] * (this.bonus.GetValue() / 100f), this.rounding);
					}
					else
					{
						// Value mode truncates the draw toward zero, so 7.9 adds 7 and -7.9
						// subtracts 7.
						sv[this.status.StoredAsset.Settings.ID] += (int)this.bonus.GetValue();
					}

					return true;
				}
			}

			// Also returned when no status is selected, leaving the array unchanged.
			return false;
		}

		#endregion --- --- ---
	}
}
