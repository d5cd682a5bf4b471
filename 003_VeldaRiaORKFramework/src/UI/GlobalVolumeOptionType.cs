/*
 * Exposes the audio system's global volume, a 0 to 1 value, either as an integer input from 0 to
 * 10 or as a float input from 0 to 1 in steps of 0.1. valueAsInt picks the input type in
 * GetContent. It also decides how UpdateContent and GetInputValue scale the value between the
 * input and currentValue. GetValue reads the real global volume and SetValue assigns the global
 * volume.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Options: Changes the global volume as option.
	/// </summary>
	[EditorSettingInfo("Global Volume", 
		"Changes the global volume (0-1).", 
		listName = "Volume/Global Volume")]
	public class GlobalVolumeOptionType : BaseValueOptionType<float>
	{
		#region Attributes

		[EditorHelp("Int Value", "Display the value as an integer, i.e. a value from 0 to 10.\n" +
		                         "If disabled, the value will be displayed as a float, i.e. 0 to 1.", "")]
		[EditorLabel("Volume Text Codes:\n" +
					 "<value> = current value, <min> = minimum value, <max> = maximum value\n" +
					 "<startvalue> = original value, <change> = change to start value")] //text codes
		public bool valueAsInt = false;

		[EditorHelp("Loop", "Loop the value input.\nDecreasing at the minimum value will set to maximum value, increasing at the maximum value will set to minimum value.")]
		public bool loop = false;

		[EditorCondition("valueAsInt", false)]
		[EditorHelp(
			"Formatting",
			"Define how float values will be formatted when using text codes (<min>, <max>, <value>, <startvalue>, <change>).\n" +
			"E.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", ""),
		EditorSeparator] //text codes
		[EditorEndCondition]
		public string formatting = "0.0";

		#endregion Attributes

		#region Override Methods

		public override string ToString()
		{
			return "Global Volume";
		}

		public override UIInputContent GetContent(OptionsMenu menu)
		{
			// Integer mode multiplies by 10 and rounds, so a volume of 0.73 shows as 7. Reading it
			// back gives 7 / 10 = 0.7, so editing in this mode snaps the volume to tenths.
			if (this.valueAsInt)
			{
				var input = CreateContent<UIIntInputContent>();

				input.InitValue(Mathf.RoundToInt(this.currentValue*10), 0, 10, 1);
				input.LoopHorizontal = loop;
				return input;
			}
			else
			{
				var input = CreateContent<UIFloatInputContent>();

				input.InitValue(this.currentValue, 0, 1, 0.1f);
				input.Formatting = this.formatting;
				input.LoopHorizontal = loop;
				return input;
			}
		}

		public override void UpdateContent(OptionsMenu menu, UIInputContent input)
		{
			base.UpdateContent(menu, input); //this will update the text and images, as well as hidden

			if (this.valueAsInt)
			{
				UIIntInputContent content = input as UIIntInputContent;
				if (content != null)
					content.Value = Mathf.RoundToInt(this.currentValue*10);
			}
			else
			{
				UIFloatInputContent content = input as UIFloatInputContent;
				if (content != null)
					content.Value = this.currentValue;
			}
		}

		protected override float GetValue()
		{
			return Maki.Audio.RealGlobalVolume;
		}

		protected override void SetValue()
		{
			Maki.Audio.GlobalVolume = this.currentValue;
		}

		protected override float GetInputValue(UIInputContent input)
		{
			// The type check follows valueAsInt, so an input of the other kind is ignored and
			// currentValue is kept. This happens, for example, with a float input after the
			// setting has switched to integer mode.
			if (this.valueAsInt ? input is UIIntInputContent : input is UIFloatInputContent)
				return this.valueAsInt ? ((UIIntInputContent)input).Value/10f : ((UIFloatInputContent)input).Value;
			return this.currentValue;
		}

		#endregion Override Methods

		#region Long-Term Saving

		/// <summary>
		/// A constant key, since this option always targets the single global volume rather than a
		/// keyed variable.
		/// </summary>
		public override string SaveKey
		{
			get { return "GlobalVolume"; }
		}

		#endregion Long-Term Saving
	}
}
