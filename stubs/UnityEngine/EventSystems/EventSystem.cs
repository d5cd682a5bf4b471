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

		public bool IsDestroyed()
		{
			return this == null;
		}

		protected virtual void OnRectTransformDimensionsChange()
		{
		}

		protected virtual void OnTransformParentChanged()
		{
		}

		protected virtual void OnCanvasGroupChanged()
		{
		}

		protected virtual void OnValidate()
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
		void OnInitializePotentialDrag(PointerEventData eventData);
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

	public interface IDropHandler : IEventSystemHandler
	{
		void OnDrop(PointerEventData eventData);
	}

	public interface IScrollHandler : IEventSystemHandler
	{
		void OnScroll(PointerEventData eventData);
	}

	public interface IUpdateSelectedHandler : IEventSystemHandler
	{
		void OnUpdateSelected(BaseEventData eventData);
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
		void OnMove(AxisEventData eventData);
	}

	public interface ISubmitHandler : IEventSystemHandler
	{
		void OnSubmit(BaseEventData eventData);
	}

	public interface ICancelHandler : IEventSystemHandler
	{
		void OnCancel(BaseEventData eventData);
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

		public BaseInputModule currentInputModule
		{
			get { return this.system != null ? this.system.currentInputModule : null; }
		}

		public GameObject selectedObject
		{
			get { return this.system != null ? this.system.currentSelectedGameObject : null; }
			set
			{
				if(this.system != null)
				{
					this.system.SetSelectedGameObject(value, this);
				}
			}
		}
	}

	/// <summary>Move directions.</summary>
	public enum MoveDirection
	{
		Left = 0, Up = 1, Right = 2, Down = 3, None = 4
	}

	/// <summary>Event data of a move.</summary>
	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 moveVector { get; set; }

		public MoveDirection moveDir { get; set; }
	}

	/// <summary>A raycast result.</summary>
	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }

		public BaseRaycaster module { get; set; }

		public float distance { get; set; }

		public float index { get; set; }

		public int depth { get; set; }

		public int sortingLayer { get; set; }

		public int sortingOrder { get; set; }

		public Vector3 worldPosition { get; set; }

		public Vector3 worldNormal { get; set; }

		public Vector2 screenPosition { get; set; }

		public int displayIndex { get; set; }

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

		/// <summary>Frame states of a button.</summary>
		public enum FramePressState
		{
			Pressed = 0, Released = 1, PressedAndReleased = 2, NotChanged = 3
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public List<GameObject> hovered = new List<GameObject>();

		public GameObject pointerEnter { get; set; }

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

		public GameObject rawPointerPress { get; set; }

		public GameObject pointerDrag { get; set; }

		public GameObject pointerClick { get; set; }

		public RaycastResult pointerCurrentRaycast { get; set; }

		public RaycastResult pointerPressRaycast { get; set; }

		public bool eligibleForClick { get; set; }

		public int pointerId { get; set; }

		public Vector2 position { get; set; }

		public Vector2 delta { get; set; }

		public Vector2 pressPosition { get; set; }

		public float clickTime { get; set; }

		public int clickCount { get; set; }

		public Vector2 scrollDelta { get; set; }

		public bool useDragThreshold { get; set; }

		public bool dragging { get; set; }

		public InputButton button { get; set; }

		public Camera enterEventCamera
		{
			get { return this.pointerCurrentRaycast.module != null ? this.pointerCurrentRaycast.module.eventCamera : null; }
		}

		public Camera pressEventCamera
		{
			get { return this.pointerPressRaycast.module != null ? this.pointerPressRaycast.module.eventCamera : null; }
		}

		public bool IsPointerMoving()
		{
			return this.delta.sqrMagnitude > 0;
		}

		public bool IsScrolling()
		{
			return this.scrollDelta.sqrMagnitude > 0;
		}

		public override string ToString()
		{
			return "Position: " + this.position + "\nButton: " + this.button + "\npointerPress: " + (this.pointerPress != null ? this.pointerPress.name : "null");
		}
	}

	/// <summary>Base of raycasters.</summary>
	public abstract class BaseRaycaster : UIBehaviour
	{
		public virtual Camera eventCamera
		{
			get { return null; }
		}

		public virtual int sortOrderPriority
		{
			get { return int.MinValue; }
		}

		public virtual int renderOrderPriority
		{
			get { return int.MinValue; }
		}

		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}

	/// <summary>A raycaster against physics colliders.</summary>
	public class PhysicsRaycaster : BaseRaycaster
	{
		public override Camera eventCamera
		{
			get { return this.GetComponent<Camera>(); }
		}

		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Camera cam = this.eventCamera;
			if(cam == null)
			{
				return;
			}
			foreach(RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(eventData.position)))
			{
				resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject, module = this, distance = hit.distance, worldPosition = hit.point, screenPosition = eventData.position });
			}
		}
	}

	/// <summary>Base of input modules.</summary>
	public abstract class BaseInputModule : UIBehaviour
	{
		public virtual void Process()
		{
		}

		public virtual bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}

		public virtual void ActivateModule()
		{
		}

		public virtual void DeactivateModule()
		{
		}

		public virtual bool IsModuleSupported()
		{
			return true;
		}

		public virtual bool ShouldActivateModule()
		{
			return this.isActiveAndEnabled;
		}
	}

	/// <summary>Base of pointer input modules.</summary>
	public abstract class PointerInputModule : BaseInputModule
	{
	}

	/// <summary>The standard input module: keeps the axis and button names.</summary>
	public class StandaloneInputModule : PointerInputModule
	{
		public string horizontalAxis { get; set; } = "Horizontal";

		public string verticalAxis { get; set; } = "Vertical";

		public string submitButton { get; set; } = "Submit";

		public string cancelButton { get; set; } = "Cancel";

		public float inputActionsPerSecond { get; set; } = 10;

		public float repeatDelay { get; set; } = 0.5f;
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
				systems.Remove(value);
				systems.Insert(0, value);
			}
		}

		public GameObject firstSelectedGameObject { get; set; }

		public bool sendNavigationEvents { get; set; } = true;

		public int pixelDragThreshold { get; set; } = 10;

		public BaseInputModule currentInputModule
		{
			get { return this.GetComponent<BaseInputModule>(); }
		}

		public GameObject currentSelectedGameObject
		{
			get { return this.selected; }
		}

		public bool alreadySelecting
		{
			get { return this.selecting; }
		}

		public bool isFocused
		{
			get { return true; }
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
			raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
		}

		/// <summary>Whether the mouse is over a UI object (a raycast at the mouse position hits).</summary>
		public bool IsPointerOverGameObject()
		{
			return this.IsPointerOverGameObject(-1);
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			List<RaycastResult> results = new List<RaycastResult>();
			this.RaycastAll(new PointerEventData(this) { position = Input.mousePosition, pointerId = pointerId }, results);
			return results.Count > 0;
		}

		public void UpdateModules()
		{
		}
	}

	/// <summary>Sends events to the handlers on game objects.</summary>
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter((PointerEventData)d);

		public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit((PointerEventData)d);

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);

		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);

		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);

		public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag((PointerEventData)d);

		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag((PointerEventData)d);

		public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag((PointerEventData)d);

		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag((PointerEventData)d);

		public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop((PointerEventData)d);

		public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, d) => h.OnScroll((PointerEventData)d);

		public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get; } = (h, d) => h.OnUpdateSelected(d);

		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);

		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

		public static EventFunction<IMoveHandler> moveHandler { get; } = (h, d) => h.OnMove((AxisEventData)d);

		public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);

		public static EventFunction<ICancelHandler> cancelHandler { get; } = (h, d) => h.OnCancel(d);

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
					functor(handler, eventData);
					called = true;
				}
			}
			return called;
		}

		/// <summary>Sends the event up the hierarchy to the first game object that handles it.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for(Transform t = root != null ? root.transform : null; t != null; t = t.parent)
			{
				if(Execute(t.gameObject, eventData, callbackFunction))
				{
					return t.gameObject;
				}
			}
			return null;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			return go != null && go.GetComponent<T>() != null;
		}

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for(Transform t = root != null ? root.transform : null; t != null; t = t.parent)
			{
				if(CanHandleEvent<T>(t.gameObject))
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}
}
