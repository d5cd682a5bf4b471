// Stand-in for DOTween: tweens move their value from start to end over their duration with their ease as the stand-in engine's frames run.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>Tween shortcuts on engine objects; each tween's target is the object, so DOKill stops it.</summary>
	public static class ShortcutExtensions
	{
		private static T Target<T>(T t, object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		/// <summary>Kills the tweens of this component; returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		/// <summary>Kills the tweens of this material; returns how many.</summary>
		public static int DOKill(this Material target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Target(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
		}

		public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		/// <summary>Tweens only the Y of the anchored position.</summary>
		public static TweenerCore<float> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Target(DOTween.To(() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration), target);
		}

		public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
		{
			return Target(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
		}

		public static TweenerCore<Color> DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return Target(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
		}
	}
}
