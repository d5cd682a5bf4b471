// Stand-in for the base framework (VeldaRia.Makinom): assets. A generic asset holds a settings data,
// an asset selection/source keeps the asset that was set, an asset list finds its assets by index and GUID.
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Access to the settings of a generic asset without knowing its settings type.
	/// </summary>
	public interface IMakinomGenericAsset
	{
		/// <summary>
		/// The settings the asset holds.
		/// </summary>
		BaseIndexData GetSettings();
	}

	/// <summary>
	/// An asset holding a settings data (e.g. an ability asset holds the ability's settings).
	/// </summary>
	public abstract class MakinomGenericAsset<T> : ScriptableObject, IMakinomGenericAsset where T : BaseIndexData, new()
	{
		[SerializeField]
		protected T settings = new T();

		public MakinomGenericAsset()
		{
		}

		/// <summary>
		/// The settings of the asset.
		/// </summary>
		public virtual T Settings
		{
			get
			{
				if(this.settings == null)
				{
					this.settings = new T();
				}
				return this.settings;
			}
			set { this.settings = value; }
		}

		public BaseIndexData GetSettings()
		{
			return this.Settings;
		}

		/// <summary>
		/// Drops the runtime state of the settings: they are created again from their data
		/// (ID and GUID stay).
		/// </summary>
		public virtual void ClearData()
		{
			if(this.settings != null)
			{
				DataObject data = this.settings.GetData();
				int id = this.settings.ID;
				this.settings = new T();
				this.settings.SetData(data);
				this.settings.ID = id;
			}
		}

		/// <summary>
		/// The name of the kind of data (e.g. "Ability").
		/// </summary>
		public virtual string DataName
		{
			get { return this.Settings.DataName; }
		}

		public override string ToString()
		{
			return this.Settings.EditorName;
		}
	}

	/// <summary>
	/// A generic asset whose settings belong to a type asset.
	/// </summary>
	public abstract class MakinomGenericAssetWithType<T, U> : MakinomGenericAsset<T>
		where T : BaseIndexData, new()
		where U : ScriptableObject
	{
		public MakinomGenericAssetWithType()
		{
		}
	}

	/// <summary>
	/// A schematic asset: the stored schematic data (the runtime plays it).
	/// </summary>
	public class MakinomSchematicAsset : ScriptableObject
	{
		[SerializeField]
		protected DataObject data = new DataObject();

		public MakinomSchematicAsset()
		{
		}

		/// <summary>
		/// The schematic's data.
		/// </summary>
		public virtual DataObject Data
		{
			get { return this.data; }
			set { this.data = value; }
		}
	}

	/// <summary>
	/// The project: the assets of all data lists.
	/// </summary>
	public class MakinomProjectAsset : ScriptableObject
	{
		[SerializeField]
		protected List<ScriptableObject> assets = new List<ScriptableObject>();

		protected Dictionary<string, DataObject> settings = new Dictionary<string, DataObject>();

		public MakinomProjectAsset()
		{
		}

		/// <summary>
		/// The stored data of a settings file, or null.
		/// </summary>
		public virtual DataObject GetSettings(string filename)
		{
			DataObject data;
			return filename != null && this.settings.TryGetValue(filename, out data) ? data : null;
		}

		/// <summary>
		/// Stores the data of a settings file.
		/// </summary>
		public virtual void SetSettings(string filename, DataObject data)
		{
			this.settings[filename] = data;
		}

		/// <summary>
		/// Adds an asset to the project.
		/// </summary>
		public virtual void Add(ScriptableObject asset)
		{
			if(asset != null && !this.assets.Contains(asset))
			{
				this.assets.Add(asset);
			}
		}

		/// <summary>
		/// The project's assets of a type, in the order they were added.
		/// </summary>
		public virtual List<T> GetAssets<T>() where T : ScriptableObject
		{
			List<T> list = new List<T>();
			for(int i = 0; i < this.assets.Count; i++)
			{
				T asset = this.assets[i] as T;
				if(asset != null)
				{
					list.Add(asset);
				}
			}
			return list;
		}
	}

	/// <summary>
	/// A list of generic assets: finds them (and their settings) by index and GUID.
	/// </summary>
	public abstract class GenericAssetListSettings<T, V>
		where T : MakinomGenericAsset<V>
		where V : BaseIndexData, new()
	{
		protected List<T> assets = new List<T>();

		protected Dictionary<string, T> guidLookup;

		public GenericAssetListSettings()
		{
		}

		/// <summary>
		/// The file name of the list's data.
		/// </summary>
		public abstract string Filename
		{
			get;
		}

		/// <summary>
		/// Loads the list's assets from the project; each asset's settings get their index as ID.
		/// </summary>
		public virtual void LoadProject(MakinomProjectAsset project)
		{
			this.assets.Clear();
			if(project != null)
			{
				this.assets.AddRange(project.GetAssets<T>());
			}
			this.UpdateIDs();
			this.guidLookup = null;
		}

		/// <summary>
		/// Adds an asset at the end of the list.
		/// </summary>
		public virtual void Add(T asset)
		{
			if(asset != null)
			{
				this.assets.Add(asset);
				asset.Settings.ID = this.assets.Count - 1;
				if(this.guidLookup != null)
				{
					this.guidLookup[asset.Settings.GUID] = asset;
				}
			}
		}

		/// <summary>
		/// Sets the ID of each asset's settings to its index.
		/// </summary>
		protected virtual void UpdateIDs()
		{
			for(int i = 0; i < this.assets.Count; i++)
			{
				if(this.assets[i] != null)
				{
					this.assets[i].Settings.ID = i;
				}
			}
		}

		/// <summary>
		/// Builds the GUID lookup of the assets.
		/// </summary>
		public virtual void CreateGUIDLookup()
		{
			this.guidLookup = new Dictionary<string, T>();
			for(int i = 0; i < this.assets.Count; i++)
			{
				if(this.assets[i] != null)
				{
					this.guidLookup[this.assets[i].Settings.GUID] = this.assets[i];
				}
			}
		}

		/// <summary>
		/// The number of assets.
		/// </summary>
		public virtual int Count
		{
			get { return this.assets.Count; }
		}

		/// <summary>
		/// The asset at an index, or null.
		/// </summary>
		public virtual T GetAsset(int index)
		{
			return index >= 0 && index < this.assets.Count ? this.assets[index] : null;
		}

		/// <summary>
		/// The asset with a GUID, or null.
		/// </summary>
		public virtual T GetAsset(string guid)
		{
			if(guid == null)
			{
				return null;
			}
			if(this.guidLookup == null)
			{
				this.CreateGUIDLookup();
			}
			T asset;
			return this.guidLookup.TryGetValue(guid, out asset) ? asset : null;
		}

		/// <summary>
		/// The settings at an index, or null.
		/// </summary>
		public virtual V Get(int index)
		{
			T asset = this.GetAsset(index);
			return asset != null ? asset.Settings : null;
		}

		/// <summary>
		/// The settings with a GUID, or null.
		/// </summary>
		public virtual V Get(string guid)
		{
			T asset = this.GetAsset(guid);
			return asset != null ? asset.Settings : null;
		}
	}

	/// <summary>
	/// The source of an asset (e.g. a prefab, audio clip or schematic): keeps the asset that was set
	/// in the editor (or by code).
	/// </summary>
	public class AssetSource<T> : BaseData where T : class
	{
		[SerializeField]
		protected T editorAsset;

		public AssetSource()
		{
		}

		public AssetSource(T asset)
		{
			this.editorAsset = asset;
		}

		/// <summary>
		/// The asset set in the editor (or by code).
		/// </summary>
		public virtual T EditorAsset
		{
			get { return this.editorAsset; }
			set { this.editorAsset = value; }
		}

		/// <summary>
		/// The asset, or null.
		/// </summary>
		public virtual T StoredAsset
		{
			get { return this.editorAsset; }
		}

		/// <summary>
		/// True if an asset is set.
		/// </summary>
		public virtual bool HasAsset
		{
			get { return this.editorAsset != null; }
		}

		/// <summary>
		/// Sets the asset.
		/// </summary>
		public virtual void SetAsset(T asset)
		{
			this.editorAsset = asset;
		}

		public static implicit operator T(AssetSource<T> source)
		{
			return source != null ? source.StoredAsset : null;
		}

		/// <summary>
		/// The asset is kept as it is (an asset isn't data): GetData/SetData pass it on.
		/// </summary>
		public override DataObject GetData()
		{
			DataObject data = new DataObject();
			if(this.editorAsset != null)
			{
				data.Set("asset", this.editorAsset);
			}
			return data;
		}

		public override void SetData(DataObject data)
		{
			T stored = null;
			if(data != null && data.Get("asset", ref stored))
			{
				this.editorAsset = stored;
			}
		}

		public override string ToString()
		{
			return this.editorAsset != null ? this.editorAsset.ToString() : "None";
		}
	}

	/// <summary>
	/// Selects an asset: the stored asset is the source's asset (read once and kept until reset).
	/// </summary>
	public class AssetSelection<T> : BaseData where T : class
	{
		public AssetSource<T> source = new AssetSource<T>();

		protected T storedAsset;

		public AssetSelection()
		{
		}

		public AssetSelection(T asset)
		{
			this.source.EditorAsset = asset;
		}

		/// <summary>
		/// The source of the selected asset.
		/// </summary>
		public virtual AssetSource<T> Source
		{
			get
			{
				if(this.source == null)
				{
					this.source = new AssetSource<T>();
				}
				return this.source;
			}
		}

		/// <summary>
		/// The selected asset, or null.
		/// </summary>
		public virtual T StoredAsset
		{
			get
			{
				if(this.storedAsset == null)
				{
					this.storedAsset = this.Source.StoredAsset;
				}
				return this.storedAsset;
			}
		}

		/// <summary>
		/// True if an asset is selected.
		/// </summary>
		public virtual bool HasAsset
		{
			get { return this.StoredAsset != null; }
		}

		/// <summary>
		/// Selects the asset.
		/// </summary>
		public virtual void SetAsset(T asset)
		{
			this.Source.EditorAsset = asset;
			this.storedAsset = asset;
		}

		/// <summary>
		/// Forgets the kept stored asset, the next StoredAsset reads the source again.
		/// </summary>
		public virtual void ResetStoredAsset()
		{
			this.storedAsset = null;
		}

		/// <summary>
		/// True if the selected asset is the asset, or holds the settings.
		/// </summary>
		public virtual bool Is(object assetOrSettings)
		{
			T asset = this.StoredAsset;
			if(asset == null || assetOrSettings == null)
			{
				return false;
			}
			if(object.ReferenceEquals(asset, assetOrSettings))
			{
				return true;
			}
			IMakinomGenericAsset generic = asset as IMakinomGenericAsset;
			return generic != null && object.ReferenceEquals(generic.GetSettings(), assetOrSettings);
		}

		public static implicit operator T(AssetSelection<T> selection)
		{
			return selection != null ? selection.StoredAsset : null;
		}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.storedAsset = null;
		}

		public override string ToString()
		{
			T asset = this.StoredAsset;
			return asset != null ? asset.ToString() : "None";
		}
	}

	/// <summary>
	/// A portrait type (e.g. "Face", "Full Body").
	/// </summary>
	public class PortraitTypeAsset : ScriptableObject
	{
		public PortraitTypeAsset()
		{
		}

		public override string ToString()
		{
			return this.name;
		}
	}
}
