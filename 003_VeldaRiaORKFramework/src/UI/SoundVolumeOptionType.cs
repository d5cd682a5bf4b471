/*
 * Exposes the sound volume as an options menu entry, either the master value or one sound
 * channel's value. It is shown as a 0–1 float widget or a 0–10 integer widget. GetValue and
 * SetValue move the volume between the audio system and currentValue. GetContent, UpdateContent
 * and GetInputValue convert between currentValue and the widget, scaling by ten in integer mode.
 * SaveKey and ToString include the channel number, so each channel has its own key and label.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Sound Volume", "Changes the sound volume (0-1).", listName = "Volume/Sound Volume")]
	public class SoundVolumeOptionType : BaseValueOptionType<float>
	{
		[EditorHelp("Int Value", "Display the value as an integer, i.e. a value from 0 to 10.\nIf disabled, the value will be displayed as a float, i.e. 0 to 1.", "")]
		[EditorLabel("Volume Text Codes:\n<value> = current value, <min> = minimum value, <max> = maximum value\n<startvalue> = original value, <change> = change to start value")]
		public bool valueAsInt = false;
		
		[EditorHelp("Loop", "Loop the value input.\nDecreasing at the minimum value will set to maximum value, increasing at the maximum value will set to minimum value.")]
		public bool loop = false;
		
		[EditorHelp("Use Sound Channel", "Change the volume of a sound channel.\nIf disabled, the master sound volume (affecting all sound channels) will be used.", "")]
		[EditorSeparator()]
		public bool useSoundChannel = false;
		[EditorHelp("Sound Channel", "Define the sound channel that will be changed.", "")]
		[EditorLimit(0.0f, false)]
		[EditorCondition("useSoundChannel", true)]
		[EditorEndCondition()]
		public int soundChannel = 0;

		[EditorHelp("Formatting", "Define how float values will be formatted when using text codes (<min>, <max>, <value>, <startvalue>, <change>).\nE.g. '0' will display whole numbers (e.g. 5), '0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
		[EditorSeparator()]
		[EditorCondition("volumeAsInt", false)]
		[EditorEndCondition()]
		public string formatting = "0.0";

		public SoundVolumeOptionType()
		{
		}

		public override string ToString()
		{
			return (this.useSoundChannel ? "Sound Volume Channel "+this.soundChannel : "Sound Volume");
		}

		public override UIInputContent GetContent(OptionsMenu menu)
		{
			if(this.valueAsInt)
			{
				UIIntInputContent content = this.CreateContent<UIIntInputContent>();
				// Integer mode scales the 0–1 volume to tenths and rounds it. A volume of 0.83
				// becomes 8.3 and shows as 8, and each step of one is a tenth of full volume.
				content.InitValue(Mathf.RoundToInt(this.currentValue * 10), 0, 10, 1);
				content.LoopHorizontal = this.loop;
				return content;
			}
			else
			{
				UIFloatInputContent content = this.CreateContent<UIFloatInputContent>();
				// Float mode shows the raw 0–1 value in steps of 0.1, formatted with the
				// formatting string.
				content.InitValue(this.currentValue, 0, 1, 0.1f);
				content.Formatting = this.formatting;
				content.LoopHorizontal = this.loop;
				return content;
			}
		}
		
		public override void UpdateContent(OptionsMenu menu, UIInputContent input)
		{
			// The base update runs first, then the widget value is overwritten from currentValue
			// with the same scaling used in GetContent. A widget of the other type is left as the
			// base left it.
			base.UpdateContent(menu, input);

			if(this.valueAsInt)
			{
				UIIntInputContent content = input as UIIntInputContent;
				if(content != null)
				{
					content.Value = Mathf.RoundToInt(this.currentValue * 10);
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
			// Reads the same raw volume that SetValue writes, so the shown value matches the stored one.
			return (this.useSoundChannel ? Maki.Audio.GetSoundChannel(this.soundChannel).Volume : Maki.Audio.SoundVolume);
		}
		
		protected override void SetValue()
		{
			if(this.useSoundChannel)
			{
				// Writes to the same target GetValue reads, the selected channel or the master
				// volume, chosen by the same flag.
				Maki.Audio.GetSoundChannel(this.soundChannel).Volume = this.currentValue;
			}
			else
			{
				Maki.Audio.SoundVolume = this.currentValue;
			}
		}
		
		protected override float GetInputValue(UIInputContent input)
		{
			// Only a widget of the type the current mode creates is read. Any other input returns
			// currentValue, so the volume stays unchanged.
			if((this.valueAsInt ? (input is UIIntInputContent) : (input is UIFloatInputContent)))
			{
				// The integer value is divided by 10.0f rather than 10, so a widget value of 3
				// gives 0.3 instead of the 0 that integer division would give.
				return (this.valueAsInt ? ((UIIntInputContent)input).Value/10.0f : ((UIFloatInputContent)input).Value);
			}
			return this.currentValue;
		}
		
		public override string SaveKey
		{
			get
			{
				// Channel 0 gives "SoundVolumeChannel:0", which is kept apart from the master key
				// "SoundVolume".
				return (this.useSoundChannel ? "SoundVolumeChannel:"+this.soundChannel : "SoundVolume");
			}
		}
	}
}
