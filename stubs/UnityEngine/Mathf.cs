// Stand-in for the Unity engine: plain, draws nothing.
using System;

namespace UnityEngine
{
	/// <summary>Float math helpers.</summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public const float Infinity = float.PositiveInfinity;

		public const float NegativeInfinity = float.NegativeInfinity;

		public const float Deg2Rad = PI / 180f;

		public const float Rad2Deg = 180f / PI;

		public static readonly float Epsilon = float.Epsilon;

		public static float Abs(float f) { return Math.Abs(f); }

		public static int Abs(int value) { return Math.Abs(value); }

		public static float Min(float a, float b) { return a < b ? a : b; }

		public static int Min(int a, int b) { return a < b ? a : b; }

		public static float Min(params float[] values)
		{
			if(values.Length == 0)
			{
				return 0;
			}
			float m = values[0];
			foreach(float v in values)
			{
				if(v < m)
				{
					m = v;
				}
			}
			return m;
		}

		public static int Min(params int[] values)
		{
			if(values.Length == 0)
			{
				return 0;
			}
			int m = values[0];
			foreach(int v in values)
			{
				if(v < m)
				{
					m = v;
				}
			}
			return m;
		}

		public static float Max(float a, float b) { return a > b ? a : b; }

		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Max(params float[] values)
		{
			if(values.Length == 0)
			{
				return 0;
			}
			float m = values[0];
			foreach(float v in values)
			{
				if(v > m)
				{
					m = v;
				}
			}
			return m;
		}

		public static int Max(params int[] values)
		{
			if(values.Length == 0)
			{
				return 0;
			}
			int m = values[0];
			foreach(int v in values)
			{
				if(v > m)
				{
					m = v;
				}
			}
			return m;
		}

		public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }

		public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }

		public static float Clamp01(float value) { return Clamp(value, 0, 1); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if(Math.Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Math.Sign(target - current) * maxDelta;
		}

		public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2);
			return length - Math.Abs(t - length);
		}

		public static float Round(float f) { return (float)Math.Round(f); }

		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Floor(float f) { return (float)Math.Floor(f); }

		public static float Ceil(float f) { return (float)Math.Ceiling(f); }

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

		public static float Exp(float power) { return (float)Math.Exp(power); }

		public static float Log(float f) { return (float)Math.Log(f); }

		public static float Log(float f, float p) { return (float)Math.Log(f, p); }

		public static float Sin(float f) { return (float)Math.Sin(f); }

		public static float Cos(float f) { return (float)Math.Cos(f); }

		public static float Tan(float f) { return (float)Math.Tan(f); }

		public static float Asin(float f) { return (float)Math.Asin(f); }

		public static float Acos(float f) { return (float)Math.Acos(f); }

		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		/// <summary>1 for zero or more, -1 below zero.</summary>
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }

		/// <summary>Whether two floats are equal within a small relative tolerance.</summary>
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
		}
	}
}
