// Stand-in for the base framework (VeldaRia.Makinom): UI boxes. A UI box keeps its content,
// inputs, extension (created from its prefab), focus and open state and calls its control's
// callbacks (opened, closed, focus, accept, cancel, input selection); its control ticks each
// frame through Maki.Instance. A closed box's game object is inactive, opening activates it.
// A focused box that closes gives the focus back to the latest open box that had it before.
// Inputs given as components are selected and accepted as input contents are. The input filters of
// its settings hide the inputs that none of the enabled filters accepts. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A UI element: a UI box or a HUD.
	/// </summary>
	public interface IUIBase
	{
		/// <summary>
		/// True while the element is open (opening or opened).
		/// </summary>
		bool IsOpen
		{
			get;
		}

		/// <summary>
		/// Closes the element.
		/// </summary>
		void Close();
	}

	/// <summary>
	/// A UI box.
	/// </summary>
	public interface IUIBox : IUIBase
	{
		/// <summary>
		/// The control of the box, its callbacks are called by the box.
		/// </summary>
		IUIBoxControl Control
		{
			get;
			set;
		}

		/// <summary>
		/// The box's settings.
		/// </summary>
		UIBoxSetting BoxSettings
		{
			get;
		}

		/// <summary>
		/// The layout the box is placed with.
		/// </summary>
		UIBaseLayout Layout
		{
			get;
			set;
		}

		/// <summary>
		/// The box is used while the game is paused.
		/// </summary>
		bool InPause
		{
			get;
			set;
		}

		/// <summary>
		/// The object the box's content belongs to (e.g. a combatant).
		/// </summary>
		object SchematicContext
		{
			get;
			set;
		}

		/// <summary>
		/// The box can get the focus.
		/// </summary>
		bool IsFocusable
		{
			get;
			set;
		}

		/// <summary>
		/// The input ID of the box.
		/// </summary>
		int InputID
		{
			get;
			set;
		}

		/// <summary>
		/// The index of the selected input.
		/// </summary>
		int SelectedIndex
		{
			get;
			set;
		}

		/// <summary>
		/// True while the box is closing or closed.
		/// </summary>
		bool IsClosingOrClosed
		{
			get;
		}

		/// <summary>
		/// True while the box is visible.
		/// </summary>
		bool IsVisible
		{
			get;
		}

		/// <summary>
		/// True while the box takes input.
		/// </summary>
		bool InControl
		{
			get;
		}

		/// <summary>
		/// True when the box can be controlled (set false to block its input; it also needs the
		/// focus and to be opened).
		/// </summary>
		bool IsControlable
		{
			get;
			set;
		}

		/// <summary>
		/// True when the box has the focus.
		/// </summary>
		bool IsFocused
		{
			get;
		}

		/// <summary>
		/// Why the box closed (set when it is closed).
		/// </summary>
		UIBaseLayout.ClosingInfo ClosingInfo
		{
			get;
		}

		/// <summary>
		/// Closes the box with the reason why.
		/// </summary>
		void Close(UIBaseLayout.ClosingInfo info);

		/// <summary>
		/// Opens the box.
		/// </summary>
		void Open();

		/// <summary>
		/// Opens the box after a delay in seconds.
		/// </summary>
		void Open(float delay);

		/// <summary>
		/// Closes the box without closing time.
		/// </summary>
		void CloseImmediately();

		/// <summary>
		/// Asks for the focus.
		/// </summary>
		void RequestFocus();

		/// <summary>
		/// True when the box is active (open and not closing).
		/// </summary>
		bool IsActive();

		/// <summary>
		/// Sets the title and content.
		/// </summary>
		void SetContent(UIContent title, UIContent content);

		/// <summary>
		/// Sets the header content.
		/// </summary>
		void SetHeaderContent(List<UIContent> headers);

		/// <summary>
		/// Sets the inputs (buttons, value inputs).
		/// </summary>
		void SetInputs<T>(List<T> inputs) where T : UIInputContent;

		/// <summary>
		/// Selects an input.
		/// </summary>
		void SelectInput(int index, bool playAudio);

		/// <summary>
		/// Sets the portrait.
		/// </summary>
		void SetPortrait(UIPortrait portrait);

		/// <summary>
		/// The box takes the focus when it opens.
		/// </summary>
		bool FocusOnOpen
		{
			get;
			set;
		}

		/// <summary>
		/// The box is hidden (open, but not shown).
		/// </summary>
		bool IsHidden
		{
			get;
			set;
		}

		/// <summary>
		/// The typewriter effect of the box's text is blocked.
		/// </summary>
		bool BlockTypewriter
		{
			get;
			set;
		}

		/// <summary>
		/// The inputs can be sorted by dragging.
		/// </summary>
		bool CanDragSort
		{
			get;
			set;
		}

		/// <summary>
		/// The offset on the screen.
		/// </summary>
		Vector2 ScreenOffset
		{
			get;
			set;
		}

		/// <summary>
		/// The game object the box is placed at, or null.
		/// </summary>
		GameObject AtGameObject
		{
			get;
			set;
		}

		/// <summary>
		/// The content whose tooltip the box shows, or null.
		/// </summary>
		object Tooltip
		{
			get;
			set;
		}

		/// <summary>
		/// The extension shown in the box (e.g. a research tree), or null.
		/// </summary>
		object Extension
		{
			get;
		}

		/// <summary>
		/// The open state.
		/// </summary>
		UIBoxState State
		{
			get;
		}

		/// <summary>
		/// The index of the selected tab.
		/// </summary>
		int SelectedTab
		{
			get;
		}

		/// <summary>
		/// True while the cursor is over the box.
		/// </summary>
		bool IsCursorOver
		{
			get;
		}

		/// <summary>
		/// The input at an index, or null.
		/// </summary>
		UIInputContent GetInput(int index);

		/// <summary>
		/// Places the box relative to another box.
		/// </summary>
		void SetRelativeTo(IUIBox other, TextAnchor anchor);

		/// <summary>
		/// Stops a delayed opening, true when the box was still waiting to open (it is closed).
		/// </summary>
		bool CancelDelayedOpen();

		/// <summary>
		/// Sets which time the box uses while the game is paused.
		/// </summary>
		void UseInPauseMode(InPauseMode mode);

		/// <summary>
		/// Sets the tab buttons.
		/// </summary>
		void SetTabButtons<T>(List<T> tabs) where T : UIInputContent;

		/// <summary>
		/// Selects a tab.
		/// </summary>
		void SelectTab(int index, bool playAudio);

		/// <summary>
		/// Sets the input components shown (instead of input contents).
		/// </summary>
		void SetInputList<T>(List<T> inputs) where T : Component;

		/// <summary>
		/// Adds an input at an index.
		/// </summary>
		void AddInput(int index, UIInputContent input);

		/// <summary>
		/// Removes all inputs.
		/// </summary>
		void ClearInputs();

		/// <summary>
		/// Removes the inputs from an index on.
		/// </summary>
		void ClearInputsFrom(int index);

		/// <summary>
		/// Highlights an input with a color.
		/// </summary>
		void HighlightInput(int index, bool highlight, Color color);

		/// <summary>
		/// The screen rectangle of an input.
		/// </summary>
		Rect GetInputBounds(int index);

		/// <summary>
		/// Places the box at a screen position.
		/// </summary>
		void SetScreenPosition(Vector2 position);

		/// <summary>
		/// Sets the extension shown in the box.
		/// </summary>
		void SetExtension(object extension);

		/// <summary>
		/// Closes the box after a time in seconds.
		/// </summary>
		void CloseAfter(float time);

		/// <summary>
		/// Lets the box handle an accept itself (e.g. finish its text), true when it did.
		/// </summary>
		bool ExternalAccept();

		/// <summary>
		/// True when the box's content is scrolled to the bottom.
		/// </summary>
		bool IsScrolledBottom();

		/// <summary>
		/// Scrolls the box's content to the bottom.
		/// </summary>
		void ScrollToBottom();
	}

	/// <summary>
	/// A component on the root of a UI box's extension prefab, set up by the box.
	/// </summary>
	public interface IUIBoxExtension
	{
		/// <summary>
		/// Sets up the extension for its box.
		/// </summary>
		void Init(IUIBox box);
	}

	/// <summary>
	/// The control of a UI box: the box calls it when it opens, closes, gets or loses the focus
	/// and when its ok or cancel button is used.
	/// </summary>
	public interface IUIBoxControl
	{
		/// <summary>
		/// Called each frame while the box is focused and controlable; true blocks the box's own input.
		/// </summary>
		bool Tick(IUIBox origin);

		/// <summary>
		/// Called each frame while the box is not focused; true blocks the box's own input.
		/// </summary>
		bool UnfocusedTick(IUIBox origin);

		/// <summary>
		/// Called each frame while the box can't be controlled.
		/// </summary>
		bool NotControlableTick(IUIBox origin);

		/// <summary>
		/// The box was opened.
		/// </summary>
		void BoxOpened(IUIBox origin);

		/// <summary>
		/// The box was closed.
		/// </summary>
		void BoxClosed(IUIBox origin);

		/// <summary>
		/// The box got the focus.
		/// </summary>
		void FocusGained(IUIBox origin);

		/// <summary>
		/// The box lost the focus.
		/// </summary>
		void FocusLost(IUIBox origin);

		/// <summary>
		/// A click outside of the box.
		/// </summary>
		void OutOfBoxClicked(IUIBox origin);

		/// <summary>
		/// True when the ok button is shown.
		/// </summary>
		bool IsOkButtonVisible(IUIBox origin);

		/// <summary>
		/// True when the ok button can be used.
		/// </summary>
		bool IsOkButtonActive(IUIBox origin);

		/// <summary>
		/// The ok button was used.
		/// </summary>
		void Accepted(IUIBox origin);

		/// <summary>
		/// True when the cancel button is shown.
		/// </summary>
		bool IsCancelButtonVisible(IUIBox origin);

		/// <summary>
		/// True when the cancel button can be used.
		/// </summary>
		bool IsCancelButtonActive(IUIBox origin);

		/// <summary>
		/// The cancel button was used.
		/// </summary>
		void Canceled(IUIBox origin);
	}

	/// <summary>
	/// The control of a UI box with inputs.
	/// </summary>
	public interface IUIBoxInput : IUIBoxControl
	{
		/// <summary>
		/// An input was selected.
		/// </summary>
		void InputSelected(IUIBox origin, int index);

		/// <summary>
		/// An input was accepted.
		/// </summary>
		void InputAccepted(IUIBox origin, int index);
	}

	/// <summary>
	/// The control of a UI box with tabs.
	/// </summary>
	public interface IUIBoxTab : IUIBoxControl
	{
		/// <summary>
		/// A tab was accepted.
		/// </summary>
		void TabAccepted(IUIBox origin, int index);
	}

	/// <summary>
	/// The control of a UI box that receives dropped content.
	/// </summary>
	public interface IUIBoxDrop : IUIBoxInput
	{
		/// <summary>
		/// Dragged content was dropped on an input of the box, true when it was used.
		/// </summary>
		bool DropReceived(IUIBox origin, int index, DragInfo drag);
	}

	/// <summary>
	/// The control of a UI box that is told before the box opens.
	/// </summary>
	public interface IUIBoxOpen : IUIBoxControl
	{
		/// <summary>
		/// The box is opening.
		/// </summary>
		void BoxOpening(IUIBox origin);
	}

	/// <summary>
	/// The control of a UI box whose inputs' values change.
	/// </summary>
	public interface IUIBoxInputChanged : IUIBoxInput
	{
		/// <summary>
		/// The value of an input changed.
		/// </summary>
		void InputChanged(IUIBox origin, int index);
	}

	/// <summary>
	/// The control of a UI box whose inputs can be sorted.
	/// </summary>
	public interface IUIBoxSortable : IUIBoxInput
	{
	}

	/// <summary>
	/// Where dragged content comes from.
	/// </summary>
	public interface IDragOrigin
	{
		/// <summary>
		/// The content was dropped into the world, true when it was used.
		/// </summary>
		bool DroppedToWorld(Vector3 position, DragInfo drag);

		/// <summary>
		/// The content was dropped on an object, true when it was used.
		/// </summary>
		bool DroppedOnObject(object target, DragInfo drag);
	}

	/// <summary>
	/// The open state of a UI box.
	/// </summary>
	public enum UIBoxState
	{
		Closed, Opening, Opened, Closing, Remove
	}

	/// <summary>
	/// The layout of UI boxes (a menu screen or a layout asset).
	/// </summary>
	public abstract class UIBaseLayout : BaseIndexData
	{
		/// <summary>
		/// Why a UI box of the layout closed.
		/// </summary>
		public enum ClosingInfo
		{
			/// The box closed without further action.
			None,
			/// The box closed by its default action (e.g. going back to the previous box).
			Default,
			/// The box was canceled.
			Cancel,
			/// The layout (e.g. a menu screen) is exited.
			Exit,
			/// Go back to the first (root) box.
			Root
		}

		/// <summary>
		/// The boxes placed with this layout.
		/// </summary>
		protected List<IUIBox> boxes = new List<IUIBox>();

		public UIBaseLayout()
		{
		}

		public UIBaseLayout(string name) : base(name)
		{
		}

		/// <summary>
		/// The screen layout (this layout).
		/// </summary>
		public virtual UIBaseLayout GetScreen()
		{
			return this;
		}

		/// <summary>
		/// The layout used for boxes.
		/// </summary>
		public virtual UIBaseLayout GetLayout()
		{
			return this;
		}

		/// <summary>
		/// Places a box with an offset.
		/// </summary>
		public virtual void SetBoxOffset(IUIBox box, Vector2 offset)
		{
			UIBoxComponent uiBox = box as UIBoxComponent;
			if(uiBox != null)
			{
				uiBox.Offset = offset;
			}
		}

		/// <summary>
		/// Places a box (or HUD) at an index of the layout's order.
		/// </summary>
		public virtual void Reorder(IUIBase box, int index)
		{
			IUIBox uiBox = box as IUIBox;
			if(uiBox != null)
			{
				this.boxes.Remove(uiBox);
				this.boxes.Insert(Math.Max(0, Math.Min(index, this.boxes.Count)), uiBox);
			}
		}

		/// <summary>
		/// The content of the layout's boxes changed: closed boxes are removed.
		/// </summary>
		public virtual void ContentChanged()
		{
			this.Reorder();
		}

		/// <summary>
		/// Orders the boxes by their index.
		/// </summary>
		public virtual void Reorder()
		{
			this.boxes.RemoveAll(delegate(IUIBox box)
			{
				return box == null || box.IsClosingOrClosed;
			});
		}

		/// <summary>
		/// The content of a box changed.
		/// </summary>
		public virtual void ContentChanged(IUIBox box)
		{
			if(box != null && !this.boxes.Contains(box))
			{
				this.boxes.Add(box);
			}
		}
	}

	/// <summary>
	/// A layout asset's settings.
	/// </summary>
	public class UILayout : UIBaseLayout
	{
	}

	/// <summary>
	/// A selected layout.
	/// </summary>
	public class UILayoutSelection : BaseData
	{
		/// <summary>
		/// Uses a layout.
		/// </summary>
		public bool useLayout = false;

		private UILayout layout = new UILayout();

		/// <summary>
		/// The layout, null when none is used.
		/// </summary>
		public UIBaseLayout GetScreen()
		{
			return this.useLayout ? this.layout : null;
		}
	}

	/// <summary>
	/// Dragged content: the content, where it comes from and its index.
	/// </summary>
	public class DragInfo
	{
		/// <summary>
		/// The dragged content.
		/// </summary>
		public object Content;

		/// <summary>
		/// Where the content comes from.
		/// </summary>
		public IDragOrigin Origin;

		/// <summary>
		/// The UI element the content comes from.
		/// </summary>
		public IUIBase UIOrigin;

		/// <summary>
		/// The index of the content in its origin.
		/// </summary>
		public int Index = -1;

		/// <summary>
		/// The dragged content can be used.
		/// </summary>
		public bool IsActive = true;

		/// <summary>
		/// Shows the content's tooltip while dragging.
		/// </summary>
		public bool enableTooltip = false;

		/// <summary>
		/// The notifications of the drag.
		/// </summary>
		public DragNotificationSettings notification;

		public DragInfo(object content, IDragOrigin origin, IUIBase uiOrigin, int index = -1, bool isActive = true,
			DragNotificationSettings notification = null)
		{
			this.Content = content;
			this.Origin = origin;
			this.UIOrigin = uiOrigin;
			this.Index = index;
			this.IsActive = isActive;
			this.notification = notification;
		}

		/// <summary>
		/// Uses the drag (ends it).
		/// </summary>
		public void Use()
		{
			if(Maki.UI.Drag.DragContent == this)
			{
				Maki.UI.Drag.EndDrag();
			}
		}
	}

	/// <summary>
	/// The notifications shown while dragging.
	/// </summary>
	public class DragNotificationSettings : BaseData
	{
		/// <summary>
		/// Shows a notification when a drag starts.
		/// </summary>
		public bool showNotification = false;
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The settings of a UI box: its controls and audio.
	/// </summary>
	public class UIBoxSetting : BaseIndexData
	{
		/// <summary>
		/// Resets Unity's input axes when the box is used.
		/// </summary>
		public bool resetUnityInput = false;

		/// <summary>
		/// Uses its own controls instead of the default controls.
		/// </summary>
		public bool ownControls = false;

		/// <summary>
		/// The own controls.
		/// </summary>
		public UIBoxControlSettings controls = new UIBoxControlSettings();

		/// <summary>
		/// Uses its own audio instead of the default audio.
		/// </summary>
		public bool ownAudio = false;

		/// <summary>
		/// The own audio.
		/// </summary>
		public UIBoxAudioSettings audio = new UIBoxAudioSettings();

		/// <summary>
		/// The box's prefab: a box is created as its instance (the UI box component on it is the
		/// box); without a prefab a plain box is created.
		/// </summary>
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		/// <summary>
		/// The input filters of the box's choice: the box shows their contents (toggles); while filters
		/// are enabled, only the inputs one of them accepts are displayed.
		/// </summary>
		public BaseUIInputFilterType[] inputFilter = new BaseUIInputFilterType[0];

		public UIBoxSetting()
		{
		}

		/// <summary>
		/// The controls in use.
		/// </summary>
		public UIBoxControlSettings Controls
		{
			get { return this.ownControls ? this.controls : Maki.UIBoxes.controls; }
		}

		/// <summary>
		/// Uses its own drag notifications.
		/// </summary>
		public bool ownDragNotification = false;

		/// <summary>
		/// The own drag notifications.
		/// </summary>
		public DragNotificationSettings dragNotification = new DragNotificationSettings();

		/// <summary>
		/// The drag notifications of the box's inputs (null: the default ones).
		/// </summary>
		public DragNotificationSettings OverrideDragNotification
		{
			get { return this.ownDragNotification ? this.dragNotification : null; }
		}

		/// <summary>
		/// The audio in use.
		/// </summary>
		public UIBoxAudioSettings Audio
		{
			get { return this.ownAudio ? this.audio : Maki.UIBoxes.audio; }
		}

		/// <summary>
		/// True when a box is active (open and not closing).
		/// </summary>
		public static bool IsActive(IUIBox box)
		{
			return box != null && box.IsActive();
		}

		/// <summary>
		/// Sets which time a box uses while the game is paused.
		/// </summary>
		public static void UseInPauseMode(IUIBox box, InPauseMode mode)
		{
			if(box != null)
			{
				box.UseInPauseMode(mode);
			}
		}

		/// <summary>
		/// Lets a box be used while the game is paused.
		/// </summary>
		public static void UseInPauseMode(IUIBox box, bool inPause)
		{
			if(box != null)
			{
				box.InPause = inPause;
			}
		}
	}

	/// <summary>
	/// A selected UI box with a layout.
	/// </summary>
	public class UIBoxLayoutSelection : BaseData
	{
		/// <summary>
		/// The UI box.
		/// </summary>
		public UIBoxSelection box = new UIBoxSelection();

		/// <summary>
		/// The layout.
		/// </summary>
		public UILayoutSelection layout = new UILayoutSelection();

		public UIBoxLayoutSelection()
		{
		}

		/// <summary>
		/// Creates a UI box with the selected settings and layout.
		/// </summary>
		public IUIBox Create()
		{
			IUIBox created = this.box.Create();
			created.Layout = this.layout.GetScreen();
			return created;
		}

		/// <summary>
		/// Creates a UI box with the selected settings and layout, placed at a game object.
		/// </summary>
		public IUIBox Create(GameObject parent)
		{
			IUIBox created = this.box.Create(parent);
			created.Layout = this.layout.GetScreen();
			return created;
		}
	}
}

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A UI box on a game object: keeps its content and state and calls its control. It ticks
	/// each frame (Update); its text is typed out at the game's text speed.
	/// </summary>
	public class UIBoxComponent : MonoBehaviour, IUIBox
	{
		/// <summary>
		/// The characters typed per second at text speed 1.
		/// </summary>
		public const float CharactersPerSecond = 60;

		/// <summary>
		/// The box's settings.
		/// </summary>
		protected UIBoxSetting boxSettings = new UIBoxSetting();

		/// <summary>
		/// The inputs of the box.
		/// </summary>
		protected List<UIInputContent> inputList = new List<UIInputContent>();

		/// <summary>
		/// The index of the selected input.
		/// </summary>
		protected int selectedIndex = 0;

		private float typedCharacters = 0;

		private IUIBoxControl control;

		private UIBoxState state = UIBoxState.Closed;

		private float openDelay = 0;

		private float time = 0;

		private List<UIContent> headers = new List<UIContent>();

		private List<UIInputContent> tabs = new List<UIInputContent>();

		private List<Component> inputComponents = new List<Component>();

		private List<UIInputContent> filterInputs = new List<UIInputContent>();

		private List<bool> filterEnabled = new List<bool>();

		private Dictionary<int, Color> highlights = new Dictionary<int, Color>();

		private int selectedTab = 0;

		private object extension;

		private GameObject extensionObject;

		/// <summary>
		/// The width of an input row on the screen.
		/// </summary>
		public const float InputWidth = 300;

		/// <summary>
		/// The height of an input row on the screen.
		/// </summary>
		public const float InputHeight = 30;

		/// <summary>
		/// The box's title.
		/// </summary>
		public IContent Title;

		/// <summary>
		/// The box's text (info boxes).
		/// </summary>
		public UIText Text;

		/// <summary>
		/// The box's title content.
		/// </summary>
		public UIContent TitleContent;

		/// <summary>
		/// The box's content.
		/// </summary>
		public UIContent Content;

		/// <summary>
		/// The box's portrait.
		/// </summary>
		public UIPortrait Portrait;

		/// <summary>
		/// Closes the box after this time in seconds (0 or less: stays open).
		/// </summary>
		public float VisibilityTime = 0;

		/// <summary>
		/// The game object the box is placed at, or null.
		/// </summary>
		public GameObject ParentObject;

		/// <summary>
		/// The offset to the game object or screen position.
		/// </summary>
		public Vector3 Offset;

		/// <summary>
		/// Creates a UI box as an instance of the settings' prefab (active), or on a new game object
		/// without a prefab; the UI box component on it is used, or added when it has none.
		/// </summary>
		public static UIBoxComponent Create(UIBoxSetting settings, GameObject parent)
		{
			GameObject prefab = settings != null ? settings.prefab.StoredAsset : null;
			GameObject gameObject = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject("UIBox");
			gameObject.SetActive(true);
			UIBoxComponent box = gameObject.GetComponent<UIBoxComponent>();
			if(box == null)
			{
				box = gameObject.AddComponent<UIBoxComponent>();
			}
			box.Init(settings);
			box.ParentObject = parent;
			return box;
		}

		/// <summary>
		/// Sets the box's settings.
		/// </summary>
		public virtual void Init(UIBoxSetting settings)
		{
			this.boxSettings = settings != null ? settings : new UIBoxSetting();
			for(int i = 0; i < this.boxSettings.inputFilter.Length; i++)
			{
				this.filterInputs.Add(this.boxSettings.inputFilter[i].GetContent());
				this.filterEnabled.Add(false);
			}
			this.IsFocusable = true;
			this.FocusOnOpen = true;
			this.InputID = Maki.Control.InputID;
		}

		/// <summary>
		/// The box's text as it is typed out.
		/// </summary>
		public string FullText
		{
			get
			{
				return this.Text != null ? this.Text.text :
					(this.Content != null ? this.Content.mainContent.text : "");
			}
		}

		/// <summary>
		/// The component's UI settings.
		/// </summary>
		public UIBoxComponentSettings settings = new UIBoxComponentSettings();

		/// <summary>
		/// Ends the typing: the whole text is shown.
		/// </summary>
		public void EndTypewriter()
		{
			this.typedCharacters = this.FullText.Length;
		}

		/// <summary>
		/// True while the box's text is being typed out.
		/// </summary>
		public bool IsTyping
		{
			get
			{
				return this.IsOpen && !this.BlockTypewriter && Maki.Game.TextSpeed > 0 &&
					this.typedCharacters < this.FullText.Length;
			}
		}

		/// <summary>
		/// The part of the text typed out so far.
		/// </summary>
		public string TypedText
		{
			get
			{
				string text = this.FullText;
				return this.IsTyping ? text.Substring(0, (int)this.typedCharacters) : text;
			}
		}

		/// <summary>
		/// True when the box has or can get the focus for input.
		/// </summary>
		public bool CheckInputFocus()
		{
			return this.IsFocused || (this.IsFocusable && this.IsOpen && !Maki.UI.FocusBlocked);
		}

		/// <summary>
		/// Selects an input (by a click on it).
		/// </summary>
		public void InputSelected(int index)
		{
			this.SelectInput(index, true);
		}

		/// <summary>
		/// Selects and accepts an input (by a click on it).
		/// </summary>
		public void InputAccepted(int index)
		{
			IUIBoxInput input = this.control as IUIBoxInput;
			if(input != null && index >= 0 && index < this.InputCount)
			{
				this.selectedIndex = index;
				if(this.IsInputActive(index))
				{
					input.InputAccepted(this, index);
				}
				else
				{
					this.boxSettings.Audio.PlayFail();
				}
			}
		}

		public IUIBoxControl Control
		{
			get { return this.control; }
			set { this.control = value; }
		}

		public bool FocusOnOpen { get; set; }

		public bool IsHidden { get; set; }

		public bool BlockTypewriter { get; set; }

		public bool CanDragSort { get; set; }

		public Vector2 ScreenOffset { get; set; }

		public GameObject AtGameObject
		{
			get { return this.ParentObject; }
			set { this.ParentObject = value; }
		}

		public object Tooltip { get; set; }

		public object Extension
		{
			get { return this.extension; }
		}

		public int SelectedTab
		{
			get { return this.selectedTab; }
		}

		public bool IsCursorOver
		{
			get { return (object)Maki.UI.CursorOverBox == this; }
		}

		/// <summary>
		/// The tab buttons of the box.
		/// </summary>
		public List<UIInputContent> Tabs
		{
			get { return this.tabs; }
		}

		/// <summary>
		/// The input components of the box.
		/// </summary>
		public List<Component> InputComponents
		{
			get { return this.inputComponents; }
		}

		/// <summary>
		/// The number of inputs: the input components when the box was given them, else the input contents.
		/// </summary>
		private int InputCount
		{
			get { return this.inputComponents.Count > 0 ? this.inputComponents.Count : this.inputList.Count; }
		}

		/// <summary>
		/// True when the input at an index is active (its component's or content's, a hidden content is not).
		/// </summary>
		private bool IsInputActive(int index)
		{
			return this.inputComponents.Count > 0 ? ((UIInputComponent)this.inputComponents[index]).IsActive :
				this.inputList[index].IsActive && !this.inputList[index].IsHidden;
		}

		/// <summary>
		/// The contents of the box's input filters (toggles), in the order of its settings.
		/// </summary>
		public List<UIInputContent> FilterInputs
		{
			get { return this.filterInputs; }
		}

		/// <summary>
		/// Enables or disables an input filter (a click on its toggle) and filters the inputs: a single
		/// filter is used alone (enabling it disables the others, enabling another disables it); an
		/// unavailable filter can't be enabled.
		/// </summary>
		public void ToggleFilter(int index)
		{
			if(index >= 0 && index < this.filterInputs.Count &&
				(this.filterEnabled[index] || this.filterInputs[index].IsActive))
			{
				bool enable = !this.filterEnabled[index];
				for(int i = 0; enable && i < this.filterEnabled.Count; i++)
				{
					if(this.boxSettings.inputFilter[index].IsSingleFilter || this.boxSettings.inputFilter[i].IsSingleFilter)
					{
						this.filterEnabled[i] = false;
					}
				}
				this.filterEnabled[index] = enable;
				this.FilterInputList();
			}
		}

		/// <summary>
		/// Filters the inputs: a filter checking its availability is unavailable (its content inactive,
		/// disabled) when it accepts none of the inputs; while filters are enabled, the inputs none of
		/// them accepts are hidden.
		/// </summary>
		private void FilterInputList()
		{
			BaseUIInputFilterType[] filter = this.boxSettings.inputFilter;
			DataCall call = new DataCall(this.SchematicContext);
			for(int i = 0; i < filter.Length; i++)
			{
				if(filter[i].CheckUnavailable)
				{
					this.filterInputs[i].IsActive = false;
					for(int j = 0; j < this.inputList.Count; j++)
					{
						this.filterInputs[i].IsActive |= filter[i].IsInputDisplayed(call, this.inputList[j], this.filterInputs[i]);
					}
					this.filterEnabled[i] &= this.filterInputs[i].IsActive;
				}
			}
			bool filtered = this.filterEnabled.Contains(true);
			for(int i = 0; i < this.inputList.Count; i++)
			{
				this.inputList[i].IsHidden = filtered;
				for(int j = 0; filtered && j < filter.Length; j++)
				{
					if(this.filterEnabled[j] && filter[j].IsInputDisplayed(call, this.inputList[i], this.filterInputs[j]))
					{
						this.inputList[i].IsHidden = false;
					}
				}
			}
		}

		/// <summary>
		/// The highlight colors of the inputs by index.
		/// </summary>
		public Dictionary<int, Color> Highlights
		{
			get { return this.highlights; }
		}

		public void SetTabButtons<T>(List<T> tabs) where T : UIInputContent
		{
			this.tabs.Clear();
			if(tabs != null)
			{
				for(int i = 0; i < tabs.Count; i++)
				{
					this.tabs.Add(tabs[i]);
				}
			}
		}

		public void SelectTab(int index, bool playAudio)
		{
			if(index >= 0 && index < this.tabs.Count && index != this.selectedTab)
			{
				this.selectedTab = index;
				if(playAudio)
				{
					this.boxSettings.Audio.PlayCursorMove();
				}
			}
		}

		public void SetInputList<T>(List<T> inputs) where T : Component
		{
			this.inputComponents.Clear();
			if(inputs != null)
			{
				for(int i = 0; i < inputs.Count; i++)
				{
					this.inputComponents.Add(inputs[i]);
				}
			}
		}

		public void AddInput(int index, UIInputContent input)
		{
			if(input != null)
			{
				this.inputList.Insert(Math.Max(0, Math.Min(index, this.inputList.Count)), input);
			}
		}

		public void ClearInputs()
		{
			this.inputList.Clear();
			this.highlights.Clear();
			this.selectedIndex = 0;
		}

		public void ClearInputsFrom(int index)
		{
			if(index >= 0 && index < this.inputList.Count)
			{
				this.inputList.RemoveRange(index, this.inputList.Count - index);
			}
			if(this.selectedIndex >= this.inputList.Count)
			{
				this.selectedIndex = this.inputList.Count > 0 ? this.inputList.Count - 1 : 0;
			}
		}

		public void HighlightInput(int index, bool highlight, Color color)
		{
			if(highlight)
			{
				this.highlights[index] = color;
			}
			else
			{
				this.highlights.Remove(index);
			}
		}

		/// <summary>
		/// The screen rectangle of an input: the inputs are laid out as rows of a fixed height
		/// below the box's position.
		/// </summary>
		public Rect GetInputBounds(int index)
		{
			return new Rect(this.Offset.x + this.ScreenOffset.x,
				this.Offset.y + this.ScreenOffset.y + index * UIBoxComponent.InputHeight, UIBoxComponent.InputWidth, UIBoxComponent.InputHeight);
		}

		public void SetScreenPosition(Vector2 position)
		{
			this.Offset = position;
		}

		/// <summary>
		/// Sets the extension: a prefab is created below the box and the 'IUIBoxExtension' on its
		/// root is set up for the box and used as the extension; the one created before is removed,
		/// with the input components it gave the box.
		/// </summary>
		public void SetExtension(object extension)
		{
			if(this.extensionObject != null)
			{
				Destroy(this.extensionObject);
				this.extensionObject = null;
				this.inputComponents.Clear();
			}
			GameObject prefab = extension as GameObject;
			if(prefab != null)
			{
				this.extensionObject = Instantiate(prefab, this.transform);
				IUIBoxExtension component = this.extensionObject.GetComponent<IUIBoxExtension>();
				if(component != null)
				{
					component.Init(this);
				}
				extension = component;
			}
			this.extension = extension;
		}

		public void CloseAfter(float time)
		{
			this.VisibilityTime = time;
			this.time = 0;
		}

		/// <summary>
		/// Finishes typing the text, true when the text was still typed.
		/// </summary>
		public bool ExternalAccept()
		{
			if(this.IsTyping)
			{
				this.typedCharacters = this.FullText.Length;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The box's content is always shown whole (at the bottom).
		/// </summary>
		public bool IsScrolledBottom()
		{
			return true;
		}

		/// <summary>
		/// The box's content is always shown whole.
		/// </summary>
		public void ScrollToBottom()
		{
		}

		public UIBoxSetting BoxSettings
		{
			get { return this.boxSettings; }
		}

		public UIBaseLayout Layout
		{
			get;
			set;
		}

		public bool InPause
		{
			get;
			set;
		}

		public object SchematicContext
		{
			get;
			set;
		}

		public bool IsFocusable
		{
			get;
			set;
		}

		public int InputID
		{
			get;
			set;
		}

		private bool inControl = false;

		/// <summary>
		/// True when the box takes input (it has a control, or was made to take input).
		/// </summary>
		public bool InControl
		{
			get { return this.inControl || this.control != null; }
			set { this.inControl = value; }
		}

		/// <summary>
		/// The open state.
		/// </summary>
		public UIBoxState State
		{
			get { return this.state; }
		}

		public int SelectedIndex
		{
			get { return this.selectedIndex; }
			set
			{
				if(value >= 0 && value < this.InputCount)
				{
					this.selectedIndex = value;
				}
			}
		}

		public UIInputContent GetInput(int index)
		{
			return index >= 0 && index < this.inputList.Count ? this.inputList[index] : null;
		}

		/// <summary>
		/// The box the position is relative to, or null.
		/// </summary>
		public IUIBox RelativeTo;

		/// <summary>
		/// The anchor at the relative box.
		/// </summary>
		public TextAnchor RelativeAnchor;

		public void SetRelativeTo(IUIBox other, TextAnchor anchor)
		{
			this.RelativeTo = other;
			this.RelativeAnchor = anchor;
		}

		public bool CancelDelayedOpen()
		{
			if(UIBoxState.Opening == this.state)
			{
				this.CloseImmediately();
				return true;
			}
			return false;
		}

		/// <summary>
		/// The time the box uses while the game is paused.
		/// </summary>
		public InPauseMode PauseMode = InPauseMode.Auto;

		public void UseInPauseMode(InPauseMode mode)
		{
			this.PauseMode = mode;
			this.InPause = InPauseMode.Unscaled == mode || (InPauseMode.Auto == mode && this.InPause);
		}

		/// <summary>
		/// The inputs of the box.
		/// </summary>
		public List<UIInputContent> Inputs
		{
			get { return this.inputList; }
		}

		/// <summary>
		/// The header contents of the box.
		/// </summary>
		public List<UIContent> Headers
		{
			get { return this.headers; }
		}

		public bool IsOpen
		{
			get { return UIBoxState.Opening == this.state || UIBoxState.Opened == this.state; }
		}

		public bool IsClosingOrClosed
		{
			get { return UIBoxState.Closing == this.state || UIBoxState.Closed == this.state; }
		}

		public bool IsVisible
		{
			get { return this.IsOpen || UIBoxState.Closing == this.state; }
		}

		public bool IsFocused
		{
			get { return (object)Maki.UI.Focus == this; }
		}

		private bool controlable = true;

		public bool IsControlable
		{
			get
			{
				return this.controlable && UIBoxState.Opened == this.state && this.IsFocused &&
					(!Maki.Game.Paused || this.InPause) && !Maki.Control.ChangingScene;
			}
			set { this.controlable = value; }
		}

		public bool IsActive()
		{
			return UIBoxState.Opened == this.state || UIBoxState.Opening == this.state;
		}

		public void Open()
		{
			this.Open(0);
		}

		public void Open(float delay)
		{
			if(this.IsOpen)
			{
				return;
			}
			this.gameObject.SetActive(true);
			this.openDelay = delay;
			this.time = 0;
			this.closingInfo = UIBaseLayout.ClosingInfo.None;
			this.state = UIBoxState.Opening;
			IUIBoxOpen opening = this.control as IUIBoxOpen;
			if(opening != null)
			{
				opening.BoxOpening(this);
			}
			Maki.UI.BoxOpened(this);
			this.typedCharacters = 0;
			if(delay <= 0)
			{
				this.Opened();
			}
		}

		/// <summary>
		/// Opens the box without a control (e.g. an info box).
		/// </summary>
		public void Show()
		{
			this.Open(0);
		}

		private void Opened()
		{
			this.state = UIBoxState.Opened;
			this.time = 0;
			if(this.control != null)
			{
				this.control.BoxOpened(this);
			}
			if(this.FocusOnOpen && this.IsFocusable && this.control != null)
			{
				this.RequestFocus();
			}
		}

		/// <summary>
		/// Why the box closed.
		/// </summary>
		public UIBaseLayout.ClosingInfo ClosingInfo
		{
			get { return this.closingInfo; }
		}

		private UIBaseLayout.ClosingInfo closingInfo = UIBaseLayout.ClosingInfo.None;

		public void Close()
		{
			this.Close(UIBaseLayout.ClosingInfo.None);
		}

		public void Close(UIBaseLayout.ClosingInfo info)
		{
			if(this.IsOpen)
			{
				this.closingInfo = info;
				this.state = UIBoxState.Closing;
				this.Closed();
			}
		}

		public void CloseImmediately()
		{
			if(this.state != UIBoxState.Closed)
			{
				this.Closed();
			}
		}

		private void Closed()
		{
			bool focused = this.IsFocused;
			this.state = UIBoxState.Closed;
			this.gameObject.SetActive(false);
			if(focused)
			{
				Maki.UI.Focus = null;
				if(this.control != null)
				{
					this.control.FocusLost(this);
				}
			}
			Maki.UI.BoxClosed(this);
			if(this.control != null)
			{
				this.control.BoxClosed(this);
			}
			if(focused)
			{
				Maki.UI.FocusLast();
			}
		}

		public void RequestFocus()
		{
			if(this.IsFocusable && this.IsOpen && !this.IsFocused && !Maki.UI.FocusBlocked)
			{
				IUIBox old = Maki.UI.Focus;
				Maki.UI.Focus = this;
				if(old != null && old.Control != null)
				{
					old.Control.FocusLost(old);
				}
				if(this.control != null)
				{
					this.control.FocusGained(this);
				}
			}
		}

		public void SetContent(UIContent title, UIContent content)
		{
			this.TitleContent = title;
			this.Content = content;
		}

		public void SetHeaderContent(List<UIContent> headers)
		{
			this.headers = headers != null ? headers : new List<UIContent>();
		}

		public void SetInputs<T>(List<T> inputs) where T : UIInputContent
		{
			this.inputList.Clear();
			if(inputs != null)
			{
				for(int i = 0; i < inputs.Count; i++)
				{
					this.inputList.Add(inputs[i]);
				}
			}
			if(this.selectedIndex >= this.inputList.Count)
			{
				this.selectedIndex = this.inputList.Count > 0 ? this.inputList.Count - 1 : 0;
			}
			this.FilterInputList();
		}

		public void SelectInput(int index, bool playAudio)
		{
			if(index >= 0 && index < this.InputCount && index != this.selectedIndex)
			{
				this.selectedIndex = index;
				if(playAudio)
				{
					Maki.UIBoxes.audio.PlayCursorMove();
				}
				IUIBoxInput input = this.control as IUIBoxInput;
				if(input != null)
				{
					input.InputSelected(this, index);
				}
			}
		}

		/// <summary>
		/// Sets the portrait: the box's portrait components show it, each the main portrait or
		/// the additional portrait of its content ID (null: none).
		/// </summary>
		public void SetPortrait(UIPortrait portrait)
		{
			this.Portrait = portrait;
			foreach(UIPortraitComponent component in this.GetComponentsInChildren<UIPortraitComponent>(true))
			{
				IPortrait shown = null;
				if(portrait != null && component.contentID == "")
				{
					shown = portrait.Portrait;
				}
				else if(portrait != null)
				{
					portrait.AdditionalByID.TryGetValue(component.contentID, out shown);
				}
				component.SetPortrait(shown);
			}
		}

		/// <summary>
		/// The ok button was clicked.
		/// </summary>
		public virtual void OkButtonClicked()
		{
			if(this.control != null && this.control.IsOkButtonActive(this))
			{
				this.control.Accepted(this);
			}
		}

		/// <summary>
		/// Uses the accept input as the box's input would (host-side: presses accept).
		/// </summary>
		public void Accept()
		{
			this.InternalAccept();
		}

		/// <summary>
		/// The accept input: finishes the typed text, else accepts the selected input or the ok button.
		/// </summary>
		protected virtual void InternalAccept()
		{
			if(this.ExternalAccept() || this.control == null)
			{
				return;
			}
			IUIBoxInput input = this.control as IUIBoxInput;
			if(input != null && this.selectedIndex < this.InputCount)
			{
				if(this.IsInputActive(this.selectedIndex))
				{
					input.InputAccepted(this, this.selectedIndex);
				}
				else
				{
					Maki.UIBoxes.audio.PlayFail();
				}
			}
			else if(this.control.IsOkButtonActive(this))
			{
				this.control.Accepted(this);
			}
		}

		/// <summary>
		/// Uses the cancel button as the box's input would (host-side: presses cancel).
		/// </summary>
		public void Cancel()
		{
			if(this.control != null && this.control.IsCancelButtonActive(this))
			{
				this.control.Canceled(this);
			}
		}

		/// <summary>
		/// The frame of the box: opening delay, typing, visibility time, the control's ticks and
		/// the accept and cancel keys.
		/// </summary>
		protected virtual void Update()
		{
			float delta = this.InPause ? Time.unscaledDeltaTime : Maki.Game.DeltaTime;
			if(this.IsTyping)
			{
				this.typedCharacters += delta * UIBoxComponent.CharactersPerSecond * Maki.Game.TextSpeed;
			}
			if(UIBoxState.Opening == this.state)
			{
				this.time += delta;
				if(this.time >= this.openDelay)
				{
					this.Opened();
				}
				return;
			}
			if(UIBoxState.Opened != this.state)
			{
				return;
			}
			if(this.VisibilityTime > 0)
			{
				this.time += delta;
				if(this.time >= this.VisibilityTime)
				{
					this.Close();
					return;
				}
			}
			if(this.control == null)
			{
				return;
			}
			if(!this.IsFocused)
			{
				this.control.UnfocusedTick(this);
			}
			else if(!this.IsControlable)
			{
				this.control.NotControlableTick(this);
			}
			else if(!this.control.Tick(this))
			{
				UIBoxControlSettings keys = this.boxSettings.Controls;
				if(InputKey.GetButton(keys.acceptKey.StoredAsset, this.InputID) && Maki.Control.CheckAcceptAllowed())
				{
					this.InternalAccept();
				}
				else if(InputKey.GetButton(keys.cancelKey.StoredAsset, this.InputID))
				{
					this.Cancel();
				}
			}
		}
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A selected UI box.
	/// </summary>
	public class UIBoxSelection : BaseData
	{
		/// <summary>
		/// The UI box asset.
		/// </summary>
		public AssetSelection<UIBoxAsset> box = new AssetSelection<UIBoxAsset>();

		/// <summary>
		/// The tooltip shown with the box, or null.
		/// </summary>
		public object Tooltip;

		private IUIBox created;

		public UIBoxSelection()
		{
		}

		/// <summary>
		/// The settings of the selected box.
		/// </summary>
		public UIBoxSetting Settings
		{
			get { return this.box.StoredAsset != null ? this.box.StoredAsset.Settings : null; }
		}

		/// <summary>
		/// The selected box asset.
		/// </summary>
		public UIBoxAsset StoredAsset
		{
			get { return this.box.StoredAsset; }
		}

		/// <summary>
		/// True while the box created last is open.
		/// </summary>
		public bool IsOpen
		{
			get { return this.created != null && this.created.IsOpen; }
		}

		/// <summary>
		/// Creates a UI box with the selected settings.
		/// </summary>
		public IUIBox Create()
		{
			this.created = UIBoxComponent.Create(this.Settings, null);
			return this.created;
		}

		/// <summary>
		/// Creates a UI box with the selected settings, placed at a game object.
		/// </summary>
		public IUIBox Create(GameObject parent)
		{
			this.created = UIBoxComponent.Create(this.Settings, parent);
			return this.created;
		}

		/// <summary>
		/// Creates a UI box with the selected settings, placed at a parent given as game object,
		/// component or anything ComponentHelper.ToGameObject knows.
		/// </summary>
		public IUIBox Create(object parent)
		{
			return this.Create(ComponentHelper.ToGameObject(parent));
		}

		/// <summary>
		/// Sets the content of the box created last.
		/// </summary>
		public void SetContent(UIContent title, UIContent content)
		{
			if(this.created != null)
			{
				this.created.SetContent(title, content);
			}
		}
	}

	/// <summary>
	/// The asset of a UI box's settings.
	/// </summary>
	public class UIBoxAsset : MakinomGenericAsset<UIBoxSetting>
	{
	}

	/// <summary>
	/// The UI settings of a UI box component.
	/// </summary>
	public class UIBoxComponentSettings : BaseData
	{
		/// <summary>
		/// The scroll rect of the box's content, or null.
		/// </summary>
		public UnityEngine.UI.ScrollRect contentScrollRect;
	}
}

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Calls on a UI box's control. Inside a box class the name Control is the box's control
	/// (IUIBoxControl), so the hold-accept reset of the game's control is reachable from there too.
	/// </summary>
	public static class UIBoxControlExtensions
	{
		/// <summary>
		/// Sets whether an accept is held for the game's control (Maki.Control.ResetHoldAccept);
		/// the box control itself keeps no accept state.
		/// </summary>
		public static void ResetHoldAccept(this VeldaRia.Makinom.UI.IUIBoxControl control, bool hold)
		{
			Maki.Control.ResetHoldAccept(hold);
		}
	}
}
