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

		public static Color backgroundColor { get; set; } = Color.white;

		public static Color contentColor { get; set; } = Color.white;

		public static bool enabled { get; set; } = true;

		public static bool changed { get; set; }

		public static int depth { get; set; }

		public static string tooltip { get; set; } = "";

		public static GUISkin skin { get; set; } = new GUISkin();

		public static void DrawTexture(Rect position, Texture image) { }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend) { }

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

		public static bool Button(Rect position, string text) { return false; }

		public static bool Button(Rect position, string text, GUIStyle style) { return false; }

		public static bool Button(Rect position, GUIContent content) { return false; }

		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }

		public static bool Button(Rect position, Texture image) { return false; }

		public static bool Toggle(Rect position, bool value, string text) { return value; }

		public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }

		public static string TextField(Rect position, string text) { return text; }

		public static string TextField(Rect position, string text, int maxLength) { return text; }

		public static string TextField(Rect position, string text, GUIStyle style) { return text; }

		public static string TextArea(Rect position, string text) { return text; }

		public static string PasswordField(Rect position, string password, char maskChar) { return password; }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }

		public static void EndScrollView() { }

		public static void BeginGroup(Rect position) { groups.Push(position); }

		public static void BeginGroup(Rect position, GUIStyle style) { groups.Push(position); }

		public static void EndGroup()
		{
			if(groups.Count > 0)
			{
				groups.Pop();
			}
		}

		public static void BeginClip(Rect position) { groups.Push(position); }

		public static void EndClip() { EndGroup(); }

		public static void FocusControl(string name) { }

		public static void SetNextControlName(string name) { }

		public static string GetNameOfFocusedControl() { return ""; }

		public static void DragWindow() { }

		public static void DragWindow(Rect position) { }

		/// <summary>A window: calls its function once with the id.</summary>
		public delegate void WindowFunction(int id);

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

	/// <summary>Auto-layout GUI: keeps nothing, draws nothing.</summary>
	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }

		public static void Label(GUIContent content, params GUILayoutOption[] options) { }

		public static void Label(Texture image, params GUILayoutOption[] options) { }

		public static void Box(string text, params GUILayoutOption[] options) { }

		public static bool Button(string text, params GUILayoutOption[] options) { return false; }

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }

		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return false; }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }

		public static string TextField(string text, params GUILayoutOption[] options) { return text; }

		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }

		public static void Space(float pixels) { }

		public static void FlexibleSpace() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }

		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }

		public static void EndHorizontal() { }

		public static void BeginVertical(params GUILayoutOption[] options) { }

		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }

		public static void EndVertical() { }

		public static void BeginArea(Rect screenRect) { }

		public static void EndArea() { }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }

		public static void EndScrollView() { }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(); }

		public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(); }

		public static GUILayoutOption MinHeight(float height) { return new GUILayoutOption(); }

		public static GUILayoutOption MaxHeight(float height) { return new GUILayoutOption(); }

		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }

		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
	}

	/// <summary>A layout option.</summary>
	public sealed class GUILayoutOption
	{
	}

	/// <summary>GUI helpers: the GUI matrix transforms.</summary>
	public class GUIUtility
	{
		public static int hotControl { get; set; }

		public static int keyboardControl { get; set; }

		public static string systemCopyBuffer { get; set; } = "";

		/// <summary>Turns the GUI matrix about a pivot.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one);
			GUI.matrix = m * GUI.matrix;
		}

		/// <summary>Scales the GUI matrix about a pivot.</summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one);
			GUI.matrix = m * GUI.matrix;
		}

		public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
		{
			return GUI.matrix.MultiplyPoint(guiPoint);
		}

		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			return GUI.matrix.inverse.MultiplyPoint(screenPoint);
		}

		public static int GetControlID(FocusType focus)
		{
			return ++lastId;
		}

		private static int lastId;
	}

	/// <summary>Focus types.</summary>
	public enum FocusType
	{
		Passive = 2, Keyboard = 1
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

		public GUIStyleState onHover { get; set; } = new GUIStyleState();

		public GUIStyleState onActive { get; set; } = new GUIStyleState();

		public GUIStyleState onFocused { get; set; } = new GUIStyleState();

		public RectOffset padding { get; set; } = new RectOffset();

		public RectOffset margin { get; set; } = new RectOffset();

		public RectOffset border { get; set; } = new RectOffset();

		public RectOffset overflow { get; set; } = new RectOffset();

		/// <summary>The height of a line: the font size (13 by default) plus a little.</summary>
		public float lineHeight
		{
			get { return (this.fontSize > 0 ? this.fontSize : 13) * 1.2f; }
		}

		/// <summary>An estimate: half the font size a character, one line high, plus padding.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string text = content != null && content.text != null ? content.text : "";
			int size = this.fontSize > 0 ? this.fontSize : 13;
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach(string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			float width = longest * size * 0.5f + this.padding.horizontal;
			float height = lines.Length * this.lineHeight + this.padding.vertical;
			if(content != null && content.image != null)
			{
				width += content.image.width;
				height = Math.Max(height, content.image.height + this.padding.vertical);
			}
			return new Vector2(this.fixedWidth > 0 ? this.fixedWidth : width, this.fixedHeight > 0 ? this.fixedHeight : height);
		}

		/// <summary>The height of the content wrapped to the width.</summary>
		public float CalcHeight(GUIContent content, float width)
		{
			Vector2 size = this.CalcSize(content);
			if(!this.wordWrap || width <= 0 || size.x <= width)
			{
				return size.y;
			}
			float inner = Math.Max(1, width - this.padding.horizontal);
			int lines = (int)Math.Ceiling((size.x - this.padding.horizontal) / inner);
			return lines * this.lineHeight + this.padding.vertical;
		}

		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
		{
			minWidth = maxWidth = this.CalcSize(content).x;
		}

		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
		{
		}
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

		public GUIStyle textField { get; set; } = new GUIStyle();

		public GUIStyle textArea { get; set; } = new GUIStyle();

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

		public EventType rawType
		{
			get { return this.type; }
		}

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

		public bool alt
		{
			get { return (this.modifiers & EventModifiers.Alt) != 0; }
		}

		public bool isKey
		{
			get { return this.type == EventType.KeyDown || this.type == EventType.KeyUp; }
		}

		public bool isMouse
		{
			get { return this.type == EventType.MouseDown || this.type == EventType.MouseUp || this.type == EventType.MouseMove || this.type == EventType.MouseDrag; }
		}

		/// <summary>Marks the event as used.</summary>
		public void Use()
		{
			this.type = EventType.Used;
		}

		public static Event KeyboardEvent(string key)
		{
			KeyCode code;
			Enum.TryParse(key, true, out code);
			return new Event { type = EventType.KeyDown, keyCode = code };
		}
	}
}
