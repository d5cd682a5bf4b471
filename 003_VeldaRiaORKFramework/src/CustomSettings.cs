using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Base class of custom settings types, each creating instances that add custom functionality
	/// to a content (e.g. an item, ability or status effect).
	/// </summary>
	public abstract class BaseCustomSettingsType : BaseTypeData
	{
		/// <summary>
		/// Creates a new instance of the custom settings.
		/// </summary>
		/// <returns>The instance.</returns>
		public abstract ICustomSettingsInstance CreateInstance();
	}

	/// <summary>
	/// A custom settings entry, found by its GUID or name.
	/// </summary>
	public class CustomSettingsEntry : BaseData
	{
		/// <summary>
		/// The GUID of the entry.
		/// </summary>
		[EditorHelp("GUID", "The GUID used to find these custom settings.", "")]
		public string guid = Guid.NewGuid().ToString();

		/// <summary>
		/// The name of the entry.
		/// </summary>
		[EditorHelp("Name", "The name used to find these custom settings (e.g. in schematics).", "")]
		public string name = "";

		/// <summary>
		/// The custom settings type.
		/// </summary>
		public BaseCustomSettingsType settings = new DebugCustomSettingsType();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public CustomSettingsEntry()
		{
		}
	}

	/// <summary>
	/// Custom settings of a content. Each content instance gets its own custom settings instances,
	/// which can be used by their GUID or name and are saved with the content.
	/// </summary>
	public class CustomSettings : BaseData
	{
		/// <summary>
		/// The custom settings entries.
		/// </summary>
		[EditorArray("Add Custom Settings", "Adds custom settings.", "",
			"Remove", "Removes these custom settings.", "", isMove = true, isCopy = true)]
		public CustomSettingsEntry[] entry = new CustomSettingsEntry[0];

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public CustomSettings()
		{
		}

		/// <summary>
		/// Creates the custom settings instances of a content.
		/// Each instance can be found by the GUID and the name of its entry.
		/// </summary>
		/// <param name="source">The content the instances belong to.</param>
		/// <returns>The instances, or <c>null</c> if there are no custom settings.</returns>
		public virtual Dictionary<string, ICustomSettingsInstance> CreateInstances(object source)
		{
			if (this.entry.Length == 0)
			{
				return null;
			}
			Dictionary<string, ICustomSettingsInstance> instances = new Dictionary<string, ICustomSettingsInstance>();
			for (int i = 0; i < this.entry.Length; i++)
			{
				ICustomSettingsInstance instance = this.entry[i].settings.CreateInstance();
				instance.Init(source);
				this.AddInstance(instances, this.entry[i], instance);
			}
			return instances;
		}

		/// <summary>
		/// Adds an instance under the GUID and name of its entry.
		/// </summary>
		/// <param name="instances">The instances.</param>
		/// <param name="entry">The entry.</param>
		/// <param name="instance">The instance.</param>
		protected virtual void AddInstance(Dictionary<string, ICustomSettingsInstance> instances,
			CustomSettingsEntry entry, ICustomSettingsInstance instance)
		{
			instances[entry.guid] = instance;
			if (!string.IsNullOrEmpty(entry.name) && !instances.ContainsKey(entry.name))
			{
				instances[entry.name] = instance;
			}
		}

		/// <summary>
		/// Saves the custom settings instances to a data object (by the GUID of their entries).
		/// </summary>
		/// <param name="data">The data object the instances are saved to.</param>
		/// <param name="instances">The instances.</param>
		public virtual void SaveGame(DataObject data, Dictionary<string, ICustomSettingsInstance> instances)
		{
			if (data != null && instances != null)
			{
				DataObject customData = new DataObject();
				for (int i = 0; i < this.entry.Length; i++)
				{
					ICustomSettingsInstance instance;
					if (instances.TryGetValue(this.entry[i].guid, out instance))
					{
						customData.Set(this.entry[i].guid, instance.SaveGame());
					}
				}
				data.Set("customSettings", customData);
			}
		}

		/// <summary>
		/// Creates the custom settings instances of a content and loads their saved data.
		/// </summary>
		/// <param name="source">The content the instances belong to.</param>
		/// <param name="data">The data object the instances were saved to.</param>
		/// <returns>The instances, or <c>null</c> if there are no custom settings.</returns>
		public virtual Dictionary<string, ICustomSettingsInstance> LoadGame(object source, DataObject data)
		{
			if (this.entry.Length == 0)
			{
				return null;
			}
			DataObject customData = data != null ? data.GetFile("customSettings") : null;
			Dictionary<string, ICustomSettingsInstance> instances = new Dictionary<string, ICustomSettingsInstance>();
			for (int i = 0; i < this.entry.Length; i++)
			{
				ICustomSettingsInstance instance = this.entry[i].settings.CreateInstance();
				DataObject instanceData = customData != null ? customData.GetFile(this.entry[i].guid) : null;
				if (instanceData != null)
				{
					instance.LoadGame(instanceData);
					instance.InitLoad(source);
				}
				else
				{
					instance.Init(source);
				}
				this.AddInstance(instances, this.entry[i], instance);
			}
			return instances;
		}

		/// <summary>
		/// Uses the custom settings instance of a key.
		/// </summary>
		/// <param name="source">The content using the custom settings.</param>
		/// <param name="key">The GUID or name of the custom settings.</param>
		/// <param name="user">The user.</param>
		/// <param name="target">The target.</param>
		/// <param name="info">Information text or <c>null</c>.</param>
		/// <param name="variables">Local variables.</param>
		/// <param name="selectedData">Local selected data.</param>
		/// <param name="instances">The content's custom settings instances.</param>
		public static void Use(object source, string key, object user, object target, string info,
			VariableHandler variables, SelectedDataHandler selectedData, Dictionary<string, ICustomSettingsInstance> instances)
		{
			ICustomSettingsInstance instance = CustomSettings.GetInstance(key, instances);
			if (instance != null)
			{
				instance.Use(source, user, target, info, variables, selectedData);
			}
		}

		/// <summary>
		/// Gets the custom settings instance of a key.
		/// </summary>
		/// <param name="key">The GUID or name of the custom settings.</param>
		/// <param name="instances">The content's custom settings instances.</param>
		/// <returns>The instance, or <c>null</c> if none is found.</returns>
		public static ICustomSettingsInstance GetInstance(string key, Dictionary<string, ICustomSettingsInstance> instances)
		{
			ICustomSettingsInstance instance = null;
			if (instances != null && key != null)
			{
				instances.TryGetValue(key, out instance);
			}
			return instance;
		}
	}
}
