// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A colour of floats r, g, b, a in 0..1.</summary>
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r;

		public float g;

		public float b;

		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1)
		{
		}

		public static Color red { get { return new Color(1, 0, 0, 1); } }

		public static Color green { get { return new Color(0, 1, 0, 1); } }

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color black { get { return new Color(0, 0, 0, 1); } }

		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }

		public static Color magenta { get { return new Color(1, 0, 1, 1); } }

		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }

		public static Color clear { get { return new Color(0, 0, 0, 0); } }

		public float this[int index]
		{
			get
			{
				switch(index)
				{
					case 0: return this.r;
					case 1: return this.g;
					case 2: return this.b;
					case 3: return this.a;
					default: throw new IndexOutOfRangeException("Invalid Color index(" + index + ")!");
				}
			}
			set
			{
				switch(index)
				{
					case 0: this.r = value; break;
					case 1: this.g = value; break;
					case 2: this.b = value; break;
					case 3: this.a = value; break;
					default: throw new IndexOutOfRangeException("Invalid Color index(" + index + ")!");
				}
			}
		}

		public static Color Lerp(Color a, Color b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }

		public static Color LerpUnclamped(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }

		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }

		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }

		public static Color operator *(Color a, float b) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }

		public static Color operator *(float b, Color a) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }

		public static Color operator /(Color a, float b) { return new Color(a.r / b, a.g / b, a.b / b, a.a / b); }

		public static bool operator ==(Color lhs, Color rhs) { return (Vector4)lhs == (Vector4)rhs; }

		public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }

		public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }

		public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }

		public bool Equals(Color other) { return this.r.Equals(other.r) && this.g.Equals(other.g) && this.b.Equals(other.b) && this.a.Equals(other.a); }

		public override bool Equals(object other) { return other is Color c && this.Equals(c); }

		public override int GetHashCode() { return ((Vector4)this).GetHashCode(); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", this.r, this.g, this.b, this.a);
		}
	}

	/// <summary>A colour of bytes r, g, b, a.</summary>
	[Serializable]
	public struct Color32
	{
		public byte r;

		public byte g;

		public byte b;

		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		private static byte ToByte(float f)
		{
			return (byte)Math.Round(Mathf.Clamp01(f) * 255);
		}

		public static implicit operator Color32(Color c) { return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)); }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

		/// <summary>
		/// Goes through Color and rounds, so a.r 0, b.r 255 and t 0.5 give 127.5, rounded to 128;
		/// Unity's Color32.Lerp clamps t and truncates each byte, giving 127.
		/// </summary>
		public static Color32 Lerp(Color32 a, Color32 b, float t) { return Color.Lerp(a, b, t); }

		public override string ToString() { return "RGBA(" + this.r + ", " + this.g + ", " + this.b + ", " + this.a + ")"; }
	}
}
