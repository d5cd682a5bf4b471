/*
 * Exposes ORK.Game.RandomBattleChance as an options entry ranging from 0 up to
 * maxRandomBattleChance. It is shown as an integer widget or a formatted float widget. GetValue
 * and SetValue move the chance between the game and currentValue. GetContent, UpdateContent and
 * GetInputValue pass currentValue to and from the widget. Unlike the volume options there is no
 * scaling, so the widget shows the stored number directly.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Random Battle Chance", "Changes the chance for random battles. Used as percent of the chance defined in random battle areas (plus bonuses).", listName = "Settings/Random Battle Chance")]
	public class RandomBattleChanceOptionType : BaseValueOptionType<float>
	{
		[EditorHelp("Int Chance", "Display the random battle chance as an integer.", "")]
		[EditorLabel("Chance Text Codes:\n<value> = current value, <min> = minimum value, <max> = maximum value\n<startvalue> = original value, <change> = change to start value")]
		public bool chanceAsInt = false;
		[EditorHelp("Maximum Chance", "The maximum random battle chance that can be set.\nThe minimum is 0 (i.e. 0 % - no random battles at all).\n100 is 100 %, the default random battle chance.\n200 is 200 %, double random battle chance.")]
		[EditorLimit(0.1f)]
		public float maxRandomBattleChance = 100;
		
		[EditorHelp("Value Change", "The value that will be added/subtracted from the chance per input.", "")]
		[EditorSeparator()]
		[EditorEndCondition()]
		[EditorLimit(0.1f)]
		public float valueChange = 1.0f;
		
		[EditorHelp("Formatting", "Define how float values will be formatted when using text codes (<min>, <max>, <value>).\nE.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
		[EditorSeparator()]
		[EditorCondition("chanceAsInt", false)]
		[EditorEndCondition()]
		public string formatting = "0.0";
			
		public RandomBattleChanceOptionType()
		{
		}
		
		public override string ToString()
		{
			return "Random Battle Chance";
		}
		
		public override UIInputContent GetContent(OptionsMenu menu)
		{
			if(this.chanceAsInt)
			{
				UIIntInputContent content = this.CreateContent<UIIntInputContent>();
				// Integer mode casts the bound and the step down but rounds the value. A maximum
				// of 150.7 gives 150, a step of 2.5 gives 2, and a current chance of 49.6 shows as
				// 50.
				content.InitValue(Mathf.RoundToInt(this.currentValue), 0, (int)this.maxRandomBattleChance, (int)this.valueChange);
				return content;
			}
			else
			{
				UIFloatInputContent content = this.CreateContent<UIFloatInputContent>();
				// Float mode passes the configured bound and step through unchanged.
				content.InitValue(this.currentValue, 0, this.maxRandomBattleChance, this.valueChange);
				content.Formatting = this.formatting;
				return content;
			}
		}
		
		public override void UpdateContent(OptionsMenu menu, UIInputContent input)
		{
			base.UpdateContent(menu, input);

			if(this.chanceAsInt)
			{
				UIIntInputContent content = input as UIIntInputContent;
				if(content != null)
				{
					// Rounded the same way as in GetContent, so a refreshed integer widget matches
					// a newly created one.
					content.Value = Mathf.RoundToInt(this.currentValue);
				}
			}
			else
			{
				UIFloatInputContent content = input as UIFloatInputContent;
				if(content != null)
				{
					content.Value = this.currentValue;
				}
			}
		}
		
		protected override float GetValue()
		{
			return ORK.Game.RandomBattleChance;
		}
		
		protected override void SetValue()
		{
			ORK.Game.RandomBattleChance = this.currentValue;
		}
		
		protected override float GetInputValue(UIInputContent input)
		{
			// Only a widget of the type the current mode creates is read. Any other input returns
			// currentValue, so the chance stays unchanged.
			if((this.chanceAsInt ? (input is UIIntInputContent) : (input is UIFloatInputContent)))
			{
				// The integer value is widened to float with no division, because the int widget
				// holds the chance itself, not a scaled copy.
				return (this.chanceAsInt ? ((UIIntInputContent)input).Value : ((UIFloatInputContent)input).Value);
			}
			return this.currentValue;
		}
		
		public override string SaveKey
		{
			get
			{
				// One fixed key, since the option always targets the single game-wide chance.
				return "RandomBattleChance";
			}
		}
	}
}
