/*
 * Exposes Maki.Game.TextSpeed as an integer options entry limited to minTextSpeed through
 * maxTextSpeed in steps of one. GetValue and SetValue move the speed between the game and
 * currentValue. An int widget is filled from currentValue and read back into it with no scaling.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Text Speed", "Changes the speed of text typing in UI boxes.", listName = "Settings/Text Speed")]
	public class TextSpeedOptionType : BaseValueOptionType<int>
	{
		[EditorHelp("Minimum Text Speed", "The minimum text speed that can be set.\nThe text speed defined in UI boxes will be divided by the text speed option.\nIf the text speed is set to 0, text typing will be deactivated.", "")]
		[EditorLabel("Speed Text Codes:\n<value> = current value, <min> = minimum value, <max> = maximum value\n<startvalue> = original value, <change> = change to start value")]
		public int minTextSpeed = 0;
		[EditorHelp("Maximum Text Speed", "The maximum text speed that can be set.\nThe text speed defined in UI boxes will be divided by the text speed option.\nIf the text speed is set to 0, text typing will be deactivated.", "")]
		public int maxTextSpeed = 4;

		public TextSpeedOptionType()
		{
		}
		
		public override string ToString()
		{
			return "Text Speed";
		}
		
		public override UIInputContent GetContent(OptionsMenu menu)
		{
			UIIntInputContent content = this.CreateContent<UIIntInputContent>();
			// With the defaults of 0 and 4, the widget offers 0, 1, 2, 3 and 4.
			content.InitValue(this.currentValue, this.minTextSpeed, this.maxTextSpeed, 1);
			return content;
		}
		
		public override void UpdateContent(OptionsMenu menu, UIInputContent input)
		{
			// The base update runs first, then the widget value is overwritten from currentValue
			// if it is an int input.
			base.UpdateContent(menu, input);

			UIIntInputContent content = input as UIIntInputContent;
			if(content != null)
			{
				content.Value = this.currentValue;
			}
		}
		
		protected override int GetValue()
		{
			return Maki.Game.TextSpeed;
		}
		
		protected override void SetValue()
		{
			Maki.Game.TextSpeed = this.currentValue;
		}
		
		/// <summary>
		/// A widget that is not an int input returns currentValue, so the text speed stays
		/// unchanged.
		/// </summary>
		protected override int GetInputValue(UIInputContent input)
		{
			UIIntInputContent content = input as UIIntInputContent;
			if(content != null)
			{
				return content.Value;
			}
			return this.currentValue;
		}
		
		public override string SaveKey
		{
			get
			{
				// One fixed key, since the option always targets the single game-wide text speed.
				return "TextSpeed";
			}
		}
	}
}
