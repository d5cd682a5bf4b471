// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An audio clip: its name and length; no samples are played.</summary>
	public class AudioClip : Object
	{
		private float[] data = new float[0];

		public float length
		{
			get { return this.frequency > 0 ? (float)this.samples / this.frequency : 0; }
		}

		public int samples { get; private set; }

		public int channels { get; private set; } = 1;

		public int frequency { get; private set; } = 44100;

		public bool preloadAudioData
		{
			get { return true; }
		}

		public AudioDataLoadState loadState
		{
			get { return AudioDataLoadState.Loaded; }
		}

		/// <summary>Makes an empty clip of the given samples.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			Array.Copy(data, 0, this.data, offsetSamples * this.channels, Math.Min(data.Length, this.data.Length - offsetSamples * this.channels));
			return true;
		}

		public bool GetData(float[] data, int offsetSamples)
		{
			Array.Copy(this.data, offsetSamples * this.channels, data, 0, Math.Min(data.Length, this.data.Length - offsetSamples * this.channels));
			return true;
		}

		public bool LoadAudioData()
		{
			return true;
		}

		public bool UnloadAudioData()
		{
			return true;
		}
	}

	/// <summary>Load states of a clip.</summary>
	public enum AudioDataLoadState
	{
		Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3
	}

	/// <summary>Plays an audio clip: keeps the clip, volume and whether it plays (the play time runs with the frames); nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		private bool playing;

		private float startedAt;

		private float pausedTime = -1;

		/// <summary>The clips played with PlayOneShot, in order.</summary>
		public List<AudioClip> playedOneShots = new List<AudioClip>();

		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1;

		public float pitch { get; set; } = 1;

		public bool loop { get; set; }

		public bool mute { get; set; }

		public bool playOnAwake { get; set; } = true;

		public float spatialBlend { get; set; }

		public float panStereo { get; set; }

		public float minDistance { get; set; } = 1;

		public float maxDistance { get; set; } = 500;

		public int priority { get; set; } = 128;

		public bool ignoreListenerPause { get; set; }

		public bool ignoreListenerVolume { get; set; }

		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

		public AudioRolloffMode rolloffMode { get; set; }

		/// <summary>Whether the clip plays: true from Play until Stop, or until a non-looping clip's length has passed.</summary>
		public bool isPlaying
		{
			get
			{
				if(!this.playing || this.pausedTime >= 0)
				{
					return false;
				}
				if(!this.loop && this.clip != null && this.clip.length > 0 && this.time >= this.clip.length)
				{
					this.playing = false;
				}
				return this.playing;
			}
		}

		/// <summary>The play position in seconds.</summary>
		public float time
		{
			get
			{
				if(!this.playing)
				{
					return 0;
				}
				float t = this.pausedTime >= 0 ? this.pausedTime : (Time.time - this.startedAt) * Math.Abs(this.pitch);
				return this.loop && this.clip != null && this.clip.length > 0 ? t % this.clip.length : t;
			}
			set { this.startedAt = Time.time - value / Math.Max(Math.Abs(this.pitch), 1E-6f); }
		}

		public void Play()
		{
			this.playing = true;
			this.pausedTime = -1;
			this.startedAt = Time.time;
		}

		public void Play(ulong delay)
		{
			this.Play();
		}

		public void PlayDelayed(float delay)
		{
			this.Play();
			this.startedAt = Time.time + delay;
		}

		public void PlayScheduled(double time)
		{
			this.Play();
		}

		public void Stop()
		{
			this.playing = false;
			this.pausedTime = -1;
		}

		public void Pause()
		{
			if(this.playing && this.pausedTime < 0)
			{
				this.pausedTime = this.time;
			}
		}

		public void UnPause()
		{
			if(this.pausedTime >= 0)
			{
				float t = this.pausedTime;
				this.pausedTime = -1;
				this.time = t;
			}
		}

		/// <summary>Records the clip as played once.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			this.PlayOneShot(clip, 1);
		}

		/// <summary>Records the clip as played once.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if(clip != null)
			{
				this.playedOneShots.Add(clip);
			}
		}

		/// <summary>Plays a clip at a point: a temporary game object with a playing source, destroyed after the clip.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Object.Destroy(go, clip != null ? clip.length : 0);
		}
	}

	/// <summary>Roll-off modes.</summary>
	public enum AudioRolloffMode
	{
		Logarithmic = 0, Linear = 1, Custom = 2
	}

	/// <summary>The listener: global volume and pause, kept.</summary>
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;

		public static bool pause { get; set; }
	}
}

namespace UnityEngine.Audio
{
	/// <summary>An audio mixer: keeps its exposed float values.</summary>
	public class AudioMixer : UnityEngine.Object
	{
		private System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			this.values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return this.values.TryGetValue(name, out value);
		}

		public bool ClearFloat(string name)
		{
			return this.values.Remove(name);
		}
	}

	/// <summary>A group of an audio mixer.</summary>
	public class AudioMixerGroup : UnityEngine.Object
	{
		public AudioMixer audioMixer { get; set; }
	}
}
