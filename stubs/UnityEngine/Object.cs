// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>Base of every engine object: a name, an id and a destroyed flag that makes it compare equal to null.</summary>
	public class Object
	{
		private static int nextId = 1;

		private static MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		private int instanceId = nextId++;

		private string objectName = "";

		internal bool destroyed;

		/// <summary>The name of the object (a component's name is its game object's name).</summary>
		public virtual string name
		{
			get { return this.objectName; }
			set { this.objectName = value; }
		}

		internal Object CopyObject()
		{
			Object copy = (Object)this.MemberwiseClone();
			copy.instanceId = nextId++;
			return copy;
		}

		public override string ToString()
		{
			return this.name + " (" + this.GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) ||
				(other == null && this.destroyed) ||
				(other is Object o && o.destroyed && this.destroyed);
		}

		public override int GetHashCode()
		{
			return this.instanceId;
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if(aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		/// <summary>Destroys a component or game object (OnDisable, OnDestroy), or an asset.</summary>
		public static void Destroy(Object obj)
		{
			DestroyImmediate(obj);
		}

		/// <summary>Destroys the object after the given seconds of game time.</summary>
		public static void Destroy(Object obj, float t)
		{
			if(t <= 0)
			{
				DestroyImmediate(obj);
			}
			else if(!IsNull(obj))
			{
				EngineHost.Schedule(Time.time + t, false, () => DestroyImmediate(obj));
			}
		}

		/// <summary>Destroys the object now.</summary>
		public static void DestroyImmediate(Object obj)
		{
			if(IsNull(obj))
			{
				return;
			}
			if(obj is GameObject go)
			{
				go.DestroyTree();
			}
			else if(obj is Component c)
			{
				if(c is Transform)
				{
					return;
				}
				c.gameObject.RemoveComponent(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		/// <summary>Destroys the object now.</summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			DestroyImmediate(obj);
		}

		/// <summary>Keeps the object's game object when a scene is loaded.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if(go == null && target is Component c)
			{
				go = c.gameObject;
			}
			if(go != null)
			{
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		/// <summary>Copies an object: a game object with new components (fields copied), or a component's game object.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		/// <summary>Copies an object under a parent.</summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent, false);
		}

		/// <summary>Copies an object under a parent.</summary>
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			return (T)Instantiate((Object)original, parent, instantiateInWorldSpace);
		}

		/// <summary>Copies an object at a position and rotation.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		/// <summary>Copies an object at a position and rotation under a parent.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		/// <summary>Copies an object at a position and rotation.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, position, rotation, null);
		}

		/// <summary>Copies an object at a position and rotation under a parent.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return InstantiateWith(original, parent, true, t =>
			{
				t.position = position;
				t.rotation = rotation;
			});
		}

		/// <summary>Copies an object under a parent.</summary>
		public static Object Instantiate(Object original, Transform parent)
		{
			return Instantiate(original, parent, false);
		}

		/// <summary>Copies an object under a parent.</summary>
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return InstantiateWith(original, parent, instantiateInWorldSpace, null);
		}

		/// <summary>Copies an object.</summary>
		public static Object Instantiate(Object original)
		{
			return InstantiateWith(original, null, true, null);
		}

		private static Object InstantiateWith(Object original, Transform parent, bool worldStays, Action<Transform> place)
		{
			if(IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if(source == null && original is Component comp)
			{
				source = comp.gameObject;
			}
			if(source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.instanceId = nextId++;
				copy.name = original.name + "(Clone)";
				CopySerializedFields(copy, copy.GetType(), typeof(Object), new Dictionary<Object, Object>(),
					new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = GameObject.CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			if(parent != null)
			{
				clone.transform.SetParent(parent, worldStays);
			}
			if(place != null)
			{
				place(clone.transform);
			}
			GameObject.FinishClone(clone, map);
			Object result;
			map.TryGetValue(original, out result);
			return result;
		}

		/// <summary>A field the engine serializes: public or [SerializeField], not [NonSerialized] or readonly.</summary>
		internal static bool IsSerialized(FieldInfo field)
		{
			return (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) &&
				!field.IsNotSerialized && !field.IsInitOnly && !field.IsLiteral && !field.IsStatic;
		}

		/// <summary>A class copied by value: marked [Serializable] (itself or a base class of the project's own), not an engine object or delegate.</summary>
		private static bool IsSerializableClass(Type type)
		{
			if(!type.IsClass || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			for(Type t = type; t != null && t.Assembly != typeof(object).Assembly; t = t.BaseType)
			{
				if(t.IsSerializable)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The value as a copy holds it: an engine object of the copied hierarchy becomes its copy (others stay),
		/// serializable classes, arrays and lists are copied by value (each once), anything else stays.
		/// </summary>
		internal static object CopyValue(object value, Dictionary<Object, Object> map, Dictionary<object, object> copies)
		{
			object copy;
			if(value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			else if(value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			else if(copies.TryGetValue(value, out copy))
			{
				return copy;
			}
			else if(value is Array array && array.Rank == 1)
			{
				Array arrayCopy = (Array)array.Clone();
				copies[value] = arrayCopy;
				for(int i = 0; i < arrayCopy.Length; i++)
				{
					arrayCopy.SetValue(CopyValue(array.GetValue(i), map, copies), i);
				}
				return arrayCopy;
			}
			else if(value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(value.GetType());
				copies[value] = list;
				foreach(object entry in (System.Collections.IList)value)
				{
					list.Add(CopyValue(entry, map, copies));
				}
				return list;
			}
			else if(IsSerializableClass(value.GetType()))
			{
				copy = memberwiseClone.Invoke(value, null);
				copies[value] = copy;
				CopySerializedFields(copy, copy.GetType(), typeof(object), map, copies);
				return copy;
			}
			return value;
		}

		/// <summary>Copies the serialized fields of the object's types below the given base type by value.</summary>
		private static void CopySerializedFields(object target, Type type, Type baseType, Dictionary<Object, Object> map, Dictionary<object, object> copies)
		{
			for(Type t = type; t != null && t != baseType; t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(IsSerialized(f))
					{
						f.SetValue(target, CopyValue(f.GetValue(target), map, copies));
					}
				}
			}
		}

		/// <summary>All live objects of the type on active game objects (in no set order).</summary>
		public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
		{
			return FindObjectsOfType<T>(false);
		}

		/// <summary>All live objects of the type, with those on inactive game objects if asked.</summary>
		public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object
		{
			return FindObjectsOfType<T>(findObjectsInactive == FindObjectsInactive.Include);
		}

		/// <summary>All live objects of the type (components of active game objects, or game objects).</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>(false);
		}

		/// <summary>All live objects of the type.</summary>
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T), includeInactive);
			T[] result = new T[all.Length];
			for(int i = 0; i < all.Length; i++)
			{
				result[i] = (T)all[i];
			}
			return result;
		}

		/// <summary>All live objects of the type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return FindObjectsOfType(type, false);
		}

		/// <summary>All live objects of the type.</summary>
		public static Object[] FindObjectsOfType(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach(GameObject go in GameObject.All.ToArray())
			{
				if(!includeInactive && !go.activeInHierarchy)
				{
					continue;
				}
				if(type.IsInstanceOfType(go))
				{
					list.Add(go);
				}
				foreach(Component c in go.components)
				{
					if(type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled))
					{
						list.Add(c);
					}
				}
			}
			return list.ToArray();
		}
	}

	/// <summary>Whether FindObjectsByType sorts its result (never here).</summary>
	public enum FindObjectsSortMode
	{
		None = 0, InstanceID = 1
	}

	/// <summary>Whether FindObjectsByType includes inactive objects.</summary>
	public enum FindObjectsInactive
	{
		Exclude = 0, Include = 1
	}

	/// <summary>A part of a game object.</summary>
	public class Component : Object
	{
		internal GameObject owner;

		/// <summary>The game object this component is on.</summary>
		public GameObject gameObject
		{
			get { return this.owner; }
		}

		/// <summary>The transform of the game object.</summary>
		public Transform transform
		{
			get { return this.owner != null ? this.owner.transform : null; }
		}

		/// <summary>The game object's name.</summary>
		public override string name
		{
			get { return this.owner != null ? this.owner.name : base.name; }
			set
			{
				if(this.owner != null)
				{
					this.owner.name = value;
				}
				else
				{
					base.name = value;
				}
			}
		}

		/// <summary>The game object's tag.</summary>
		public string tag
		{
			get { return this.owner.tag; }
			set { this.owner.tag = value; }
		}

		internal virtual Component CloneFor(GameObject go)
		{
			Component copy = (Component)this.CopyObject();
			copy.owner = go;
			return copy;
		}

		public bool CompareTag(string tag)
		{
			return this.owner.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return this.owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return this.owner.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return this.owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return this.owner.GetComponents<T>();
		}

		public void GetComponents<T>(List<T> results)
		{
			this.owner.GetComponents(results);
		}

		public Component[] GetComponents(Type type)
		{
			return this.owner.GetComponents(type);
		}

		public T GetComponentInChildren<T>()
		{
			return this.owner.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return this.owner.GetComponentInChildren<T>(includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return this.owner.GetComponentInChildren(type);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return this.owner.GetComponentInChildren(type, includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return this.owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			this.owner.GetComponentsInChildren(includeInactive, results);
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			this.owner.GetComponentsInChildren(false, results);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return this.owner.GetComponentsInChildren(type);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return this.owner.GetComponentsInChildren(type, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return this.owner.GetComponentInParent<T>();
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			return this.owner.GetComponentInParent<T>(includeInactive);
		}

		public Component GetComponentInParent(Type type)
		{
			return this.owner.GetComponentInParent(type);
		}

		public T[] GetComponentsInParent<T>()
		{
			return this.owner.GetComponentsInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return this.owner.GetComponentsInParent<T>(includeInactive);
		}

		public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
		{
			this.owner.GetComponentsInParent(includeInactive, results);
		}

		public Component[] GetComponentsInParent(Type type)
		{
			return this.owner.GetComponentsInParent(type);
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			return this.owner.GetComponentsInParent(type, includeInactive);
		}
	}

	/// <summary>A component that can be enabled and disabled.</summary>
	public class Behaviour : Component
	{
		private bool isEnabled = true;

		/// <summary>Enabling or disabling fires OnEnable or OnDisable while the game object is active.</summary>
		public bool enabled
		{
			get { return this.isEnabled; }
			set
			{
				if(this.isEnabled != value)
				{
					this.isEnabled = value;
					if(this.owner != null && this.owner.activeInHierarchy && !this.destroyed)
					{
						if(value)
						{
							Lifecycle.Awaken(this);
							Lifecycle.Call(this, Lifecycle.OnEnable);
						}
						else
						{
							Lifecycle.Call(this, Lifecycle.OnDisable);
						}
					}
				}
			}
		}

		/// <summary>Enabled and on an active game object.</summary>
		public bool isActiveAndEnabled
		{
			get { return this.isEnabled && this.owner != null && this.owner.activeInHierarchy && !this.destroyed; }
		}
	}

	/// <summary>An asset object of the project's own, created in memory.</summary>
	public class ScriptableObject : Object
	{
		/// <summary>Creates an instance and calls its Awake and OnEnable.</summary>
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>Creates an instance and calls its Awake and OnEnable.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Lifecycle.Call(so, Lifecycle.Awake);
			Lifecycle.Call(so, Lifecycle.OnEnable);
			return so;
		}
	}

	/// <summary>Finds and calls the engine messages (Awake, OnEnable, Start, Update, ...) of a script by reflection, cached per type.</summary>
	internal static class Lifecycle
	{
		public const string Awake = "Awake";

		public const string OnEnable = "OnEnable";

		public const string Start = "Start";

		public const string Update = "Update";

		public const string LateUpdate = "LateUpdate";

		public const string OnGUI = "OnGUI";

		public const string OnDisable = "OnDisable";

		public const string OnDestroy = "OnDestroy";

		private static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static HashSet<Object> awoken = new HashSet<Object>(ReferenceEqualityComparer.Instance);

		internal static HashSet<Object> started = new HashSet<Object>(ReferenceEqualityComparer.Instance);

		public static MethodInfo Find(Type type, string name)
		{
			MethodInfo method;
			if(!cache.TryGetValue((type, name), out method))
			{
				for(Type t = type; t != null && t != typeof(Object) && method == null; t = t.BaseType)
				{
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
						null, Type.EmptyTypes, null);
				}
				cache[(type, name)] = method;
			}
			return method;
		}

		public static bool Has(Object target, string name)
		{
			return Find(target.GetType(), name) != null;
		}

		public static void Call(Object target, string name)
		{
			MethodInfo method = Find(target.GetType(), name);
			if(method != null)
			{
				object result;
				try
				{
					result = method.Invoke(target, null);
				}
				catch(TargetInvocationException ex)
				{
					Debug.LogException(ex.InnerException);
					return;
				}
				if(result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
				{
					mb.StartCoroutine(routine);
				}
			}
		}

		public static void Awaken(Object target)
		{
			if(awoken.Add(target))
			{
				Call(target, Awake);
			}
		}
	}
}
