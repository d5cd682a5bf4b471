// Stand-in for the base framework (VeldaRia.Makinom): the component bases of the framework
// (interactions, machines) and game object searches.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Base of components that start an interaction (e.g. an item collector).
	/// </summary>
	public abstract class BaseInteractionComponent : MonoBehaviour
	{
		/// <summary>
		/// How the interaction is started.
		/// </summary>
		public StartSettings startSettings = new StartSettings(true);

		/// <summary>
		/// Starts the interaction, true when it was started.
		/// </summary>
		public virtual bool Interact()
		{
			Maki.Game.Interactions.Selected = this;
			Maki.Game.Interactions.LastInteractionFrame = Time.frameCount;
			return true;
		}

		/// <summary>
		/// How an interaction is started.
		/// </summary>
		public class StartSettings : BaseData
		{
			/// <summary>
			/// Started by the interact input.
			/// </summary>
			public InteractStartSetting interactStartSetting = new InteractStartSetting();

			/// <summary>
			/// Turns the starting object to the interaction.
			/// </summary>
			public bool turnStartingObject = false;

			public StartSettings()
			{
			}

			public StartSettings(bool interact)
			{
				this.interactStartSetting.isInteract = interact;
			}
		}

		/// <summary>
		/// Starting an interaction with the interact input.
		/// </summary>
		public class InteractStartSetting : BaseData
		{
			/// <summary>
			/// Started by the interact input.
			/// </summary>
			public bool isInteract = false;
		}
	}

	/// <summary>
	/// Base of components that run a schematic (machines).
	/// </summary>
	public abstract class BaseMachineComponent : MonoBehaviour
	{
		/// <summary>
		/// The schematic run by the machine.
		/// </summary>
		public AssetSelection<MakinomSchematicAsset> schematicAsset = new AssetSelection<MakinomSchematicAsset>();
	}

	/// <summary>
	/// How game objects are searched.
	/// </summary>
	public enum FindObjectTypeSimple
	{
		Name, Tag, Component
	}

	/// <summary>
	/// Finds game objects in the scene by name, tag or component.
	/// </summary>
	public class FindObjectSetting : BaseData
	{
		/// <summary>
		/// How the game objects are searched.
		/// </summary>
		public FindObjectTypeSimple searchType = FindObjectTypeSimple.Name;

		/// <summary>
		/// The name, tag or component name searched for.
		/// </summary>
		public StringValue<GameObjectSelection> searchFor = new StringValue<GameObjectSelection>();

		/// <summary>
		/// Only finds game objects within a range of the position (0: any distance).
		/// </summary>
		public float range = 0;

		/// <summary>
		/// Finds the game objects.
		/// </summary>
		public List<GameObject> Find(Vector3 position, IDataCall call)
		{
			List<GameObject> list = new List<GameObject>();
			string value = this.searchFor.GetValue(call);
			if(FindObjectTypeSimple.Tag == this.searchType)
			{
				list.AddRange(GameObject.FindGameObjectsWithTag(value));
			}
			else
			{
				GameObject[] all = UnityEngine.Object.FindObjectsOfType<GameObject>();
				for(int i = 0; i < all.Length; i++)
				{
					if((FindObjectTypeSimple.Name == this.searchType && all[i].name == value) ||
						(FindObjectTypeSimple.Component == this.searchType && ComponentHelper.Get(all[i], value) != null))
					{
						list.Add(all[i]);
					}
				}
			}
			if(this.range > 0)
			{
				list.RemoveAll(delegate(GameObject gameObject)
				{
					return Vector3.Distance(position, gameObject.transform.position) > this.range;
				});
			}
			return list;
		}
	}

	/// <summary>
	/// Calls a method by name (on a component or static on a class) with string parameters.
	/// </summary>
	public class CallFunction<T> : BaseData where T : IObjectSelection, new()
	{
		/// <summary>
		/// The class of the method.
		/// </summary>
		public string className = "";

		/// <summary>
		/// The method's name.
		/// </summary>
		public string functionName = "";

		/// <summary>
		/// The string parameters of the method.
		/// </summary>
		public StringValue<T>[] parameter = new StringValue<T>[0];

		/// <summary>
		/// Calls the method on a component (or static when the component is null), true when it was called.
		/// </summary>
		public bool Call(object component, IDataCall call, bool isStatic)
		{
			Type type = component != null && !isStatic ? component.GetType() :
				Maki.ReflectionHandler.GetTypeOrInterface(this.className, null);
			if(type == null)
			{
				return false;
			}
			object[] values = new object[this.parameter.Length];
			Type[] types = new Type[this.parameter.Length];
			for(int i = 0; i < this.parameter.Length; i++)
			{
				values[i] = this.parameter[i].GetValue(call);
				types[i] = typeof(string);
			}
			System.Reflection.MethodInfo method = type.GetMethod(this.functionName, types);
			if(method == null || (method.IsStatic != (component == null || isStatic)))
			{
				return false;
			}
			method.Invoke(method.IsStatic ? null : component, values);
			return true;
		}
	}

	/// <summary>
	/// Where output is written to the console.
	/// </summary>
	public enum DebugType
	{
		Log, Warning, Error
	}

	/// <summary>
	/// Overrides a general toggle setting (the default uses the general setting).
	/// </summary>
	public enum ToggleSettingOverride
	{
		Default = 0, UseDefault = 0, UseGeneral = 0, Inherit = 0, UsingSettingOnly = 0,
		UseTrue = 1, Yes = 1, Enabled = 1,
		UseFalse = 2
	}

	/// <summary>
	/// Shows, hides or toggles.
	/// </summary>
	public enum ToggleType
	{
		Toggle, Show, Hide
	}

	/// <summary>
	/// Parts of an object that can change.
	/// </summary>
	public static class ObjectChanges
	{
		/// <summary>
		/// Settings of changes applied to a game object (active state and position).
		/// </summary>
		public class Settings : BaseData
		{
			/// <summary>
			/// Changes the active state.
			/// </summary>
			public bool changeActive = false;

			/// <summary>
			/// The active state.
			/// </summary>
			public bool active = true;

			/// <summary>
			/// Applies the changes to a game object.
			/// </summary>
			public void Apply(GameObject gameObject)
			{
				if(gameObject != null && this.changeActive)
				{
					gameObject.SetActive(this.active);
				}
			}
		}
	}
}
