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

		public float minDistance { get; set; } = 1;

		public float maxDistance { get; set; } = 500;

		public int priority { get; set; } = 128;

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
	}
}

namespace UnityEngine.Audio
{
}
