// Stand-in for the Unity engine: plain, draws nothing.
using System;

namespace UnityEngine
{
	/// <summary>A UI transform: anchors, pivot, size and anchored position; its rect is worked out from the parent rect.</summary>
	public class RectTransform : Transform
	{
		private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);

		private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);

		private Vector2 pivotValue = new Vector2(0.5f, 0.5f);

		private Vector2 sizeDeltaValue = new Vector2(100, 100);

		public Vector2 anchorMin
		{
			get { return this.anchorMinValue; }
			set { this.anchorMinValue = value; this.Changed(); }
		}

		public Vector2 anchorMax
		{
			get { return this.anchorMaxValue; }
			set { this.anchorMaxValue = value; this.Changed(); }
		}

		public Vector2 pivot
		{
			get { return this.pivotValue; }
			set { this.pivotValue = value; this.Changed(); }
		}

		public Vector2 sizeDelta
		{
			get { return this.sizeDeltaValue; }
			set { this.sizeDeltaValue = value; this.Changed(); }
		}

		/// <summary>The pivot's position relative to the anchor reference point (the local position's x and y).</summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(this.localPosition.x, this.localPosition.y); }
			set { this.localPosition = new Vector3(value.x, value.y, this.localPosition.z); }
		}

		private Rect ParentRect
		{
			get
			{
				RectTransform p = this.parent as RectTransform;
				return p != null ? p.rect : new Rect(0, 0, 0, 0);
			}
		}

		/// <summary>The size: the anchor span of the parent rect plus sizeDelta.</summary>
		private Vector2 Size
		{
			get
			{
				Vector2 parentSize = this.ParentRect.size;
				return Vector2.Scale(this.anchorMaxValue - this.anchorMinValue, parentSize) + this.sizeDeltaValue;
			}
		}

		/// <summary>The rectangle in local space (relative to the pivot).</summary>
		public Rect rect
		{
			get
			{
				Vector2 size = this.Size;
				return new Rect(-this.pivotValue.x * size.x, -this.pivotValue.y * size.y, size.x, size.y);
			}
		}

		/// <summary>The four corners in local space (lower-left, upper-left, upper-right, lower-right).</summary>
		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = this.rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0);
		}

		/// <summary>The four corners in world space.</summary>
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			this.GetLocalCorners(fourCornersArray);
			for(int i = 0; i < 4; i++)
			{
				fourCornersArray[i] = this.TransformPoint(fourCornersArray[i]);
			}
		}

		private void Changed()
		{
			this.hasChanged = true;
		}

		/// <summary>Rect edges.</summary>
		public enum Edge
		{
			Left = 0, Right = 1, Top = 2, Bottom = 3
		}

		/// <summary>Rect axes.</summary>
		public enum Axis
		{
			Horizontal = 0, Vertical = 1
		}
	}

	/// <summary>Maps screen points and rect transforms (no camera: screen space is world space).</summary>
	public static class RectTransformUtility
	{
		/// <summary>A screen point in the rect's local space.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world;
			if(ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
			{
				localPoint = rect.InverseTransformPoint(world);
				return true;
			}
			localPoint = Vector2.zero;
			return false;
		}

		/// <summary>A screen point on the rect's plane in world space.</summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			if(cam == null)
			{
				worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
				return true;
			}
			Ray ray = cam.ScreenPointToRay(screenPoint);
			Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
			float enter;
			if(plane.Raycast(ray, out enter))
			{
				worldPoint = ray.GetPoint(enter);
				return true;
			}
			worldPoint = Vector3.zero;
			return false;
		}

		/// <summary>Whether the screen point is inside the rect.</summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			return RectangleContainsScreenPoint(rect, screenPoint, null);
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
		}
	}

	/// <summary>A UI canvas: keeps its settings; a root canvas in overlay covers the screen.</summary>
	public class Canvas : Behaviour
	{

		public Rect pixelRect
		{
			get { return new Rect(0, 0, Screen.width, Screen.height); }
		}
	}

	/// <summary>Alpha and interaction of a UI branch, kept.</summary>
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1;

		public bool interactable { get; set; } = true;

		public bool ignoreParentGroups { get; set; }
	}

	/// <summary>Holds a UI element's drawing: colour and alpha, kept.</summary>
	public class CanvasRenderer : Component
	{
		private Color color = Color.white;

		public void SetColor(Color color) { this.color = color; }

		public Color GetColor() { return this.color; }

		public void SetAlpha(float alpha) { this.color.a = alpha; }

		public void Clear() { }
	}
}
