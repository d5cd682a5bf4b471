// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Writes messages to the console (warnings and errors to the error stream).</summary>
	public static class Debug
	{

		private static void Write(LogType type, object message)
		{
			string text = message != null ? message.ToString() : "Null";
			if(type == LogType.Log)
			{
				Console.WriteLine(text);
			}
			else
			{
				Console.Error.WriteLine(type + ": " + text);
			}
			Application.RaiseLog(text, type);
		}

		public static void Log(object message) { Write(LogType.Log, message); }

		public static void Log(object message, Object context) { Write(LogType.Log, message); }

		public static void LogWarning(object message) { Write(LogType.Warning, message); }

		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }

		public static void LogError(object message) { Write(LogType.Error, message); }

		public static void LogError(object message, Object context) { Write(LogType.Error, message); }

		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }

		/// <summary>Logs an error when the condition is false.</summary>
		public static void Assert(bool condition)
		{
			if(!condition)
			{
				Write(LogType.Assert, "Assertion failed");
			}
		}

		/// <summary>Logs the message when the condition is false.</summary>
		public static void Assert(bool condition, object message)
		{
			if(!condition)
			{
				Write(LogType.Assert, message);
			}
		}

		/// <summary>Does nothing.</summary>
		public static void Break()
		{
		}
	}

	/// <summary>The kinds of log message.</summary>
	public enum LogType
	{
		Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4
	}

	/// <summary>The running application: a player run (isPlaying), not the editor.</summary>
	public static class Application
	{
		/// <summary>A log message was written.</summary>
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Fired for each log message.</summary>
		public static event LogCallback logMessageReceived;

		/// <summary>Fired when Quit is called.</summary>
		public static event Action quitting;

		internal static void RaiseLog(string text, LogType type)
		{
			if(logMessageReceived != null)
			{
				logMessageReceived(text, "", type);
			}
		}

		/// <summary>True: the stand-in runs the game, not the editor.</summary>
		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>False: no editor here.</summary>
		public static bool isEditor
		{
			get { return false; }
		}

		/// <summary>Set once Quit was called.</summary>
		public static bool isQuitting { get; private set; }

		/// <summary>Marks the application as quitting and fires quitting (the host decides when to stop).</summary>
		public static void Quit()
		{
			Quit(0);
		}

		/// <summary>Marks the application as quitting and fires quitting.</summary>
		public static void Quit(int exitCode)
		{
			isQuitting = true;
			if(quitting != null)
			{
				quitting();
			}
		}

		/// <summary>The URLs asked to open (printed, not opened).</summary>
		public static List<string> openedURLs = new List<string>();

		/// <summary>Prints the URL instead of opening a browser.</summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}

		/// <summary>A folder for saved data under the user's application data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), companyName, productName);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string productName { get; set; } = "Elsewhere";

		public static string companyName { get; set; } = "DefaultCompany";

		public static string version { get; set; } = "1.0";

		public static string identifier
		{
			get { return "com." + companyName + "." + productName; }
		}
	}

	/// <summary>The screen: its size is set by the host (EngineHost.SetScreenSize); resolution changes are kept.</summary>
	public static class Screen
	{
		private static Resolution[] all =
		{
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1600, height = 900, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 },
		};

		public static int width { get; internal set; } = 1920;

		public static int height { get; internal set; } = 1080;

		public static Resolution[] resolutions
		{
			get { return (Resolution[])all.Clone(); }
		}

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
		}

		public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

		public static ScreenOrientation orientation { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
		}

		public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreenMode = fullscreenMode;
		}

		public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate)
		{
			SetResolution(width, height, fullscreenMode);
		}
	}

	/// <summary>The screen orientations.</summary>
	public enum ScreenOrientation
	{
		Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3
	}

	/// <summary>A screen resolution.</summary>
	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }

		public int refreshRate { get; set; }

		public override string ToString()
		{
			return this.width + " x " + this.height + " @ " + this.refreshRate + "Hz";
		}
	}

	/// <summary>The full screen modes.</summary>
	public enum FullScreenMode
	{
		ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3
	}

	/// <summary>Shadow quality.</summary>
	public enum ShadowQuality
	{
		Disable = 0, HardOnly = 1, All = 2
	}

	/// <summary>Shadow resolution.</summary>
	public enum ShadowResolution
	{
		Low = 0, Medium = 1, High = 2, VeryHigh = 3
	}

	/// <summary>Quality settings, kept.</summary>
	public static class QualitySettings
	{
		private static int level = 2;

		public static string[] names
		{
			get { return new string[] { "Low", "Medium", "High" }; }
		}

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = Mathf.Clamp(index, 0, names.Length - 1);
		}

		public static ShadowQuality shadows { get; set; } = ShadowQuality.All;

		public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;

		public static int antiAliasing { get; set; }
	}

	/// <summary>Preferences kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void SetInt(string key, int value) { values[key] = value; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

		public static void SetFloat(string key, float value) { values[key] = value; }

		public static float GetFloat(string key) { return GetFloat(key, 0); }

		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }

		public static void SetString(string key, string value) { values[key] = value; }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void Save() { }
	}

	/// <summary>The mouse cursor, kept.</summary>
	public static class Cursor
	{
		public static bool visible { get; set; } = true;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	/// <summary>Cursor modes.</summary>
	public enum CursorMode
	{
		Auto = 0, ForceSoftware = 1
	}
}
