/*
 * Lets the player view and change the game's random battle chance through a menu input, shown
 * either as a whole number or as a formatted float. GetContent builds an input seeded with the
 * current ORK.Game.RandomBattleChance, bounded by 0 and the configured maximum and stepping by
 * valueChange. SetNewValue and ResetValue write the input's current or initial value back to that
 * same chance, so the input type chosen in GetContent must match chanceAsInt for either to take
 * effect.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Random Battle Chance",
	                   "Changes the chance for random battles. " +
	                   "Used as percent of the chance defined in random battle areas (plus bonuses).")]
	public class RandomBattleInputOption<T> : BaseInputOption<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Int Chance", "Display the random battle chance as an integer.", "")]
		public bool chanceAsInt = false;

		/// <summary>
		/// Evaluated per call through the data call; a value of 200 allows doubling the default
		/// chance.
		/// </summary>
		[EditorHelp("Maximum Chance",
		            "The maximum random battle chance that can be set." + "\n" +
		            "The minimum is 0 (i.e. 0 % - no random battles at all)." + "\n" +
		            "100 is 100 %, the default random battle chance." + "\n" +
		            "200 is 200 %, double random battle chance.")]
		public FloatValue<T> maxRandomBattleChance = new FloatValue<T>(100);

		[EditorHelp("Value Change", "The value that will be added/subtracted from the chance per input.", "")]
		[EditorSeparator]
		[EditorEndCondition()]
		public FloatValue<T> valueChange = new FloatValue<T>(1);

		[EditorHelp("Formatting", "Define how float values will be formatted when using text codes (<min>, <max>, <value>).\n" +
		            "E.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
		[EditorSeparator]
		[EditorCondition("chanceAsInt", false)]
		[EditorEndCondition()]
		public StringValue<T> formatting = new StringValue<T>("0.0");

		public RandomBattleInputOption()
		{

		}

		public override UIInputContent GetContent(IDataCall call)
		{
			if (this.chanceAsInt == true)
			{
				UIIntInputContent content = this.CreateContent<UIIntInputContent>();
				// The current chance is rounded while the maximum and the step are truncated by
				// the int casts, e.g. a chance of 72.6 shows as 73 and a step of 2.5 becomes 2.
				content.InitValue(Mathf.RoundToInt(ORK.Game.RandomBattleChance), 0, (int)this.maxRandomBattleChance.GetValue(call), (int)this.valueChange.GetValue(call));
				return content;
			}

			UIFloatInputContent floatContent = this.CreateContent<UIFloatInputContent>();
			floatContent.InitValue(ORK.Game.RandomBattleChance, 0, this.maxRandomBattleChance.GetValue(call), this.valueChange.GetValue(call));
			// Formatting applies only to the float input; the int branch returns before reaching
			// it.
			floatContent.Formatting = this.formatting.GetValue(call);
			return floatContent;
		}

		public override void SetNewValue(IDataCall call, UIInputContent input)
		{
			// The chance is written only when the input type matches the chanceAsInt mode; a
			// mismatched input leaves it unchanged.
			if (this.chanceAsInt == true && input is UIIntInputContent)
			{
				ORK.Game.RandomBattleChance = ((UIIntInputContent)input).Value;
			}
			else if (this.chanceAsInt == false && input is UIFloatInputContent)
			{
				ORK.Game.RandomBattleChance = ((UIFloatInputContent)input).Value;
			}
		}

		/// <summary>
		/// Restores the chance to the value the input started with, under the same type-match rule
		/// as SetNewValue.
		/// </summary>
		public override void ResetValue(IDataCall call, UIInputContent input)
		{
			if (this.chanceAsInt == true && input is UIIntInputContent)
			{
				ORK.Game.RandomBattleChance = ((UIIntInputContent)input).InitialValue;
			}
			else if (this.chanceAsInt == false && input is UIFloatInputContent)
			{
				ORK.Game.RandomBattleChance = ((UIFloatInputContent)input).InitialValue;
			}
		}
	}
}
