// Stand-in for the base framework (VeldaRia.Makinom): audio. Sound and music channels keep their
// volume and mute state and play through Unity stand-in audio sources (nothing is heard); music
// can be stored and played again; sounds are selected by sound type.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A sound channel: plays sounds with its volume.
	/// </summary>
	public class SoundChannel
	{
		private AudioSource source;

		/// <summary>
		/// The channel's volume (0-1).
		/// </summary>
		public float Volume = 1;

		/// <summary>
		/// The channel is muted.
		/// </summary>
		public bool Mute = false;

		/// <summary>
		/// The audio source the channel plays with.
		/// </summary>
		public AudioSource Source
		{
			get
			{
				if(this.source == null)
				{
					this.source = Maki.Handler.gameObject.AddComponent<AudioSource>();
				}
				return this.source;
			}
		}

		/// <summary>
		/// The volume used: 0 when muted, else the channel's volume times the sound volume.
		/// </summary>
		public float RealVolume
		{
			get { return this.Mute ? 0 : this.Volume * Maki.Audio.RealSoundVolume; }
		}

		/// <summary>
		/// Plays a clip once with a volume.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volume)
		{
			if(clip != null)
			{
				this.Source.PlayOneShot(clip, volume * this.RealVolume);
			}
		}
	}

	/// <summary>
	/// A music channel: plays one music clip, can store it and play it again.
	/// </summary>
	public class MusicChannel
	{
		private AudioSource source;

		private Dictionary<int, AudioClip> stored = new Dictionary<int, AudioClip>();

		/// <summary>
		/// The channel's volume (0-1).
		/// </summary>
		public float Volume = 1;

		/// <summary>
		/// The channel is muted.
		/// </summary>
		public bool Mute = false;

		/// <summary>
		/// The playing clip, or null.
		/// </summary>
		public AudioClip Current
		{
			get { return this.source != null && this.source.isPlaying ? this.source.clip : null; }
		}

		/// <summary>
		/// The volume used: 0 when muted, else the channel's volume times the music volume.
		/// </summary>
		public float RealVolume
		{
			get { return this.Mute ? 0 : this.Volume * Maki.Audio.RealMusicVolume; }
		}

		/// <summary>
		/// Plays a music clip (looped).
		/// </summary>
		public void Play(AudioClip clip)
		{
			if(this.source == null)
			{
				this.source = Maki.Handler.gameObject.AddComponent<AudioSource>();
			}
			this.source.clip = clip;
			this.source.loop = true;
			this.source.volume = this.RealVolume;
			if(clip != null)
			{
				this.source.Play();
			}
			else
			{
				this.source.Stop();
			}
		}

		/// <summary>
		/// Stops the music.
		/// </summary>
		public void Stop()
		{
			if(this.source != null)
			{
				this.source.Stop();
			}
		}

		/// <summary>
		/// Stores the playing music under an ID.
		/// </summary>
		public void StoreCurrent(int storeID)
		{
			this.stored[storeID] = this.Current;
		}

		/// <summary>
		/// Plays the music stored under an ID.
		/// </summary>
		public void PlayStored(int storeID)
		{
			AudioClip clip;
			if(this.stored.TryGetValue(storeID, out clip))
			{
				this.Play(clip);
			}
		}
	}

	/// <summary>
	/// The audio of the game: global, music and sound volumes and the channels.
	/// </summary>
	public class AudioHandler
	{
		private Dictionary<int, SoundChannel> soundChannels = new Dictionary<int, SoundChannel>();

		private Dictionary<int, MusicChannel> musicChannels = new Dictionary<int, MusicChannel>();

		/// <summary>
		/// The global volume (0-1).
		/// </summary>
		public float GlobalVolume = 1;

		/// <summary>
		/// The music volume (0-1).
		/// </summary>
		public float MusicVolume = 1;

		/// <summary>
		/// The sound volume (0-1).
		/// </summary>
		public float SoundVolume = 1;

		/// <summary>
		/// Mutes all audio.
		/// </summary>
		public bool MuteGlobalVolume = false;

		/// <summary>
		/// Mutes the music.
		/// </summary>
		public bool MuteMusicVolume = false;

		/// <summary>
		/// Mutes the sounds.
		/// </summary>
		public bool MuteSoundVolume = false;

		/// <summary>
		/// The global volume used (0 when muted).
		/// </summary>
		public float RealGlobalVolume
		{
			get { return this.MuteGlobalVolume ? 0 : this.GlobalVolume; }
		}

		/// <summary>
		/// The music volume used (0 when muted, times the global volume).
		/// </summary>
		public float RealMusicVolume
		{
			get { return this.MuteMusicVolume ? 0 : this.MusicVolume * this.RealGlobalVolume; }
		}

		/// <summary>
		/// The sound volume used (0 when muted, times the global volume).
		/// </summary>
		public float RealSoundVolume
		{
			get { return this.MuteSoundVolume ? 0 : this.SoundVolume * this.RealGlobalVolume; }
		}

		/// <summary>
		/// A sound channel, created on first use.
		/// </summary>
		public SoundChannel GetSoundChannel(int channel)
		{
			SoundChannel sound;
			if(!this.soundChannels.TryGetValue(channel, out sound))
			{
				sound = new SoundChannel();
				this.soundChannels.Add(channel, sound);
			}
			return sound;
		}

		/// <summary>
		/// A music channel, created on first use.
		/// </summary>
		public MusicChannel GetMusicChannel(int channel)
		{
			MusicChannel music;
			if(!this.musicChannels.TryGetValue(channel, out music))
			{
				music = new MusicChannel();
				this.musicChannels.Add(channel, music);
			}
			return music;
		}

		/// <summary>
		/// Stops the music of all channels.
		/// </summary>
		public void StopMusic()
		{
			foreach(MusicChannel music in this.musicChannels.Values)
			{
				music.Stop();
			}
		}
	}

	public static partial class Maki
	{
		private static AudioHandler audio = new AudioHandler();

		/// <summary>
		/// The audio of the game.
		/// </summary>
		public static AudioHandler Audio
		{
			get { return Maki.audio; }
		}
	}

	/// <summary>
	/// A sound type (e.g. 'damage' or 'death'), combatants define the clip played for it.
	/// </summary>
	public class SoundTypeAsset : ScriptableObject
	{
	}

	/// <summary>
	/// A sound: the clip played for a sound type.
	/// </summary>
	public class Sound : BaseData
	{
		/// <summary>
		/// The sound type.
		/// </summary>
		public AssetSelection<SoundTypeAsset> soundType = new AssetSelection<SoundTypeAsset>();

		/// <summary>
		/// The clip played for the sound type.
		/// </summary>
		public AssetSource<AudioClip> audioClip = new AssetSource<AudioClip>();

		/// <summary>
		/// The clip when the sound is of a sound type, or null.
		/// </summary>
		public AudioClip GetAudioClip(SoundTypeAsset type)
		{
			return this.soundType.StoredAsset == type ? this.audioClip.StoredAsset : null;
		}

		/// <summary>
		/// The clip of a sound type in a list of sounds, or null.
		/// </summary>
		public static AudioClip GetAudioClip(Sound[] sounds, SoundTypeAsset type)
		{
			if(sounds != null)
			{
				for(int i = 0; i < sounds.Length; i++)
				{
					AudioClip clip = sounds[i].GetAudioClip(type);
					if(clip != null)
					{
						return clip;
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// A template of sounds (the clips for sound types), used by several objects.
	/// </summary>
	public class SoundTemplate : BaseIndexData
	{
		/// <summary>
		/// The sounds.
		/// </summary>
		public Sound[] sound = new Sound[0];

		/// <summary>
		/// The clip of a sound type, or null.
		/// </summary>
		public AudioClip GetAudioClip(SoundTypeAsset type)
		{
			return Sound.GetAudioClip(this.sound, type);
		}
	}

	/// <summary>
	/// The asset of a sound template.
	/// </summary>
	public class SoundTemplateAsset : MakinomGenericAsset<SoundTemplate>
	{
	}

	/// <summary>
	/// Plays music on a music channel.
	/// </summary>
	public class PlayMusic : BaseData
	{
		/// <summary>
		/// The music channel.
		/// </summary>
		public int channel = 0;

		/// <summary>
		/// The music clip.
		/// </summary>
		public AssetSource<AudioClip> music = new AssetSource<AudioClip>();

		/// <summary>
		/// Plays the music.
		/// </summary>
		public void Play()
		{
			Maki.Audio.GetMusicChannel(this.channel).Play(this.music.StoredAsset);
		}
	}

	/// <summary>
	/// Plays stored music on a music channel.
	/// </summary>
	public class PlayMusicStored : BaseData
	{
		/// <summary>
		/// The music channel.
		/// </summary>
		public int channel = 0;

		/// <summary>
		/// The ID the music was stored with.
		/// </summary>
		public int storeID = 0;

		/// <summary>
		/// Plays the stored music.
		/// </summary>
		public void Play()
		{
			Maki.Audio.GetMusicChannel(this.channel).PlayStored(this.storeID);
		}
	}

	/// <summary>
	/// How an audio clip is played (volume, channel).
	/// </summary>
	public class PlayAudioSettings : BaseData
	{
		/// <summary>
		/// The sound channel.
		/// </summary>
		public int channel = 0;

		/// <summary>
		/// The volume (0-1).
		/// </summary>
		public float volume = 1;

		/// <summary>
		/// Plays a clip on an audio source.
		/// </summary>
		public void PlayAudio(AudioSource source, AudioClip clip)
		{
			if(source != null && clip != null)
			{
				source.PlayOneShot(clip, this.volume * Maki.Audio.RealSoundVolume);
			}
		}

		/// <summary>
		/// Plays a clip on the sound channel.
		/// </summary>
		public void PlayAudio(AudioClip clip)
		{
			Maki.Audio.GetSoundChannel(this.channel).PlayOneShot(clip, this.volume);
		}
	}

	/// <summary>
	/// An audio clip of a schematic: a clip, or a clip from the schematic's resources.
	/// </summary>
	public class SchematicAudioClipSelection : BaseData
	{
		/// <summary>
		/// The clip.
		/// </summary>
		public AssetSource<AudioClip> audioClip = new AssetSource<AudioClip>();

		/// <summary>
		/// The clip used by a schematic.
		/// </summary>
		public AudioClip GetAudioClip(Schematic schematic)
		{
			return this.audioClip.StoredAsset;
		}
	}

	/// <summary>
	/// Plays an audio clip of a schematic with a volume.
	/// </summary>
	public class PlaySchematicAudioSettings : BaseData
	{
		/// <summary>
		/// The volume (0-1).
		/// </summary>
		public FloatValue<SchematicObjectSelection> volume = new FloatValue<SchematicObjectSelection>(1);

		/// <summary>
		/// Plays a clip on a sound channel.
		/// </summary>
		public void PlayAudio(SoundChannel channel, AudioClip clip, Schematic schematic)
		{
			if(channel != null)
			{
				channel.PlayOneShot(clip, this.volume.GetValue(schematic));
			}
		}

		/// <summary>
		/// Plays a clip on an audio source.
		/// </summary>
		public void PlayAudio(AudioSource source, AudioClip clip, Schematic schematic)
		{
			if(source != null && clip != null)
			{
				source.PlayOneShot(clip, this.volume.GetValue(schematic) * Maki.Audio.RealSoundVolume);
			}
		}
	}
}
