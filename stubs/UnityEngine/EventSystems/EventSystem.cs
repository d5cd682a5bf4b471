// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>Base of UI behaviours: their engine messages are virtual.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		/// <summary>Active and enabled.</summary>
		public virtual bool IsActive()
		{
			return this.isActiveAndEnabled;
		}

		protected virtual void OnRectTransformDimensionsChange()
		{
		}

		protected virtual void Reset()
		{
		}
	}

	/// <summary>Marker of event handler interfaces.</summary>
	public interface IEventSystemHandler
	{
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IInitializePotentialDragHandler : IEventSystemHandler
	{
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public interface IScrollHandler : IEventSystemHandler
	{
	}

	public interface ISelectHandler : IEventSystemHandler
	{
		void OnSelect(BaseEventData eventData);
	}

	public interface IDeselectHandler : IEventSystemHandler
	{
		void OnDeselect(BaseEventData eventData);
	}

	public interface IMoveHandler : IEventSystemHandler
	{
	}

	public interface ISubmitHandler : IEventSystemHandler
	{
	}

	public interface ICancelHandler : IEventSystemHandler
	{
	}

	/// <summary>Base of event data.</summary>
	public abstract class AbstractEventData
	{
		protected bool m_Used;

		public virtual bool used
		{
			get { return this.m_Used; }
		}

		public virtual void Reset()
		{
			this.m_Used = false;
		}

		public virtual void Use()
		{
			this.m_Used = true;
		}
	}

	/// <summary>Event data of an event system.</summary>
	public class BaseEventData : AbstractEventData
	{
		private EventSystem system;

		public BaseEventData(EventSystem eventSystem)
		{
			this.system = eventSystem;
		}
	}

	/// <summary>A raycast result.</summary>
	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }

		public BaseRaycaster module { get; set; }

		public float distance { get; set; }

		public float index { get; set; }

		public int depth { get; set; }

		public Vector3 worldPosition { get; set; }

		public Vector2 screenPosition { get; set; }

		public int displayIndex { get; set; }

		/// <summary>
		/// Only the game object is checked in this stub; Unity's isValid also needs module to be
		/// non-null.
		/// </summary>
		public bool isValid
		{
			get { return this.gameObject != null; }
		}

		public void Clear()
		{
			this = new RaycastResult();
		}
	}

	/// <summary>Event data of a pointer.</summary>
	public class PointerEventData : BaseEventData
	{
		/// <summary>Mouse buttons.</summary>
		public enum InputButton
		{
			Left = 0, Right = 1, Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public List<GameObject> hovered = new List<GameObject>();

		public GameObject lastPress { get; private set; }

		private GameObject press;

		public GameObject pointerPress
		{
			get { return this.press; }
			set
			{
				if(this.press != value)
				{
					this.lastPress = this.press;
					this.press = value;
				}
			}
		}

		public Vector2 position { get; set; }

		public Vector2 delta { get; set; }

		public int clickCount { get; set; }

		public bool dragging { get; set; }

		public InputButton button { get; set; }

		public override string ToString()
		{
			return "Position: " + this.position + "\nButton: " + this.button + "\npointerPress: " + (this.pointerPress != null ? this.pointerPress.name : "null");
		}
	}

	/// <summary>Base of raycasters.</summary>
	public abstract class BaseRaycaster : UIBehaviour
	{
		/// <summary>
		/// Null unless overridden in this stub, whereas Unity declares eventCamera abstract, so
		/// each raycaster must supply it.
		/// </summary>
		public virtual Camera eventCamera
		{
			get { return null; }
		}

		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}

	/// <summary>The event system: the selected game object and event sending.</summary>
	public class EventSystem : UIBehaviour
	{
		private static List<EventSystem> systems = new List<EventSystem>();

		private GameObject selected;

		private bool selecting;

		/// <summary>The first enabled event system.</summary>
		public static EventSystem current
		{
			get
			{
				foreach(EventSystem s in systems)
				{
					if(s != null && s.isActiveAndEnabled)
					{
						return s;
					}
				}
				return null;
			}
			set
			{
				// A system not yet listed, or null, is put first here; Unity logs an error for an
				// unknown system and leaves the list unchanged.
				systems.Remove(value);
				systems.Insert(0, value);
			}
		}

		public GameObject currentSelectedGameObject
		{
			get { return this.selected; }
		}

		public bool alreadySelecting
		{
			get { return this.selecting; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			systems.Add(this);
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
			base.OnDisable();
		}

		/// <summary>Selects a game object: OnDeselect on the old one, OnSelect on the new one.</summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			this.SetSelectedGameObject(selected, new BaseEventData(this));
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if(this.selecting)
			{
				// A nested call returns silently in this stub; Unity logs an error before
				// returning.
				return;
			}
			this.selecting = true;
			try
			{
				if(selected == this.selected)
				{
					return;
				}
				ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
				this.selected = selected;
				ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.selectHandler);
			}
			finally
			{
				this.selecting = false;
			}
		}

		/// <summary>The raycast results of all raycasters, nearest first.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach(BaseRaycaster r in FindObjectsOfType<BaseRaycaster>())
			{
				r.Raycast(eventData, raycastResults);
			}
			// Sorted by distance alone here; Unity's comparer first weighs camera depth, sorting
			// layer and order, and depth.
			raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
		}
	}

	/// <summary>Sends events to the handlers on game objects.</summary>
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);

		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);

		/// <summary>Calls the function on every enabled handler of type T on the game object; true if one was called.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if(target == null)
			{
				return false;
			}
			bool called = false;
			foreach(Component c in target.GetComponents<Component>())
			{
				if(c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
				{
					// An exception from a handler escapes to the caller here and skips the
					// remaining components; Unity catches and logs each one and goes on.
					functor(handler, eventData);
					called = true;
				}
			}
			return called;
		}
	}
}
