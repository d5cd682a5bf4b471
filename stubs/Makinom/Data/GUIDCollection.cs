// Stand-in for the base framework (VeldaRia.Makinom): a collection of objects by their GUID.
// The GUID is read from and set through the object's public GUID property.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Keeps objects by their GUID, in the order they were added, and creates new unique GUIDs.
	/// </summary>
	public class GUIDCollection<T> where T : class
	{
		protected Dictionary<string, T> lookup = new Dictionary<string, T>();

		protected List<T> list = new List<T>();

		public GUIDCollection()
		{
		}

		/// <summary>
		/// The number of objects.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// The object at an index (in the order they were added).
		/// </summary>
		public T this[int index]
		{
			get { return this.list[index]; }
		}

		/// <summary>
		/// The objects, in the order they were added: the collection's own list (sorting it sorts the collection).
		/// </summary>
		public List<T> Values
		{
			get { return this.list; }
		}

		/// <summary>
		/// The GUID of an object (its public GUID property), or null.
		/// </summary>
		protected static string GetGUID(T item)
		{
			if(item != null)
			{
				PropertyInfo property = item.GetType().GetProperty("GUID", BindingFlags.Public | BindingFlags.Instance);
				if(property != null && property.PropertyType == typeof(string))
				{
					return (string)property.GetValue(item, null);
				}
			}
			return null;
		}

		/// <summary>
		/// Sets the GUID of an object through its public GUID property.
		/// </summary>
		protected static void SetGUID(T item, string guid)
		{
			PropertyInfo property = item.GetType().GetProperty("GUID", BindingFlags.Public | BindingFlags.Instance);
			if(property != null && property.CanWrite)
			{
				property.SetValue(item, guid, null);
			}
		}

		/// <summary>
		/// A new GUID that no object of the collection uses.
		/// </summary>
		public string CreateGUID()
		{
			string guid = Guid.NewGuid().ToString();
			while(this.lookup.ContainsKey(guid))
			{
				guid = Guid.NewGuid().ToString();
			}
			return guid;
		}

		/// <summary>
		/// Adds an object (added again, it moves to the end). An object with an empty GUID, or a GUID
		/// that another object of the collection holds, gets a new GUID through its GUID setter.
		/// </summary>
		public void Add(T item)
		{
			if(item == null)
			{
				return;
			}
			string guid = GUIDCollection<T>.GetGUID(item);
			T old;
			if(guid == "" || (guid != null && this.lookup.TryGetValue(guid, out old) && !object.ReferenceEquals(old, item)))
			{
				GUIDCollection<T>.SetGUID(item, this.CreateGUID());
				guid = GUIDCollection<T>.GetGUID(item);
			}
			if(guid != null && this.lookup.TryGetValue(guid, out old))
			{
				this.list.Remove(old);
			}
			if(guid != null)
			{
				this.lookup[guid] = item;
			}
			this.list.Add(item);
		}

		/// <summary>
		/// Adds an object if it isn't in the collection.
		/// </summary>
		public void AddIfNotYetAdded(T item)
		{
			if(item != null && !this.Contains(item))
			{
				this.Add(item);
			}
		}

		/// <summary>
		/// Adds the objects.
		/// </summary>
		public void AddRange(IEnumerable<T> items)
		{
			if(items != null)
			{
				foreach(T item in items)
				{
					this.Add(item);
				}
			}
		}

		/// <summary>
		/// Removes an object.
		/// </summary>
		public void Remove(T item)
		{
			if(item != null && this.list.Remove(item))
			{
				string guid = GUIDCollection<T>.GetGUID(item);
				T stored;
				if(guid != null && this.lookup.TryGetValue(guid, out stored) && object.ReferenceEquals(stored, item))
				{
					this.lookup.Remove(guid);
				}
			}
		}

		/// <summary>
		/// True if the object is in the collection.
		/// </summary>
		public bool Contains(T item)
		{
			return item != null && this.list.Contains(item);
		}

		/// <summary>
		/// The object with the GUID, or null.
		/// </summary>
		public T Get(string guid)
		{
			T item;
			return guid != null && this.lookup.TryGetValue(guid, out item) ? item : null;
		}

		/// <summary>
		/// Finds an object under its new GUID after its GUID changed.
		/// </summary>
		public void GUIDChanged(T item, string oldGUID)
		{
			T stored;
			if(oldGUID != null && this.lookup.TryGetValue(oldGUID, out stored) && object.ReferenceEquals(stored, item))
			{
				this.lookup.Remove(oldGUID);
			}
			string guid = GUIDCollection<T>.GetGUID(item);
			if(guid != null && this.list.Contains(item))
			{
				this.lookup[guid] = item;
			}
		}

		/// <summary>
		/// Removes all objects.
		/// </summary>
		public void Clear()
		{
			this.lookup.Clear();
			this.list.Clear();
		}
	}
}
