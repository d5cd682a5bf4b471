// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>The tints of a selectable's states.</summary>
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }

		public Color highlightedColor { get; set; }

		public Color pressedColor { get; set; }

		public Color selectedColor { get; set; }

		public Color disabledColor { get; set; }

		public float colorMultiplier { get; set; }

		public float fadeDuration { get; set; }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				return new ColorBlock
				{
					normalColor = Color.white,
					highlightedColor = new Color(0.96f, 0.96f, 0.96f),
					pressedColor = new Color(0.78f, 0.78f, 0.78f),
					selectedColor = new Color(0.96f, 0.96f, 0.96f),
					disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
					colorMultiplier = 1,
					fadeDuration = 0.1f
				};
			}
		}
	}

	/// <summary>The sprites of a selectable's states.</summary>
	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }

		public Sprite pressedSprite { get; set; }

		public Sprite selectedSprite { get; set; }

		public Sprite disabledSprite { get; set; }
	}

	/// <summary>The animation triggers of a selectable's states.</summary>
	[Serializable]
	public class AnimationTriggers
	{
		public string normalTrigger { get; set; } = "Normal";

		public string highlightedTrigger { get; set; } = "Highlighted";

		public string pressedTrigger { get; set; } = "Pressed";

		public string selectedTrigger { get; set; } = "Selected";

		public string disabledTrigger { get; set; } = "Disabled";
	}

	/// <summary>Navigation between selectables.</summary>
	[Serializable]
	public struct Navigation
	{
		/// <summary>Navigation modes.</summary>
		[Flags]
		public enum Mode
		{
			None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4
		}

		public Mode mode { get; set; }

		public static Navigation defaultNavigation
		{
			get { return new Navigation { mode = Mode.Automatic }; }
		}
	}

	/// <summary>A UI element that can be selected and pressed: keeps its state and tints its target graphic.</summary>
	public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		/// <summary>Transitions.</summary>
		public enum Transition
		{
			None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3
		}

		/// <summary>Selection states.</summary>
		protected enum SelectionState
		{
			Normal = 0, Highlighted = 1, Pressed = 2, Selected = 3, Disabled = 4
		}

		private static List<Selectable> all = new List<Selectable>();

		private bool isInteractable = true;

		private bool pointerInside;

		private bool pointerDown;

		private bool hasSelection;

		public Navigation navigation { get; set; } = Navigation.defaultNavigation;

		public Transition transition { get; set; } = Transition.ColorTint;

		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

		public SpriteState spriteState { get; set; }

		public AnimationTriggers animationTriggers { get; set; } = new AnimationTriggers();

		public Graphic targetGraphic { get; set; }

		public Image image
		{
			get { return this.targetGraphic as Image; }
			set { this.targetGraphic = value; }
		}

		public Animator animator
		{
			get { return this.GetComponent<Animator>(); }
		}

		public bool interactable
		{
			get { return this.isInteractable; }
			set
			{
				if(this.isInteractable != value)
				{
					this.isInteractable = value;
					if(!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == this.gameObject)
					{
						EventSystem.current.SetSelectedGameObject(null);
					}
					this.DoStateTransition(this.currentSelectionState, false);
				}
			}
		}

		/// <summary>The state from interactable, pointer and selection.</summary>
		protected SelectionState currentSelectionState
		{
			get
			{
				if(!this.IsInteractable())
				{
					return SelectionState.Disabled;
				}
				if(this.pointerDown)
				{
					return SelectionState.Pressed;
				}
				if(this.hasSelection)
				{
					return SelectionState.Selected;
				}
				return this.pointerInside ? SelectionState.Highlighted : SelectionState.Normal;
			}
		}

		protected override void Awake()
		{
			if(this.targetGraphic == null)
			{
				this.targetGraphic = this.GetComponent<Graphic>();
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			all.Add(this);
			this.DoStateTransition(this.currentSelectionState, true);
		}

		protected override void OnDisable()
		{
			all.Remove(this);
			// The state flags are cleared without a transition, so the target graphic keeps its
			// last tint, sprite or trigger. Unity instead resets it at once to white, to no
			// override sprite or to the normal trigger.
			this.pointerInside = false;
			this.pointerDown = false;
			this.hasSelection = false;
			base.OnDisable();
		}

		/// <summary>Interactable, and no canvas group above forbids it.</summary>
		public virtual bool IsInteractable()
		{
			if(!this.isInteractable)
			{
				return false;
			}
			for(Transform t = this.transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if(g != null && g.enabled)
				{
					if(!g.interactable)
					{
						return false;
					}
					if(g.ignoreParentGroups)
					{
						break;
					}
				}
			}
			return true;
		}

		/// <summary>Selects this element in the current event system.</summary>
		public virtual void Select()
		{
			if(EventSystem.current != null && !EventSystem.current.alreadySelecting)
			{
				EventSystem.current.SetSelectedGameObject(this.gameObject);
			}
			else
			{
				// With no event system, or while one is already selecting, the element marks
				// itself selected directly, where Unity does nothing. No transition runs here, so
				// the look changes only on the next state event.
				this.hasSelection = true;
			}
		}

		protected bool IsHighlighted()
		{
			return this.pointerInside && this.IsInteractable();
		}

		/// <summary>Tints the target graphic (or swaps its sprite) for the state.</summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			if(this.transition == Transition.ColorTint && this.targetGraphic != null)
			{
				ColorBlock c = this.colors;
				Color tint = state == SelectionState.Disabled ? c.disabledColor : state == SelectionState.Pressed ? c.pressedColor :
					state == SelectionState.Selected ? c.selectedColor : state == SelectionState.Highlighted ? c.highlightedColor : c.normalColor;
				this.targetGraphic.CrossFadeColor(tint * c.colorMultiplier, instant ? 0 : c.fadeDuration, true, true);
			}
			else if(this.transition == Transition.SpriteSwap && this.image != null)
			{
				SpriteState s = this.spriteState;
				this.image.overrideSprite = state == SelectionState.Disabled ? s.disabledSprite : state == SelectionState.Pressed ? s.pressedSprite :
					state == SelectionState.Selected ? s.selectedSprite : state == SelectionState.Highlighted ? s.highlightedSprite : null;
			}
			else if(this.transition == Transition.Animation && this.animator != null)
			{
				AnimationTriggers t = this.animationTriggers;
				this.animator.SetTrigger(state == SelectionState.Disabled ? t.disabledTrigger : state == SelectionState.Pressed ? t.pressedTrigger :
					state == SelectionState.Selected ? t.selectedTrigger : state == SelectionState.Highlighted ? t.highlightedTrigger : t.normalTrigger);
			}
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			if(this.IsInteractable() && this.navigation.mode != Navigation.Mode.None && EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(this.gameObject, eventData);
			}
			this.pointerDown = true;
			this.DoStateTransition(this.currentSelectionState, false);
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if(eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}
			this.pointerDown = false;
			this.DoStateTransition(this.currentSelectionState, false);
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			this.pointerInside = true;
			this.DoStateTransition(this.currentSelectionState, false);
		}

		public virtual void OnPointerExit(PointerEventData eventData)
		{
			this.pointerInside = false;
			this.DoStateTransition(this.currentSelectionState, false);
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			this.hasSelection = true;
			this.DoStateTransition(this.currentSelectionState, false);
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			this.hasSelection = false;
			this.DoStateTransition(this.currentSelectionState, false);
		}
	}

	/// <summary>A button: onClick fires on a click or submit while interactable.</summary>
	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		/// <summary>The click event.</summary>
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		private void Press()
		{
			if(this.IsActive() && this.IsInteractable())
			{
				this.onClick.Invoke();
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button == PointerEventData.InputButton.Left)
			{
				this.Press();
			}
		}
	}

	/// <summary>A toggle: isOn, its group, onValueChanged.</summary>
	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{

		/// <summary>The value change event.</summary>
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool isOnValue;

		private ToggleGroup toggleGroup;

		public Graphic graphic { get; set; }

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public ToggleGroup group
		{
			get { return this.toggleGroup; }
			set
			{
				if(this.toggleGroup != null)
				{
					this.toggleGroup.UnregisterToggle(this);
				}
				this.toggleGroup = value;
				if(value != null && this.IsActive())
				{
					value.RegisterToggle(this);
					if(this.isOnValue)
					{
						value.NotifyToggleOn(this);
					}
				}
			}
		}

		public bool isOn
		{
			get { return this.isOnValue; }
			set { this.Set(value, true); }
		}

		public void SetIsOnWithoutNotify(bool value)
		{
			this.Set(value, false);
		}

		private void Set(bool value, bool sendCallback)
		{
			if(this.isOnValue == value)
			{
				return;
			}
			this.isOnValue = value;
			if(this.toggleGroup != null && this.IsActive())
			{
				if(value || (!this.toggleGroup.AnyTogglesOn() && !this.toggleGroup.allowSwitchOff))
				{
					this.isOnValue = true;
					this.toggleGroup.NotifyToggleOn(this, sendCallback);
				}
			}
			if(this.graphic != null)
			{
				// The fade always takes zero seconds here. Unity fades over a short time unless
				// the toggle's transition is set to none.
				this.graphic.CrossFadeAlpha(this.isOnValue ? 1 : 0, 0, true);
			}
			if(sendCallback)
			{
				this.onValueChanged.Invoke(this.isOnValue);
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if(this.toggleGroup != null)
			{
				// This only re-registers with the group. The graphic is not refreshed, and a
				// toggle that is on does not switch the others off, unlike Unity, which does both
				// on enable.
				this.toggleGroup.RegisterToggle(this);
			}
		}

		protected override void OnDisable()
		{
			if(this.toggleGroup != null)
			{
				this.toggleGroup.UnregisterToggle(this);
			}
			base.OnDisable();
		}

		private void InternalToggle()
		{
			if(this.IsActive() && this.IsInteractable())
			{
				this.isOn = !this.isOn;
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(eventData.button == PointerEventData.InputButton.Left)
			{
				this.InternalToggle();
			}
		}
	}

	/// <summary>A group where at most one toggle is on.</summary>
	public class ToggleGroup : UIBehaviour
	{
		private List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff { get; set; }

		internal void RegisterToggle(Toggle toggle)
		{
			if(!this.toggles.Contains(toggle))
			{
				this.toggles.Add(toggle);
			}
		}

		internal void UnregisterToggle(Toggle toggle)
		{
			this.toggles.Remove(toggle);
		}

		/// <summary>Turns the other toggles off.</summary>
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			// A toggle that is not in the group passes without error here, while Unity throws an
			// ArgumentException. The list is copied so that callbacks which register or unregister
			// toggles do not break the loop.
			foreach(Toggle t in this.toggles.ToArray())
			{
				if(t != toggle)
				{
					if(sendCallback)
					{
						t.isOn = false;
					}
					else
					{
						t.SetIsOnWithoutNotify(false);
					}
				}
			}
		}

		public bool AnyTogglesOn()
		{
			return this.toggles.Exists(t => t.isOn);
		}
	}
}
