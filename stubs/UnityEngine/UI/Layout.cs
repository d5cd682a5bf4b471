// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{

	/// <summary>A scrolling view: a drag moves its content; onValueChanged is kept.</summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler, IInitializePotentialDragHandler
	{

		/// <summary>The value change event.</summary>
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		public RectTransform content { get; set; }

		public bool horizontal { get; set; } = true;

		public bool vertical { get; set; } = true;

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		public Vector2 velocity { get; set; }

		public void StopMovement()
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
				// Adds the raw pointer delta to the content on each drag event. There is no
				// left-button check, inertia, elasticity, bounds or onValueChanged call, unlike
				// Unity's ScrollRect, which tracks the drag from its start and reports position
				// changes.
				this.content.anchoredPosition += new Vector2(this.horizontal ? d.x : 0, this.vertical ? d.y : 0);
			}
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
		}

		public virtual void Rebuild(CanvasUpdate executing)
		{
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

		public void Show()
		{
			// This only sets a flag. No option list is built from the template, unlike Unity,
			// which creates the list when the dropdown is shown.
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
	}
}
