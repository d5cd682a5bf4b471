// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Input: the keys the host pressed (EngineHost.PressKey/ReleaseKey); Down/Up states last one frame.</summary>
	public static class Input
	{
		private static HashSet<KeyCode> held = new HashSet<KeyCode>();

		private static HashSet<KeyCode> down = new HashSet<KeyCode>();

		private static HashSet<KeyCode> up = new HashSet<KeyCode>();

		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		private static Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
		{
			{ "Submit", new KeyCode[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space } },
			{ "Cancel", new KeyCode[] { KeyCode.Escape } },
			{ "Jump", new KeyCode[] { KeyCode.Space } },
			{ "Fire1", new KeyCode[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
			{ "Fire2", new KeyCode[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
			{ "Fire3", new KeyCode[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
			{ "Horizontal", new KeyCode[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.A, KeyCode.D } },
			{ "Vertical", new KeyCode[] { KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.S, KeyCode.W } },
		};

		internal static void Press(KeyCode key)
		{
			if(held.Add(key))
			{
				down.Add(key);
			}
		}

		internal static void Release(KeyCode key)
		{
			if(held.Remove(key))
			{
				up.Add(key);
			}
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Clear()
		{
			held.Clear();
			EndFrame();
			axes.Clear();
		}

		private static KeyCode Parse(string name)
		{
			string n = name.Replace(" ", "");
			if(n.Length == 1 && char.IsDigit(n[0]))
			{
				return KeyCode.Alpha0 + (n[0] - '0');
			}
			switch(n.ToLowerInvariant())
			{
				case "enter": return KeyCode.Return;
				case "esc": return KeyCode.Escape;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "leftshift": return KeyCode.LeftShift;
				case "rightshift": return KeyCode.RightShift;
				case "leftctrl": return KeyCode.LeftControl;
				case "rightctrl": return KeyCode.RightControl;
			}
			KeyCode key;
			if(Enum.TryParse(n, true, out key))
			{
				return key;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		/// <summary>Whether the key is held.</summary>
		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		/// <summary>Whether the named key is held.</summary>
		public static bool GetKey(string name)
		{
			return held.Contains(Parse(name));
		}

		/// <summary>Whether the key went down this frame.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		/// <summary>Whether the named key went down this frame.</summary>
		public static bool GetKeyDown(string name)
		{
			return down.Contains(Parse(name));
		}

		/// <summary>Whether the key went up this frame.</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		/// <summary>Whether the named key went up this frame.</summary>
		public static bool GetKeyUp(string name)
		{
			return up.Contains(Parse(name));
		}

		private static KeyCode[] Button(string name)
		{
			KeyCode[] keys;
			if(!buttons.TryGetValue(name, out keys))
			{
				throw new ArgumentException("Input Button " + name + " is not setup.");
			}
			return keys;
		}

		/// <summary>Whether a key of the named button is held (Submit, Cancel, Jump, Fire1-3, Horizontal, Vertical).</summary>
		public static bool GetButton(string buttonName)
		{
			return Array.Exists(Button(buttonName), held.Contains);
		}

		/// <summary>Whether a key of the named button went down this frame.</summary>
		public static bool GetButtonDown(string buttonName)
		{
			return Array.Exists(Button(buttonName), down.Contains);
		}

		/// <summary>The axis value the host set, else -1/0/1 from the held keys of Horizontal/Vertical.</summary>
		public static float GetAxis(string axisName)
		{
			return GetAxisRaw(axisName);
		}

		/// <summary>The axis value the host set, else -1/0/1 from the held keys of Horizontal/Vertical.</summary>
		public static float GetAxisRaw(string axisName)
		{
			float value;
			if(axes.TryGetValue(axisName, out value))
			{
				return value;
			}
			KeyCode[] keys;
			if(buttons.TryGetValue(axisName, out keys) && keys.Length == 4)
			{
				float v = 0;
				if(held.Contains(keys[0]) || held.Contains(keys[2]))
				{
					v -= 1;
				}
				if(held.Contains(keys[1]) || held.Contains(keys[3]))
				{
					v += 1;
				}
				return v;
			}
			if(axisName.StartsWith("Mouse"))
			{
				return 0;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		/// <summary>Whether the mouse button (0 left, 1 right, 2 middle) is held.</summary>
		public static bool GetMouseButton(int button)
		{
			return held.Contains(KeyCode.Mouse0 + button);
		}

		/// <summary>Whether the mouse button went down this frame.</summary>
		public static bool GetMouseButtonDown(int button)
		{
			return down.Contains(KeyCode.Mouse0 + button);
		}

		/// <summary>Whether any key went down this frame.</summary>
		public static bool anyKeyDown
		{
			get { return down.Count > 0; }
		}

		/// <summary>The mouse position in screen pixels (set by the host).</summary>
		public static Vector3 mousePosition { get; internal set; }

		/// <summary>The touches: none here.</summary>
		public static Touch[] touches
		{
			get { return new Touch[0]; }
		}

		/// <summary>The number of touches: none here.</summary>
		public static int touchCount
		{
			get { return 0; }
		}

		/// <summary>A touch by index.</summary>
		public static Touch GetTouch(int index)
		{
			Touch[] all = touches;
			if(index < 0 || index >= all.Length)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			return all[index];
		}

		/// <summary>Resets the axes set by the host.</summary>
		public static void ResetInputAxes()
		{
			axes.Clear();
		}
	}

	/// <summary>A touch on the screen.</summary>
	public struct Touch
	{

		public Vector2 position { get; set; }

		public float deltaTime { get; set; }

		public TouchPhase phase { get; set; }
	}

	/// <summary>The phase of a touch.</summary>
	public enum TouchPhase
	{
		Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4
	}

	/// <summary>The keys.</summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
		LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
		Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
		KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		F13 = 294, F14 = 295, F15 = 296,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310,
		LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
		JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339,
		JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344,
		JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349
	}
}
