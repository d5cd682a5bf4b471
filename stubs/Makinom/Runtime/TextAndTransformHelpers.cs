// Stand-in for the base framework (VeldaRia.Makinom): text codes, text/transform/content helpers,
// selected data helpers, type reflection, tagged machines and machines started by a notification
// (registered while enabled), written from the callers.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The text codes replaced in texts.
	/// </summary>
	public static class TextCode
	{
		/// <summary>
		/// A variable's value: <c>&lt;var=key&gt;</c>.
		/// </summary>
		public const string Variable = "<var=";
	}

	/// <summary>
	/// Replaces text codes in texts.
	/// </summary>
	public static class TextHelper
	{
		/// <summary>
		/// Replaces the special text codes in a text: <c>&lt;var=key&gt;</c> with the variable of
		/// the given handler (the global variables when the handler has no such variable),
		/// <c>&lt;localvar=key&gt;</c> with the given handler's variable.
		/// </summary>
		public static string ReplaceSpecials(string text, VariableHandler variables)
		{
			text = TextHelper.ReplaceVariables(text, variables);
			if(variables != null)
			{
				text = TextHelper.ReplaceCode(text, "<localvar=", variables, false);
			}
			return text;
		}

		/// <summary>
		/// Replaces every <c>&lt;var=key&gt;</c> code with the variable's value (string, int, float
		/// or bool) from the handler, falling back to the global variables; a variable found
		/// nowhere becomes an empty text.
		/// </summary>
		public static string ReplaceVariables(string text, VariableHandler variables)
		{
			return TextHelper.ReplaceCode(text, TextCode.Variable, variables, true);
		}

		private static string ReplaceCode(string text, string code, VariableHandler variables, bool useGlobal)
		{
			if(string.IsNullOrEmpty(text))
			{
				return text;
			}
			StringBuilder builder = new StringBuilder();
			int index = 0;
			while(index < text.Length)
			{
				int start = text.IndexOf(code, index, StringComparison.Ordinal);
				if(start < 0)
				{
					break;
				}
				int end = text.IndexOf('>', start + code.Length);
				if(end < 0)
				{
					break;
				}
				builder.Append(text, index, start - index);
				string key = text.Substring(start + code.Length, end - start - code.Length);
				string value = TextHelper.GetVariableText(variables, key);
				if(value == null && useGlobal)
				{
					value = TextHelper.GetVariableText(Maki.Game.Variables, key);
				}
				builder.Append(value ?? "");
				index = end + 1;
			}
			builder.Append(text, index, text.Length - index);
			return builder.ToString();
		}

		/// <summary>
		/// The text of a variable (string, int, float or bool), null when the handler has none.
		/// </summary>
		public static string GetVariableText(VariableHandler variables, string key)
		{
			if(variables == null)
			{
				return null;
			}
			if(variables.ContainsString(key))
			{
				return variables.GetString(key);
			}
			if(variables.ContainsInt(key))
			{
				return variables.GetInt(key).ToString();
			}
			if(variables.ContainsFloat(key))
			{
				return variables.GetFloat(key).ToString();
			}
			if(variables.ContainsBool(key))
			{
				return variables.GetBool(key).ToString();
			}
			return null;
		}

		/// <summary>
		/// Replaces the codes of a content's name, short name, description, icon and custom
		/// content (<c>customCode + key + '&gt;'</c>) in a text; with no content the codes are
		/// removed.
		/// </summary>
		public static void ReplaceContentInformation(ref string text, IContent content, string nameCode,
			string shortNameCode, string descriptionCode, string iconCode, string customCode)
		{
			if(string.IsNullOrEmpty(text))
			{
				return;
			}
			text = TextHelper.Replace(text, nameCode, content != null ? content.GetName() : "");
			text = TextHelper.Replace(text, shortNameCode, content != null ? content.GetShortName() : "");
			text = TextHelper.Replace(text, descriptionCode, content != null ? content.GetDescription() : "");
			text = TextHelper.Replace(text, iconCode, content != null ? content.GetIconTextCode() : "");
			if(!string.IsNullOrEmpty(customCode))
			{
				int start = text.IndexOf(customCode, StringComparison.Ordinal);
				while(start >= 0)
				{
					int end = text.IndexOf('>', start + customCode.Length);
					if(end < 0)
					{
						break;
					}
					string key = text.Substring(start + customCode.Length, end - start - customCode.Length);
					string value = content != null ? content.GetCustomContent(key) : "";
					text = text.Substring(0, start) + value + text.Substring(end + 1);
					start = text.IndexOf(customCode, start + (value != null ? value.Length : 0), StringComparison.Ordinal);
				}
			}
		}

		private static string Replace(string text, string code, string value)
		{
			if(string.IsNullOrEmpty(code))
			{
				return text;
			}
			return text.Replace(code, value ?? "");
		}
	}

	/// <summary>
	/// Helpers for transforms and positions of game objects.
	/// </summary>
	public static class TransformHelper
	{
		/// <summary>
		/// Destroys a game object, optionally after a delay in seconds.
		/// </summary>
		public static void Destroy(GameObject gameObject, float delay = 0)
		{
			if(gameObject != null)
			{
				UnityEngine.Object.Destroy(gameObject, delay);
			}
		}

		/// <summary>
		/// The child found by its path below a game object; an empty path is the game object itself,
		/// a path not found gives null.
		/// </summary>
		public static GameObject GetChildObject(string path, GameObject gameObject)
		{
			if(gameObject == null || string.IsNullOrEmpty(path))
			{
				return gameObject;
			}
			Transform child = gameObject.transform.Find(path);
			return child != null ? child.gameObject : null;
		}

		/// <summary>
		/// A local position turned into world space by a transform's position and rotation (the
		/// transform's scale is not used).
		/// </summary>
		public static Vector3 TransformPointUnscaled(Transform transform, Vector3 position)
		{
			if(transform == null)
			{
				return position;
			}
			return transform.position + transform.rotation * position;
		}

		/// <summary>
		/// The game object in a list nearest to a position (null for an empty list).
		/// </summary>
		public static GameObject GetNearest(Vector3 position, List<GameObject> list)
		{
			GameObject nearest = null;
			float distance = float.MaxValue;
			if(list != null)
			{
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] != null)
					{
						float d = Vector3.Distance(position, list[i].transform.position);
						if(d < distance)
						{
							distance = d;
							nearest = list[i];
						}
					}
				}
			}
			return nearest;
		}

		/// <summary>
		/// The game object in a list nearest to a game object (null for no game object or an empty list).
		/// </summary>
		public static GameObject GetNearest(GameObject gameObject, List<GameObject> list)
		{
			if(gameObject == null)
			{
				return null;
			}
			return TransformHelper.GetNearest(gameObject.transform.position, list);
		}

		/// <summary>
		/// The position in a list nearest to a position (Vector3.negativeInfinity for an empty list).
		/// </summary>
		public static Vector3 GetNearest(Vector3 position, List<Vector3> list)
		{
			Vector3 nearest = Vector3.negativeInfinity;
			float distance = float.MaxValue;
			if(list != null)
			{
				for(int i = 0; i < list.Count; i++)
				{
					float d = Vector3.Distance(position, list[i]);
					if(d < distance)
					{
						distance = d;
						nearest = list[i];
					}
				}
			}
			return nearest;
		}

		/// <summary>
		/// The center (average) position of the game objects in a list (zero for none).
		/// </summary>
		public static Vector3 GetCenterPosition(List<GameObject> list)
		{
			Vector3 sum = Vector3.zero;
			int count = 0;
			if(list != null)
			{
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] != null)
					{
						sum += list[i].transform.position;
						count++;
					}
				}
			}
			return count > 0 ? sum / count : Vector3.zero;
		}

		/// <summary>
		/// The average euler angles of the game objects in a list (zero for none).
		/// </summary>
		public static Vector3 GetAverageEulerAngles(List<GameObject> list)
		{
			Vector3 sum = Vector3.zero;
			int count = 0;
			if(list != null)
			{
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] != null)
					{
						sum += list[i].transform.eulerAngles;
						count++;
					}
				}
			}
			return count > 0 ? sum / count : Vector3.zero;
		}

		/// <summary>
		/// The center position and the average euler angles of the game objects in a list; the
		/// refs are left as they are for an empty list.
		/// </summary>
		public static void GetCenterPosRot(List<GameObject> list, ref Vector3 position, ref Vector3 rotation)
		{
			if(list != null && list.Count > 0)
			{
				position = TransformHelper.GetCenterPosition(list);
				rotation = TransformHelper.GetAverageEulerAngles(list);
			}
		}
	}

	/// <summary>
	/// Extension methods on vectors, arrays, strings and game objects.
	/// </summary>
	public static class MakinomExtensions
	{
		/// <summary>
		/// The vector as array (x, y, z), e.g. to store it in save data.
		/// </summary>
		public static float[] ToArray(this Vector3 vector)
		{
			return new float[] { vector.x, vector.y, vector.z };
		}

		/// <summary>
		/// The vector stored in an array (x, y, z); missing entries are 0, a null array is zero.
		/// </summary>
		public static Vector3 GetVector3(this float[] array)
		{
			if(array == null)
			{
				return Vector3.zero;
			}
			return new Vector3(
				array.Length > 0 ? array[0] : 0,
				array.Length > 1 ? array[1] : 0,
				array.Length > 2 ? array[2] : 0);
		}

		/// <summary>
		/// Shows or hides a game object by enabling or disabling its renderers.
		/// </summary>
		public static void SetVisible(this GameObject gameObject, bool visible)
		{
			if(gameObject != null)
			{
				Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
				for(int i = 0; i < renderers.Length; i++)
				{
					renderers[i].enabled = visible;
				}
			}
		}

		/// <summary>
		/// Plays a clip once on the game object's audio source (added when there is none).
		/// </summary>
		public static void PlayOneShot(this GameObject gameObject, AudioClip clip, float volume)
		{
			if(gameObject != null && clip != null)
			{
				AudioSource source = gameObject.GetComponent<AudioSource>();
				if(source == null)
				{
					source = gameObject.AddComponent<AudioSource>();
				}
				source.PlayOneShot(clip, volume);
			}
		}

		/// <summary>
		/// The center (average) position of the game objects.
		/// </summary>
		public static Vector3 GetCenterPosition(this List<GameObject> list)
		{
			return TransformHelper.GetCenterPosition(list);
		}

		/// <summary>
		/// The average euler angles of the game objects.
		/// </summary>
		public static Vector3 GetAverageEulerAngles(this List<GameObject> list)
		{
			return TransformHelper.GetAverageEulerAngles(list);
		}
	}

	/// <summary>
	/// Checks if renderers are seen by a camera.
	/// </summary>
	public static class VisibilityCheck
	{
		/// <summary>
		/// True when the renderer is enabled and seen by a camera.
		/// </summary>
		public static bool IsVisible(Renderer renderer)
		{
			return renderer != null && renderer.enabled && renderer.isVisible;
		}
	}

	/// <summary>
	/// The type content (e.g. an item's item type) of a value.
	/// </summary>
	public static class TypeContentHelper
	{
		/// <summary>
		/// The type content of a value that has one (ITypeContent), otherwise null.
		/// </summary>
		public static IContent Get(object value)
		{
			ITypeContent typeContent = value as ITypeContent;
			return typeContent != null ? typeContent.GetTypeContent() : null;
		}
	}

	/// <summary>
	/// The portrait of a value.
	/// </summary>
	public static class PortraitContentHelper
	{
		/// <summary>
		/// The portrait of a value that has portraits (IPortraitContent), otherwise null.
		/// </summary>
		public static IPortrait Get(object value, PortraitTypeAsset portraitType)
		{
			IPortraitContent portraitContent = value as IPortraitContent;
			return portraitContent != null ? portraitContent.GetPortrait(portraitType) : null;
		}
	}

	/// <summary>
	/// Creates selected data and reads typed values from selected data lists.
	/// </summary>
	public static class SelectedDataHelper
	{
		/// <summary>
		/// The key under which an action's (e.g. an item's) selected data is stored.
		/// </summary>
		public const string Action = "action";

		/// <summary>
		/// A new selected data handler holding a value under a key.
		/// </summary>
		public static SelectedDataHandler CreateSelectedData(string key, object value)
		{
			SelectedDataHandler handler = new SelectedDataHandler();
			handler.Change(key, value, ListChangeType.Set);
			return handler;
		}

		/// <summary>
		/// The values of a type in a selected data list.
		/// </summary>
		public static List<T> Get<T>(List<object> data)
		{
			List<T> list = new List<T>();
			if(data != null)
			{
				for(int i = 0; i < data.Count; i++)
				{
					if(data[i] is T)
					{
						list.Add((T)data[i]);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// The first value of a type in a selected data list (default if none).
		/// </summary>
		public static T GetFirst<T>(List<object> data)
		{
			if(data != null)
			{
				for(int i = 0; i < data.Count; i++)
				{
					if(data[i] is T)
					{
						return (T)data[i];
					}
				}
			}
			return default(T);
		}
	}

	/// <summary>
	/// Keys used in serialized data.
	/// </summary>
	public static class DataSerializer
	{
		/// <summary>
		/// The key of the stored type name.
		/// </summary>
		public const string TYPE = "_type";
	}

	/// <summary>
	/// Finds types by name and creates instances of them.
	/// </summary>
	public class ReflectionTypeHandler
	{
		private static ReflectionTypeHandler instance;

		private Dictionary<string, Type> types = new Dictionary<string, Type>();

		/// <summary>
		/// The one instance.
		/// </summary>
		public static ReflectionTypeHandler Instance
		{
			get
			{
				if(ReflectionTypeHandler.instance == null)
				{
					ReflectionTypeHandler.instance = new ReflectionTypeHandler();
				}
				return ReflectionTypeHandler.instance;
			}
		}

		/// <summary>
		/// The name a type is stored under (its full name, generic arguments included).
		/// </summary>
		public static string GetGenericTypeName(Type type)
		{
			return type != null ? type.FullName : "";
		}

		/// <summary>
		/// The type by its (full or short) name, null if not found.
		/// </summary>
		public virtual Type GetType(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return null;
			}
			Type type;
			if(!this.types.TryGetValue(name, out type))
			{
				type = Maki.ReflectionHandler.GetTypeOrInterface(name, null);
				this.types[name] = type;
			}
			return type;
		}

		/// <summary>
		/// The type by name, only when it derives from the base type (null otherwise).
		/// </summary>
		public virtual Type GetType(string name, Type baseType)
		{
			Type type = this.GetType(name);
			if(type != null && baseType != null && !baseType.IsAssignableFrom(type))
			{
				return null;
			}
			return type;
		}

		/// <summary>
		/// A new instance of a type (null for no type, an abstract type or no parameterless constructor).
		/// </summary>
		public virtual object CreateInstance(Type type)
		{
			if(type == null || type.IsAbstract || type.IsInterface)
			{
				return null;
			}
			try
			{
				return Activator.CreateInstance(type);
			}
			catch(MissingMethodException)
			{
				return null;
			}
		}

		/// <summary>
		/// A new instance of a type by name, only when it derives from the base type (null otherwise).
		/// </summary>
		public virtual object CreateInstance(string typeName, Type baseType)
		{
			Type type = this.GetType(typeName);
			if(type == null || (baseType != null && !baseType.IsAssignableFrom(type)))
			{
				return null;
			}
			return this.CreateInstance(type);
		}
	}

	/// <summary>
	/// A machine started by tags: StartTag starts the tagged machines on a game object.
	/// </summary>
	public class TaggedMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// The tags of this machine.
		/// </summary>
		public string[] tags = new string[0];

		/// <summary>
		/// If the machine's tags match: with Needed.All every given tag must be on the machine,
		/// with Needed.One at least one; no given tags match every machine.
		/// </summary>
		public virtual bool CheckTags(string[] tag, Needed needed)
		{
			if(tag == null || tag.Length == 0)
			{
				return true;
			}
			for(int i = 0; i < tag.Length; i++)
			{
				bool found = Array.IndexOf(this.tags, tag[i]) >= 0;
				if(needed == Needed.One && found)
				{
					return true;
				}
				if(needed == Needed.All && !found)
				{
					return false;
				}
			}
			return needed == Needed.All;
		}

		/// <summary>
		/// Starts this machine's schematic with the starting object, variables and selected data.
		/// </summary>
		public virtual Schematic StartMachine(GameObject startingObject, VariableHandler variables,
			SelectedDataHandler selectedData)
		{
			MakinomSchematicAsset asset = this.schematicAsset.StoredAsset;
			if(asset == null)
			{
				return null;
			}
			return Schematic.Play(asset, this, null, this.gameObject, startingObject, false,
				variables, selectedData);
		}

		/// <summary>
		/// Starts the machines on the tagged object (found in the scope) whose tags match.
		/// </summary>
		public static void StartTag(GameObject taggedObject, ComponentScope scope, GameObject startingObject,
			string[] tag, Needed needed, VariableHandler variables, SelectedDataHandler selectedData = null)
		{
			if(taggedObject == null)
			{
				return;
			}
			List<TaggedMachineComponent> machines = ComponentHelper.GetAll<TaggedMachineComponent>(taggedObject, scope);
			for(int i = 0; i < machines.Count; i++)
			{
				if(machines[i] != null && machines[i].CheckTags(tag, needed))
				{
					machines[i].StartMachine(startingObject, variables, selectedData);
				}
			}
		}
	}

	/// <summary>
	/// A machine started by a notification: while enabled, its notify start type (e.g. a combatant's
	/// status value change) is registered and starts the machine's schematic when it notifies.
	/// </summary>
	public class NotifyMachineComponent : BaseMachineComponent
	{
		/// <summary>
		/// The notification that starts the machine.
		/// </summary>
		public BaseNotifyMachineStart notifyStart;

		/// <summary>
		/// Registers the notification.
		/// </summary>
		protected virtual void OnEnable()
		{
			if(this.notifyStart != null)
			{
				this.notifyStart.Register(this.gameObject, this.StartMachine);
			}
		}

		/// <summary>
		/// Unregisters the notification.
		/// </summary>
		protected virtual void OnDisable()
		{
			if(this.notifyStart != null)
			{
				this.notifyStart.Unregister(this.gameObject, this.StartMachine);
			}
		}

		/// <summary>
		/// Starts this machine's schematic, the machine's game object being the starting object.
		/// </summary>
		public virtual void StartMachine()
		{
			MakinomSchematicAsset asset = this.schematicAsset.StoredAsset;
			if(asset != null)
			{
				Schematic.Play(asset, this, null, this.gameObject, this.gameObject, false);
			}
		}
	}
}
