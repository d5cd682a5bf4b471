// Stand-in for DOTween: tweens move their value from start to end over their duration with their ease as the stand-in engine's frames run.
using System;

namespace DG.Tweening
{
	/// <summary>The ease curves.</summary>
	public enum Ease
	{
		Unset = 0, Linear = 1, InSine = 2, OutSine = 3, InOutSine = 4, InQuad = 5, OutQuad = 6, InOutQuad = 7,
		InCubic = 8, OutCubic = 9, InOutCubic = 10, InQuart = 11, OutQuart = 12, InOutQuart = 13, InQuint = 14, OutQuint = 15, InOutQuint = 16,
		InExpo = 17, OutExpo = 18, InOutExpo = 19, InCirc = 20, OutCirc = 21, InOutCirc = 22, InElastic = 23, OutElastic = 24, InOutElastic = 25,
		InBack = 26, OutBack = 27, InOutBack = 28, InBounce = 29, OutBounce = 30, InOutBounce = 31,
		Flash = 32, InFlash = 33, OutFlash = 34, InOutFlash = 35, INTERNAL_Zero = 36, INTERNAL_Custom = 37
	}

	/// <summary>Evaluates the ease curves: the eased 0..1 of a time within a duration.</summary>
	public static class EaseManager
	{
		private const float HalfPi = (float)(Math.PI / 2);

		private const float TwoPi = (float)(Math.PI * 2);

		/// <summary>The eased value (0 at the start, 1 at the end) of the time within the duration.</summary>
		public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
		{
			if(duration <= 0)
			{
				return 1;
			}
			float t = Math.Max(0, Math.Min(1, time / duration));
			float s = overshootOrAmplitude;
			switch(easeType)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1 - (float)Math.Cos(t * HalfPi);
				case Ease.OutSine:
					return (float)Math.Sin(t * HalfPi);
				case Ease.InOutSine:
					return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
				case Ease.InQuad:
					return t * t;
				case Ease.Unset:
				case Ease.OutQuad:
					return -t * (t - 2);
				case Ease.InOutQuad:
					return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
				case Ease.InCubic:
					return t * t * t;
				case Ease.OutCubic:
					return (t - 1) * (t - 1) * (t - 1) + 1;
				case Ease.InOutCubic:
					return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
				case Ease.InQuart:
					return t * t * t * t;
				case Ease.OutQuart:
					return 1 - (t - 1) * (t - 1) * (t - 1) * (t - 1);
				case Ease.InOutQuart:
					return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (t - 1) * (t - 1) * (t - 1) * (t - 1);
				case Ease.InQuint:
					return t * t * t * t * t;
				case Ease.OutQuint:
					return 1 + (t - 1) * (t - 1) * (t - 1) * (t - 1) * (t - 1);
				case Ease.InOutQuint:
					return t < 0.5f ? 16 * t * t * t * t * t : 1 + 16 * (t - 1) * (t - 1) * (t - 1) * (t - 1) * (t - 1);
				case Ease.InExpo:
					return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
				case Ease.OutExpo:
					return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
				case Ease.InOutExpo:
					if(t == 0 || t == 1)
					{
						return t;
					}
					return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
				case Ease.InCirc:
					return 1 - (float)Math.Sqrt(1 - t * t);
				case Ease.OutCirc:
					return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InOutCirc:
					return t < 0.5f ? 0.5f * (1 - (float)Math.Sqrt(1 - 4 * t * t)) : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
				case Ease.InElastic:
					return 1 - Elastic(1 - t, period);
				case Ease.OutElastic:
					return Elastic(t, period);
				case Ease.InOutElastic:
					return t < 0.5f ? 0.5f * (1 - Elastic(1 - 2 * t, period)) : 0.5f * (1 + Elastic(2 * t - 1, period));
				case Ease.InBack:
					return t * t * ((s + 1) * t - s);
				case Ease.OutBack:
					return (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1;
				case Ease.InOutBack:
					{
						float s2 = s * 1.525f;
						return t < 0.5f ? 0.5f * (2 * t) * (2 * t) * ((s2 + 1) * 2 * t - s2) :
							0.5f * ((2 * t - 2) * (2 * t - 2) * ((s2 + 1) * (2 * t - 2) + s2) + 2);
					}
				case Ease.InBounce:
					return 1 - Bounce(1 - t);
				case Ease.OutBounce:
					return Bounce(t);
				case Ease.InOutBounce:
					return t < 0.5f ? 0.5f * (1 - Bounce(1 - 2 * t)) : 0.5f * Bounce(2 * t - 1) + 0.5f;
				// In this stub all four Flash eases return the plain linear fraction and ignore
				// overshootOrAmplitude and period, unlike DOTween, where these eases flash the
				// value back and forth a number of times set by overshootOrAmplitude.
				case Ease.Flash:
				case Ease.InFlash:
				case Ease.OutFlash:
				case Ease.InOutFlash:
					return t;
				case Ease.INTERNAL_Zero:
					return 1;
				default:
					return t;
			}
		}

		private static float Elastic(float t, float period)
		{
			if(t == 0 || t == 1)
			{
				return t;
			}
			float p = period > 0 ? period : 0.3f;
			return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - p / 4) * TwoPi / p)) + 1;
		}

		private static float Bounce(float t)
		{
			if(t < 1 / 2.75f)
			{
				return 7.5625f * t * t;
			}
			if(t < 2 / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if(t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
