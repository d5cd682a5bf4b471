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

		public static Color blue { get { return new Color(0, 0, 1, 1); } }

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color black { get { return new Color(0, 0, 0, 1); } }

		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }

		public static Color cyan { get { return new Color(0, 1, 1, 1); } }

		public static Color magenta { get { return new Color(1, 0, 1, 1); } }

		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }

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

		public float grayscale { get { return 0.299f * this.r + 0.587f * this.g + 0.114f * this.b; } }

		public float maxColorComponent { get { return Math.Max(Math.Max(this.r, this.g), this.b); } }

		public static Color Lerp(Color a, Color b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }

		public static Color LerpUnclamped(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		/// <summary>Hue, saturation and value (each 0..1) of a colour.</summary>
		public static void RGBToHSV(Color rgb, out float H, out float S, out float V)
		{
			float max = rgb.maxColorComponent, min = Math.Min(Math.Min(rgb.r, rgb.g), rgb.b);
			float d = max - min;
			V = max;
			S = max > 0 ? d / max : 0;
			if(d <= 0)
			{
				H = 0;
				return;
			}
			float h;
			if(max == rgb.r)
			{
				h = (rgb.g - rgb.b) / d;
			}
			else if(max == rgb.g)
			{
				h = 2 + (rgb.b - rgb.r) / d;
			}
			else
			{
				h = 4 + (rgb.r - rgb.g) / d;
			}
			h /= 6;
			H = h < 0 ? h + 1 : h;
		}

		/// <summary>The colour of hue, saturation and value (each 0..1).</summary>
		public static Color HSVToRGB(float H, float S, float V)
		{
			if(S == 0)
			{
				return new Color(V, V, V);
			}
			float h = (H - (float)Math.Floor(H)) * 6;
			int i = (int)Math.Floor(h);
			float f = h - i, p = V * (1 - S), q = V * (1 - S * f), t = V * (1 - S * (1 - f));
			switch(i % 6)
			{
				case 0: return new Color(V, t, p);
				case 1: return new Color(q, V, p);
				case 2: return new Color(p, V, t);
				case 3: return new Color(p, q, V);
				case 4: return new Color(t, p, V);
				default: return new Color(V, p, q);
			}
		}

		public static Color HSVToRGB(float H, float S, float V, bool hdr)
		{
			return HSVToRGB(H, S, V);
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

		public static Color32 Lerp(Color32 a, Color32 b, float t) { return Color.Lerp(a, b, t); }

		public override string ToString() { return "RGBA(" + this.r + ", " + this.g + ", " + this.b + ", " + this.a + ")"; }
	}

	/// <summary>Parses and formats HTML colour strings (#RRGGBB, #RRGGBBAA, names).</summary>
	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(1, 1, 1, 1);
			if(string.IsNullOrEmpty(htmlString))
			{
				return false;
			}
			string s = htmlString.Trim();
			if(!s.StartsWith("#"))
			{
				switch(s.ToLowerInvariant())
				{
					case "red": color = Color.red; return true;
					case "green": color = Color.green; return true;
					case "blue": color = Color.blue; return true;
					case "white": color = Color.white; return true;
					case "black": color = Color.black; return true;
					case "yellow": color = Color.yellow; return true;
					case "cyan": color = Color.cyan; return true;
					case "magenta": color = Color.magenta; return true;
					case "grey":
					case "gray": color = Color.gray; return true;
					case "clear": color = Color.clear; return true;
				}
				return false;
			}
			s = s.Substring(1);
			if(s.Length == 3 || s.Length == 4)
			{
				string e = "";
				foreach(char ch in s)
				{
					e += new string(ch, 2);
				}
				s = e;
			}
			if(s.Length != 6 && s.Length != 8)
			{
				return false;
			}
			uint v;
			if(!uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
			{
				return false;
			}
			if(s.Length == 6)
			{
				v = (v << 8) | 0xFF;
			}
			color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
			return true;
		}

		public static string ToHtmlStringRGB(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
		}

		public static string ToHtmlStringRGBA(Color color)
		{
			Color32 c = color;
			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
		}
	}
}
