/*
 * Holds the sound channel plus a clip and volume for each crafting outcome: success, fail and
 * critical. Each play method looks the channel up through Maki.Audio and plays its own clip once
 * at its own volume, so the three methods share only the channel field. They are virtual so that
 * derived settings can change how an outcome sounds.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Crafting audio settings.
	/// </summary>
	public class CraftingAudioSettings : BaseData
	{
		#region Variables
		/// <summary>
		/// The editor keeps this at zero or above. Every play call passes it again to
		/// GetSoundChannel, so a changed value takes effect on the next sound.
		/// </summary>
		[EditorHelp("Sound Channel", "Define the sound channel that will be used.\nThe default channel is 0.", "")]
		[EditorLimit(0f, false)]
		public int channel = 0;

		[EditorHelp("Success Clip", "Select the audio clip that will be played when the crafting has been successful.\nSelect none to not play an audio clip.", "")]
		[EditorSeparator]
		public AssetSource<AudioClip> successClip = new AssetSource<AudioClip>();
		
		/// <summary>
		/// The editor keeps each of the three volumes between 0 and 1, and ties it to its clip's
		/// HasAsset condition.
		/// </summary>
		[EditorHelp("Success Volume", "The volume used to play the success clip (between 0 and 1).", "")]
		[EditorIndent]
		[EditorLimit(0f, 1f)]
		[EditorCondition("successClip.HasAsset", true)]
		[EditorEndCondition]
		public float successVolume = 1;

		[EditorHelp("Fail Clip", "Select the audio clip that will be played when the crafting failed.\nSelect none to not play an audio clip.", "")]
		[EditorSeparator]
		public AssetSource<AudioClip> failClip = new AssetSource<AudioClip>();
		
		[EditorHelp("Fail Volume", "The volume used to play the fail clip (between 0 and 1).", "")]
		[EditorIndent]
		[EditorLimit(0f, 1f)]
		[EditorCondition("failClip.HasAsset", true)]
		[EditorEndCondition]
		public float failVolume = 1;

		[EditorHelp("Critical Clip", "Select the audio clip that will be played when the critical chance succeeded.\nSelect none to not play an audio clip.", "")]
		[EditorSeparator]
		public AssetSource<AudioClip> criticalClip = new AssetSource<AudioClip>();
		
		[EditorHelp("Critical Volume", "The volume used to play the critical clip (between 0 and 1).", "")]
		[EditorIndent]
		[EditorLimit(0f, 1f)]
		[EditorCondition("criticalClip.HasAsset", true)]
		[EditorEndCondition]
		public float criticalVolume = 1;
		#endregion

		#region Methods
		/// <summary>
		/// Plays the success sound.
		/// </summary>
		public virtual void PlaySuccess()
		{
			// The channel is resolved anew on every call instead of being cached.
			Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.successClip, this.successVolume);
		}
		
		/// <summary>
		/// Plays the fail sound.
		/// </summary>
		public virtual void PlayFail()
		{
			Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.failClip, this.failVolume);
		}
		
		/// <summary>
		/// Plays the critical sound.
		/// </summary>
		public virtual void PlayCritical()
		{
			Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(this.criticalClip, this.criticalVolume);
		}
		#endregion
	}
}
