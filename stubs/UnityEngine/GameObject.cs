// Stand-in for the Unity engine: plain, draws nothing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>An object in a scene: keeps its components, its transform and its active state.</summary>
	public sealed class GameObject : Object
	{
		internal static List<GameObject> All = new List<GameObject>();

		internal List<Component> components = new List<Component>();

		internal bool keepOnLoad;

		private bool active = true;

		private Transform ownTransform;

		/// <summary>Creates an active game object named "New Game Object" in the active scene.</summary>
		public GameObject() : this("New Game Object")
		{
		}

		/// <summary>Creates an active game object in the active scene.</summary>
		public GameObject(string name) : this(name, new Type[0])
		{
		}

		/// <summary>Creates an active game object with the given components.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// The tag and layer setters here store any value; Unity throws when a tag that is not
			// defined in its tag manager is set, and reports an error for a layer outside 0 to 31.
			this.tag = "Untagged";
			this.scene = SceneManager.GetActiveScene();
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			this.ownTransform = rect ? new RectTransform() : new Transform();
			this.ownTransform.owner = this;
			this.components.Add(this.ownTransform);
			All.Add(this);
			foreach(Type type in components)
			{
				if(type != typeof(RectTransform) && type != typeof(Transform))
				{
					this.AddComponent(type);
				}
			}
		}

		/// <summary>The transform of this game object.</summary>
		public Transform transform
		{
			get { return this.ownTransform; }
		}

		/// <summary>The game object itself.</summary>
		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>The tag, "Untagged" by default.</summary>
		public string tag { get; set; }

		/// <summary>The layer, kept.</summary>
		public int layer { get; set; }

		/// <summary>Editor flag, kept.</summary>
		public bool isStatic { get; set; }

		/// <summary>The scene this game object is in.</summary>
		public Scene scene { get; internal set; }

		/// <summary>The own active flag.</summary>
		public bool activeSelf
		{
			get { return this.active; }
		}

		/// <summary>Active and all parents active.</summary>
		public bool activeInHierarchy
		{
			get
			{
				if(this.destroyed || !this.active)
				{
					return false;
				}
				Transform parent = this.ownTransform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		/// <summary>Activates or deactivates; fires OnEnable or OnDisable on the behaviours that change state (children included).</summary>
		public void SetActive(bool value)
		{
			if(this.active == value)
			{
				return;
			}
			bool before = this.activeInHierarchy;
			if(!value)
			{
				if(before)
				{
					this.ChangeHierarchyActive(false);
				}
				this.active = false;
			}
			else
			{
				this.active = true;
				if(this.activeInHierarchy)
				{
					this.ChangeHierarchyActive(true);
				}
			}
		}

		internal void ChangeHierarchyActive(bool value)
		{
			if(value)
			{
				foreach(Component c in this.components.ToArray())
				{
					Lifecycle.Awaken(c);
				}
				foreach(Component c in this.components.ToArray())
				{
					if(c is Behaviour b && b.enabled && !c.destroyed && c.owner == this)
					{
						Lifecycle.Call(c, Lifecycle.OnEnable);
					}
				}
			}
			else
			{
				foreach(Component c in this.components.ToArray())
				{
					if(c is Behaviour b && b.enabled && !c.destroyed)
					{
						Lifecycle.Call(c, Lifecycle.OnDisable);
					}
					if(c is MonoBehaviour mb)
					{
						mb.StopAllCoroutines();
					}
				}
			}
			foreach(Transform child in this.ownTransform.children.ToArray())
			{
				if(child.gameObject.active)
				{
					child.gameObject.ChangeHierarchyActive(value);
				}
			}
		}

		/// <summary>Adds a component of the type; runs Awake, then OnEnable, when the game object is active.</summary>
		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		/// <summary>Adds a component of the type; runs Awake, then OnEnable, when the game object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			Component c = this.CreateComponent(componentType);
			if(c is Transform)
			{
				return c;
			}
			if(this.activeInHierarchy)
			{
				Lifecycle.Awaken(c);
				if(c is Behaviour b && b.enabled && !c.destroyed)
				{
					Lifecycle.Call(c, Lifecycle.OnEnable);
				}
			}
			return c;
		}

		internal Component CreateComponent(Type componentType)
		{
			if(componentType == typeof(Transform))
			{
				return this.ownTransform;
			}
			if(componentType == typeof(RectTransform))
			{
				if(this.ownTransform is RectTransform)
				{
					return this.ownTransform;
				}
				RectTransform rt = new RectTransform();
				rt.owner = this;
				rt.TakeOver(this.ownTransform);
				this.components[this.components.IndexOf(this.ownTransform)] = rt;
				this.ownTransform = rt;
				return rt;
			}
			foreach(RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach(Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if(needed != null && this.GetComponent(needed) == null)
					{
						this.AddComponent(needed);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.owner = this;
			this.components.Add(c);
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if(c.destroyed)
			{
				return;
			}
			if(this.activeInHierarchy && c is Behaviour b && b.enabled)
			{
				Lifecycle.Call(c, Lifecycle.OnDisable);
			}
			if(c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
			}
			if(Lifecycle.awoken.Contains(c))
			{
				Lifecycle.Call(c, Lifecycle.OnDestroy);
			}
			c.destroyed = true;
			this.components.Remove(c);
			Lifecycle.awoken.Remove(c);
			Lifecycle.started.Remove(c);
		}

		internal void DestroyTree()
		{
			if(this.destroyed)
			{
				return;
			}
			if(this.activeInHierarchy)
			{
				this.ChangeHierarchyActive(false);
			}
			this.DestroyComponents();
			if(this.ownTransform.parent != null)
			{
				this.ownTransform.parent.children.Remove(this.ownTransform);
			}
		}

		private void DestroyComponents()
		{
			foreach(Transform child in this.ownTransform.children.ToArray())
			{
				child.gameObject.DestroyComponents();
			}
			foreach(Component c in this.components.ToArray())
			{
				if(c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
				}
				if(Lifecycle.awoken.Contains(c))
				{
					Lifecycle.Call(c, Lifecycle.OnDestroy);
				}
				c.destroyed = true;
				Lifecycle.awoken.Remove(c);
				Lifecycle.started.Remove(c);
			}
			this.destroyed = true;
			All.Remove(this);
		}

		/// <summary>
		/// Any T is accepted here, and a type that no component matches gives default(T); Unity
		/// throws an ArgumentException when T is neither a Component type nor an interface.
		/// </summary>
		public T GetComponent<T>()
		{
			foreach(Component c in this.components)
			{
				if(c is T t && !c.destroyed)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach(Component c in this.components)
			{
				if(type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>The first component whose type has this name.</summary>
		public Component GetComponent(string type)
		{
			foreach(Component c in this.components)
			{
				if((c.GetType().Name == type || c.GetType().FullName == type) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			this.GetComponents(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach(Component c in this.components)
			{
				if(c is T t && !c.destroyed)
				{
					results.Add(t);
				}
			}
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach(Component c in this.components)
			{
				if(type.IsInstanceOfType(c) && !c.destroyed)
				{
					list.Add(c);
				}
			}
			return list.ToArray();
		}

		private void CollectInChildren(Type type, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if(!includeInactive && !this.activeInHierarchy)
			{
				return;
			}
			foreach(Component c in this.components)
			{
				if(type.IsInstanceOfType(c) && !c.destroyed)
				{
					list.Add(c);
					if(firstOnly)
					{
						return;
					}
				}
			}
			foreach(Transform child in this.ownTransform.children)
			{
				child.gameObject.CollectInChildren(type, includeInactive, list, firstOnly);
				if(firstOnly && list.Count > 0)
				{
					return;
				}
			}
		}

		private void CollectInParent(Type type, bool includeInactive, List<Component> list, bool firstOnly)
		{
			for(Transform t = this.ownTransform; t != null; t = t.parent)
			{
				if(!includeInactive && !t.gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach(Component c in t.gameObject.components)
				{
					if(type.IsInstanceOfType(c) && !c.destroyed)
					{
						list.Add(c);
						if(firstOnly)
						{
							return;
						}
					}
				}
			}
		}

		private static T[] Cast<T>(List<Component> list)
		{
			T[] result = new T[list.Count];
			for(int i = 0; i < list.Count; i++)
			{
				result[i] = (T)(object)list[i];
			}
			return result;
		}

		public T GetComponentInChildren<T>()
		{
			return this.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)this.GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return this.GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInChildren(type, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInChildren(typeof(T), includeInactive, list, false);
			return Cast<T>(list);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(this.GetComponentsInChildren<T>(includeInactive));
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			this.GetComponentsInChildren(false, results);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return this.GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInChildren(type, includeInactive, list, false);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			return this.GetComponentInParent<T>(false);
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			return (T)(object)this.GetComponentInParent(typeof(T), includeInactive);
		}

		public Component GetComponentInParent(Type type)
		{
			return this.GetComponentInParent(type, false);
		}

		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInParent(type, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInParent<T>()
		{
			return this.GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInParent(typeof(T), includeInactive, list, false);
			return Cast<T>(list);
		}

		public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(this.GetComponentsInParent<T>(includeInactive));
		}

		public Component[] GetComponentsInParent(Type type)
		{
			return this.GetComponentsInParent(type, false);
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInParent(type, includeInactive, list, false);
			return list.ToArray();
		}

		/// <summary>The first active game object with the name (a path "a/b" is looked up from a root).</summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject go in All)
			{
				if(!go.activeInHierarchy)
				{
					continue;
				}
				if(name.Contains("/"))
				{
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if(go.transform.parent == null && go.name == path.Substring(0, slash))
					{
						Transform found = go.transform.Find(path.Substring(slash + 1));
						if(found != null)
						{
							return found.gameObject;
						}
					}
				}
				else if(go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>All active game objects with the tag.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined just gives an empty array in this stub, unlike Unity,
			// which throws.
			return All.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}

		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name, source.ownTransform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			clone.active = source.active;
			clone.tag = source.tag;
			clone.layer = source.layer;
			map[source] = clone;
			map[source.ownTransform] = clone.ownTransform;
			clone.ownTransform.CopyLocal(source.ownTransform);
			foreach(Component c in source.components)
			{
				if(c is Transform || c.destroyed)
				{
					continue;
				}
				Component copy = c.CloneFor(clone);
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach(Transform child in source.ownTransform.children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.ownTransform.SetParent(clone.ownTransform, false);
			}
			return clone;
		}

		/// <summary>Sets up the copied components: references to objects of the copied hierarchy point at their copies, serialized fields are copied by value.</summary>
		internal static void FinishClone(GameObject root, Dictionary<Object, Object> map)
		{
			Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			foreach(Object copy in map.Values)
			{
				if(copy is Component c && !(copy is Transform))
				{
					for(Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
					{
						foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if(typeof(Object).IsAssignableFrom(f.FieldType) || Object.IsSerialized(f))
							{
								f.SetValue(c, Object.CopyValue(f.GetValue(c), map, copies));
							}
						}
					}
				}
			}
			if(root.activeInHierarchy)
			{
				root.ChangeHierarchyActive(true);
			}
		}
	}
}
