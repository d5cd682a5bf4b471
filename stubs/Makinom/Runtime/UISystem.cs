// Stand-in for the base framework (VeldaRia.Makinom): the UI system. The UI system creates the
// settings of the UI's parts: a settings base type is mapped to the type the UI system uses (the
// system's extensions add their types, found in the game's assemblies, which it loads from the
// application's folder as the engine loads a built game's assemblies; the Unity UI system also maps
// each UnityUIx to its BaseUIx by name); it also shows flying texts and navigation bar points.
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// A settings class that updates its UI settings when the UI system changes.
	/// </summary>
	public interface IUISystemChanged
	{
		/// <summary>
		/// Checks that its UI settings are of the UI system's types.
		/// </summary>
		void CheckUIData();
	}

	/// <summary>
	/// A UI system: maps settings base types to the types it uses and creates them.
	/// </summary>
	public class BaseUISystem
	{
		private Dictionary<Type, Type> types = new Dictionary<Type, Type>();

		private bool extensionsFound = false;

		private static bool assembliesLoaded = false;

		/// <summary>
		/// Maps a settings base type to the type used by this UI system (a type derived from the one
		/// already mapped replaces it, whatever the order the extensions add them).
		/// </summary>
		public void AddType(Type baseType, Type type)
		{
			Type old;
			if(baseType != null && type != null && baseType.IsAssignableFrom(type) &&
				!(this.types.TryGetValue(baseType, out old) && type.IsAssignableFrom(old)))
			{
				this.types[baseType] = type;
			}
		}

		/// <summary>
		/// The type used for a settings base type.
		/// </summary>
		public Type GetType(Type baseType)
		{
			this.FindExtensions();
			Type type;
			return this.types.TryGetValue(baseType, out type) ? type : baseType;
		}

		/// <summary>
		/// Creates the settings of a base type (as the UI system's type).
		/// </summary>
		public T Create<T>() where T : class
		{
			Type type = this.GetType(typeof(T));
			return type.IsAbstract ? null : (T)Activator.CreateInstance(type);
		}

		/// <summary>
		/// True when settings are of the type the UI system uses for a base type.
		/// </summary>
		public bool CheckType<T>(object settings)
		{
			return settings != null && settings.GetType() == this.GetType(typeof(T));
		}

		/// <summary>
		/// The text code that colors a text.
		/// </summary>
		public string GetColorTextCode(Color color)
		{
			Color32 value = color;
			return "<color=#" + value.r.ToString("X2") + value.g.ToString("X2") + value.b.ToString("X2") + value.a.ToString("X2") + ">";
		}

		/// <summary>
		/// Lets the extensions of the UI system add their types (once).
		/// </summary>
		protected void FindExtensions()
		{
			if(this.extensionsFound)
			{
				return;
			}
			this.extensionsFound = true;
			BaseUISystem.LoadGameAssemblies();
			foreach(System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] found;
				try
				{
					found = assembly.GetTypes();
				}
				catch(System.Reflection.ReflectionTypeLoadException exception)
				{
					found = exception.Types;
				}
				for(int i = 0; i < found.Length; i++)
				{
					if(found[i] != null && !found[i].IsAbstract && found[i].GetConstructor(Type.EmptyTypes) != null)
					{
						this.UseExtension(found[i]);
					}
				}
			}
		}

		/// <summary>
		/// Loads the assemblies in the application's folder that reference the base framework (once),
		/// so their extensions are found whatever was loaded before.
		/// </summary>
		private static void LoadGameAssemblies()
		{
			if(BaseUISystem.assembliesLoaded)
			{
				return;
			}
			BaseUISystem.assembliesLoaded = true;
			string name = typeof(BaseUISystem).Assembly.GetName().Name;
			foreach(string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
			{
				try
				{
					bool references = false;
					using(System.Reflection.PortableExecutable.PEReader reader = new System.Reflection.PortableExecutable.PEReader(System.IO.File.OpenRead(file)))
					{
						System.Reflection.Metadata.MetadataReader metadata = System.Reflection.Metadata.PEReaderExtensions.GetMetadataReader(reader);
						foreach(System.Reflection.Metadata.AssemblyReferenceHandle handle in metadata.AssemblyReferences)
						{
							references |= metadata.GetString(metadata.GetAssemblyReference(handle).Name) == name;
						}
					}
					if(references)
					{
						System.Reflection.Assembly.Load(System.Reflection.AssemblyName.GetAssemblyName(file));
					}
				}
				catch(BadImageFormatException)
				{
				}
				catch(InvalidOperationException)
				{
				}
			}
		}

		/// <summary>
		/// Uses a type when it is an extension of this UI system.
		/// </summary>
		protected virtual void UseExtension(Type type)
		{
			if(typeof(BaseUISystemExtension).IsAssignableFrom(type))
			{
				((BaseUISystemExtension)Activator.CreateInstance(type)).FindTypes(this);
			}
		}
	}

	/// <summary>
	/// An extension of the UI system: adds its settings types.
	/// </summary>
	public abstract class BaseUISystemExtension
	{
		/// <summary>
		/// Adds the extension's types to the UI system.
		/// </summary>
		public abstract void FindTypes(BaseUISystem system);
	}

	/// <summary>
	/// The Unity UI system.
	/// </summary>
	public class UnityUISystem : BaseUISystem
	{
		protected override void UseExtension(Type type)
		{
			base.UseExtension(type);
			if(typeof(UnityUISystemExtension).IsAssignableFrom(type))
			{
				((UnityUISystemExtension)Activator.CreateInstance(type)).FindTypes(this);
			}
			// the same-name pairs: UnityUIx is used for its base type BaseUIx
			for(Type baseType = type.BaseType; type.Name.StartsWith("UnityUI") && baseType != null; baseType = baseType.BaseType)
			{
				if(baseType.Name == "BaseUI" + type.Name.Substring(7))
				{
					this.AddType(baseType, type);
				}
			}
		}
	}

	/// <summary>
	/// An extension of the Unity UI system: adds its settings types.
	/// </summary>
	public abstract class UnityUISystemExtension
	{
		/// <summary>
		/// Adds the extension's types to the Unity UI system.
		/// </summary>
		public abstract void FindTypes(UnityUISystem system);
	}

	/// <summary>
	/// A flying text shown at a game object for a time.
	/// </summary>
	public class FlyingText
	{
		/// <summary>
		/// The text.
		/// </summary>
		public UIText Text;

		/// <summary>
		/// The game object the text is shown at.
		/// </summary>
		public GameObject GameObject;

		/// <summary>
		/// The time the text is shown.
		/// </summary>
		public float Time;

		public FlyingText(UIText text, GameObject gameObject, float time)
		{
			this.Text = text;
			this.GameObject = gameObject;
			this.Time = time;
		}
	}

	/// <summary>
	/// How flying texts are shown.
	/// </summary>
	public class FlyingTextSettings : BaseData
	{
		/// <summary>
		/// The time a text is shown.
		/// </summary>
		public float visibleTime = 1;

		/// <summary>
		/// A shown number counts up to its value.
		/// </summary>
		public bool countToValue = false;

		/// <summary>
		/// The shown texts.
		/// </summary>
		public static List<FlyingText> Shown = new List<FlyingText>();

		/// <summary>
		/// Shows a text at a game object: &lt;text&gt; in the content is replaced by the text.
		/// </summary>
		public FlyingText ShowText(UIContent content, string text, GameObject gameObject)
		{
			UIText shown = new UIText(content != null ? content.mainContent.text : "<text>");
			shown.Replace("<text>", text);
			FlyingText flyingText = new FlyingText(shown, gameObject, this.visibleTime);
			FlyingTextSettings.Shown.Add(flyingText);
			return flyingText;
		}

		/// <summary>
		/// Shows a text at a user's target object (or the user's game object).
		/// </summary>
		public FlyingText ShowText(UIContent content, string text, object user, GameObject targetObject)
		{
			return this.ShowText(content, text, targetObject != null ? targetObject : ComponentHelper.ToGameObject(user));
		}

		/// <summary>
		/// Shows a number formatted with a function at a user's target object.
		/// </summary>
		public FlyingText ShowNumber(UIContent content, float value, FormatFloatValue format, object user, GameObject targetObject)
		{
			return this.ShowText(content, format != null ? format(value) : value.ToString(), user, targetObject);
		}
	}

	/// <summary>
	/// The positions of flying texts at a game object.
	/// </summary>
	public class FlyingTextPositionSettings : BaseData
	{
		/// <summary>
		/// The offsets of the positions.
		/// </summary>
		public Vector3[] offset = new Vector3[] { Vector3.zero };
	}

	/// <summary>
	/// The next position of flying texts at a game object.
	/// </summary>
	public class FlyingTextPositionIndex
	{
		private int index = 0;

		/// <summary>
		/// The next position's index (going round).
		/// </summary>
		public int GetNext(int count)
		{
			int current = count > 0 ? this.index % count : 0;
			this.index++;
			return current;
		}
	}

	/// <summary>
	/// A point on a navigation bar: an object, its content and its position.
	/// </summary>
	public class NavigationBarPoint
	{
		/// <summary>
		/// The object of the point.
		/// </summary>
		public object PointObject;

		/// <summary>
		/// The content shown.
		/// </summary>
		public IContent Content;

		/// <summary>
		/// True while the point is shown.
		/// </summary>
		public bool IsVisible = false;

		/// <summary>
		/// The point's position on the bar in degrees.
		/// </summary>
		public float PositionDegree = 0;
	}

	/// <summary>
	/// A point was added or removed at a point setting's index.
	/// </summary>
	public delegate void NavigationBarPointChanged(int index, object pointObject);

	/// <summary>
	/// A kind of navigation bar points: finds its objects and places their points.
	/// </summary>
	public abstract class BaseNavigationBarPoint : BaseTypeData
	{
		/// <summary>
		/// The content shown for the points.
		/// </summary>
		public IContent content;

		/// <summary>
		/// The offset in degrees.
		/// </summary>
		public float offset = 0;

		/// <summary>
		/// True when the point doesn't move.
		/// </summary>
		public abstract bool IsFixed
		{
			get;
		}

		/// <summary>
		/// True when the point stays at the bar's edge out of range.
		/// </summary>
		public abstract bool KeepAtEdge
		{
			get;
		}

		/// <summary>
		/// Adds the points of the objects.
		/// </summary>
		public abstract void GetObjectPoints<T>(List<T> points) where T : NavigationBarPoint, new();

		/// <summary>
		/// Creates the point of an object, or null.
		/// </summary>
		public abstract T CreateObjectPoint<T>(object pointObject) where T : NavigationBarPoint, new();

		/// <summary>
		/// Places a point for the player's forward direction.
		/// </summary>
		public abstract void CheckObjectPoint(NavigationBarPoint point, float forward, HorizontalPlaneType horizontalPlane);

		/// <summary>
		/// Registers the callbacks of added and removed objects.
		/// </summary>
		public abstract void Register(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed, NotifyInt reset);

		/// <summary>
		/// Unregisters the callbacks.
		/// </summary>
		public abstract void Unregister(int index, NavigationBarPointChanged added, NavigationBarPointChanged removed, NotifyInt reset);
	}

	/// <summary>
	/// The settings of a navigation bar HUD (the UI system's type).
	/// </summary>
	public class BaseUINavigationBarHUDSettings : BaseData
	{
		/// <summary>
		/// The point kinds shown.
		/// </summary>
		public BaseNavigationBarPoint[] point = new BaseNavigationBarPoint[0];
	}

	/// <summary>
	/// UI helpers.
	/// </summary>
	public static class UIHelper
	{
		/// <summary>
		/// The point of a rectangle at an anchor.
		/// </summary>
		public static Vector2 GetRectAnchor(Rect rect, TextAnchor anchor)
		{
			int index = (int)anchor;
			float x = rect.x + rect.width * (index % 3) / 2f;
			float y = rect.y + rect.height * (index / 3) / 2f;
			return new Vector2(x, y);
		}
	}

	/// <summary>
	/// Unity UI helpers: HUDs from prefabs.
	/// </summary>
	public static class UnityUIHelper
	{
		/// <summary>
		/// Creates a HUD of a setting from a prefab on a UI layer.
		/// </summary>
		public static IHUD CreateHUD(HUDSetting settings, GameObject prefab, UILayerAsset layer)
		{
			UIHUD hud = new UIHUD(settings, null);
			hud.Prefab = prefab != null ? UnityEngine.Object.Instantiate(prefab) : null;
			return hud;
		}

		/// <summary>
		/// Creates a HUD from a prefab under a parent.
		/// </summary>
		public static IHUD CreateHUD(GameObject prefab, Transform parent)
		{
			UIHUD hud = new UIHUD((HUDSetting)null, null);
			hud.Prefab = prefab != null ? UnityEngine.Object.Instantiate(prefab, parent) : null;
			return hud;
		}
	}
}
