/*
 * Exposes the global audio mute flag as a boolean options entry. GetValue and SetValue move the
 * flag between Maki.Audio and currentValue, and a bool widget is filled from currentValue and read
 * back into it.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Mute Global Volume", "Mutes or unmutes the global volume.", listName = "Volume/Mute Global Volume")]
	public class MuteGlobalVolumeOptionType : BaseValueOptionType<bool>
	{
		public MuteGlobalVolumeOptionType()
		{
		}
		
		public override string ToString()
		{
			return "Mute Global Volume";
		}
		
		public override UIInputContent GetContent(OptionsMenu menu)
		{
			UIBoolInputContent content = this.CreateContent<UIBoolInputContent>();
			content.InitValue(this.currentValue);
			return content;
		}
		
		public override void UpdateContent(OptionsMenu menu, UIInputContent input)
		{
			// After the base update, the widget is set to currentValue only if it is a bool input.
			base.UpdateContent(menu, input);

			UIBoolInputContent content = input as UIBoolInputContent;
			if(content != null)
			{
				content.Value = this.currentValue;
			}
		}
		
		protected override bool GetValue()
		{
			return Maki.Audio.MuteGlobalVolume;
		}
		
		protected override void SetValue()
		{
			Maki.Audio.MuteGlobalVolume = this.currentValue;
		}
		
		/// <summary>
		/// Any widget that is not a bool input returns currentValue, so the mute state stays
		/// unchanged.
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
				// There are no channels here, so one fixed key serves.
				return "MuteGlobalVolume";
			}
		}
	}
}
