using System;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Plays an audio clip.
	/// </summary>
	public class PlayAudioCombatant : BaseData
	{
		/// <summary>
		/// The sound (sound type).
		/// </summary>
		[EditorHelp("Sound Type", "Select the sound type that will be played.", "")]
		[EditorCondition("useSoundType", true)]
		[EditorAutoInit]
		public AssetSelection<SoundTypeAsset> soundType;
		/// <summary>
		/// The audio clip.
		/// </summary>
		[EditorHelp("Audio Clip", "The selected audio clip will be played.", "")]
		[EditorElseCondition()]
		[EditorEndCondition()]
		[EditorAutoInit]
		public AssetSource<AudioClip> audioClip;
		/// <summary>
		/// Use the sound type.
		/// </summary>
		[EditorHelp("Use Sound Type", "The combatant's defined sound of a selected sound type will be used.", "")]
		public bool useSoundType = false;
		/// <summary>
		/// The volume of the audio clip.
		/// </summary>
		[EditorHelp("Volume", "The volume used to play the audio clip.", "")]
		[EditorLimit(0f, 1f)]
		public float volume = 1;
		
		/// <summary>
		/// Does nothing when the combatant is null, no clip is found or the combatant has no audio
		/// source.
		/// </summary>
		public void Play(Combatant combatant)
		{
			if (combatant != null)
			{
				AudioClip clip = null;
				if (!this.useSoundType)
				{
					// The clip comes from the asset source through an implicit conversion, so it
					// can be null if nothing is set.
					clip = this.audioClip;
				}
				else
				{
					// In sound type mode each combatant supplies its own clip for the selected
					// type, so combatants can sound different.
					clip = combatant.Animations.GetAudioClip(this.soundType);
				}
				if (clip != null)
				{
					AudioSource audioSource = combatant.Object.GetAudioSource();
					if (audioSource != null)
					{
						// Volume is limited to 0 to 1 in the editor.
						audioSource.PlayOneShot(clip, this.volume);
					}
				}
			}
		}
	}
}
