// Stand-in for DOTween: tweens move their value from start to end over their duration with their ease as the stand-in engine's frames run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>Creates and controls tweens.</summary>
	public static class DOTween
	{
		/// <summary>The ease of new tweens.</summary>
		public static Ease defaultEaseType = Ease.OutQuad;

		/// <summary>Whether new tweens are killed when complete.</summary>
		public static bool defaultAutoKill = true;

		/// <summary>Scales the time of all tweens.</summary>
		public static float timeScale = 1;

		/// <summary>Kept.</summary>
		public static bool useSafeMode = true;

		/// <summary>Kept.</summary>
		public static LogBehaviour logBehaviour;

		/// <summary>Sets up the tween engine (it hooks itself into the engine frames on the first tween).</summary>
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			return new DOTweenInit();
		}

		internal static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool _)
		{
			return new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
		}

		/// <summary>Tweens a float.</summary>
		public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return To(getter, setter, endValue, duration, true);
		}

		/// <summary>Tweens a double.</summary>
		public static TweenerCore<double> To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
		{
			return new TweenerCore<double>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
		}

		/// <summary>Tweens an int (rounded).</summary>
		public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b);
		}

		/// <summary>Tweens a Vector2.</summary>
		public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return new TweenerCore<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b);
		}

		/// <summary>Tweens a Vector3.</summary>
		public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
		}

		/// <summary>Tweens a Vector4.</summary>
		public static TweenerCore<Vector4> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
		{
			return new TweenerCore<Vector4>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
		}

		/// <summary>Tweens a Quaternion (spherically).</summary>
		public static TweenerCore<Quaternion> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Quaternion endValue, float duration)
		{
			return new TweenerCore<Quaternion>(getter, setter, endValue, duration, Quaternion.SlerpUnclamped, (a, b) => a * b);
		}

		/// <summary>Tweens a Color.</summary>
		public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return new TweenerCore<Color>(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b);
		}

		/// <summary>Tweens a Rect.</summary>
		public static TweenerCore<Rect> To(DOGetter<Rect> getter, DOSetter<Rect> setter, Rect endValue, float duration)
		{
			return new TweenerCore<Rect>(getter, setter, endValue, duration,
				(a, b, t) => new Rect(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.width + (b.width - a.width) * t, a.height + (b.height - a.height) * t),
				(a, b) => new Rect(a.x + b.x, a.y + b.y, a.width + b.width, a.height + b.height));
		}

		/// <summary>Tweens a value from 0 to 1 through a setter.</summary>
		public static TweenerCore<float> To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			float v = startValue;
			return To(() => v, x =>
			{
				v = x;
				setter(x);
			}, endValue, duration, true);
		}

		/// <summary>A new, empty sequence.</summary>
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>A sequence with the target set.</summary>
		public static Sequence Sequence(object target)
		{
			return new Sequence { target = target };
		}

		private static bool Matches(Tween t, object targetOrId)
		{
			return Equals(t.target, targetOrId) || Equals(t.id, targetOrId) || (targetOrId is string s && t.stringId == s) || (targetOrId is int i && t.intId == i);
		}

		private static List<Tween> Find(object targetOrId)
		{
			return TweenManager.All.FindAll(t => !t.killed && Matches(t, targetOrId));
		}

		/// <summary>Kills the tweens with this target or id; returns how many.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			List<Tween> found = Find(targetOrId);
			foreach(Tween t in found)
			{
				t.Kill(complete);
			}
			return found.Count;
		}

		/// <summary>Kills every tween; returns how many.</summary>
		public static int KillAll(bool complete = false)
		{
			List<Tween> all = new List<Tween>(TweenManager.All);
			foreach(Tween t in all)
			{
				t.Kill(complete);
			}
			return all.Count;
		}

		/// <summary>Completes the tweens with this target or id.</summary>
		public static int Complete(object targetOrId, bool withCallbacks = false)
		{
			List<Tween> found = Find(targetOrId);
			foreach(Tween t in found)
			{
				t.Complete(withCallbacks);
			}
			return found.Count;
		}

		/// <summary>Pauses the tweens with this target or id.</summary>
		public static int Pause(object targetOrId)
		{
			List<Tween> found = Find(targetOrId);
			foreach(Tween t in found)
			{
				t.Pause();
			}
			return found.Count;
		}

		/// <summary>Plays the tweens with this target or id.</summary>
		public static int Play(object targetOrId)
		{
			List<Tween> found = Find(targetOrId);
			foreach(Tween t in found)
			{
				t.Play();
			}
			return found.Count;
		}

		/// <summary>Kills everything.</summary>
		public static void Clear(bool destroy = false)
		{
			KillAll(false);
		}
	}

	/// <summary>Log levels.</summary>
	public enum LogBehaviour
	{
		Default = 0, Verbose = 1, ErrorsOnly = 2
	}

	/// <summary>The result of Init.</summary>
	public interface IDOTweenInit
	{
	}

	internal sealed class DOTweenInit : IDOTweenInit
	{
	}
}
