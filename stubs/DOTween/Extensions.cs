// Stand-in for DOTween: tweens move their value from start to end over their duration with their ease as the stand-in engine's frames run.
using System;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Controls a tween: play, pause, complete, restart, state.</summary>
	public static class TweenExtensions
	{
		/// <summary>Moves the tween to its end (firing OnComplete if withCallbacks or not killed by it).</summary>
		public static void Complete(this Tween t, bool withCallbacks = true)
		{
			if(t == null || t.killed)
			{
				return;
			}
			if(t.loops < 0)
			{
				t.Goto(t.position + t.LoopDuration - (t.LoopDuration > 0 ? t.position % t.LoopDuration : 0));
				return;
			}
			TweenCallback complete = t.onComplete;
			if(!withCallbacks)
			{
				t.onComplete = null;
			}
			t.delayElapsed = t.delay;
			t.Goto(t.FullDuration);
			t.onComplete = complete;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if(t != null && t.playing && !t.killed)
			{
				t.playing = false;
				if(t.onPause != null)
				{
					t.onPause();
				}
			}
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if(t != null && !t.playing && !t.killed)
			{
				t.playing = true;
				if(t.onPlay != null)
				{
					t.onPlay();
				}
			}
			return t;
		}

		/// <summary>Back to the start and playing.</summary>
		public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
		{
			if(t == null || t.killed)
			{
				return;
			}
			if(changeDelayTo >= 0)
			{
				t.delay = changeDelayTo;
			}
			t.delayElapsed = includeDelay ? 0 : t.delay;
			t.complete = false;
			t.completedLoops = 0;
			if(t.started)
			{
				t.Goto(0);
			}
			t.playing = true;
		}

		/// <summary>Moves to a time (over all loops).</summary>
		public static void Goto(this Tween t, float to, bool andPlay = false)
		{
			if(t == null || t.killed)
			{
				return;
			}
			t.delayElapsed = t.delay;
			t.complete = false;
			t.Goto(to);
			t.playing = andPlay;
		}

		public static bool IsActive(this Tween t)
		{
			return t != null && !t.killed;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && !t.killed && t.playing && !t.complete;
		}

		public static bool IsComplete(this Tween t)
		{
			return t != null && t.complete;
		}

		/// <summary>The length of one loop (or all loops).</summary>
		public static float Duration(this Tween t, bool includeLoops = true)
		{
			return includeLoops ? (t.loops < 0 ? float.PositiveInfinity : t.FullDuration) : t.LoopDuration;
		}

		/// <summary>The time elapsed in the current loop (or all loops).</summary>
		public static float Elapsed(this Tween t, bool includeLoops = true)
		{
			return includeLoops || t.LoopDuration <= 0 ? t.position : t.position - t.completedLoops * t.LoopDuration;
		}

		public static int Loops(this Tween t)
		{
			return t.loops;
		}

		public static float Delay(this Tween t)
		{
			return t.delay;
		}
	}

	/// <summary>Settings of tweens and sequences (chained).</summary>
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if(t != null)
			{
				t.easeType = ease;
				t.customEase = null;
			}
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
		{
			if(t != null)
			{
				t.easeType = ease;
				t.overshootOrAmplitude = overshoot;
				t.customEase = null;
			}
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
		{
			if(t != null)
			{
				t.easeType = ease;
				t.overshootOrAmplitude = amplitude;
				t.period = period;
				t.customEase = null;
			}
			return t;
		}

		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
		{
			if(t != null)
			{
				t.easeType = Ease.INTERNAL_Custom;
				t.customEase = animCurve;
			}
			return t;
		}

		/// <summary>Loops (-1 = forever).</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if(t != null && !t.started)
			{
				t.loops = loops == 0 ? 1 : loops;
			}
			return t;
		}

		/// <summary>Loops (-1 = forever) of the given type.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if(t != null && !t.started)
			{
				t.loops = loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if(t != null && !t.started)
			{
				t.delay = delay;
			}
			return t;
		}

		public static T SetDelay<T>(this T t, float delay, bool asPrependedIntervalIfSequence) where T : Tween
		{
			// The flag is ignored in this stub, so a sequence gets a plain start delay, unlike
			// DOTween, which with true adds the delay to a sequence as a leading interval instead.
			return t.SetDelay(delay);
		}

		/// <summary>With true, the tween runs on unscaled time.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if(t != null)
			{
				t.isIndependentUpdate = isIndependentUpdate;
			}
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
		{
			// The update type is ignored in this stub, and the tween stays on the stub's per-frame
			// update and keeps its independent-update setting, unlike DOTween, which moves the
			// tween to the named update loop (normal, late, fixed or manual).
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
		{
			return t.SetUpdate(isIndependentUpdate);
		}

		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if(t != null)
			{
				t.target = target;
			}
			return t;
		}

		/// <summary>Runs from the end value to the current one.</summary>
		public static T From<T>(this T t) where T : Tweener
		{
			if(t != null && !t.started)
			{
				t.isFrom = true;
			}
			return t;
		}

		public static T From<T>(this T t, bool isRelative) where T : Tweener
		{
			if(t != null && !t.started)
			{
				t.isFrom = true;
				t.isRelative = isRelative;
			}
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if(t != null)
			{
				t.onStart = action;
			}
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if(t != null)
			{
				t.onUpdate = action;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if(t != null)
			{
				t.onComplete = action;
			}
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			if(t != null)
			{
				t.onKill = action;
			}
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if(s != null && !s.started)
			{
				s.Append(t);
			}
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			if(s != null && !s.started)
			{
				s.Join(t);
			}
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			if(s != null && !s.started)
			{
				s.Insert(atPosition, t);
			}
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			if(s != null && !s.started)
			{
				s.AppendInterval(interval);
			}
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			if(s != null && !s.started)
			{
				s.AppendCallback(callback);
			}
			return s;
		}

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			if(s != null && !s.started)
			{
				s.InsertCallback(atPosition, callback);
			}
			return s;
		}
	}
}
