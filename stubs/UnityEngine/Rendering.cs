// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Draws an object: here it keeps its materials and sorting, drawing nothing.</summary>
	public class Renderer : Component
	{
		private bool isEnabled = true;

		private Material[] mats = new Material[0];

		public bool enabled
		{
			get { return this.isEnabled; }
			set { this.isEnabled = value; }
		}

		/// <summary>Enabled and on an active game object.</summary>
		public bool isVisible
		{
			// Only the enabled flag and the active hierarchy count here, whereas in Unity this is
			// true only while some camera actually sees the renderer.
			get { return this.isEnabled && this.gameObject.activeInHierarchy; }
		}

		public Material sharedMaterial
		{
			get { return this.mats.Length > 0 ? this.mats[0] : null; }
			set { this.mats = new Material[] { value }; }
		}

		/// <summary>The first material (copied on first use, as an instance of this renderer).</summary>
		public Material material
		{
			get
			{
				// The first material is handed back itself, not copied, so a change reaches every
				// renderer that shares it; Unity clones a shared material on first access. Only a
				// missing one is replaced, by a new material on a null shader.
				if(this.mats.Length == 0 || this.mats[0] == null)
				{
					this.mats = new Material[] { new Material((Shader)null) };
				}
				return this.mats[0];
			}
			set { this.sharedMaterial = value; }
		}

		/// <summary>The box around the vertices of the game object's mesh (MeshFilter) in world space; without a mesh a unit box at the transform's position.</summary>
		public virtual Bounds bounds
		{
			get
			{
				MeshFilter filter = this.GetComponent<MeshFilter>();
				Vector3[] vertices = filter != null && filter.sharedMesh != null ? filter.sharedMesh.vertices : new Vector3[0];
				if(vertices.Length == 0)
				{
					return new Bounds(this.transform.position, this.transform.lossyScale);
				}
				Vector3 min = this.transform.TransformPoint(vertices[0]), max = min;
				for(int i = 1; i < vertices.Length; i++)
				{
					Vector3 point = this.transform.TransformPoint(vertices[i]);
					min = Vector3.Min(min, point);
					max = Vector3.Max(max, point);
				}
				Bounds bounds = new Bounds();
				bounds.SetMinMax(min, max);
				return bounds;
			}
		}
	}

	/// <summary>Per-renderer material values, kept.</summary>
	public class MaterialPropertyBlock
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetColor(string name, Color value) { this.values[name] = value; }

		public Color GetColor(string name) { return this.values.TryGetValue(name, out object v) ? (Color)v : Color.clear; }

		public void SetFloat(string name, float value) { this.values[name] = value; }

		public float GetFloat(string name) { return this.values.TryGetValue(name, out object v) ? (float)v : 0; }

		public void SetTexture(string name, Texture value) { this.values[name] = value; }

		public void Clear() { this.values.Clear(); }
	}

	/// <summary>Draws a sprite: keeps the sprite, colour and flips.</summary>
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;

		public Vector2 size { get; set; } = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				if(this.sprite == null)
				{
					return new Bounds(this.transform.position, Vector3.zero);
				}
				Bounds b = this.sprite.bounds;
				return new Bounds(this.transform.TransformPoint(b.center), Vector3.Scale(b.size, this.transform.lossyScale));
			}
		}
	}

	/// <summary>Draws a line through points: keeps them.</summary>
	public class LineRenderer : Renderer
	{
		private List<Vector3> points = new List<Vector3>();

		public void SetPosition(int index, Vector3 position)
		{
			// Nothing in this class adds points, so the list stays empty and any index throws
			// ArgumentOutOfRangeException; in Unity any index below positionCount is set.
			this.points[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return this.points[index];
		}

		public bool loop { get; set; }
	}

	/// <summary>A particle system: keeps whether it plays; no particles are simulated.</summary>
	public class ParticleSystem : Component
	{
		private bool playing;

		private bool paused;

		public bool isPlaying
		{
			get { return this.playing && !this.paused; }
		}

		public float time { get; set; }

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		internal float duration = 5;

		internal bool looping = true;

		internal bool emissionEnabled = true;

		public void Play()
		{
			this.Play(true);
		}

		public void Play(bool withChildren)
		{
			this.playing = true;
			this.paused = false;
			if(withChildren)
			{
				this.ForChildren(p => p.Play(false));
			}
		}

		public void Stop()
		{
			this.Stop(true);
		}

		public void Stop(bool withChildren)
		{
			this.playing = false;
			this.paused = false;
			if(withChildren)
			{
				this.ForChildren(p => p.Stop(false));
			}
		}

		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			// The stop behavior is ignored, so StopEmittingAndClear acts like StopEmitting; in
			// Unity it also clears the particles already emitted.
			this.Stop(withChildren);
		}

		public void Pause()
		{
			this.Pause(true);
		}

		public void Pause(bool withChildren)
		{
			this.paused = true;
			if(withChildren)
			{
				this.ForChildren(p => p.Pause(false));
			}
		}

		/// <summary>
		/// Both Clear overloads do nothing here, while in Unity they remove the system's live
		/// particles.
		/// </summary>
		public void Clear()
		{
		}

		public void Clear(bool withChildren)
		{
		}

		/// <summary>Whether it (or a child, with withChildren) still plays.</summary>
		public bool IsAlive()
		{
			return this.IsAlive(true);
		}

		/// <summary>Whether it (or a child, with withChildren) still plays.</summary>
		public bool IsAlive(bool withChildren)
		{
			// Only the playing flag counts, and no particles are checked; in Unity a stopped
			// system stays alive while its particles last.
			if(this.playing)
			{
				return true;
			}
			if(withChildren)
			{
				foreach(ParticleSystem p in this.GetComponentsInChildren<ParticleSystem>(true))
				{
					if(p != this && p.playing)
					{
						return true;
					}
				}
			}
			return false;
		}

		private void ForChildren(Action<ParticleSystem> action)
		{
			foreach(ParticleSystem p in this.GetComponentsInChildren<ParticleSystem>(true))
			{
				if(p != this)
				{
					action(p);
				}
			}
		}

		/// <summary>The main settings, kept on the system.</summary>
		public struct MainModule
		{
			private ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public float duration
			{
				get { return this.system.duration; }
				set { this.system.duration = value; }
			}

			public bool loop
			{
				get { return this.system.looping; }
				set { this.system.looping = value; }
			}
		}

		/// <summary>The emission settings, kept on the system.</summary>
		public struct EmissionModule
		{
			private ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled
			{
				get { return this.system.emissionEnabled; }
				set { this.system.emissionEnabled = value; }
			}
		}
	}

	/// <summary>How a particle system stops.</summary>
	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear = 0, StopEmitting = 1
	}

	/// <summary>Transparency sorting modes.</summary>
	public enum TransparencySortMode
	{
		Default = 0, Perspective = 1, Orthographic = 2, CustomAxis = 3
	}

	/// <summary>A camera: keeps its settings and maps between world, viewport and screen with plain projection math.</summary>
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach(Camera c in FindObjectsOfType<Camera>())
				{
					if(c.isActiveAndEnabled && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>The camera rendering now: none outside rendering.</summary>
		public static Camera current
		{
			// Always null here, whereas in Unity it is the camera being rendered during callbacks
			// such as OnPreRender or OnPostRender.
			get { return null; }
		}

		public float fieldOfView { get; set; } = 60;

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5;

		public float nearClipPlane { get; set; } = 0.3f;

		public float depth { get; set; }

		public RenderTexture targetTexture { get; set; }

		public TransparencySortMode transparencySortMode { get; set; }

		public Vector3 transparencySortAxis { get; set; } = new Vector3(0, 0, 1);

		/// <summary>The viewport rectangle in 0..1.</summary>
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		public int pixelWidth
		{
			get { return (int)(this.rect.width * (this.targetTexture != null ? this.targetTexture.width : Screen.width)); }
		}

		public int pixelHeight
		{
			get { return (int)(this.rect.height * (this.targetTexture != null ? this.targetTexture.height : Screen.height)); }
		}

		public Rect pixelRect
		{
			get
			{
				float w = this.targetTexture != null ? this.targetTexture.width : Screen.width;
				float h = this.targetTexture != null ? this.targetTexture.height : Screen.height;
				return new Rect(this.rect.x * w, this.rect.y * h, this.pixelWidth, this.pixelHeight);
			}
		}

		public float aspect
		{
			get { return this.pixelHeight > 0 ? (float)this.pixelWidth / this.pixelHeight : 1; }
		}

		/// <summary>A world point to viewport (0..1, z = distance along the view).</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = this.transform.InverseTransformPoint(position);
			local = Vector3.Scale(local, this.transform.lossyScale);
			float halfH = this.orthographic ? this.orthographicSize : Math.Max(local.z, 1E-6f) * (float)Math.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfW = halfH * this.aspect;
			return new Vector3(0.5f + local.x / (2 * halfW), 0.5f + local.y / (2 * halfH), local.z);
		}

		/// <summary>A viewport point (z = distance) to world.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = this.orthographic ? this.orthographicSize : position.z * (float)Math.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfW = halfH * this.aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2 * halfW, (position.y - 0.5f) * 2 * halfH, position.z);
			return this.transform.position + this.transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return this.ViewportToScreenPoint(this.WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return this.ViewportToWorldPoint(this.ScreenToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = this.pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = this.pixelRect;
			return new Vector3(p.width > 0 ? (position.x - p.x) / p.width : 0, p.height > 0 ? (position.y - p.y) / p.height : 0, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = this.ViewportToWorldPoint(new Vector3(position.x, position.y, this.nearClipPlane));
			Vector3 far = this.ViewportToWorldPoint(new Vector3(position.x, position.y, this.nearClipPlane + 1));
			return new Ray(near, far - near);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return this.ViewportPointToRay(this.ScreenToViewportPoint(position));
		}

		/// <summary>Draws nothing.</summary>
		public void Render()
		{
		}
	}
}

namespace UnityEngine.Rendering
{
	/// <summary>Shadow casting modes.</summary>
	public enum ShadowCastingMode
	{
		Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3
	}
}
