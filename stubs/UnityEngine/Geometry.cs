// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 4x4 matrix, mRC = row R, column C.</summary>
	[Serializable]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00, m10, m20, m30;

		public float m01, m11, m21, m31;

		public float m02, m12, m22, m32;

		public float m03, m13, m23, m33;

		public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
		{
			this.m00 = column0.x; this.m10 = column0.y; this.m20 = column0.z; this.m30 = column0.w;
			this.m01 = column1.x; this.m11 = column1.y; this.m21 = column1.z; this.m31 = column1.w;
			this.m02 = column2.x; this.m12 = column2.y; this.m22 = column2.z; this.m32 = column2.w;
			this.m03 = column3.x; this.m13 = column3.y; this.m23 = column3.z; this.m33 = column3.w;
		}

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		/// <summary>Elements in column order.</summary>
		public float this[int index]
		{
			get
			{
				switch(index)
				{
					case 0: return this.m00; case 1: return this.m10; case 2: return this.m20; case 3: return this.m30;
					case 4: return this.m01; case 5: return this.m11; case 6: return this.m21; case 7: return this.m31;
					case 8: return this.m02; case 9: return this.m12; case 10: return this.m22; case 11: return this.m32;
					case 12: return this.m03; case 13: return this.m13; case 14: return this.m23; case 15: return this.m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch(index)
				{
					case 0: this.m00 = value; break; case 1: this.m10 = value; break; case 2: this.m20 = value; break; case 3: this.m30 = value; break;
					case 4: this.m01 = value; break; case 5: this.m11 = value; break; case 6: this.m21 = value; break; case 7: this.m31 = value; break;
					case 8: this.m02 = value; break; case 9: this.m12 = value; break; case 10: this.m22 = value; break; case 11: this.m32 = value; break;
					case 12: this.m03 = value; break; case 13: this.m13 = value; break; case 14: this.m23 = value; break; case 15: this.m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity
		{
			get { return new Matrix4x4(new Vector4(1, 0, 0, 0), new Vector4(0, 1, 0, 0), new Vector4(0, 0, 1, 0), new Vector4(0, 0, 0, 1)); }
		}

		public Vector4 GetColumn(int i) { return new Vector4(this[0, i], this[1, i], this[2, i], this[3, i]); }

		public Vector4 GetRow(int i) { return new Vector4(this[i, 0], this[i, 1], this[i, 2], this[i, 3]); }

		/// <summary>Translation, rotation and scale.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * new Vector3(s.x, 0, 0), u = q * new Vector3(0, s.y, 0), f = q * new Vector3(0, 0, s.z);
			return new Matrix4x4(new Vector4(r.x, r.y, r.z, 0), new Vector4(u.x, u.y, u.z, 0), new Vector4(f.x, f.y, f.z, 0), new Vector4(pos.x, pos.y, pos.z, 1));
		}

		public static Matrix4x4 Rotate(Quaternion q) { return TRS(Vector3.zero, q, Vector3.one); }

		public static Matrix4x4 Scale(Vector3 v) { return TRS(Vector3.zero, Quaternion.identity, v); }

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(this.m00 * p.x + this.m01 * p.y + this.m02 * p.z + this.m03,
				this.m10 * p.x + this.m11 * p.y + this.m12 * p.z + this.m13,
				this.m20 * p.x + this.m21 * p.y + this.m22 * p.z + this.m23);
		}

		/// <summary>The inverse (zero when singular).</summary>
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for(int r = 0; r < 4; r++)
				{
					for(int c = 0; c < 4; c++)
					{
						a[r, c] = this[r, c];
					}
					a[r, r + 4] = 1;
				}
				for(int col = 0; col < 4; col++)
				{
					int pivot = col;
					for(int r = col + 1; r < 4; r++)
					{
						if(Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
						{
							pivot = r;
						}
					}
					if(Math.Abs(a[pivot, col]) < 1E-12)
					{
						return zero;
					}
					for(int c = 0; c < 8; c++)
					{
						double tmp = a[col, c];
						a[col, c] = a[pivot, c];
						a[pivot, c] = tmp;
					}
					double p = a[col, col];
					for(int c = 0; c < 8; c++)
					{
						a[col, c] /= p;
					}
					for(int r = 0; r < 4; r++)
					{
						if(r != col)
						{
							double f = a[r, col];
							for(int c = 0; c < 8; c++)
							{
								a[r, c] -= f * a[col, c];
							}
						}
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for(int r = 0; r < 4; r++)
				{
					for(int c = 0; c < 4; c++)
					{
						m[r, c] = (float)a[r, c + 4];
					}
				}
				return m;
			}
		}

		public static Matrix4x4 Inverse(Matrix4x4 m) { return m.inverse; }

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			for(int r = 0; r < 4; r++)
			{
				for(int c = 0; c < 4; c++)
				{
					m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
				}
			}
			return m;
		}

		public static Vector4 operator *(Matrix4x4 a, Vector4 v)
		{
			return new Vector4(Vector4.Dot(a.GetRow(0), v), Vector4.Dot(a.GetRow(1), v), Vector4.Dot(a.GetRow(2), v), Vector4.Dot(a.GetRow(3), v));
		}

		public static bool operator ==(Matrix4x4 a, Matrix4x4 b)
		{
			return a.GetColumn(0) == b.GetColumn(0) && a.GetColumn(1) == b.GetColumn(1) && a.GetColumn(2) == b.GetColumn(2) && a.GetColumn(3) == b.GetColumn(3);
		}

		public static bool operator !=(Matrix4x4 a, Matrix4x4 b) { return !(a == b); }

		public bool Equals(Matrix4x4 other) { return this.GetColumn(0).Equals(other.GetColumn(0)) && this.GetColumn(1).Equals(other.GetColumn(1)) && this.GetColumn(2).Equals(other.GetColumn(2)) && this.GetColumn(3).Equals(other.GetColumn(3)); }

		public override bool Equals(object other) { return other is Matrix4x4 m && this.Equals(m); }

		public override int GetHashCode() { return this.GetColumn(0).GetHashCode() ^ (this.GetColumn(1).GetHashCode() << 2) ^ (this.GetColumn(2).GetHashCode() >> 2) ^ (this.GetColumn(3).GetHashCode() >> 1); }

		public override string ToString()
		{
			string s = "";
			for(int r = 0; r < 4; r++)
			{
				s += this[r, 0].ToString("F5", CultureInfo.InvariantCulture) + "\t" + this[r, 1].ToString("F5", CultureInfo.InvariantCulture) + "\t" +
					this[r, 2].ToString("F5", CultureInfo.InvariantCulture) + "\t" + this[r, 3].ToString("F5", CultureInfo.InvariantCulture) + "\n";
			}
			return s;
		}
	}

	/// <summary>A 2D rectangle: position (x, y) and size.</summary>
	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		private float m_XMin;

		private float m_YMin;

		private float m_Width;

		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			this.m_XMin = x;
			this.m_YMin = y;
			this.m_Width = width;
			this.m_Height = height;
		}

		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
		{
		}

		public Rect(Rect source) : this(source.x, source.y, source.width, source.height)
		{
		}

		public static Rect zero { get { return new Rect(0, 0, 0, 0); } }

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) { return new Rect(xmin, ymin, xmax - xmin, ymax - ymin); }

		public float x { get { return this.m_XMin; } set { this.m_XMin = value; } }

		public float y { get { return this.m_YMin; } set { this.m_YMin = value; } }

		public float width { get { return this.m_Width; } set { this.m_Width = value; } }

		public float height { get { return this.m_Height; } set { this.m_Height = value; } }

		public Vector2 position
		{
			get { return new Vector2(this.m_XMin, this.m_YMin); }
			set { this.m_XMin = value.x; this.m_YMin = value.y; }
		}

		public Vector2 size
		{
			get { return new Vector2(this.m_Width, this.m_Height); }
			set { this.m_Width = value.x; this.m_Height = value.y; }
		}

		public Vector2 center
		{
			get { return new Vector2(this.x + this.m_Width / 2, this.y + this.m_Height / 2); }
			set { this.m_XMin = value.x - this.m_Width / 2; this.m_YMin = value.y - this.m_Height / 2; }
		}

		public Vector2 min
		{
			get { return new Vector2(this.xMin, this.yMin); }
			set { this.xMin = value.x; this.yMin = value.y; }
		}

		public Vector2 max
		{
			get { return new Vector2(this.xMax, this.yMax); }
			set { this.xMax = value.x; this.yMax = value.y; }
		}

		/// <summary>The left edge; setting it keeps the right edge.</summary>
		public float xMin
		{
			get { return Math.Min(this.m_XMin, this.m_XMin + this.m_Width); }
			set
			{
				float old = this.xMax;
				this.m_XMin = value;
				this.m_Width = old - this.m_XMin;
			}
		}

		/// <summary>The top edge; setting it keeps the bottom edge.</summary>
		public float yMin
		{
			get { return Math.Min(this.m_YMin, this.m_YMin + this.m_Height); }
			set
			{
				float old = this.yMax;
				this.m_YMin = value;
				this.m_Height = old - this.m_YMin;
			}
		}

		public float xMax
		{
			get { return Math.Max(this.m_XMin, this.m_XMin + this.m_Width); }
			set { this.m_Width = value - this.m_XMin; }
		}

		public float yMax
		{
			get { return Math.Max(this.m_YMin, this.m_YMin + this.m_Height); }
			set { this.m_Height = value - this.m_YMin; }
		}

		public void Set(float x, float y, float width, float height)
		{
			this.m_XMin = x;
			this.m_YMin = y;
			this.m_Width = width;
			this.m_Height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= this.xMin && point.x < this.xMax && point.y >= this.yMin && point.y < this.yMax;
		}

		public bool Contains(Vector3 point)
		{
			return this.Contains(new Vector2(point.x, point.y));
		}

		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }

		public static bool operator !=(Rect a, Rect b) { return !(a == b); }

		public bool Equals(Rect other) { return this == other; }

		public override bool Equals(object other) { return other is Rect r && this == r; }

		public override int GetHashCode() { return this.x.GetHashCode() ^ (this.width.GetHashCode() << 2) ^ (this.y.GetHashCode() >> 2) ^ (this.height.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", this.x, this.y, this.width, this.height);
		}
	}

	/// <summary>An axis-aligned box: center and extents.</summary>
	[Serializable]
	public struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;

		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.m_Center = center;
			this.m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return this.m_Center; } set { this.m_Center = value; } }

		public Vector3 extents { get { return this.m_Extents; } set { this.m_Extents = value; } }

		public Vector3 size { get { return this.m_Extents * 2; } set { this.m_Extents = value * 0.5f; } }

		public Vector3 min { get { return this.m_Center - this.m_Extents; } set { this.SetMinMax(value, this.max); } }

		public Vector3 max { get { return this.m_Center + this.m_Extents; } set { this.SetMinMax(this.min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			this.m_Extents = (max - min) * 0.5f;
			this.m_Center = min + this.m_Extents;
		}

		public void Expand(float amount)
		{
			this.m_Extents += new Vector3(amount, amount, amount) * 0.5f;
		}

		public void Expand(Vector3 amount)
		{
			this.m_Extents += amount * 0.5f;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = this.min, hi = this.max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			return Vector3.Min(Vector3.Max(point, this.min), this.max);
		}

		public static bool operator ==(Bounds a, Bounds b) { return a.center == b.center && a.extents == b.extents; }

		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }

		public bool Equals(Bounds other) { return this.m_Center.Equals(other.m_Center) && this.m_Extents.Equals(other.m_Extents); }

		public override bool Equals(object other) { return other is Bounds b && this.Equals(b); }

		public override int GetHashCode() { return this.m_Center.GetHashCode() ^ (this.m_Extents.GetHashCode() << 2); }

		public override string ToString() { return "Center: " + this.m_Center + ", Extents: " + this.m_Extents; }
	}

	/// <summary>A ray: origin and normalized direction.</summary>
	public struct Ray
	{
		private Vector3 m_Origin;

		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.m_Origin = origin;
			this.m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return this.m_Origin; } set { this.m_Origin = value; } }

		public Vector3 direction { get { return this.m_Direction; } set { this.m_Direction = value.normalized; } }

		public Vector3 GetPoint(float distance) { return this.m_Origin + this.m_Direction * distance; }

		public override string ToString() { return "Origin: " + this.m_Origin + ", Dir: " + this.m_Direction; }
	}

	/// <summary>A plane: normal and distance from the origin.</summary>
	public struct Plane
	{
		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			this.normal = inNormal.normalized;
			this.distance = -Vector3.Dot(this.normal, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			this.normal = inNormal.normalized;
			this.distance = d;
		}

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		/// <summary>Where the ray meets the plane (enter is the distance along it).</summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float a = Vector3.Dot(ray.direction, this.normal);
			float num = -Vector3.Dot(ray.origin, this.normal) - this.distance;
			if(Math.Abs(a) < 1E-6f)
			{
				enter = 0;
				return false;
			}
			enter = num / a;
			return enter > 0;
		}
	}

	/// <summary>Random numbers (Range on ints excludes max, on floats includes it).</summary>
	public static class Random
	{
		/// <summary>
		/// Numbers come from System.Random, so a given seed from InitState yields a different
		/// sequence here than Unity's own generator gives for the same seed.
		/// </summary>
		private static System.Random random = new System.Random();

		private static int currentSeed;

		/// <summary>Seeds the generator.</summary>
		public static void InitState(int seed)
		{
			currentSeed = seed;
			random = new System.Random(seed);
		}

		/// <summary>The seed last set.</summary>
		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
		}

		/// <summary>A float from min to max, both included.</summary>
		public static float Range(float min, float max)
		{
			double t = random.Next(0, 16777217) / 16777216.0;
			return (float)(min + (max - min) * t);
		}

		/// <summary>An int from min (included) to max (excluded); min when max is not above it.</summary>
		public static int Range(int min, int max)
		{
			return max > min ? random.Next(min, max) : min;
		}

		/// <summary>A float from 0 to 1, both included.</summary>
		public static float value
		{
			get { return Range(0f, 1f); }
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = random.NextDouble() * Math.PI * 2, r = Math.Sqrt(random.NextDouble());
				return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
			}
		}

		public static Quaternion rotation
		{
			get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
		}
	}

	/// <summary>A set of layers as a bit mask.</summary>
	[Serializable]
	public struct LayerMask
	{
		private int m_Mask;

		internal static string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public int value { get { return this.m_Mask; } set { this.m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
	}

	/// <summary>Offsets of the four sides of a rectangle.</summary>
	[Serializable]
	public class RectOffset
	{
		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int left { get; set; }

		public int right { get; set; }

		public int top { get; set; }

		public int bottom { get; set; }

		public int horizontal { get { return this.left + this.right; } }

		public int vertical { get { return this.top + this.bottom; } }

		public Rect Add(Rect rect) { return Rect.MinMaxRect(rect.xMin - this.left, rect.yMin - this.top, rect.xMax + this.right, rect.yMax + this.bottom); }

		public Rect Remove(Rect rect) { return Rect.MinMaxRect(rect.xMin + this.left, rect.yMin + this.top, rect.xMax - this.right, rect.yMax - this.bottom); }
	}
}
