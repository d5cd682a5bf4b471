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

		public virtual Material materialForRendering
		{
			get { return this.material; }
		}

		public virtual Texture mainTexture
		{
			get { return null; }
		}

		public bool raycastTarget { get; set; } = true;

		public Vector4 raycastPadding { get; set; }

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

		public virtual void SetAllDirty()
		{
			this.SetLayoutDirty();
			this.SetVerticesDirty();
			this.SetMaterialDirty();
		}

		public virtual void SetLayoutDirty()
		{
		}

		public virtual void SetVerticesDirty()
		{
		}

		public virtual void SetMaterialDirty()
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

		protected virtual void UpdateGeometry()
		{
		}

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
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

		public int currentVertCount
		{
			get { return this.verts.Count; }
		}

		public int currentIndexCount
		{
			get { return this.indices.Count; }
		}

		public void Clear()
		{
			this.verts.Clear();
			this.indices.Clear();
		}

		public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
		{
			this.verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
		}

		public void AddVert(UIVertex v)
		{
			this.verts.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			this.indices.Add(idx0);
			this.indices.Add(idx1);
			this.indices.Add(idx2);
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i)
		{
			vertex = this.verts[i];
		}

		public void SetUIVertex(UIVertex vertex, int i)
		{
			this.verts[i] = vertex;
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

		public Vector4 uv0;

		public Vector4 uv1;

		public static UIVertex simpleVert
		{
			get { return new UIVertex { color = Color.white, normal = Vector3.back }; }
		}
	}

	/// <summary>A graphic that masks can clip.</summary>
	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;

		public bool isMaskingGraphic { get; set; }

		public CullStateChangedEvent onCullStateChanged { get; set; } = new CullStateChangedEvent();

		public virtual void SetClipRect(Rect clipRect, bool validRect)
		{
		}

		public virtual void RecalculateClipping()
		{
		}

		public virtual void RecalculateMasking()
		{
		}

		/// <summary>Fired when the cull state changes.</summary>
		[Serializable]
		public class CullStateChangedEvent : UnityEvent<bool>
		{
		}
	}

	/// <summary>Shows a sprite: keeps the sprite, fill and type.</summary>
	public class Image : MaskableGraphic
	{
		/// <summary>Image types.</summary>
		public enum Type
		{
			Simple = 0, Sliced = 1, Tiled = 2, Filled = 3
		}

		/// <summary>Fill methods.</summary>
		public enum FillMethod
		{
			Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4
		}

		/// <summary>Horizontal fill origins.</summary>
		public enum OriginHorizontal
		{
			Left = 0, Right = 1
		}

		/// <summary>Vertical fill origins.</summary>
		public enum OriginVertical
		{
			Bottom = 0, Top = 1
		}

		private float fill = 1;

		public Sprite sprite { get; set; }

		public Sprite overrideSprite { get; set; }

		public Sprite activeSprite
		{
			get { return this.overrideSprite != null ? this.overrideSprite : this.sprite; }
		}

		public Type type { get; set; }

		public bool preserveAspect { get; set; }

		public bool fillCenter { get; set; } = true;

		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;

		/// <summary>The fill amount in 0..1.</summary>
		public float fillAmount
		{
			get { return this.fill; }
			set { this.fill = Mathf.Clamp01(value); }
		}

		public bool fillClockwise { get; set; } = true;

		public int fillOrigin { get; set; }

		public float alphaHitTestMinimumThreshold { get; set; }

		public float pixelsPerUnitMultiplier { get; set; } = 1;

		public bool useSpriteMesh { get; set; }

		public override Texture mainTexture
		{
			get { return this.activeSprite != null ? this.activeSprite.texture : null; }
		}

		public bool hasBorder
		{
			get { return this.activeSprite != null && this.activeSprite.border.sqrMagnitude > 0; }
		}

		public float preferredWidth
		{
			get { return this.activeSprite != null ? this.activeSprite.rect.width : 0; }
		}

		public float preferredHeight
		{
			get { return this.activeSprite != null ? this.activeSprite.rect.height : 0; }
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

	/// <summary>Horizontal text overflow.</summary>
	public enum HorizontalWrapMode
	{
		Wrap = 0, Overflow = 1
	}

	/// <summary>Vertical text overflow.</summary>
	public enum VerticalWrapMode
	{
		Truncate = 0, Overflow = 1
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

		public bool alignByGeometry { get; set; }

		public bool supportRichText { get; set; } = true;

		public bool resizeTextForBestFit { get; set; }

		public int resizeTextMinSize { get; set; } = 10;

		public int resizeTextMaxSize { get; set; } = 40;

		public float lineSpacing { get; set; } = 1;

		public HorizontalWrapMode horizontalOverflow { get; set; }

		public VerticalWrapMode verticalOverflow { get; set; }

		public float preferredWidth
		{
			get { return new GUIStyle { fontSize = this.fontSize }.CalcSize(new GUIContent(this.textValue)).x; }
		}

		public float preferredHeight
		{
			get { return new GUIStyle { fontSize = this.fontSize }.CalcSize(new GUIContent(this.textValue)).y * this.lineSpacing; }
		}

		public float pixelsPerUnit
		{
			get { return 1; }
		}
	}

	/// <summary>Masks its children, kept.</summary>
	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;

		public RectTransform rectTransform
		{
			get { return this.transform as RectTransform; }
		}

		public virtual bool MaskEnabled()
		{
			return this.IsActive();
		}
	}

	/// <summary>Clips its children to its rect, kept.</summary>
	public class RectMask2D : UIBehaviour
	{
		public Vector4 padding { get; set; }

		public Vector2Int softness { get; set; }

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
		public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);

		public Vector2 effectDistance { get; set; } = new Vector2(1, -1);

		public bool useGraphicAlpha { get; set; } = true;

		public override void ModifyMesh(VertexHelper vh)
		{
		}
	}

	/// <summary>An outline effect: kept settings.</summary>
	public class Outline : Shadow
	{
	}

	/// <summary>Scales a canvas to the screen: kept settings.</summary>
	public class CanvasScaler : UIBehaviour
	{
		/// <summary>Scale modes.</summary>
		public enum ScaleMode
		{
			ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2
		}

		/// <summary>Screen match modes.</summary>
		public enum ScreenMatchMode
		{
			MatchWidthOrHeight = 0, Expand = 1, Shrink = 2
		}

		public ScaleMode uiScaleMode { get; set; }

		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);

		public ScreenMatchMode screenMatchMode { get; set; }

		public float matchWidthOrHeight { get; set; }

		public float scaleFactor { get; set; } = 1;

		public float referencePixelsPerUnit { get; set; } = 100;
	}

	/// <summary>Raycasts against the graphics of its canvas.</summary>
	public class GraphicRaycaster : BaseRaycaster
	{
		/// <summary>What blocks raycasts.</summary>
		public enum BlockingObjects
		{
			None = 0, TwoD = 1, ThreeD = 2, All = 3
		}

		public bool ignoreReversedGraphics { get; set; } = true;

		public BlockingObjects blockingObjects { get; set; }

		public LayerMask blockingMask { get; set; } = -1;

		public override Camera eventCamera
		{
			get
			{
				Canvas c = this.GetComponent<Canvas>();
				return c == null || c.renderMode == RenderMode.ScreenSpaceOverlay ? null : c.worldCamera;
			}
		}

		/// <summary>The raycast-target graphics under the pointer, top-most first.</summary>
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Graphic[] graphics = this.GetComponentsInChildren<Graphic>();
			for(int i = graphics.Length - 1; i >= 0; i--)
			{
				Graphic g = graphics[i];
				if(g.raycastTarget && g.Raycast(eventData.position, this.eventCamera))
				{
					resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, module = this, screenPosition = eventData.position, index = resultAppendList.Count });
				}
			}
		}
	}
}
