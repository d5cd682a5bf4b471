// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Immediate-mode GUI: keeps its state (matrix, colours, enabled), draws nothing; buttons are not pressed.</summary>
	public class GUI
	{
		private static Stack<Rect> groups = new Stack<Rect>();

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static Color color { get; set; } = Color.white;

		public static bool enabled { get; set; } = true;

		public static bool changed { get; set; }

		public static int depth { get; set; }

		public static string tooltip { get; set; } = "";

		public static GUISkin skin { get; set; } = new GUISkin();

		public static void DrawTexture(Rect position, Texture image) { }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }

		public static void Label(Rect position, string text) { }

		public static void Label(Rect position, string text, GUIStyle style) { }

		public static void Label(Rect position, GUIContent content) { }

		public static void Label(Rect position, GUIContent content, GUIStyle style) { }

		public static void Label(Rect position, Texture image) { }

		public static void Box(Rect position, string text) { }

		public static void Box(Rect position, string text, GUIStyle style) { }

		public static void Box(Rect position, GUIContent content) { }

		public static void Box(Rect position, GUIContent content, GUIStyle style) { }

		public static void Box(Rect position, Texture image) { }

		/// <summary>
		/// Always false in this stub, as nothing is clicked; Unity returns true in the frame the
		/// button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }

		public static bool Button(Rect position, string text, GUIStyle style) { return false; }

		public static bool Button(Rect position, GUIContent content) { return false; }

		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }

		public static bool Button(Rect position, Texture image) { return false; }

		/// <summary>
		/// Gives back value unchanged, where Unity flips it when the toggle is clicked.
		/// </summary>
		public static bool Toggle(Rect position, bool value, string text) { return value; }

		public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }

		/// <summary>A window: calls its function once with the id.</summary>
		public delegate void WindowFunction(int id);

		/// <summary>
		/// Calls func at once with id and returns clientRect as given; Unity's window can be moved,
		/// so the returned rect may differ.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content)
		{
			func(id);
			return clientRect;
		}
	}

	/// <summary>Text or an image with a tooltip.</summary>
	public class GUIContent
	{
		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(Texture image)
		{
			this.image = image;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}

		public GUIContent(GUIContent src)
		{
			this.text = src.text;
			this.image = src.image;
			this.tooltip = src.tooltip;
		}

		public static GUIContent none
		{
			// A new instance on each read here; Unity shares one static instance.
			get { return new GUIContent(""); }
		}

		public string text { get; set; } = "";

		public Texture image { get; set; }

		public string tooltip { get; set; } = "";
	}

	/// <summary>The colours and background of a style state.</summary>
	public class GUIStyleState
	{
		public Texture2D background { get; set; }

		public Color textColor { get; set; } = Color.black;
	}

	/// <summary>Text wrapping modes.</summary>
	public enum TextClipping
	{
		Overflow = 0, Clip = 1
	}

	/// <summary>A GUI style: keeps its settings; sizes are estimated from the font size and text length.</summary>
	public class GUIStyle
	{
		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			this.name = other.name;
			this.font = other.font;
			this.fontSize = other.fontSize;
			this.fontStyle = other.fontStyle;
			this.alignment = other.alignment;
			this.wordWrap = other.wordWrap;
			this.richText = other.richText;
			this.clipping = other.clipping;
			this.fixedWidth = other.fixedWidth;
			this.fixedHeight = other.fixedHeight;
			this.stretchWidth = other.stretchWidth;
			this.stretchHeight = other.stretchHeight;
			// onNormal is not copied and keeps a fresh default state, whereas Unity's copy
			// constructor copies every state.
			this.normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			this.hover = new GUIStyleState { background = other.hover.background, textColor = other.hover.textColor };
			this.active = new GUIStyleState { background = other.active.background, textColor = other.active.textColor };
			this.focused = new GUIStyleState { background = other.focused.background, textColor = other.focused.textColor };
			this.padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			this.margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			this.border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			this.overflow = new RectOffset(other.overflow.left, other.overflow.right, other.overflow.top, other.overflow.bottom);
			this.contentOffset = other.contentOffset;
			this.imagePosition = other.imagePosition;
		}

		public static GUIStyle none
		{
			get { return new GUIStyle(); }
		}

		public string name { get; set; } = "";

		public Font font { get; set; }

		public int fontSize { get; set; }

		public FontStyle fontStyle { get; set; }

		public TextAnchor alignment { get; set; }

		public bool wordWrap { get; set; }

		public bool richText { get; set; }

		public TextClipping clipping { get; set; }

		public ImagePosition imagePosition { get; set; }

		public float fixedWidth { get; set; }

		public float fixedHeight { get; set; }

		public bool stretchWidth { get; set; } = true;

		public bool stretchHeight { get; set; }

		public Vector2 contentOffset { get; set; }

		public GUIStyleState normal { get; set; } = new GUIStyleState();

		public GUIStyleState hover { get; set; } = new GUIStyleState();

		public GUIStyleState active { get; set; } = new GUIStyleState();

		public GUIStyleState focused { get; set; } = new GUIStyleState();

		public GUIStyleState onNormal { get; set; } = new GUIStyleState();

		public RectOffset padding { get; set; } = new RectOffset();

		public RectOffset margin { get; set; } = new RectOffset();

		public RectOffset border { get; set; } = new RectOffset();

		public RectOffset overflow { get; set; } = new RectOffset();
	}

	/// <summary>Where the image is placed in a style.</summary>
	public enum ImagePosition
	{
		ImageLeft = 0, ImageAbove = 1, ImageOnly = 2, TextOnly = 3
	}

	/// <summary>A set of GUI styles.</summary>
	public class GUISkin : Object
	{
		public Font font { get; set; }

		public GUIStyle box { get; set; } = new GUIStyle();

		public GUIStyle label { get; set; } = new GUIStyle();

		public GUIStyle button { get; set; } = new GUIStyle();

		public GUIStyle toggle { get; set; } = new GUIStyle();

		public GUIStyle window { get; set; } = new GUIStyle();
	}

	/// <summary>Event types.</summary>
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
		DragUpdated = 9, DragPerform = 10, DragExited = 15, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14,
		ContextClick = 16, MouseEnterWindow = 20, MouseLeaveWindow = 21
	}

	/// <summary>Modifier keys.</summary>
	[Flags]
	public enum EventModifiers
	{
		None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64
	}

	/// <summary>A GUI event (the host sets Event.current when it fires OnGUI).</summary>
	public class Event
	{
		public Event()
		{
		}

		public Event(Event other)
		{
			this.type = other.type;
			this.mousePosition = other.mousePosition;
			this.keyCode = other.keyCode;
			this.button = other.button;
			this.modifiers = other.modifiers;
			this.character = other.character;
			this.clickCount = other.clickCount;
			this.delta = other.delta;
		}

		public static Event current { get; set; }

		public EventType type { get; set; }

		public Vector2 mousePosition { get; set; }

		public Vector2 delta { get; set; }

		public KeyCode keyCode { get; set; }

		public int button { get; set; }

		public int clickCount { get; set; }

		public char character { get; set; }

		public EventModifiers modifiers { get; set; }

		public bool shift
		{
			get { return (this.modifiers & EventModifiers.Shift) != 0; }
		}

		public bool control
		{
			get { return (this.modifiers & EventModifiers.Control) != 0; }
		}

		/// <summary>Marks the event as used.</summary>
		public void Use()
		{
			// Turns any type into Used without a check; Unity warns when Use is called on a
			// Repaint or Layout event.
			this.type = EventType.Used;
		}
	}
}
