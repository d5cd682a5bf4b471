// Stand-in for the base framework (VeldaRia.Makinom): the data object that settings and save games are kept in.
// Keys map to values (bool, int, float, string, enums, arrays, nested data objects and arrays of them).
using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Keyed data: settings and save game data.
	/// </summary>
	public partial class DataObject
	{
		private Dictionary<string, object> data = new Dictionary<string, object>();

		public DataObject()
		{
		}

		/// <summary>
		/// Number of stored keys.
		/// </summary>
		public int Count
		{
			get { return this.data.Count; }
		}

		/// <summary>
		/// The stored keys.
		/// </summary>
		public ICollection<string> Keys
		{
			get { return this.data.Keys; }
		}

		/// <summary>
		/// Stores a value under a key (replaces a stored value).
		/// </summary>
		public void Set<T>(string key, T value)
		{
			this.data[key] = value;
		}

		/// <summary>
		/// Stores an enum value under a key (by its name; Get reads it back into the enum).
		/// </summary>
		public void SetEnum<T>(string key, T value) where T : struct
		{
			this.data[key] = value.ToString();
		}

		/// <summary>
		/// Stores an untyped value under a key.
		/// </summary>
		public void SetObject(string key, object value)
		{
			this.data[key] = value;
		}

		/// <summary>
		/// Returns the untyped value of a key.
		/// </summary>
		public bool TryGetObject(string key, out object value)
		{
			return this.data.TryGetValue(key, out value);
		}

		/// <summary>
		/// Gets the value of a key into value, if the key is stored with a value of that type.
		/// value stays unchanged otherwise.
		/// </summary>
		public bool Get<T>(string key, ref T value)
		{
			object stored;
			object converted;
			if(key != null && this.data.TryGetValue(key, out stored) &&
				DataObject.Convert(stored, typeof(T), out converted))
			{
				value = (T)converted;
				return true;
			}
			return false;
		}

		/// <summary>
		/// True if a value of the type is stored under the key.
		/// </summary>
		public bool Contains<T>(string key)
		{
			object stored;
			return key != null && this.data.TryGetValue(key, out stored) && stored is T;
		}

		/// <summary>
		/// True if an array of the type is stored under the key.
		/// </summary>
		public bool ContainsArray<T>(string key)
		{
			object stored;
			return key != null && this.data.TryGetValue(key, out stored) && stored is T[];
		}

		/// <summary>
		/// True if anything is stored under the key.
		/// </summary>
		public bool ContainsKey(string key)
		{
			return key != null && this.data.ContainsKey(key);
		}

		/// <summary>
		/// Removes a key.
		/// </summary>
		public void Remove(string key)
		{
			this.data.Remove(key);
		}

		/// <summary>
		/// Removes all keys.
		/// </summary>
		public void Clear()
		{
			this.data.Clear();
		}

		/// <summary>
		/// Returns the data object stored under the key, or null.
		/// </summary>
		public DataObject GetFile(string key)
		{
			object stored;
			if(key != null && this.data.TryGetValue(key, out stored))
			{
				return stored as DataObject;
			}
			return null;
		}

		/// <summary>
		/// Returns the data object array stored under the key, or null.
		/// </summary>
		public DataObject[] GetFileArray(string key)
		{
			object stored;
			if(key != null && this.data.TryGetValue(key, out stored))
			{
				return stored as DataObject[];
			}
			return null;
		}

		/// <summary>
		/// Returns all entries stored with a value of the type, by key.
		/// </summary>
		public Dictionary<string, T> GetData<T>(Type type)
		{
			Dictionary<string, T> result = new Dictionary<string, T>();
			foreach(KeyValuePair<string, object> pair in this.data)
			{
				if(pair.Value != null && type.IsInstanceOfType(pair.Value) && pair.Value is T)
				{
					result.Add(pair.Key, (T)pair.Value);
				}
			}
			return result;
		}

		/// <summary>
		/// Converts a stored value to the type: the value itself if it is of the type,
		/// numbers and enums between each other, arrays entry by entry.
		/// </summary>
		public static bool Convert(object stored, Type type, out object value)
		{
			value = null;
			if(stored == null)
			{
				if(!type.IsValueType)
				{
					return true;
				}
				return false;
			}
			if(type.IsInstanceOfType(stored))
			{
				value = stored is Array ? ((Array)stored).Clone() : stored;
				return true;
			}
			if(type.IsEnum)
			{
				if(stored is string)
				{
					try
					{
						value = Enum.Parse(type, (string)stored);
						return true;
					}
					catch(ArgumentException)
					{
						return false;
					}
				}
				if(stored is Enum || stored is IConvertible)
				{
					value = Enum.ToObject(type, System.Convert.ToInt64(stored));
					return true;
				}
				return false;
			}
			if(type.IsPrimitive && (stored is Enum || (stored is IConvertible && !(stored is string))))
			{
				try
				{
					value = System.Convert.ChangeType(stored is Enum ? System.Convert.ToInt64(stored) : stored, type);
					return true;
				}
				catch(Exception)
				{
					return false;
				}
			}
			if(type.IsArray && stored is Array)
			{
				Array source = (Array)stored;
				Type elementType = type.GetElementType();
				Array array = Array.CreateInstance(elementType, source.Length);
				for(int i = 0; i < source.Length; i++)
				{
					object entry;
					if(!DataObject.Convert(source.GetValue(i), elementType, out entry))
					{
						return false;
					}
					array.SetValue(entry, i);
				}
				value = array;
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Data object access with an out value.
	/// </summary>
	public static class DataObjectExtensions
	{
		/// <summary>
		/// Gets the value of a key; value is the type's default if it isn't stored.
		/// </summary>
		public static bool Get<T>(this DataObject data, string key, out T value)
		{
			value = default(T);
			return data.Get<T>(key, ref value);
		}
	}
}
