// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Texture filtering, kept.</summary>
	public enum FilterMode
	{
		Point = 0, Bilinear = 1, Trilinear = 2
	}

	/// <summary>Texture wrapping, kept.</summary>
	public enum TextureWrapMode
	{
		Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3
	}

	/// <summary>Texture formats, kept.</summary>
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14,
		RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20
	}

	/// <summary>How a texture is scaled when drawn.</summary>
	public enum ScaleMode
	{
		StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2
	}

	/// <summary>A texture: its size and settings, nothing drawn.</summary>
	public class Texture : Object
	{
		protected int texWidth;

		protected int texHeight;

		public virtual int width
		{
			get { return this.texWidth; }
			set { this.texWidth = value; }
		}

		public virtual int height
		{
			get { return this.texHeight; }
			set { this.texHeight = value; }
		}

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		public TextureWrapMode wrapMode { get; set; }
	}

	/// <summary>A 2D texture that keeps its pixels.</summary>
	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.texWidth = width;
			this.texHeight = height;
			this.pixels = new Color[Math.Max(0, width * height)];
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
		{
			this.format = textureFormat;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height)
		{
			this.format = textureFormat;
		}

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

		public void SetPixel(int x, int y, Color color)
		{
			if(x >= 0 && y >= 0 && x < this.texWidth && y < this.texHeight)
			{
				this.pixels[y * this.texWidth + x] = color;
			}
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, this.pixels, Math.Min(colors.Length, this.pixels.Length));
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for(int j = 0; j < blockHeight; j++)
			{
				for(int i = 0; i < blockWidth; i++)
				{
					this.SetPixel(x + i, y + j, colors[j * blockWidth + i]);
				}
			}
		}

		/// <summary>Nothing to upload here.</summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		/// <summary>Resizes, clearing the pixels.</summary>
		public bool Reinitialize(int width, int height)
		{
			this.texWidth = width;
			this.texHeight = height;
			this.pixels = new Color[width * height];
			return true;
		}

		public bool Resize(int width, int height)
		{
			return this.Reinitialize(width, height);
		}
	}

	/// <summary>Loads image files into textures: the size is read from a PNG header; the pixels stay blank (no art is decoded here).</summary>
	public static class ImageConversion
	{
		/// <summary>Sizes the texture from PNG data; false when the data is no PNG.</summary>
		public static bool LoadImage(this Texture2D tex, byte[] data)
		{
			return LoadImage(tex, data, false);
		}

		/// <summary>Sizes the texture from PNG data; false when the data is no PNG.</summary>
		public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
		{
			if(data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
			{
				return false;
			}
			int width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			int height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			tex.Reinitialize(width, height);
			return true;
		}
	}

	/// <summary>A render target: its size, nothing rendered.</summary>
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.texWidth = width;
			this.texHeight = height;
			this.depth = depth;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
		{
			this.format = format;
		}

		public RenderTexture(RenderTexture textureToCopy) : this(textureToCopy.width, textureToCopy.height, textureToCopy.depth, textureToCopy.format)
		{
			this.antiAliasing = textureToCopy.antiAliasing;
			this.useMipMap = textureToCopy.useMipMap;
			this.filterMode = textureToCopy.filterMode;
			this.wrapMode = textureToCopy.wrapMode;
		}

		public int depth { get; set; }

		public RenderTextureFormat format { get; set; }

		public int antiAliasing { get; set; } = 1;

		public bool useMipMap { get; set; }

		/// <summary>The active render target.</summary>
		public static RenderTexture active { get; set; }

		private bool created;

		public bool Create()
		{
			this.created = true;
			return true;
		}

		public void Release()
		{
			this.created = false;
		}
	}

	/// <summary>Render texture formats, kept.</summary>
	public enum RenderTextureFormat
	{
		ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGBFloat = 11, DefaultHDR = 9
	}

	/// <summary>A sprite: a rectangle of a texture with a pivot.</summary>
	public class Sprite : Object
	{
		/// <summary>Makes a sprite of a rectangle of the texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100);
		}

		/// <summary>Makes a sprite of a rectangle of the texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}

		/// <summary>Makes a sprite of a rectangle of the texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
		{
			return Create(texture, rect, pivot, pixelsPerUnit);
		}

		/// <summary>Makes a sprite of a rectangle of the texture.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			Sprite s = Create(texture, rect, pivot, pixelsPerUnit);
			s.border = border;
			return s;
		}

		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		/// <summary>The pivot in pixels.</summary>
		public Vector2 pivot { get; private set; }

		public float pixelsPerUnit { get; private set; } = 100;

		public Vector4 border { get; private set; }

		public Bounds bounds
		{
			get
			{
				Vector2 size = this.rect.size / this.pixelsPerUnit;
				Vector2 center = (this.rect.size / 2 - this.pivot) / this.pixelsPerUnit;
				return new Bounds(center, size);
			}
		}
	}

	/// <summary>Sprite mesh types, kept.</summary>
	public enum SpriteMeshType
	{
		FullRect = 0, Tight = 1
	}

	/// <summary>A shader, known by name.</summary>
	public class Shader : Object
	{
		/// <summary>A shader of that name.</summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	/// <summary>A material: keeps its shader, colours, floats and textures.</summary>
	public class Material : Object
	{
		private Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			this.name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			this.shader = source.shader;
			this.name = source.name;
			this.properties = new Dictionary<string, object>(source.properties);
			this.renderQueue = source.renderQueue;
		}

		public Shader shader { get; set; }

		public int renderQueue { get; set; } = 2000;

		public Color color
		{
			get { return this.GetColor("_Color"); }
			set { this.SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return this.GetTexture("_MainTex"); }
			set { this.SetTexture("_MainTex", value); }
		}

		private T Get<T>(string name, T defaultValue)
		{
			return this.properties.TryGetValue(name, out object v) && v is T t ? t : defaultValue;
		}

		public void SetColor(string name, Color value) { this.properties[name] = value; }

		public Color GetColor(string name) { return this.Get(name, Color.white); }

		public void SetFloat(string name, float value) { this.properties[name] = value; }

		public float GetFloat(string name) { return this.Get(name, 0f); }

		public void SetInt(string name, int value) { this.properties[name] = (float)value; }

		public int GetInt(string name) { return (int)this.Get(name, 0f); }

		public void SetTexture(string name, Texture value) { this.properties[name] = value; }

		public Texture GetTexture(string name) { return this.Get<Texture>(name, null); }
	}

	/// <summary>A mesh: keeps its vertices, triangles, uvs and colours.</summary>
	public class Mesh : Object
	{
		private Vector3[] verts = new Vector3[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])this.verts.Clone(); }
			set { this.verts = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public int[] triangles { get; set; } = new int[0];

		public Vector2[] uv { get; set; } = new Vector2[0];

		public Vector3[] normals { get; set; } = new Vector3[0];

		public Color[] colors { get; set; } = new Color[0];

		public Bounds bounds { get; set; }

		public void Clear()
		{
			this.verts = new Vector3[0];
			this.triangles = new int[0];
			this.uv = new Vector2[0];
			this.normals = new Vector3[0];
			this.colors = new Color[0];
		}
	}

	/// <summary>Holds the mesh of a renderer.</summary>
	public class MeshFilter : Component
	{
		private Mesh shared;

		private bool ownCopy = false;

		/// <summary>The mesh as set, shared with the other objects using it (this object's own copy once mesh made one).</summary>
		public Mesh sharedMesh
		{
			get { return this.shared; }
			set
			{
				this.shared = value;
				this.ownCopy = false;
			}
		}

		/// <summary>This object's own mesh: a copy of the shared mesh made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if(!this.ownCopy && this.shared != null)
				{
					this.shared = Object.Instantiate(this.shared);
					this.ownCopy = true;
				}
				return this.shared;
			}
			set
			{
				this.shared = value;
				this.ownCopy = true;
			}
		}
	}

	/// <summary>A font, known by name.</summary>
	public class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}

		public Material material { get; set; }

		public int fontSize { get; set; }

		public bool dynamic
		{
			get { return true; }
		}
	}

	/// <summary>Font styles.</summary>
	public enum FontStyle
	{
		Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3
	}

	/// <summary>Text anchoring.</summary>
	public enum TextAnchor
	{
		UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8
	}

	/// <summary>A curve of keyframes, evaluated with linear segments between the keys.</summary>
	[Serializable]
	public class AnimationCurve
	{
		private List<Keyframe> keyList = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keyList.AddRange(keys);
			this.keyList.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public Keyframe[] keys
		{
			get { return this.keyList.ToArray(); }
			set
			{
				this.keyList = new List<Keyframe>(value);
				this.keyList.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length
		{
			get { return this.keyList.Count; }
		}

		public Keyframe this[int index]
		{
			get { return this.keyList[index]; }
		}

		public float Evaluate(float time)
		{
			if(this.keyList.Count == 0)
			{
				return 0;
			}
			if(time <= this.keyList[0].time)
			{
				return this.keyList[0].value;
			}
			for(int i = 1; i < this.keyList.Count; i++)
			{
				Keyframe a = this.keyList[i - 1], b = this.keyList[i];
				if(time <= b.time)
				{
					float t = b.time > a.time ? (time - a.time) / (b.time - a.time) : 1;
					return a.value + (b.value - a.value) * t;
				}
			}
			return this.keyList[this.keyList.Count - 1].value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return Linear(timeStart, valueStart, timeEnd, valueEnd);
		}
	}

	/// <summary>A key of an animation curve.</summary>
	[Serializable]
	public struct Keyframe
	{
		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			this.inTangent = 0;
			this.outTangent = 0;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }

		public float value { get; set; }

		public float inTangent { get; set; }

		public float outTangent { get; set; }
	}
}
