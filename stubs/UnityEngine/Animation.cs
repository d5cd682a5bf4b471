// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An animation clip: its name and length.</summary>
	public class AnimationClip : Motion
	{
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }

		public bool legacy { get; set; }

		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	/// <summary>Base of motions.</summary>
	public class Motion : Object
	{
	}

	/// <summary>An event on an animation clip.</summary>
	public class AnimationEvent
	{
		public float time { get; set; }

		public string functionName { get; set; }
	}

	/// <summary>Wrap modes.</summary>
	public enum WrapMode
	{
		Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1
	}

	/// <summary>An animator controller: its clips.</summary>
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	/// <summary>Parameter types of an animator.</summary>
	public enum AnimatorControllerParameterType
	{
		Float = 1, Int = 3, Bool = 4, Trigger = 9
	}

	/// <summary>A parameter of an animator.</summary>
	public class AnimatorControllerParameter
	{
		public string name { get; set; }

		public AnimatorControllerParameterType type { get; set; }
	}

	/// <summary>An animator: keeps its parameters and the state played per layer (state time runs with game time); nothing moves.</summary>
	public class Animator : Behaviour
	{
		private Dictionary<int, object> parameterValues = new Dictionary<int, object>();

		private Dictionary<int, string> parameterNames = new Dictionary<int, string>();

		private Dictionary<int, KeyValuePair<int, float>> layerStates = new Dictionary<int, KeyValuePair<int, float>>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public float speed { get; set; } = 1;

		public bool isInitialized
		{
			get { return this.runtimeAnimatorController != null; }
		}

		/// <summary>The parameters set so far.</summary>
		public AnimatorControllerParameter[] parameters
		{
			get
			{
				// In this stub the list holds only parameters that have been set so far, each
				// named by the string passed in (or by the id's digits when set by hash). Unity
				// instead lists the parameters defined in the controller.
				List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
				foreach(KeyValuePair<int, object> p in this.parameterValues)
				{
					// A trigger is stored as true, so it is reported here as Bool, unlike Unity,
					// which reports Trigger.
					AnimatorControllerParameterType type = p.Value is float ? AnimatorControllerParameterType.Float :
						(p.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Bool);
					list.Add(new AnimatorControllerParameter { name = this.parameterNames[p.Key], type = type });
				}
				return list.ToArray();
			}
		}

		/// <summary>A stable hash of a name.</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach(char c in name ?? "")
				{
					h = (h ^ c) * 16777619;
				}
				return h;
			}
		}

		private void Set(string name, object value)
		{
			int id = StringToHash(name);
			this.parameterNames[id] = name;
			this.parameterValues[id] = value;
		}

		private T Get<T>(int id)
		{
			return this.parameterValues.TryGetValue(id, out object v) && v is T t ? t : default(T);
		}

		public void SetFloat(string name, float value) { this.Set(name, value); }

		public void SetFloat(int id, float value) { this.parameterValues[id] = value; this.parameterNames[id] = id.ToString(); }

		/// <summary>
		/// The damp time and delta time are ignored here, and the value is set at once. Unity
		/// instead moves the parameter toward the value over time.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { this.Set(name, value); }

		public float GetFloat(string name) { return this.Get<float>(StringToHash(name)); }

		public float GetFloat(int id) { return this.Get<float>(id); }

		public void SetBool(string name, bool value) { this.Set(name, value); }

		public void SetBool(int id, bool value) { this.parameterValues[id] = value; this.parameterNames[id] = id.ToString(); }

		public bool GetBool(string name) { return this.Get<bool>(StringToHash(name)); }

		public bool GetBool(int id) { return this.Get<bool>(id); }

		/// <summary>Sets a trigger (kept until reset).</summary>
		public void SetTrigger(string name) { this.Set(name, true); }

		public void SetTrigger(int id) { this.SetBool(id, true); }

		/// <summary>Plays a state on a layer from a normalized time.</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0)
		{
			this.Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0)
		{
			this.layerStates[Math.Max(layer, 0)] = new KeyValuePair<int, float>(stateNameHash, Time.time - (float.IsInfinity(normalizedTime) ? 0 : normalizedTime));
		}

		/// <summary>Advances nothing here (state time follows game time).</summary>
		public void Update(float deltaTime)
		{
		}

		public void Rebind()
		{
			this.layerStates.Clear();
		}
	}

	/// <summary>The state of a legacy animation.</summary>
	public class AnimationState
	{
		public string name { get; set; }

		public AnimationClip clip { get; set; }

		public float time { get; set; }

		public float speed { get; set; } = 1;

		public bool enabled { get; set; }

		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return this.clip != null ? this.clip.length : 0; }
		}

		public float normalizedTime
		{
			get { return this.length > 0 ? this.time / this.length : 0; }
			set { this.time = value * this.length; }
		}
	}

	/// <summary>Legacy animation: keeps its clips and the one playing.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		private string playing;

		private float startedAt;

		public AnimationClip clip { get; set; }

		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name]
		{
			get { return this.states.TryGetValue(name, out AnimationState s) ? s : null; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			this.states[newName] = new AnimationState { name = newName, clip = clip, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default };
		}

		/// <summary>Whether an animation plays (non-looping ones end after their length).</summary>
		public bool isPlaying
		{
			get { return this.playing != null && this.IsPlaying(this.playing); }
		}

		public bool IsPlaying(string name)
		{
			if(this.playing != name || name == null)
			{
				return false;
			}
			AnimationState s = this[name];
			WrapMode mode = s != null && s.wrapMode != WrapMode.Default ? s.wrapMode : this.wrapMode;
			if(s != null && mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever && Time.time - this.startedAt >= s.length / Math.Max(s.speed, 1E-6f))
			{
				this.playing = null;
				return false;
			}
			return true;
		}

		public bool Play()
		{
			return this.clip != null && this.Play(this.clip.name);
		}

		public bool Play(PlayMode mode)
		{
			// The play mode is ignored here, and other animations are not stopped. In Unity, the
			// mode decides which playing animations stop.
			return this.Play();
		}

		public bool Play(string animation)
		{
			if(!this.states.ContainsKey(animation))
			{
				if(this.clip == null || this.clip.name != animation)
				{
					return false;
				}
				this.AddClip(this.clip, animation);
			}
			this.playing = animation;
			this.startedAt = Time.time;
			this.states[animation].enabled = true;
			return true;
		}

		public bool Play(string animation, PlayMode mode)
		{
			return this.Play(animation);
		}

		public void Stop()
		{
			this.playing = null;
		}

		public void Stop(string name)
		{
			if(this.playing == name)
			{
				this.playing = null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return this.states.Values.GetEnumerator();
		}
	}

	/// <summary>Play modes of legacy animation.</summary>
	public enum PlayMode
	{
		StopSameLayer = 0, StopAll = 4
	}
}
