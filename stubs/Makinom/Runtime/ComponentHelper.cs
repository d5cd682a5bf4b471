// Stand-in for the base framework (VeldaRia.Makinom): ComponentHelper, finding and enabling
// components on game objects, and turning values into game objects, variables and content
// (through the extension hooks of MakiExtensionCalls).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Finds and enables components, converts values to game objects.
	/// </summary>
	public static class ComponentHelper
	{
		/// <summary>
		/// The game object of a value: a game object, a component, or what an extension finds.
		/// </summary>
		public static GameObject ToGameObject(this object value)
		{
			if(value is GameObject)
			{
				return (GameObject)value;
			}
			else if(value is Component)
			{
				return ((Component)value).gameObject;
			}
			for(int i = 0; i < MakiExtensionCalls.ComponentHelper_ToGameObject.Count; i++)
			{
				GameObject gameObject = MakiExtensionCalls.ComponentHelper_ToGameObject[i](value);
				if(gameObject != null)
				{
					return gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the game object of a value to a list.
		/// </summary>
		public static void AddGameObject(List<GameObject> list, object value)
		{
			GameObject gameObject = ComponentHelper.ToGameObject(value);
			if(gameObject != null)
			{
				list.Add(gameObject);
			}
		}

		/// <summary>
		/// The variables of a value: a variable handler, a game object's object variables, or what
		/// an extension finds.
		/// </summary>
		public static VariableHandler ToVariableHandler(object value)
		{
			if(value is VariableHandler)
			{
				return (VariableHandler)value;
			}
			for(int i = 0; i < MakiExtensionCalls.ComponentHelper_ToVariableHandler.Count; i++)
			{
				VariableHandler handler = MakiExtensionCalls.ComponentHelper_ToVariableHandler[i](value);
				if(handler != null)
				{
					return handler;
				}
			}
			GameObject gameObject = ComponentHelper.ToGameObject(value);
			if(gameObject != null)
			{
				Components.ObjectVariablesComponent component = gameObject.GetComponentInChildren<Components.ObjectVariablesComponent>();
				if(component != null)
				{
					return component.Handler;
				}
			}
			return null;
		}

		/// <summary>
		/// The content of a game object, found by the extensions.
		/// </summary>
		public static IContent GetContent(GameObject gameObject, ComponentScopeSingle scope)
		{
			for(int i = 0; i < MakiExtensionCalls.ComponentHelper_GetContent.Count; i++)
			{
				IContent content = MakiExtensionCalls.ComponentHelper_GetContent[i](gameObject, scope);
				if(content != null)
				{
					return content;
				}
			}
			return null;
		}

		/// <summary>
		/// A component of a game object.
		/// </summary>
		public static T Get<T>(GameObject gameObject) where T : class
		{
			return ComponentHelper.Get<T>(gameObject, ComponentScopeSingle.InObject);
		}

		/// <summary>
		/// A component of a game object in a scope.
		/// </summary>
		public static T Get<T>(GameObject gameObject, ComponentScopeSingle scope) where T : class
		{
			if(gameObject == null)
			{
				return null;
			}
			if(ComponentScopeSingle.InChildren == scope)
			{
				return gameObject.GetComponentInChildren<T>();
			}
			else if(ComponentScopeSingle.InParent == scope)
			{
				return gameObject.GetComponentInParent<T>();
			}
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The first component found on game objects in a single scope (null if none).
		/// </summary>
		public static T Get<T>(List<GameObject> gameObjects, ComponentScopeSingle scope) where T : class
		{
			if(gameObjects != null)
			{
				for(int i = 0; i < gameObjects.Count; i++)
				{
					T component = ComponentHelper.Get<T>(gameObjects[i], scope);
					if(component != null)
					{
						return component;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The components of game objects in a scope.
		/// </summary>
		public static List<T> Get<T>(List<GameObject> gameObjects, ComponentScope scope) where T : class
		{
			List<T> list = new List<T>();
			if(gameObjects != null)
			{
				for(int i = 0; i < gameObjects.Count; i++)
				{
					ComponentHelper.GetAll<T>(gameObjects[i], scope, list);
				}
			}
			return list;
		}

		/// <summary>
		/// The components of a game object in a single scope (self, children or parents).
		/// </summary>
		public static T[] GetAll<T>(GameObject gameObject, ComponentScopeSingle scope) where T : class
		{
			if(gameObject == null)
			{
				return new T[0];
			}
			if(ComponentScopeSingle.InChildren == scope)
			{
				return gameObject.GetComponentsInChildren<T>();
			}
			else if(ComponentScopeSingle.InParent == scope)
			{
				return gameObject.GetComponentsInParent<T>();
			}
			return gameObject.GetComponents<T>();
		}

		/// <summary>
		/// The components of a game object in a scope.
		/// </summary>
		public static List<T> GetAll<T>(GameObject gameObject, ComponentScope scope) where T : class
		{
			List<T> list = new List<T>();
			ComponentHelper.GetAll<T>(gameObject, scope, list);
			return list;
		}

		private static void GetAll<T>(GameObject gameObject, ComponentScope scope, List<T> list) where T : class
		{
			if(gameObject == null)
			{
				return;
			}
			T[] found;
			if(ComponentScope.AllInChildren == scope || ComponentScope.SELF_AND_CHILDREN == scope ||
				ComponentScope.InChildren == scope)
			{
				found = gameObject.GetComponentsInChildren<T>();
			}
			else if(ComponentScope.ObjectAndParents == scope || ComponentScope.InParent == scope)
			{
				found = gameObject.GetComponentsInParent<T>();
			}
			else
			{
				found = gameObject.GetComponents<T>();
			}
			for(int i = 0; i < found.Length; i++)
			{
				if(!list.Contains(found[i]))
				{
					list.Add(found[i]);
					if(ComponentScope.Single == scope)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// The first component found in the game objects and their children.
		/// </summary>
		public static T GetInChildren<T>(List<GameObject> gameObjects) where T : class
		{
			if(gameObjects != null)
			{
				for(int i = 0; i < gameObjects.Count; i++)
				{
					if(gameObjects[i] != null)
					{
						T component = gameObjects[i].GetComponentInChildren<T>();
						if(component != null)
						{
							return component;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The component of a type nearest to a position.
		/// </summary>
		public static T GetNearest<T>(Vector3 position) where T : Component
		{
			T nearest = null;
			float distance = float.MaxValue;
			T[] all = UnityEngine.Object.FindObjectsOfType<T>();
			for(int i = 0; i < all.Length; i++)
			{
				float current = Vector3.Distance(position, all[i].transform.position);
				if(current < distance)
				{
					distance = current;
					nearest = all[i];
				}
			}
			return nearest;
		}

		/// <summary>
		/// A component of a game object by its class name.
		/// </summary>
		public static Component Get(GameObject gameObject, string className)
		{
			Type type = Maki.ReflectionHandler.GetTypeOrInterface(className, typeof(Component));
			return gameObject != null && type != null ? gameObject.GetComponent(type) : null;
		}

		/// <summary>
		/// True when a scope finds a single component.
		/// </summary>
		public static bool IsSingleScope(ComponentScope scope)
		{
			return ComponentScope.Single == scope || ComponentScope.Self == scope;
		}

		/// <summary>
		/// A component by class name in a scope.
		/// </summary>
		public static Component GetSingle(GameObject gameObject, ComponentScope scope, string className)
		{
			Component[] list = ComponentHelper.GetAll(gameObject, scope, className);
			return list.Length > 0 ? list[0] : null;
		}

		/// <summary>
		/// The components by class name in a scope.
		/// </summary>
		public static Component[] GetAll(GameObject gameObject, ComponentScope scope, string className)
		{
			List<Component> list = new List<Component>();
			Type type = Maki.ReflectionHandler.GetTypeOrInterface(className, typeof(Component));
			if(type != null)
			{
				List<Component> all = ComponentHelper.GetAll<Component>(gameObject, scope);
				for(int i = 0; i < all.Count; i++)
				{
					if(type.IsInstanceOfType(all[i]))
					{
						list.Add(all[i]);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Enables or disables a component (behaviours, colliders, renderers).
		/// </summary>
		public static void EnableComponent(Component component, bool enable)
		{
			if(component is Behaviour)
			{
				((Behaviour)component).enabled = enable;
			}
			else if(component is Collider)
			{
				((Collider)component).enabled = enable;
			}
			else if(component is Renderer)
			{
				((Renderer)component).enabled = enable;
			}
		}

		/// <summary>
		/// Enables or disables the components of a type on a game object and its children.
		/// </summary>
		public static void EnableComponents<T>(GameObject gameObject, bool enable) where T : class
		{
			if(gameObject != null)
			{
				T[] components = gameObject.GetComponentsInChildren<T>();
				for(int i = 0; i < components.Length; i++)
				{
					ComponentHelper.EnableComponent(components[i] as Component, enable);
				}
			}
		}

		/// <summary>
		/// Enables or disables the colliders of a game object and its children.
		/// </summary>
		public static void EnableColliders(GameObject gameObject, bool enable)
		{
			ComponentHelper.EnableComponents<Collider>(gameObject, enable);
		}

		/// <summary>
		/// Starts or stops the particle emission of a game object; stopped particles destroy the
		/// game object after a time when asked.
		/// </summary>
		public static void EmitParticles(GameObject gameObject, bool emit, float destroyAfter, ComponentScope scope)
		{
			if(gameObject == null)
			{
				return;
			}
			List<ParticleSystem> systems = ComponentHelper.GetAll<ParticleSystem>(gameObject, scope);
			for(int i = 0; i < systems.Count; i++)
			{
				if(emit)
				{
					systems[i].Play();
				}
				else
				{
					systems[i].Stop();
				}
			}
			if(!emit && destroyAfter >= 0)
			{
				UnityEngine.Object.Destroy(gameObject, destroyAfter);
			}
		}
	}
}
