/*
 * Exposes a sound mute flag as a boolean options entry, aimed at either the master sound mute or
 * one sound channel's mute. GetValue and SetValue branch on the same useSoundChannel flag and
 * channel index, so reads and writes always hit the same target. The bool widget mirrors
 * currentValue in both directions.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Mute Sound Volume", "Mutes or unmutes the sound volume.", listName = "Volume/Mute Sound Volume")]
	public class MuteSoundVolumeOptionType : BaseValueOptionType<bool>
	{
		[EditorHelp("Use Sound Channel", "Change the volume of a sound channel.\nIf disabled, the master sound volume (affecting all sound channels) will be used.", "")]
		public bool useSoundChannel = false;
		[EditorHelp("Sound Channel", "Define the sound channel that will be changed.", "")]
		[EditorLimit(0.0f, false)]
		[EditorCondition("useSoundChannel", true)]
		[EditorEndCondition()]
		public int soundChannel = 0;
		
		public MuteSoundVolumeOptionType()
		{
		}
		
		public override string ToString()
		{
			return (this.useSoundChannel ? "Mute Sound Volume Channel "+this.soundChannel : "Mute Sound Volume");
		}
		
		public override UIInputContent GetContent(OptionsMenu menu)
		{
			UIBoolInputContent content = this.CreateContent<UIBoolInputContent>();
			content.InitValue(this.currentValue);
			return content;
		}
		
		public override void UpdateContent(OptionsMenu menu, UIInputContent input)
		{
			base.UpdateContent(menu, input);

			UIBoolInputContent content = input as UIBoolInputContent;
			if(content != null)
			{
				content.Value = this.currentValue;
			}
		}
		
		protected override bool GetValue()
		{
			// Reads the selected channel's own mute flag; the master flag is read only when no
			// channel is selected.
			if(this.useSoundChannel)
			{
				return Maki.Audio.GetSoundChannel(this.soundChannel).Mute;
			}
			else
			{
				return Maki.Audio.MuteSoundVolume;
			}
		}
		
		protected override void SetValue()
		{
			if(this.useSoundChannel)
			{
				Maki.Audio.GetSoundChannel(this.soundChannel).Mute = this.currentValue;
			}
			else
			{
				Maki.Audio.MuteSoundVolume = this.currentValue;
			}
		}
		
		/// <summary>
		/// A widget that is not a bool input returns currentValue, so a mismatched widget changes
		/// nothing.
		/// </summary>
		protected override bool GetInputValue(UIInputContent input)
		{
			UIBoolInputContent content = input as UIBoolInputContent;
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
				// Channel 3 gives "MuteSoundVolumeChannel:3", which differs from the master key
				// and from the sound volume option's keys.
				return (this.useSoundChannel ? "MuteSoundVolumeChannel:"+this.soundChannel : "MuteSoundVolume");
			}
		}
	}
}
