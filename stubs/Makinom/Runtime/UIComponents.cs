// Stand-in for the base framework (VeldaRia.Makinom): the UI components of the Unity UI: HUD
// components and content providers (a provider hands its user to the content components below
// it), list components that spawn a prefab per content, condition components that show or hide
// objects by the provider's user, click components that run click actions with it when clicked,
// input components of UI boxes, portrait,
// color changer and line renderer components. They keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// The root component of a HUD's game object.
	/// </summary>
	public class HUDComponent : UIBehaviour, ISerializationCallbackReceiver, IUIBase
	{
		/// <summary>
		/// True while the HUD is open (its HUD, or the game object is active).
		/// </summary>
		public bool IsOpen
		{
			get { return this.HUD != null ? this.HUD.IsOpen : this.gameObject.activeInHierarchy; }
		}

		/// <summary>
		/// Closes the HUD (its HUD, or deactivates the game object).
		/// </summary>
		public void Close()
		{
			if(this.HUD != null)
			{
				this.HUD.Close();
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The HUD shown by the component, or null.
		/// </summary>
		public IHUD HUD;

		private List<IHUDDrop> dropReceivers = new List<IHUDDrop>();

		/// <summary>
		/// The elements of the HUD that receive dropped content.
		/// </summary>
		public List<IHUDDrop> DropReceivers
		{
			get { return this.dropReceivers; }
		}

		/// <summary>
		/// Registers an element that receives dropped content.
		/// </summary>
		public void RegisterDropReceived(IHUDDrop receiver)
		{
			if(receiver != null && !this.dropReceivers.Contains(receiver))
			{
				this.dropReceivers.Add(receiver);
			}
		}

		/// <summary>
		/// Unregisters an element that receives dropped content.
		/// </summary>
		public void UnregisterDropReceived(IHUDDrop receiver)
		{
			this.dropReceivers.Remove(receiver);
		}

		/// <summary>
		/// Drops content on the HUD: the first receiver that uses it gets it, true when one did.
		/// </summary>
		public bool DropReceived(DragInfo drag)
		{
			for(int i = 0; i < this.dropReceivers.Count; i++)
			{
				if(this.dropReceivers[i].DropReceived(this.HUD, drag))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stores the component's settings before Unity serializes it.
		/// </summary>
		public virtual void OnBeforeSerialize()
		{
		}

		/// <summary>
		/// Loads the component's settings after Unity deserialized it.
		/// </summary>
		public virtual void OnAfterDeserialize()
		{
		}
	}

	/// <summary>
	/// A component whose settings are one data object.
	/// </summary>
	public abstract class SerializedBehaviour<T> : MonoBehaviour where T : new()
	{
		/// <summary>
		/// The settings of the component.
		/// </summary>
		public T settings = new T();
	}

	/// <summary>
	/// Provides the user (content) that the HUD content components below it show.
	/// </summary>
	public class HUDContentProviderComponent : MonoBehaviour
	{
		private object user;

		private int inputID = 0;

		private DataCall dataCall = new DataCall();

		/// <summary>
		/// Fired when the user changes.
		/// </summary>
		public event Notify UserChanged;

		/// <summary>
		/// The user shown (e.g. a combatant); setting it updates the content components below.
		/// </summary>
		public object User
		{
			get { return this.user; }
			set { this.Init(value, this.inputID); }
		}

		/// <summary>
		/// The input ID of the HUD.
		/// </summary>
		public int InputID
		{
			get { return this.inputID; }
		}

		/// <summary>
		/// The call with the user.
		/// </summary>
		public DataCall DataCall
		{
			get { return this.dataCall; }
		}

		/// <summary>
		/// The HUD component at the root of the provider, or null.
		/// </summary>
		public HUDComponent RootHUD
		{
			get { return this.GetComponentInParent<HUDComponent>(); }
		}

		/// <summary>
		/// Sets the user and input ID; the content components below update.
		/// </summary>
		public virtual void Init(object user, int inputID)
		{
			this.user = user;
			this.inputID = inputID;
			this.dataCall = new DataCall(user);
			if(this.UserChanged != null)
			{
				this.UserChanged();
			}
		}

		/// <summary>
		/// Sets a new user, keeping the input ID.
		/// </summary>
		public virtual void ForceUserUpdate(object user)
		{
			this.Init(user, this.inputID);
		}

		/// <summary>
		/// True when a content's game object may be activated (the provider is active).
		/// </summary>
		public virtual bool CheckRootActivate(GameObject gameObject)
		{
			return this.gameObject.activeInHierarchy;
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDestroy()
		{
		}
	}

	/// <summary>
	/// A provider that takes its user from a parent provider (e.g. a combatant's equipment slot).
	/// </summary>
	public abstract class HUDSubContentProviderComponent<T> : HUDContentProviderComponent where T : new()
	{
		/// <summary>
		/// The settings.
		/// </summary>
		[NonSerialized]
		public T settings = new T();

		/// <summary>
		/// The parent provider.
		/// </summary>
		protected HUDContentProviderComponent contentProvider;

		/// <summary>
		/// Updates the user from the parent provider.
		/// </summary>
		public abstract void UpdateContent();

		protected override void Start()
		{
			base.Start();
			if(this.transform.parent != null)
			{
				this.contentProvider = this.transform.parent.GetComponentInParent<HUDContentProviderComponent>();
			}
			if(this.contentProvider != null)
			{
				this.contentProvider.UserChanged += this.UpdateContent;
			}
			this.UpdateContent();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if(this.contentProvider != null)
			{
				this.contentProvider.UserChanged -= this.UpdateContent;
			}
		}
	}

	/// <summary>
	/// A component that shows content of the provider above it.
	/// </summary>
	public abstract class HUDContentComponent<T> : MonoBehaviour where T : new()
	{
		/// <summary>
		/// The settings.
		/// </summary>
		[NonSerialized]
		public T settings = new T();

		/// <summary>
		/// The provider of the content.
		/// </summary>
		protected HUDContentProviderComponent contentProvider;

		/// <summary>
		/// The component's notifications are registered.
		/// </summary>
		protected bool isRegistered = false;

		/// <summary>
		/// Updates the shown content.
		/// </summary>
		public abstract void UpdateContent();

		/// <summary>
		/// Registers the component with its provider.
		/// </summary>
		public virtual void Register()
		{
			if(!this.isRegistered && this.contentProvider != null)
			{
				this.isRegistered = true;
				this.contentProvider.UserChanged += this.UpdateContent;
			}
		}

		/// <summary>
		/// Unregisters the component from its provider.
		/// </summary>
		public virtual void Unregister()
		{
			if(this.isRegistered && this.contentProvider != null)
			{
				this.isRegistered = false;
				this.contentProvider.UserChanged -= this.UpdateContent;
			}
		}

		/// <summary>
		/// Finds the provider, registers and shows the content.
		/// </summary>
		protected virtual void Start()
		{
			this.contentProvider = this.GetComponentInParent<HUDContentProviderComponent>();
			this.Register();
			this.UpdateContent();
		}

		/// <summary>
		/// Called each frame.
		/// </summary>
		protected virtual void Update()
		{
		}

		/// <summary>
		/// Sets the default settings.
		/// </summary>
		protected virtual void Reset()
		{
			this.settings = new T();
		}

		protected virtual void OnDestroy()
		{
			this.Unregister();
		}
	}

	/// <summary>
	/// The settings of a list component: the list's settings and the prefab spawned per content.
	/// </summary>
	public class HUDListContentSettings<T> : BaseData where T : new()
	{
		/// <summary>
		/// The list's settings.
		/// </summary>
		public T setting = new T();

		/// <summary>
		/// The prefab spawned for each content.
		/// </summary>
		public GameObject prefab;

		/// <summary>
		/// The parent of the spawned prefabs (this game object when none).
		/// </summary>
		public GameObject parent;
	}

	/// <summary>
	/// A component that spawns a prefab (with a content provider) for each content of a list.
	/// </summary>
	public abstract class BaseHUDListContentComponent<T> : HUDContentComponent<HUDListContentSettings<T>> where T : new()
	{
		/// <summary>
		/// The spawned prefabs.
		/// </summary>
		protected List<GameObject> prefabs = new List<GameObject>();

		/// <summary>
		/// Spawns (or reuses) the prefab at an index and gives its provider the content.
		/// </summary>
		protected virtual GameObject CreatePrefab(int index, GameObject prefab, object content)
		{
			if(prefab == null)
			{
				prefab = this.settings.prefab;
			}
			while(this.prefabs.Count <= index)
			{
				this.prefabs.Add(null);
			}
			GameObject instance = this.prefabs[index];
			if(instance == null && prefab != null)
			{
				instance = UnityWrapper.Instantiate(prefab,
					this.settings.parent != null ? this.settings.parent.transform : this.transform);
				this.prefabs[index] = instance;
			}
			if(instance != null)
			{
				instance.SetActive(true);
				HUDContentProviderComponent provider = instance.GetComponent<HUDContentProviderComponent>();
				if(provider == null)
				{
					provider = instance.AddComponent<HUDContentProviderComponent>();
				}
				provider.Init(content, this.contentProvider != null ? this.contentProvider.InputID : Maki.Control.InputID);
			}
			return instance;
		}

		/// <summary>
		/// Disables the prefabs from an index on.
		/// </summary>
		protected virtual void DisablePrefabs(int fromIndex)
		{
			for(int i = fromIndex; i < this.prefabs.Count; i++)
			{
				if(this.prefabs[i] != null)
				{
					this.prefabs[i].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// A component showing the text of its settings for the provider's user.
	/// </summary>
	public abstract class BaseHUDTextContentComponent<T> : HUDContentComponent<T> where T : IHUDTextSettings, new()
	{
		/// <summary>
		/// The shown text.
		/// </summary>
		public string text = "";

		private DataCall registeredCall;

		private List<VariableHandler> unregisterHandlers;

		private bool isTimeUpdate = false;

		/// <summary>
		/// Registers the text settings with the provider's call (again when the user changed) and
		/// shows the text.
		/// </summary>
		public override void UpdateContent()
		{
			DataCall call = this.contentProvider != null ? this.contentProvider.DataCall : null;
			if(call != this.registeredCall)
			{
				this.UnregisterText();
				if(call != null)
				{
					this.settings.Register(call, this.TextChanged, ref this.unregisterHandlers, ref this.isTimeUpdate);
					this.registeredCall = call;
				}
			}
			this.TextChanged();
		}

		/// <summary>
		/// Shows the text of the settings for the registered call (called when its values change).
		/// </summary>
		protected virtual void TextChanged()
		{
			UIText content = this.registeredCall != null ? this.settings.GetContent(this.registeredCall) : null;
			this.text = content != null ? content.text : "";
		}

		private void UnregisterText()
		{
			if(this.registeredCall != null)
			{
				this.settings.Unregister(this.registeredCall, this.TextChanged, ref this.unregisterHandlers);
				this.registeredCall = null;
			}
		}

		public override void Unregister()
		{
			base.Unregister();
			this.UnregisterText();
		}
	}

	/// <summary>
	/// A value bar component for the provider's user.
	/// </summary>
	public abstract class BaseHUDValueBarContentComponent<T> : HUDContentComponent<T>, IHUDValueBar where T : IHUDValueBarSettings, new()
	{
		/// <summary>
		/// The bar's filling (0-1).
		/// </summary>
		public float filling = 0;

		/// <summary>
		/// The bar's displayed value.
		/// </summary>
		public float displayedValue = 0;

		/// <summary>
		/// Shows values on the bar.
		/// </summary>
		public virtual void UpdateContent(DataCall call, float value, float displayedValue, float minValue, float maxValue)
		{
			this.displayedValue = displayedValue;
			this.filling = ValueHelper.GetPercent(displayedValue, minValue, maxValue);
		}

		public override void UpdateContent()
		{
			float value = 0, displayed = 0, min = 0, max = 0;
			if(this.contentProvider != null &&
				this.settings.GetValues(this.contentProvider.DataCall, ref value, ref displayed, ref min, ref max))
			{
				this.UpdateContent(this.contentProvider.DataCall, value, displayed, min, max);
			}
			else
			{
				this.displayedValue = 0;
				this.filling = 0;
			}
		}
	}

	/// <summary>
	/// An icon bar component for the provider's user.
	/// </summary>
	public abstract class BaseHUDIconBarContentComponent<T> : BaseHUDValueBarContentComponent<T> where T : IHUDValueBarSettings, new()
	{
	}

	/// <summary>
	/// Shows its objects while the HUD conditions are met by the user of the provider above it, hides
	/// them when not: the conditions are registered with the provider's call and checked again when
	/// the user changes or a condition notifies.
	/// </summary>
	public class HUDConditionComponent : MonoBehaviour
	{
		/// <summary>
		/// The conditions, all must be met.
		/// </summary>
		public BaseHUDCondition[] condition = new BaseHUDCondition[0];

		/// <summary>
		/// The game objects shown or hidden.
		/// </summary>
		public GameObject[] objects = new GameObject[0];

		/// <summary>
		/// The provider of the user.
		/// </summary>
		protected HUDContentProviderComponent contentProvider;

		private DataCall registeredCall;

		private List<VariableHandler> unregisterHandlers;

		/// <summary>
		/// Finds the provider, registers with it and checks the conditions.
		/// </summary>
		protected virtual void Start()
		{
			this.contentProvider = this.GetComponentInParent<HUDContentProviderComponent>();
			if(this.contentProvider != null)
			{
				this.contentProvider.UserChanged += this.UpdateContent;
			}
			this.UpdateContent();
		}

		/// <summary>
		/// Registers the conditions with the provider's call (again when the user changed) and checks them.
		/// </summary>
		public virtual void UpdateContent()
		{
			this.UnregisterConditions();
			if(this.contentProvider != null)
			{
				this.registeredCall = this.contentProvider.DataCall;
				for(int i = 0; i < this.condition.Length; i++)
				{
					this.condition[i].Register(this.registeredCall, this.CheckConditions, ref this.unregisterHandlers);
				}
			}
			this.CheckConditions();
		}

		/// <summary>
		/// Shows the objects when all conditions are met for the registered call, hides them when not.
		/// </summary>
		public virtual void CheckConditions()
		{
			bool valid = this.registeredCall != null;
			for(int i = 0; valid && i < this.condition.Length; i++)
			{
				valid = this.condition[i].Check(this.registeredCall);
			}
			for(int i = 0; i < this.objects.Length; i++)
			{
				if(this.objects[i] != null)
				{
					this.objects[i].SetActive(valid);
				}
			}
		}

		private void UnregisterConditions()
		{
			if(this.registeredCall != null)
			{
				for(int i = 0; i < this.condition.Length; i++)
				{
					this.condition[i].Unregister(this.registeredCall, this.CheckConditions);
				}
				if(this.unregisterHandlers != null)
				{
					for(int i = 0; i < this.unregisterHandlers.Count; i++)
					{
						this.unregisterHandlers[i].Changed -= this.CheckConditions;
					}
					this.unregisterHandlers = null;
				}
				this.registeredCall = null;
			}
		}

		protected virtual void OnDestroy()
		{
			if(this.contentProvider != null)
			{
				this.contentProvider.UserChanged -= this.UpdateContent;
			}
			this.UnregisterConditions();
		}
	}

	/// <summary>
	/// Runs its HUD click actions with the user of the provider above it when clicked, until one is done.
	/// </summary>
	public class HUDClickComponent : MonoBehaviour, IPointerClickHandler
	{
		/// <summary>
		/// The click actions, tried in order.
		/// </summary>
		public BaseHUDClickAction[] clickAction = new BaseHUDClickAction[0];

		/// <summary>
		/// A click runs the actions with the provider's call, the HUD being the origin.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData data)
		{
			HUDContentProviderComponent provider = this.GetComponentInParent<HUDContentProviderComponent>();
			if(provider != null)
			{
				for(int i = 0; i < this.clickAction.Length; i++)
				{
					if(this.clickAction[i].Click(provider.RootHUD, provider.DataCall))
					{
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the content of a UI box input (text and icon).
	/// </summary>
	public class UIContentComponent : MonoBehaviour
	{
		/// <summary>
		/// The shown text.
		/// </summary>
		public string text = "";

		/// <summary>
		/// Shows a text.
		/// </summary>
		public virtual void SetText(UIText content)
		{
			this.text = content != null ? content.text : "";
		}
	}

	/// <summary>
	/// An input of a UI box as a component (e.g. a button).
	/// </summary>
	public abstract class UIInputComponent : MonoBehaviour, IPointerClickHandler, ISerializationCallbackReceiver
	{
		/// <summary>
		/// The box of the input.
		/// </summary>
		protected UIBoxComponent box;

		/// <summary>
		/// The index of the input in its box.
		/// </summary>
		protected int index = -1;

		/// <summary>
		/// The input's selectable (e.g. button).
		/// </summary>
		public abstract Selectable Selectable
		{
			get;
		}

		/// <summary>
		/// The input's selectable can be used (the content is active).
		/// </summary>
		public virtual bool IsActive
		{
			get { return this.Content != null && this.Content.IsActive; }
		}

		/// <summary>
		/// The content's active state changed: the selectable follows it.
		/// </summary>
		protected virtual void ActiveStateChanged()
		{
			if(this.Selectable != null)
			{
				this.Selectable.interactable = this.IsActive;
			}
		}

		/// <summary>
		/// Shows the content's tooltip while the input is selected.
		/// </summary>
		protected virtual void UpdateTooltip()
		{
			if(this.box != null && this.box.SelectedIndex == this.index && this.Content != null &&
				this.Content.Tooltip != null)
			{
				Maki.UI.Tooltip.TooltipContent = this.Content.Tooltip;
			}
		}

		/// <summary>
		/// Sets the box and index of the input.
		/// </summary>
		public virtual void Init(UIBoxComponent box, int index)
		{
			this.box = box;
			this.index = index;
		}

		/// <summary>
		/// Accepts the input, true when it was accepted.
		/// </summary>
		public virtual bool Accept()
		{
			if(this.box != null)
			{
				this.box.InputAccepted(this.index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A click selects the input.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData data)
		{
			if(this.box != null)
			{
				this.box.InputSelected(this.index);
			}
		}

		/// <summary>
		/// The input's content.
		/// </summary>
		public abstract UIInputContent Content
		{
			get;
		}

		/// <summary>
		/// Sets the input's content.
		/// </summary>
		public abstract void SetContent(UIInputContent content, Queue<UIContentComponent> typewriterContent);

		public virtual void OnBeforeSerialize()
		{
		}

		public virtual void OnAfterDeserialize()
		{
		}
	}

	/// <summary>
	/// Forwards pointer clicks on its game object to an input component.
	/// </summary>
	public class PointerClickForwarder : MonoBehaviour, IPointerClickHandler
	{
		/// <summary>
		/// The input the clicks go to.
		/// </summary>
		public UIInputComponent parent;

		public void OnPointerClick(PointerEventData data)
		{
			if(this.parent != null)
			{
				this.parent.OnPointerClick(data);
			}
		}
	}

	/// <summary>
	/// Shows a portrait.
	/// </summary>
	public class UIPortraitComponent : MonoBehaviour
	{
		/// <summary>
		/// The image showing the portrait's sprite.
		/// </summary>
		public Image sprite;

		/// <summary>
		/// The image showing the portrait's texture.
		/// </summary>
		public RawImage texture;

		/// <summary>
		/// In a UI box: the content ID of the additional portrait shown (empty: the main portrait).
		/// </summary>
		public string contentID = "";

		/// <summary>
		/// Shows a portrait (null: none).
		/// </summary>
		public virtual void SetPortrait(IPortrait portrait)
		{
			if(this.sprite != null)
			{
				this.sprite.sprite = portrait != null ? portrait.Sprite : null;
			}
			if(this.texture != null)
			{
				this.texture.texture = portrait != null ? portrait.Texture : null;
			}
		}
	}

	/// <summary>
	/// Changes the color of the renderers and graphics of its game object (e.g. highlighting).
	/// </summary>
	public class UIColorChanger : MonoBehaviour
	{
		/// <summary>
		/// The normal color.
		/// </summary>
		public Color color = Color.white;

		private Color highlightColor = Color.white;

		private List<Graphic> graphics = new List<Graphic>();

		/// <summary>
		/// Sets the highlight color and applies it.
		/// </summary>
		public void SetHighlightColor(Color color)
		{
			this.highlightColor = color;
			this.UpdateRenderers();
		}

		/// <summary>
		/// Finds the graphics again and applies the color.
		/// </summary>
		public void UpdateRenderers()
		{
			this.graphics.Clear();
			this.graphics.AddRange(this.GetComponentsInChildren<Graphic>());
			for(int i = 0; i < this.graphics.Count; i++)
			{
				this.graphics[i].color = this.color * this.highlightColor;
			}
		}
	}

	/// <summary>
	/// Draws lines between points in the UI.
	/// </summary>
	public class UILineRendererComponent : MonoBehaviour
	{
		/// <summary>
		/// The line's color.
		/// </summary>
		public Color color = Color.white;

		/// <summary>
		/// The points of the line.
		/// </summary>
		public Vector2[] Points = new Vector2[0];

		/// <summary>
		/// The points are relative to the component's size.
		/// </summary>
		public bool RelativeSize = false;

		/// <summary>
		/// The points are pairs of separate lines.
		/// </summary>
		public bool LineList = false;
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Helpers of rect transforms.
	/// </summary>
	public static class RectTransformHelper
	{
		/// <summary>
		/// The bounds of a rect transform in the local space of another transform.
		/// </summary>
		public static Rect GetBoundsIn(this RectTransform rectTransform, Transform space)
		{
			Vector3[] corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);
			Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
			Vector2 max = new Vector2(float.MinValue, float.MinValue);
			for(int i = 0; i < corners.Length; i++)
			{
				Vector3 local = space != null ? space.InverseTransformPoint(corners[i]) : corners[i];
				min = Vector2.Min(min, local);
				max = Vector2.Max(max, local);
			}
			return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
		}
	}
}
