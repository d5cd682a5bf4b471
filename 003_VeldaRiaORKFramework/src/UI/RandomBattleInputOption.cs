/*
 * Exposes the game's random battle chance as an adjustable UI input, shown either as an integer or
 * as a float depending on chanceAsInt. GetContent builds the matching input content from the
 * current chance, a range starting at 0 and a per-input step. SetNewValue and ResetValue later
 * write the edited or initial value back to ORK.Game.RandomBattleChance. The mode flag must stay
 * the same between building and writing back, because each write-back only acts on content of the
 * type that mode creates.
 */
using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Input for the random battle chance. Will edit the the game's random battle chance (see {@link ORK.Game#RandomBattleChance}).
	/// </summary>
	[EditorSettingInfoAttribute("Random Battle Chance", "Changes the chance for random battles. Used as percent of the chance defined in random battle areas (plus bonuses).")]
	public class RandomBattleInputOption<T> : BaseInputOption<T> where T: IObjectSelection, new()
	{
		[EditorHelp("Int Chance", "Display the random battle chance as an integer.", "")]
		[EditorLabel("Chance Text Codes:\n" +
			"<value> = current value, <min> = minimum value, <max> = maximum value\n" +
			"<startvalue> = original value, <change> = change to start value")]
		public bool chanceAsInt = false;
		[EditorHelp("Maximum Chance", "The maximum random battle chance that can be set.\n" +
			"The minimum is 0 (i.e. 0 % - no random battles at all).\n" +
			"100 is 100 %, the default random battle chance.\n" +
			"200 is 200 %, double random battle chance.")]
		public FloatValue<T> maxRandomBattleChance = new FloatValue<T>(100);
		[EditorHelp("Value Change", "The value that will be added/subtracted from the chance per input.", "")]
		[EditorSeparator]
		[EditorEndCondition]
		public FloatValue<T> valueChange = new FloatValue<T>(1);

		[EditorHelp("Formatting", "Define how float values will be formatted when using text codes (<min>, <max>, <value>).\n" +
			"E.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
		[EditorSeparator]
		[EditorCondition("chanceAsInt", false)]
		[EditorEndCondition]
		public StringValue<T> formatting = new StringValue<T>("0.0");

		public override string GetFoldoutInfo()
		{
			return "Random Battle Chance";
		}

		public override UIInputContent GetContent(IDataCall call)
		{
			if(this.chanceAsInt)
			{
				UIIntInputContent content = this.CreateContent<UIIntInputContent>();
				// The current chance is rounded while the maximum and step are truncated by the
				// casts, e.g. a chance of 37.6 shows as 38 and a maximum of 150.7 becomes 150.
				content.InitValue(Mathf.RoundToInt(ORK.Game.RandomBattleChance), 
					0, 
					(int) this.maxRandomBattleChance.GetValue(call), 
					(int) this.valueChange.GetValue(call));
				return content;
			}
			UIFloatInputContent floatcontent = this.CreateContent<UIFloatInputContent>();
			floatcontent.InitValue(ORK.Game.RandomBattleChance, 
				0, 
				this.maxRandomBattleChance.GetValue(call), 
				this.valueChange.GetValue(call));
			// Only float mode applies the formatting string; integer content gets none.
			floatcontent.Formatting = this.formatting.GetValue(call);
			return floatcontent;
		}

		public override void SetNewValue(IDataCall call, UIInputContent input)
		{
			// Input of the other content type is ignored, leaving the chance unchanged.
			if(this.chanceAsInt && input is UIIntInputContent)
			{
				ORK.Game.RandomBattleChance = ((UIIntInputContent) input).Value;
			}
			else if(!this.chanceAsInt && input is UIFloatInputContent)
			{
				ORK.Game.RandomBattleChance = ((UIFloatInputContent) input).Value;
			}
		}		
		
		public override void ResetValue(IDataCall call, UIInputContent input)
		{
			if(this.chanceAsInt && input is UIIntInputContent)
			{
				// Restores the content's InitialValue instead of the currently edited Value.
				ORK.Game.RandomBattleChance = ((UIIntInputContent) input).InitialValue;
			}
			else if(!this.chanceAsInt && input is UIFloatInputContent)
			{
				ORK.Game.RandomBattleChance = ((UIFloatInputContent) input).InitialValue;
			}
		}		
	}
}
