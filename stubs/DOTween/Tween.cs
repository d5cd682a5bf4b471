// Stand-in for DOTween: tweens move their value from start to end over their duration with their ease as the stand-in engine's frames run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>A callback of a tween.</summary>
	public delegate void TweenCallback();

	/// <summary>A callback of a tween with a value.</summary>
	public delegate void TweenCallback<in T>(T value);

	/// <summary>Reads the tweened value.</summary>
	public delegate T DOGetter<out T>();

	/// <summary>Writes the tweened value.</summary>
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>How a tween loops.</summary>
	public enum LoopType
	{
		Restart = 0, Yoyo = 1, Incremental = 2
	}

	/// <summary>Which update runs a tween (all run on the engine frame here).</summary>
	public enum UpdateType
	{
		Normal = 0, Late = 1, Fixed = 2, Manual = 3
	}

	/// <summary>The kinds of tween.</summary>
	public enum TweenType
	{
		Tweener = 0, Sequence = 1, Callback = 2
	}

	/// <summary>A running animation of a value (or a sequence of them) driven by the engine frames.</summary>
	public abstract class Tween
	{
		internal float duration;

		internal float delay;

		internal float delayElapsed;

		internal int loops = 1;

		internal LoopType loopType = LoopType.Restart;

		internal Ease easeType = DOTween.defaultEaseType;

		internal AnimationCurve customEase;

		internal float overshootOrAmplitude = 1.70158f;

		internal float period;

		internal bool isIndependentUpdate;

		internal bool autoKill = DOTween.defaultAutoKill;

		internal bool isSequenced;

		internal bool started;

		internal bool playing = true;

		internal bool complete;

		internal bool killed;

		internal bool isRelative;

		internal bool isFrom;

		internal float position;

		internal int completedLoops;

		internal GameObject linkTarget;

		/// <summary>The object the tween animates (DOKill and DOTween.Kill find tweens by it).</summary>
		public object target;

		/// <summary>An id to find the tween by.</summary>
		public object id;

		/// <summary>A string id.</summary>
		public string stringId;

		/// <summary>An int id.</summary>
		public int intId = -999;

		public float timeScale = 1;

		public TweenCallback onPlay;

		public TweenCallback onPause;

		public TweenCallback onUpdate;

		public TweenCallback onStepComplete;

		public TweenCallback onComplete;

		public TweenCallback onKill;

		public TweenCallback onStart;

		internal Tween()
		{
			TweenManager.Add(this);
		}

		/// <summary>The kind of tween.</summary>
		public abstract TweenType tweenType { get; }

		/// <summary>The full length of one loop.</summary>
		internal virtual float LoopDuration
		{
			get { return this.duration; }
		}

		/// <summary>The full length of all loops (one loop when infinite and sequenced).</summary>
		internal float FullDuration
		{
			get { return this.LoopDuration * (this.loops < 0 ? 1 : this.loops); }
		}

		/// <summary>Captures the start values when the tween first runs.</summary>
		internal virtual void Startup()
		{
		}

		/// <summary>Sets the value for a time within one loop and the loop index.</summary>
		internal abstract void ApplyAt(float loopTime, int loopIndex);

		/// <summary>Advances by the frame's time; runs the delay, start, update, loops and completion.</summary>
		internal void Tick(float scaledDelta, float unscaledDelta)
		{
			if(this.killed || !this.playing || this.complete)
			{
				return;
			}
			if(this.linkTarget != null && !this.linkTarget)
			{
				this.Kill(false);
				return;
			}
			float dt = (this.isIndependentUpdate ? unscaledDelta : scaledDelta) * DOTween.timeScale * this.timeScale;
			if(this.delayElapsed < this.delay)
			{
				this.delayElapsed += dt;
				if(this.delayElapsed < this.delay)
				{
					return;
				}
				dt = this.delayElapsed - this.delay;
			}
			this.Goto(this.position + dt);
		}

		/// <summary>Moves to a position on the tween's time line (all loops), firing the callbacks on the way.</summary>
		internal void Goto(float to)
		{
			if(!this.started)
			{
				this.started = true;
				this.Startup();
				if(this.onStart != null)
				{
					this.onStart();
				}
				if(this.onPlay != null)
				{
					this.onPlay();
				}
			}
			float loopLength = this.LoopDuration;
			bool infinite = this.loops < 0;
			float end = infinite ? float.MaxValue : loopLength * this.loops;
			this.position = Math.Min(Math.Max(to, 0), end);
			int loopIndex;
			float loopTime;
			if(loopLength <= 0)
			{
				loopIndex = infinite ? 0 : this.loops - 1;
				loopTime = 0;
				this.position = end;
			}
			else
			{
				loopIndex = (int)Math.Floor(this.position / loopLength);
				loopTime = this.position - loopIndex * loopLength;
				if(!infinite && loopIndex >= this.loops)
				{
					loopIndex = this.loops - 1;
					loopTime = loopLength;
				}
			}
			int finished = loopLength <= 0 ? (infinite ? 1 : this.loops) : (int)Math.Floor(this.position / loopLength);
			if(!infinite)
			{
				finished = Math.Min(finished, this.loops);
			}
			this.ApplyAt(this.LoopTime(loopTime, loopIndex), loopIndex);
			if(this.onUpdate != null)
			{
				this.onUpdate();
			}
			while(this.completedLoops < finished && !this.killed)
			{
				this.completedLoops++;
				if(this.onStepComplete != null)
				{
					this.onStepComplete();
				}
				if(infinite && loopLength <= 0)
				{
					break;
				}
			}
			if(!infinite && this.position >= end && !this.complete && !this.killed)
			{
				this.complete = true;
				if(this.onComplete != null)
				{
					this.onComplete();
				}
				if(this.autoKill && !this.isSequenced)
				{
					this.Kill(false);
				}
			}
		}

		/// <summary>The time within the loop, turned for a Yoyo loop going back.</summary>
		internal float LoopTime(float loopTime, int loopIndex)
		{
			if(this.loopType == LoopType.Yoyo && loopIndex % 2 == 1)
			{
				return this.LoopDuration - loopTime;
			}
			return loopTime;
		}

		/// <summary>The eased 0..1 of a time within one loop.</summary>
		internal float Eased(float loopTime)
		{
			if(this.duration <= 0)
			{
				return 1;
			}
			if(this.customEase != null)
			{
				return this.customEase.Evaluate(loopTime / this.duration);
			}
			return EaseManager.Evaluate(this.easeType, loopTime, this.duration, this.overshootOrAmplitude, this.period);
		}

		/// <summary>Stops the tween (completing it first if asked) and fires onKill.</summary>
		public void Kill(bool complete = false)
		{
			if(this.killed)
			{
				return;
			}
			if(complete && !this.complete)
			{
				this.Complete(true);
				if(this.killed)
				{
					return;
				}
			}
			this.killed = true;
			this.playing = false;
			TweenManager.Remove(this);
			if(this.onKill != null)
			{
				this.onKill();
			}
		}
	}

	/// <summary>A tween of one value from its start to its end.</summary>
	public abstract class Tweener : Tween
	{
		public override TweenType tweenType
		{
			get { return TweenType.Tweener; }
		}

		/// <summary>Changes the end value (and the start value to the current one if snapStartValue).</summary>
		public abstract Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false);

		/// <summary>Changes the start value.</summary>
		public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
	}

	/// <summary>A tween of a value of type T through a getter and a setter.</summary>
	public sealed class TweenerCore<T> : Tweener
	{
		private DOGetter<T> getter;

		private DOSetter<T> setter;

		private Func<T, T, float, T> lerp;

		private Func<T, T, T> add;

		/// <summary>The value at the start (captured when the tween first runs).</summary>
		public T startValue;

		/// <summary>The value at the end.</summary>
		public T endValue;

		private bool startSet;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
			this.add = add;
		}

		internal override void Startup()
		{
			if(!this.startSet)
			{
				this.startValue = this.getter();
			}
			if(this.isRelative && this.add != null)
			{
				this.endValue = this.add(this.startValue, this.endValue);
			}
			if(this.isFrom)
			{
				T from = this.endValue;
				this.endValue = this.startValue;
				this.startValue = from;
				this.setter(from);
			}
		}

		internal override void ApplyAt(float loopTime, int loopIndex)
		{
			float t = this.Eased(loopTime);
			if(this.loopType == LoopType.Incremental)
			{
				t += loopIndex;
			}
			this.setter(this.lerp(this.startValue, this.endValue, t));
		}

		public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false)
		{
			this.endValue = (T)newEndValue;
			if(snapStartValue || !this.started)
			{
				this.startValue = this.getter();
				this.startSet = true;
			}
			return this;
		}

		public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
		{
			this.startValue = (T)newStartValue;
			this.startSet = true;
			if(newDuration > 0)
			{
				this.duration = newDuration;
			}
			return this;
		}
	}

	/// <summary>Tweens and callbacks placed on one time line.</summary>
	public sealed class Sequence : Tween
	{
		private sealed class Item
		{
			public float at;

			public Tween tween;

			public TweenCallback callback;

			public bool fired;
		}

		private List<Item> items = new List<Item>();

		private float lastAppend;

		private int lastLoop = -1;

		internal Sequence()
		{
			this.easeType = Ease.Linear;
		}

		public override TweenType tweenType
		{
			get { return TweenType.Sequence; }
		}

		internal override float LoopDuration
		{
			get { return this.duration; }
		}

		private void Place(Tween t, float at)
		{
			if(t == null)
			{
				return;
			}
			t.isSequenced = true;
			TweenManager.Remove(t);
			this.items.Add(new Item { at = at, tween = t });
			this.duration = Math.Max(this.duration, at + t.delay + t.FullDuration);
		}

		internal void Append(Tween t)
		{
			float at = this.duration;
			this.lastAppend = at;
			this.Place(t, at);
		}

		internal void Join(Tween t)
		{
			this.Place(t, this.lastAppend);
		}

		internal void Insert(float atPosition, Tween t)
		{
			this.Place(t, atPosition);
		}

		internal void AppendInterval(float interval)
		{
			this.lastAppend = this.duration;
			this.duration += interval;
		}

		internal void InsertCallback(float atPosition, TweenCallback callback)
		{
			this.items.Add(new Item { at = atPosition, callback = callback });
			this.duration = Math.Max(this.duration, atPosition);
		}

		internal void AppendCallback(TweenCallback callback)
		{
			this.InsertCallback(this.duration, callback);
		}

		/// <summary>Moves every item to the time: tweens that have begun get their value for it, callbacks passed are fired once a loop.</summary>
		internal override void ApplyAt(float loopTime, int loopIndex)
		{
			float t = this.duration > 0 ? this.Eased(loopTime) * this.duration : loopTime;
			if(loopIndex != this.lastLoop)
			{
				this.lastLoop = loopIndex;
				foreach(Item item in this.items)
				{
					item.fired = false;
				}
			}
			foreach(Item item in this.items.ToArray())
			{
				if(this.killed)
				{
					return;
				}
				if(item.callback != null)
				{
					if(!item.fired && t >= item.at)
					{
						item.fired = true;
						item.callback();
					}
				}
				else if(!item.tween.killed)
				{
					float local = t - item.at - item.tween.delay;
					float full = item.tween.FullDuration;
					if(local >= 0 || item.tween.started)
					{
						float pos = Math.Min(Math.Max(local, 0), full);
						if(item.tween.complete && pos >= full)
						{
							continue;
						}
						item.tween.complete = false;
						item.tween.Goto(pos);
					}
				}
			}
		}
	}

	/// <summary>Keeps the running tweens and advances them on each engine frame.</summary>
	internal static class TweenManager
	{
		private static List<Tween> active = new List<Tween>();

		private static bool hooked;

		internal static void Add(Tween t)
		{
			if(!hooked)
			{
				hooked = true;
				EngineHost.FrameUpdate += Update;
			}
			active.Add(t);
		}

		internal static void Remove(Tween t)
		{
			active.Remove(t);
		}

		internal static List<Tween> All
		{
			get { return active; }
		}

		/// <summary>Advances every running tween (one frame of the engine).</summary>
		internal static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach(Tween t in active.ToArray())
			{
				if(!t.killed && !t.isSequenced)
				{
					t.Tick(deltaTime, unscaledDeltaTime);
				}
			}
		}
	}
}
