// Stand-in for the base framework (VeldaRia.Makinom): selected data, lists of objects kept per key
// (e.g. the action or the combatants a schematic works with), and the settings that read and change them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Where selected data is taken from: the main origin is the global selected data
	/// (Maki.Game.SelectedData), the others are the call's selected data.
	/// </summary>
	public enum SelectedDataOriginType
	{
		Default,
		Main,
		SelectedData,
		OriginWriteable,
		FormulaCall
	}

	/// <summary>
	/// Keeps lists of selected objects per key.
	/// </summary>
	public partial class SelectedDataHandler
	{
		protected Dictionary<string, List<object>> data = new Dictionary<string, List<object>>();

		public SelectedDataHandler()
		{
		}

		/// <summary>
		/// Creates a handler with a copy of the other handler's data.
		/// </summary>
		public SelectedDataHandler(SelectedDataHandler other)
		{
			if(other != null)
			{
				foreach(KeyValuePair<string, List<object>> pair in other.data)
				{
					this.data.Add(pair.Key, new List<object>(pair.Value));
				}
			}
		}

		/// <summary>
		/// The used keys.
		/// </summary>
		public ICollection<string> Keys
		{
			get { return this.data.Keys; }
		}

		/// <summary>
		/// True if no data is kept.
		/// </summary>
		public virtual bool IsEmpty
		{
			get { return this.data.Count == 0; }
		}

		/// <summary>
		/// True if data is kept under the key.
		/// </summary>
		public virtual bool Contains(string key)
		{
			List<object> list;
			return key != null && this.data.TryGetValue(key, out list) && list.Count > 0;
		}

		/// <summary>
		/// The data of a key (an empty list if there is none).
		/// </summary>
		public virtual List<object> Get(string key)
		{
			List<object> list;
			if(key != null && this.data.TryGetValue(key, out list))
			{
				return new List<object>(list);
			}
			return new List<object>();
		}

		/// <summary>
		/// Adds the data of a key to the list.
		/// </summary>
		public virtual void Get(string key, ref List<object> list)
		{
			if(list == null)
			{
				list = new List<object>();
			}
			List<object> stored;
			if(key != null && this.data.TryGetValue(key, out stored))
			{
				list.AddRange(stored);
			}
		}

		/// <summary>
		/// The first object of a key, or null.
		/// </summary>
		public virtual object GetFirst(string key)
		{
			List<object> list;
			if(key != null && this.data.TryGetValue(key, out list) && list.Count > 0)
			{
				return list[0];
			}
			return null;
		}

		/// <summary>
		/// Changes the data of a key: add, remove, set (replace) or clear.
		/// A list or array value changes the data by each of its entries.
		/// </summary>
		public virtual void Change(string key, object value, ListChangeType type)
		{
			if(key == null)
			{
				return;
			}
			if(type == ListChangeType.Clear)
			{
				this.data.Remove(key);
				return;
			}
			List<object> values = SelectedDataHandler.ToList(value);
			List<object> list;
			if(!this.data.TryGetValue(key, out list))
			{
				list = new List<object>();
			}
			if(type == ListChangeType.Set)
			{
				list = values;
			}
			else if(type == ListChangeType.Add)
			{
				for(int i = 0; i < values.Count; i++)
				{
					if(!list.Contains(values[i]))
					{
						list.Add(values[i]);
					}
				}
			}
			else if(type == ListChangeType.Remove)
			{
				for(int i = 0; i < values.Count; i++)
				{
					list.Remove(values[i]);
				}
			}
			if(list.Count > 0)
			{
				this.data[key] = list;
			}
			else
			{
				this.data.Remove(key);
			}
		}

		/// <summary>
		/// Removes all data.
		/// </summary>
		public virtual void Clear()
		{
			this.data.Clear();
		}

		/// <summary>
		/// A new handler with the same data.
		/// </summary>
		public virtual SelectedDataHandler GetCopy()
		{
			SelectedDataHandler copy = new SelectedDataHandler();
			foreach(KeyValuePair<string, List<object>> pair in this.data)
			{
				copy.data.Add(pair.Key, new List<object>(pair.Value));
			}
			return copy;
		}

		/// <summary>
		/// The handler of an origin: the global selected data (Maki.Game.SelectedData) for the main
		/// origin, else the call's selected data.
		/// </summary>
		public static SelectedDataHandler GetHandler(SelectedDataOriginType origin, IDataCall call)
		{
			if(origin == SelectedDataOriginType.Main)
			{
				return Maki.Game.SelectedData;
			}
			return call != null ? call.SelectedData : null;
		}

		/// <summary>
		/// The entries of a value: a list's or array's entries, a single object, nothing for null.
		/// </summary>
		public static List<object> ToList(object value)
		{
			List<object> list = new List<object>();
			if(value is IList && !(value is string))
			{
				foreach(object entry in (IList)value)
				{
					if(entry != null)
					{
						list.Add(entry);
					}
				}
			}
			else if(value != null)
			{
				list.Add(value);
			}
			return list;
		}
	}

	/// <summary>
	/// Reads selected data by key from the call's selected data.
	/// </summary>
	public partial class SelectedData<T> : BaseData
	{
		[EditorHelp("Origin", "Select where the selected data comes from.", "")]
		public SelectedDataOriginType origin = SelectedDataOriginType.Default;

		[EditorHelp("Selected Data Key", "The key the selected data is stored in.", "")]
		public StringValue<T> key = new StringValue<T>();

		public SelectedData()
		{
		}

		public SelectedData(string key)
		{
			this.key = new StringValue<T>(key);
		}

		public SelectedData(string key, SelectedDataOriginType origin)
		{
			this.key = new StringValue<T>(key);
			this.origin = origin;
		}

		/// <summary>
		/// The selected data handlers of the call.
		/// </summary>
		public virtual List<SelectedDataHandler> GetHandlers(IDataCall call)
		{
			List<SelectedDataHandler> handlers = new List<SelectedDataHandler>();
			SelectedDataHandler handler = SelectedDataHandler.GetHandler(this.origin, call);
			if(handler != null)
			{
				handlers.Add(handler);
			}
			return handlers;
		}

		/// <summary>
		/// All objects stored under the key.
		/// </summary>
		public virtual List<object> GetData(IDataCall call)
		{
			List<object> list = new List<object>();
			string usedKey = this.key.GetValue(call);
			List<SelectedDataHandler> handlers = this.GetHandlers(call);
			for(int i = 0; i < handlers.Count; i++)
			{
				list.AddRange(handlers[i].Get(usedKey));
			}
			return list;
		}

		/// <summary>
		/// The stored objects, converted by the get function.
		/// </summary>
		public virtual List<V> GetSelectedData<V>(IDataCall call, Func<List<object>, List<V>> get)
		{
			List<V> list = get(this.GetData(call));
			return list != null ? list : new List<V>();
		}

		/// <summary>
		/// Adds the stored objects, converted by the get function, to the list.
		/// </summary>
		public virtual void GetSelectedData<V>(ref List<V> list, IDataCall call, Func<List<object>, List<V>> get)
		{
			if(list == null)
			{
				list = new List<V>();
			}
			List<V> found = get(this.GetData(call));
			if(found != null)
			{
				list.AddRange(found);
			}
		}

		/// <summary>
		/// The first stored object, or null.
		/// </summary>
		public virtual object GetSelectedDataSingle(IDataCall call)
		{
			List<object> list = this.GetData(call);
			return list.Count > 0 ? list[0] : null;
		}

		/// <summary>
		/// A single stored object, found by the get function.
		/// </summary>
		public virtual V GetSelectedDataSingle<V>(IDataCall call, Func<List<object>, V> get)
		{
			return get(this.GetData(call));
		}

		public override string ToString()
		{
			return this.key.ToString();
		}
	}

	/// <summary>
	/// Changes selected data under a key.
	/// </summary>
	public partial class SelectedDataChange<T> : BaseData
	{
		[EditorHelp("Origin", "Select where the selected data is changed.", "")]
		public SelectedDataOriginType origin = SelectedDataOriginType.Default;

		[EditorHelp("Selected Data Key", "The key the selected data is stored in.", "")]
		public StringValue<T> key = new StringValue<T>();

		[EditorHelp("Change Type", "Select how the selected data will be changed:\n- Add: Adds the data.\n- Remove: Removes the data.\n- Set: Replaces the data.\n- Clear: Removes all data of the key.", "")]
		public ListChangeType changeType = ListChangeType.Set;

		public SelectedDataChange()
		{
		}

		public SelectedDataChange(string key)
		{
			this.key = new StringValue<T>(key);
		}

		public SelectedDataChange(string key, SelectedDataOriginType origin)
		{
			this.key = new StringValue<T>(key);
			this.origin = origin;
		}

		/// <summary>
		/// True if the change clears the key.
		/// </summary>
		public virtual bool IsClear
		{
			get { return this.changeType == ListChangeType.Clear; }
		}

		/// <summary>
		/// Changes the call's selected data under the key with the value (a single object or a list).
		/// With preventChange, nothing is changed when there is no value and the change isn't a clear.
		/// </summary>
		public virtual void Change(object value, IDataCall call, bool preventChange = false)
		{
			SelectedDataHandler handler = SelectedDataHandler.GetHandler(this.origin, call);
			if(handler == null || (preventChange && value == null && !this.IsClear))
			{
				return;
			}
			handler.Change(this.key.GetValue(call), value, this.changeType);
		}

		public override string ToString()
		{
			return this.changeType + " " + this.key.ToString();
		}
	}

	/// <summary>
	/// A dialogue to select selected data; keeps its state and callbacks, the UI shows nothing here.
	/// </summary>
	public class SelectedDataControl<T> : BaseData
	{
		[EditorHelp("Selected Data Key", "The key of the selected data that can be chosen.", "")]
		public StringValue<T> key = new StringValue<T>();

		[EditorHelp("Allow Cancel", "The dialogue can be canceled.", "")]
		public bool allowCancel = false;

		protected IDataCall call;

		protected Notify cancelCallback;

		protected Notify acceptCallback;

		protected bool isOpen = false;

		public SelectedDataControl()
		{
		}

		/// <summary>
		/// True while the dialogue is shown.
		/// </summary>
		public virtual bool IsOpen
		{
			get { return this.isOpen; }
		}

		/// <summary>
		/// Shows the dialogue for the call's selected data.
		/// </summary>
		public virtual void Show(IDataCall call, Notify cancel, Notify accept)
		{
			this.call = call;
			this.cancelCallback = cancel;
			this.acceptCallback = accept;
			this.isOpen = true;
		}

		/// <summary>
		/// Accepts the selection: the chosen object becomes the only data of the key.
		/// </summary>
		public virtual void Accept(object selected)
		{
			if(this.isOpen)
			{
				if(this.call != null && this.call.SelectedData != null)
				{
					this.call.SelectedData.Change(this.key.GetValue(this.call), selected, ListChangeType.Set);
				}
				Notify callback = this.acceptCallback;
				this.Close();
				if(callback != null)
				{
					callback();
				}
			}
		}

		/// <summary>
		/// Cancels the dialogue, if canceling is allowed.
		/// </summary>
		public virtual void Cancel()
		{
			if(this.isOpen && this.allowCancel)
			{
				Notify callback = this.cancelCallback;
				this.Close();
				if(callback != null)
				{
					callback();
				}
			}
		}

		/// <summary>
		/// Closes the dialogue without calling back.
		/// </summary>
		public virtual void Close()
		{
			this.isOpen = false;
			this.call = null;
			this.cancelCallback = null;
			this.acceptCallback = null;
		}

		public override string ToString()
		{
			return this.key.ToString();
		}
	}
}
