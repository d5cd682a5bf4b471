// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Base of UI graphics: colour, material, raycast target; colour fades happen at once.</summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private Color graphicColor = Color.white;

		private Material graphicMaterial;

		public static Material defaultGraphicMaterial
		{
			get { return new Material(Shader.Find("UI/Default")); }
		}

		public virtual Color color
		{
			get { return this.graphicColor; }
			set
			{
				this.graphicColor = value;
				this.SetVerticesDirty();
			}
		}

		public virtual Material material
		{
			get { return this.graphicMaterial != null ? this.graphicMaterial : this.defaultMaterial; }
			set { this.graphicMaterial = value; }
		}

		public virtual Material defaultMaterial
		{
			get { return defaultGraphicMaterial; }
		}

		public virtual Texture mainTexture
		{
			get { return null; }
		}

		public bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform
		{
			get { return this.transform as RectTransform; }
		}

		public Canvas canvas
		{
			get { return this.GetComponentInParent<Canvas>(); }
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				CanvasRenderer r = this.GetComponent<CanvasRenderer>();
				return r != null ? r : this.gameObject.AddComponent<CanvasRenderer>();
			}
		}

		public int depth
		{
			get { return this.transform.GetSiblingIndex(); }
		}

		/// <summary>Sets the colour at once (no fading here).</summary>
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			this.CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			Color c = this.canvasRenderer.GetColor();
			if(useRGB)
			{
				c.r = targetColor.r;
				c.g = targetColor.g;
				c.b = targetColor.b;
			}
			if(useAlpha)
			{
				c.a = targetColor.a;
			}
			this.canvasRenderer.SetColor(c);
		}

		/// <summary>Sets the renderer alpha at once (no fading here).</summary>
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			this.canvasRenderer.SetAlpha(alpha);
		}

		public virtual void SetVerticesDirty()
		{
		}

		public virtual void SetNativeSize()
		{
		}

		public virtual void Rebuild(CanvasUpdate update)
		{
		}

		/// <summary>Whether the screen point is inside the rect.</summary>
		public virtual bool Raycast(Vector2 sp, Camera eventCamera)
		{
			return this.isActiveAndEnabled && RectTransformUtility.RectangleContainsScreenPoint(this.rectTransform, sp, eventCamera);
		}
	}

	/// <summary>Canvas update stages.</summary>
	public enum CanvasUpdate
	{
		Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5
	}

	/// <summary>Builds UI vertices: keeps them.</summary>
	public class VertexHelper : IDisposable
	{
		private List<UIVertex> verts = new List<UIVertex>();

		private List<int> indices = new List<int>();

		public void Clear()
		{
			this.verts.Clear();
			this.indices.Clear();
		}

		public void Dispose()
		{
			this.Clear();
		}
	}

	/// <summary>A UI vertex.</summary>
	public struct UIVertex
	{
		public Vector3 position;

		public Vector3 normal;

		public Color32 color;
	}

	/// <summary>A graphic that masks can clip.</summary>
	public abstract class MaskableGraphic : Graphic
	{
	}

	/// <summary>Shows a sprite: keeps the sprite, fill and type.</summary>
	public class Image : MaskableGraphic
	{
		/// <summary>Image types.</summary>
		public enum Type
		{
			Simple = 0, Sliced = 1, Tiled = 2, Filled = 3
		}

		private float fill = 1;

		public Sprite sprite { get; set; }

		public Sprite overrideSprite { get; set; }

		public Sprite activeSprite
		{
			get { return this.overrideSprite != null ? this.overrideSprite : this.sprite; }
		}

		public Type type { get; set; }

		/// <summary>The fill amount in 0..1.</summary>
		public float fillAmount
		{
			get { return this.fill; }
			set { this.fill = Mathf.Clamp01(value); }
		}

		public override Texture mainTexture
		{
			get { return this.activeSprite != null ? this.activeSprite.texture : null; }
		}

		/// <summary>Sizes the rect to the sprite.</summary>
		public override void SetNativeSize()
		{
			if(this.activeSprite != null)
			{
				this.rectTransform.anchorMax = this.rectTransform.anchorMin;
				this.rectTransform.sizeDelta = this.activeSprite.rect.size;
			}
		}
	}

	/// <summary>Shows a texture: keeps it and its uv rect.</summary>
	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }

		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);

		public override Texture mainTexture
		{
			get { return this.texture; }
		}

		/// <summary>Sizes the rect to the texture.</summary>
		public override void SetNativeSize()
		{
			if(this.texture != null)
			{
				this.rectTransform.anchorMax = this.rectTransform.anchorMin;
				this.rectTransform.sizeDelta = new Vector2(this.texture.width * this.uvRect.width, this.texture.height * this.uvRect.height);
			}
		}
	}

	/// <summary>Shows text: keeps the text and its settings; the preferred size is estimated from the font size.</summary>
	public class Text : MaskableGraphic
	{
		private string textValue = "";

		public virtual string text
		{
			get { return this.textValue; }
			set { this.textValue = value ?? ""; }
		}

		public Font font { get; set; }

		public int fontSize { get; set; } = 14;

		public FontStyle fontStyle { get; set; }

		public TextAnchor alignment { get; set; }

		public float pixelsPerUnit
		{
			get { return 1; }
		}
	}

	/// <summary>Masks its children, kept.</summary>
	public class Mask : UIBehaviour
	{

		public RectTransform rectTransform
		{
			get { return this.transform as RectTransform; }
		}
	}

	/// <summary>Base of vertex effects.</summary>
	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected Graphic graphic
		{
			get { return this.GetComponent<Graphic>(); }
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}

	/// <summary>A shadow effect: kept settings.</summary>
	public class Shadow : BaseMeshEffect
	{

		public override void ModifyMesh(VertexHelper vh)
		{
		}
	}
}
