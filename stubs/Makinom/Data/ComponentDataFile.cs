// Stand-in for the base framework (VeldaRia.Makinom): the data of a component's settings kept with the
// component (a copy of the settings' data object).
using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A copy of a data object kept by a component.
	/// </summary>
	[Serializable]
	public class ComponentDataFile
	{
		[SerializeField]
		protected string name = "";

		[SerializeField]
		protected bool keepAssets = true;

		protected DataObject data;

		public ComponentDataFile(string name, DataObject data, bool keepAssets)
		{
			this.name = name;
			this.keepAssets = keepAssets;
			this.data = DataObject.GetCopy(data, keepAssets);
		}

		/// <summary>
		/// The name the data is kept under.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Returns a copy of the kept data.
		/// </summary>
		public virtual DataObject ToDataObject()
		{
			return DataObject.GetCopy(this.data, this.keepAssets);
		}
	}

	public partial class DataObject
	{
		/// <summary>
		/// Returns the data as a component data file.
		/// </summary>
		public virtual ComponentDataFile GetComponentDataFile(string name, bool keepAssets = true)
		{
			return new ComponentDataFile(name, this, keepAssets);
		}

		/// <summary>
		/// A deep copy of the data (nested data objects are copied; assets are kept or left out).
		/// </summary>
		public static DataObject GetCopy(DataObject source, bool keepAssets)
		{
			DataObject copy = new DataObject();
			if(source != null)
			{
				foreach(string key in source.Keys)
				{
					object value;
					source.TryGetObject(key, out value);
					if(value is DataObject)
					{
						copy.SetObject(key, DataObject.GetCopy((DataObject)value, keepAssets));
					}
					else if(value is DataObject[])
					{
						DataObject[] array = (DataObject[])value;
						DataObject[] arrayCopy = new DataObject[array.Length];
						for(int i = 0; i < array.Length; i++)
						{
							arrayCopy[i] = array[i] != null ? DataObject.GetCopy(array[i], keepAssets) : null;
						}
						copy.SetObject(key, arrayCopy);
					}
					else if(value is UnityEngine.Object)
					{
						if(keepAssets)
						{
							copy.SetObject(key, value);
						}
					}
					else if(value is Array)
					{
						copy.SetObject(key, ((Array)value).Clone());
					}
					else
					{
						copy.SetObject(key, value);
					}
				}
			}
			return copy;
		}
	}
}
