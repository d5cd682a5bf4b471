// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Something with layout sizes.</summary>
	public interface ILayoutElement
	{
		float minWidth { get; }

		float preferredWidth { get; }

		float flexibleWidth { get; }

		float minHeight { get; }

		float preferredHeight { get; }

		float flexibleHeight { get; }

		int layoutPriority { get; }

		void CalculateLayoutInputHorizontal();

		void CalculateLayoutInputVertical();
	}

	/// <summary>Something that lays out.</summary>
	public interface ILayoutController
	{
		void SetLayoutHorizontal();

		void SetLayoutVertical();
	}

	/// <summary>A layout controller of its own rect.</summary>
	public interface ILayoutSelfController : ILayoutController
	{
	}

	/// <summary>A layout controller of its children.</summary>
	public interface ILayoutGroup : ILayoutController
	{
	}

	/// <summary>Layout sizes of an element, kept (-1 = not set).</summary>
	public class LayoutElement : UIBehaviour, ILayoutElement
	{
		public bool ignoreLayout { get; set; }

		public float minWidth { get; set; } = -1;

		public float minHeight { get; set; } = -1;

		public float preferredWidth { get; set; } = -1;

		public float preferredHeight { get; set; } = -1;

		public float flexibleWidth { get; set; } = -1;

		public float flexibleHeight { get; set; } = -1;

		public int layoutPriority { get; set; } = 1;

		public void CalculateLayoutInputHorizontal()
		{
		}

		public void CalculateLayoutInputVertical()
		{
		}
	}

	/// <summary>Base of layout groups: padding and child alignment, kept.</summary>
	public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
	{
		public RectOffset padding { get; set; } = new RectOffset();

		public TextAnchor childAlignment { get; set; }

		public virtual float minWidth { get; protected set; }

		public virtual float preferredWidth { get; protected set; }

		public virtual float flexibleWidth { get; protected set; }

		public virtual float minHeight { get; protected set; }

		public virtual float preferredHeight { get; protected set; }

		public virtual float flexibleHeight { get; protected set; }

		public virtual int layoutPriority
		{
			get { return 0; }
		}

		protected RectTransform rectTransform
		{
			get { return this.transform as RectTransform; }
		}

		/// <summary>The active children that do not ignore layout.</summary>
		protected List<RectTransform> rectChildren
		{
			get
			{
				List<RectTransform> list = new List<RectTransform>();
				foreach(Transform t in this.transform)
				{
					RectTransform rt = t as RectTransform;
					LayoutElement le = t.GetComponent<LayoutElement>();
					if(rt != null && t.gameObject.activeInHierarchy && (le == null || !le.ignoreLayout))
					{
						list.Add(rt);
					}
				}
				return list;
			}
		}

		public virtual void CalculateLayoutInputHorizontal()
		{
		}

		public virtual void CalculateLayoutInputVertical()
		{
		}

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
		}

		protected void SetDirty()
		{
		}
	}

	/// <summary>A row or column layout: spacing and expand settings, kept.</summary>
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }

		public bool childForceExpandWidth { get; set; } = true;

		public bool childForceExpandHeight { get; set; } = true;

		public bool childControlWidth { get; set; } = true;

		public bool childControlHeight { get; set; } = true;

		public bool childScaleWidth { get; set; }

		public bool childScaleHeight { get; set; }

		public bool reverseArrangement { get; set; }
	}

	/// <summary>A row layout.</summary>
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	/// <summary>A column layout.</summary>
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	/// <summary>A grid layout: cell size, spacing and constraint, kept.</summary>
	public class GridLayoutGroup : LayoutGroup
	{
		/// <summary>Corners.</summary>
		public enum Corner
		{
			UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3
		}

		/// <summary>Axes.</summary>
		public enum Axis
		{
			Horizontal = 0, Vertical = 1
		}

		/// <summary>Constraints.</summary>
		public enum Constraint
		{
			Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2
		}

		public Corner startCorner { get; set; }

		public Axis startAxis { get; set; }

		public Vector2 cellSize { get; set; } = new Vector2(100, 100);

		public Vector2 spacing { get; set; }

		public Constraint constraint { get; set; }

		public int constraintCount { get; set; } = 2;
	}

	/// <summary>Fits a rect to its content: kept settings.</summary>
	public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
	{
		/// <summary>Fit modes.</summary>
		public enum FitMode
		{
			Unconstrained = 0, MinSize = 1, PreferredSize = 2
		}

		public FitMode horizontalFit { get; set; }

		public FitMode verticalFit { get; set; }

		public void SetLayoutHorizontal()
		{
		}

		public void SetLayoutVertical()
		{
		}
	}

	/// <summary>Keeps a rect at an aspect ratio: kept settings.</summary>
	public class AspectRatioFitter : UIBehaviour, ILayoutSelfController
	{
		/// <summary>Aspect modes.</summary>
		public enum AspectMode
		{
			None = 0, WidthControlsHeight = 1, HeightControlsWidth = 2, FitInParent = 3, EnvelopeParent = 4
		}

		public AspectMode aspectMode { get; set; }

		public float aspectRatio { get; set; } = 1;

		public void SetLayoutHorizontal()
		{
		}

		public void SetLayoutVertical()
		{
		}
	}

	/// <summary>Rebuilds layouts: nothing to rebuild here.</summary>
	public class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}

		public static void MarkLayoutForRebuild(RectTransform rect)
		{
		}
	}

	/// <summary>Reads layout sizes of a rect.</summary>
	public static class LayoutUtility
	{
		private static float Get(RectTransform rect, Func<ILayoutElement, float> property, float fallback)
		{
			float best = fallback;
			int priority = int.MinValue;
			foreach(Component c in rect.GetComponents<Component>())
			{
				if(c is ILayoutElement e && (!(c is Behaviour b) || b.isActiveAndEnabled))
				{
					float v = property(e);
					if(v >= 0 && e.layoutPriority >= priority)
					{
						best = e.layoutPriority > priority ? v : Math.Max(best, v);
						priority = e.layoutPriority;
					}
				}
			}
			return best;
		}

		public static float GetMinWidth(RectTransform rect) { return Get(rect, e => e.minWidth, 0); }

		public static float GetPreferredWidth(RectTransform rect) { return Math.Max(GetMinWidth(rect), Get(rect, e => e.preferredWidth, 0)); }

		public static float GetFlexibleWidth(RectTransform rect) { return Get(rect, e => e.flexibleWidth, 0); }

		public static float GetMinHeight(RectTransform rect) { return Get(rect, e => e.minHeight, 0); }

		public static float GetPreferredHeight(RectTransform rect) { return Math.Max(GetMinHeight(rect), Get(rect, e => e.preferredHeight, 0)); }

		public static float GetFlexibleHeight(RectTransform rect) { return Get(rect, e => e.flexibleHeight, 0); }

		public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }

		public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }

		public static float GetFlexibleSize(RectTransform rect, int axis) { return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect); }
	}

	/// <summary>A scrolling view: keeps the content position as normalized values; onValueChanged fires on change.</summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler, IInitializePotentialDragHandler
	{
		/// <summary>Movement types.</summary>
		public enum MovementType
		{
			Unrestricted = 0, Elastic = 1, Clamped = 2
		}

		/// <summary>Scrollbar visibility.</summary>
		public enum ScrollbarVisibility
		{
			Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2
		}

		/// <summary>The value change event.</summary>
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		private Vector2 normalized = new Vector2(0, 1);

		public RectTransform content { get; set; }

		public RectTransform viewport { get; set; }

		public bool horizontal { get; set; } = true;

		public bool vertical { get; set; } = true;

		public MovementType movementType { get; set; } = MovementType.Elastic;

		public float elasticity { get; set; } = 0.1f;

		public bool inertia { get; set; } = true;

		public float decelerationRate { get; set; } = 0.135f;

		public float scrollSensitivity { get; set; } = 1;

		public Scrollbar horizontalScrollbar { get; set; }

		public Scrollbar verticalScrollbar { get; set; }

		public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }

		public ScrollbarVisibility verticalScrollbarVisibility { get; set; }

		public float horizontalScrollbarSpacing { get; set; }

		public float verticalScrollbarSpacing { get; set; }

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		public Vector2 velocity { get; set; }

		public Vector2 normalizedPosition
		{
			get { return this.normalized; }
			set
			{
				Vector2 v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
				if(v != this.normalized)
				{
					this.normalized = v;
					if(this.horizontalScrollbar != null)
					{
						this.horizontalScrollbar.SetValueWithoutNotify(v.x);
					}
					if(this.verticalScrollbar != null)
					{
						this.verticalScrollbar.SetValueWithoutNotify(v.y);
					}
					this.onValueChanged.Invoke(v);
				}
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return this.normalized.x; }
			set { this.normalizedPosition = new Vector2(value, this.normalized.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return this.normalized.y; }
			set { this.normalizedPosition = new Vector2(this.normalized.x, value); }
		}

		public void StopMovement()
		{
			this.velocity = Vector2.zero;
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			this.velocity = Vector2.zero;
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
		}

		/// <summary>Moves the content by the drag delta.</summary>
		public virtual void OnDrag(PointerEventData eventData)
		{
			if(this.content != null)
			{
				Vector2 d = eventData.delta;
				this.content.anchoredPosition += new Vector2(this.horizontal ? d.x : 0, this.vertical ? d.y : 0);
			}
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}

		/// <summary>Moves the content by the scroll delta.</summary>
		public virtual void OnScroll(PointerEventData data)
		{
			if(this.content != null)
			{
				Vector2 d = data.scrollDelta * this.scrollSensitivity;
				this.content.anchoredPosition += new Vector2(this.horizontal ? -d.x : 0, this.vertical ? -d.y : 0);
			}
		}

		public virtual void Rebuild(CanvasUpdate executing)
		{
		}
	}

	/// <summary>A text input: text (capped at characterLimit), onValueChanged, onEndEdit, onSubmit; focus is kept.</summary>
	public class InputField : Selectable, ISubmitHandler, IPointerClickHandler
	{
		/// <summary>Content types.</summary>
		public enum ContentType
		{
			Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9
		}

		/// <summary>Line types.</summary>
		public enum LineType
		{
			SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2
		}

		/// <summary>Input types.</summary>
		public enum InputType
		{
			Standard = 0, AutoCorrect = 1, Password = 2
		}

		/// <summary>Character validation.</summary>
		public enum CharacterValidation
		{
			None = 0, Integer = 1, Decimal = 2, Alphanumeric = 3, Name = 4, EmailAddress = 5
		}

		/// <summary>A text event.</summary>
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		/// <summary>A submit event.</summary>
		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		private string textValue = "";

		private bool focused;

		public Text textComponent { get; set; }

		public Graphic placeholder { get; set; }

		public ContentType contentType { get; set; }

		public LineType lineType { get; set; }

		public InputType inputType { get; set; }

		public CharacterValidation characterValidation { get; set; }

		public int characterLimit { get; set; }

		public bool readOnly { get; set; }

		public char asteriskChar { get; set; } = '*';

		public int caretPosition { get; set; }

		public int selectionAnchorPosition { get; set; }

		public int selectionFocusPosition { get; set; }

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		public SubmitEvent onSubmit { get; set; } = new SubmitEvent();

		public bool isFocused
		{
			get { return this.focused; }
		}

		public bool multiLine
		{
			get { return this.lineType != LineType.SingleLine; }
		}

		public string text
		{
			get { return this.textValue; }
			set { this.SetText(value, true); }
		}

		public void SetTextWithoutNotify(string input)
		{
			this.SetText(input, false);
		}

		private void SetText(string value, bool sendCallback)
		{
			value = value ?? "";
			if(this.characterLimit > 0 && value.Length > this.characterLimit)
			{
				value = value.Substring(0, this.characterLimit);
			}
			if(this.textValue == value)
			{
				return;
			}
			this.textValue = value;
			if(this.textComponent != null)
			{
				this.textComponent.text = this.inputType == InputType.Password ? new string(this.asteriskChar, value.Length) : value;
			}
			if(sendCallback)
			{
				this.onValueChanged.Invoke(value);
			}
		}

		public void ActivateInputField()
		{
			this.focused = true;
		}

		/// <summary>Ends editing: fires onEndEdit.</summary>
		public void DeactivateInputField()
		{
			if(this.focused)
			{
				this.focused = false;
				this.onEndEdit.Invoke(this.textValue);
			}
		}

		public void ForceLabelUpdate()
		{
		}

		public void MoveTextEnd(bool shift)
		{
			this.caretPosition = this.textValue.Length;
		}

		public void MoveTextStart(bool shift)
		{
			this.caretPosition = 0;
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			this.DeactivateInputField();
			base.OnDeselect(eventData);
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if(this.IsActive() && this.IsInteractable())
			{
				if(!this.focused)
				{
					this.ActivateInputField();
				}
				else
				{
					this.onSubmit.Invoke(this.textValue);
					this.DeactivateInputField();
				}
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button == PointerEventData.InputButton.Left)
			{
				this.ActivateInputField();
			}
		}
	}

	/// <summary>A dropdown: options, value (index) and onValueChanged; the caption shows the chosen option.</summary>
	public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
	{
		/// <summary>An option.</summary>
		[Serializable]
		public class OptionData
		{
			public OptionData()
			{
			}

			public OptionData(string text)
			{
				this.text = text;
			}

			public OptionData(Sprite image)
			{
				this.image = image;
			}

			public OptionData(string text, Sprite image)
			{
				this.text = text;
				this.image = image;
			}

			public string text { get; set; }

			public Sprite image { get; set; }
		}

		/// <summary>A list of options.</summary>
		[Serializable]
		public class OptionDataList
		{
			public List<OptionData> options { get; set; } = new List<OptionData>();
		}

		/// <summary>The value change event.</summary>
		[Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		private List<OptionData> optionList = new List<OptionData>();

		private int valueField;

		private bool shown;

		public RectTransform template { get; set; }

		public Text captionText { get; set; }

		public Image captionImage { get; set; }

		public Text itemText { get; set; }

		public Image itemImage { get; set; }

		public float alphaFadeSpeed { get; set; } = 0.15f;

		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

		public List<OptionData> options
		{
			get { return this.optionList; }
			set
			{
				this.optionList = value ?? new List<OptionData>();
				this.RefreshShownValue();
			}
		}

		public int value
		{
			get { return this.valueField; }
			set { this.Set(value, true); }
		}

		public bool IsExpanded
		{
			get { return this.shown; }
		}

		public void SetValueWithoutNotify(int input)
		{
			this.Set(input, false);
		}

		private void Set(int input, bool sendCallback)
		{
			int v = Mathf.Clamp(input, 0, Math.Max(0, this.optionList.Count - 1));
			if(this.valueField == v)
			{
				return;
			}
			this.valueField = v;
			this.RefreshShownValue();
			if(sendCallback)
			{
				this.onValueChanged.Invoke(v);
			}
		}

		/// <summary>Shows the chosen option in the caption.</summary>
		public void RefreshShownValue()
		{
			OptionData data = this.valueField >= 0 && this.valueField < this.optionList.Count ? this.optionList[this.valueField] : null;
			if(this.captionText != null)
			{
				this.captionText.text = data != null && data.text != null ? data.text : "";
			}
			if(this.captionImage != null)
			{
				this.captionImage.sprite = data != null ? data.image : null;
			}
		}

		public void AddOptions(List<OptionData> options)
		{
			this.optionList.AddRange(options);
			this.RefreshShownValue();
		}

		public void AddOptions(List<string> options)
		{
			foreach(string s in options)
			{
				this.optionList.Add(new OptionData(s));
			}
			this.RefreshShownValue();
		}

		public void AddOptions(List<Sprite> options)
		{
			foreach(Sprite s in options)
			{
				this.optionList.Add(new OptionData(s));
			}
			this.RefreshShownValue();
		}

		public void ClearOptions()
		{
			this.optionList.Clear();
			this.valueField = 0;
			this.RefreshShownValue();
		}

		public void Show()
		{
			this.shown = true;
		}

		public void Hide()
		{
			this.shown = false;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			this.Show();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			this.Show();
		}

		public virtual void OnCancel(BaseEventData eventData)
		{
			this.Hide();
		}
	}
}
