/*
 * Exposes a music mute flag as a boolean options entry, aimed at either the master music mute or
 * one music channel's mute. GetValue and SetValue branch on the same useMusicChannel flag and
 * channel index, so reads and writes always hit the same target. The bool widget mirrors
 * currentValue in both directions.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Mute Music Volume", "Mutes or unmutes the music volume.", listName = "Volume/Mute Music Volume")]
	public class MuteMusicVolumeOptionType : BaseValueOptionType<bool>
	{
		[EditorHelp("Use Music Channel", "Change the volume of a music channel.\nIf disabled, the master music volume (affecting all music channels) will be used.", "")]
		public bool useMusicChannel = false;
		[EditorHelp("Music Channel", "Define the music channel that will be changed.", "")]
		[EditorLimit(0.0f, false)]
		[EditorCondition("useMusicChannel", true)]
		[EditorEndCondition()]
		public int musicChannel = 0;
		
		public MuteMusicVolumeOptionType()
		{
		}
		
		public override string ToString()
		{
			return (this.useMusicChannel ? "Mute Music Volume Channel "+this.musicChannel : "Mute Music Volume");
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
			if(this.useMusicChannel)
			{
				return Maki.Audio.GetMusicChannel(this.musicChannel).Mute;
			}
			else
			{
				return Maki.Audio.MuteMusicVolume;
			}
		}
		
		protected override void SetValue()
		{
			if(this.useMusicChannel)
			{
				Maki.Audio.GetMusicChannel(this.musicChannel).Mute = this.currentValue;
			}
			else
			{
				Maki.Audio.MuteMusicVolume = this.currentValue;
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
				// Channel 1 gives "MuteMusicVolumeChannel:1", which differs from the master key
				// and from the music volume option's keys.
				return (this.useMusicChannel ? "MuteMusicVolumeChannel:"+this.musicChannel : "MuteMusicVolume");
			}
		}
	}
}
