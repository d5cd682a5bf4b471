// Stand-in for the base framework (VeldaRia.Makinom): the variable handler that keeps typed variables
// (string, bool, int, float, Vector3 and lists of them) under keys and notifies changes.
using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A variable of a handler changed.
	/// </summary>
	public delegate void NotifyVariableChanged(VariableHandler handler, string key);

	/// <summary>
	/// An entry of a list variable of a handler changed.
	/// </summary>
	public delegate void NotifyVariableListChanged(VariableHandler handler, string key, int index);

	/// <summary>
	/// Keeps variables by type and key.
	/// </summary>
	public partial class VariableHandler : ISaveData
	{
		protected Dictionary<string, string> stringVariables = new Dictionary<string, string>();

		protected Dictionary<string, bool> boolVariables = new Dictionary<string, bool>();

		protected Dictionary<string, int> intVariables = new Dictionary<string, int>();

		protected Dictionary<string, float> floatVariables = new Dictionary<string, float>();

		protected Dictionary<string, List<string>> stringLists = new Dictionary<string, List<string>>();

		protected Dictionary<string, List<bool>> boolLists = new Dictionary<string, List<bool>>();

		protected Dictionary<string, List<int>> intLists = new Dictionary<string, List<int>>();

		protected Dictionary<string, List<float>> floatLists = new Dictionary<string, List<float>>();

		protected bool hasChanges = false;

		/// <summary>
		/// Fired after any variable changed.
		/// </summary>
		public event Notify Changed;

		public event NotifyVariableChanged StringChanged;

		public event NotifyVariableChanged BoolChanged;

		public event NotifyVariableChanged IntChanged;

		public event NotifyVariableChanged FloatChanged;

		public event NotifyVariableListChanged StringListChanged;

		public event NotifyVariableListChanged BoolListChanged;

		public event NotifyVariableListChanged IntListChanged;

		public event NotifyVariableListChanged FloatListChanged;

		protected bool isGlobal = false;

		public VariableHandler()
		{
		}

		/// <summary>
		/// Creates a handler, marked as global variables or not.
		/// </summary>
		public VariableHandler(bool isGlobal)
		{
			this.isGlobal = isGlobal;
		}

		/// <summary>
		/// True if the handler holds global variables.
		/// </summary>
		public virtual bool IsGlobal
		{
			get { return this.isGlobal; }
		}

		/// <summary>
		/// Creates a handler holding a copy of the other handler's variables.
		/// </summary>
		public VariableHandler(VariableHandler other)
		{
			if(other != null)
			{
				this.LoadGame(other.SaveGame());
			}
		}

		/// <summary>
		/// True if no variable is set.
		/// </summary>
		public virtual bool IsEmpty
		{
			get
			{
				return this.stringVariables.Count == 0 && this.boolVariables.Count == 0 &&
					this.intVariables.Count == 0 && this.floatVariables.Count == 0 &&
					this.stringLists.Count == 0 && this.boolLists.Count == 0 &&
					this.intLists.Count == 0 && this.floatLists.Count == 0 &&
					this.IsVector3Empty;
			}
		}

		/// <summary>
		/// True if a variable was changed since the flag was last reset.
		/// </summary>
		public virtual bool HasChanges
		{
			get { return this.hasChanges; }
			set { this.hasChanges = value; }
		}

		/// <summary>
		/// Marks a change and fires the general change notify.
		/// </summary>
		protected virtual void FireChanged()
		{
			this.hasChanges = true;
			if(this.Changed != null)
			{
				this.Changed();
			}
		}

		protected virtual void FireChanged(NotifyVariableChanged typed, string key)
		{
			if(typed != null)
			{
				typed(this, key);
			}
			this.FireChanged();
		}

		protected virtual void FireListChanged(NotifyVariableListChanged typed, string key, int index)
		{
			if(typed != null)
			{
				typed(this, key, index);
			}
			this.FireChanged();
		}


		/*
		============================================================================
		Single values
		============================================================================
		*/
		public virtual void Set(string key, string value)
		{
			this.stringVariables[key] = value;
			this.FireChanged(this.StringChanged, key);
		}

		public virtual void Set(string key, bool value)
		{
			this.boolVariables[key] = value;
			this.FireChanged(this.BoolChanged, key);
		}

		public virtual void Set(string key, int value)
		{
			this.intVariables[key] = value;
			this.FireChanged(this.IntChanged, key);
		}

		public virtual void Set(string key, float value)
		{
			this.floatVariables[key] = value;
			this.FireChanged(this.FloatChanged, key);
		}

		/// <summary>
		/// The string variable, or "" if it isn't set.
		/// </summary>
		public virtual string GetString(string key)
		{
			string value;
			return key != null && this.stringVariables.TryGetValue(key, out value) ? value : "";
		}

		/// <summary>
		/// The bool variable, or false if it isn't set.
		/// </summary>
		public virtual bool GetBool(string key)
		{
			bool value;
			return key != null && this.boolVariables.TryGetValue(key, out value) && value;
		}

		/// <summary>
		/// The int variable, or 0 if it isn't set.
		/// </summary>
		public virtual int GetInt(string key)
		{
			int value;
			return key != null && this.intVariables.TryGetValue(key, out value) ? value : 0;
		}

		/// <summary>
		/// The float variable, or 0 if it isn't set.
		/// </summary>
		public virtual float GetFloat(string key)
		{
			float value;
			return key != null && this.floatVariables.TryGetValue(key, out value) ? value : 0;
		}

		public virtual bool ContainsString(string key)
		{
			return key != null && this.stringVariables.ContainsKey(key);
		}

		public virtual bool ContainsBool(string key)
		{
			return key != null && this.boolVariables.ContainsKey(key);
		}

		public virtual bool ContainsInt(string key)
		{
			return key != null && this.intVariables.ContainsKey(key);
		}

		public virtual bool ContainsFloat(string key)
		{
			return key != null && this.floatVariables.ContainsKey(key);
		}

		/// <summary>
		/// Checks an int variable against the check values.
		/// </summary>
		public virtual bool CheckInt(string key, int value, int value2, ValueCheckType type)
		{
			return BaseValueCheck.Check(type, this.GetInt(key), value, value2);
		}

		/// <summary>
		/// Checks a float variable against the check values.
		/// </summary>
		public virtual bool CheckFloat(string key, float value, float value2, ValueCheckType type)
		{
			return BaseValueCheck.Check(type, this.GetFloat(key), value, value2);
		}

		/// <summary>
		/// Checks a bool variable.
		/// </summary>
		public virtual bool CheckBool(string key, bool value)
		{
			return this.GetBool(key) == value;
		}

		/// <summary>
		/// Checks a string variable.
		/// </summary>
		public virtual bool CheckString(string key, string value, StringValueCheck check)
		{
			string stored = this.GetString(key);
			switch(check)
			{
				case StringValueCheck.IsEqual: return stored == value;
				case StringValueCheck.NotEqual: return stored != value;
				case StringValueCheck.Contains: return value != null && stored.Contains(value);
				case StringValueCheck.NotContains: return value == null || !stored.Contains(value);
				case StringValueCheck.StartsWith: return value != null && stored.StartsWith(value, StringComparison.Ordinal);
				case StringValueCheck.EndsWith: return value != null && stored.EndsWith(value, StringComparison.Ordinal);
			}
			return false;
		}


		/*
		============================================================================
		Lists
		============================================================================
		*/
		protected static List<T> GetList<T>(Dictionary<string, List<T>> lists, string key, bool create)
		{
			List<T> list;
			if(!lists.TryGetValue(key, out list) && create)
			{
				list = new List<T>();
				lists.Add(key, list);
			}
			return list;
		}

		public virtual List<string> GetStringList(string key)
		{
			return VariableHandler.GetList(this.stringLists, key, true);
		}

		public virtual List<bool> GetBoolList(string key)
		{
			return VariableHandler.GetList(this.boolLists, key, true);
		}

		public virtual List<int> GetIntList(string key)
		{
			return VariableHandler.GetList(this.intLists, key, true);
		}

		public virtual List<float> GetFloatList(string key)
		{
			return VariableHandler.GetList(this.floatLists, key, true);
		}

		public virtual void AddToList(string key, string value)
		{
			List<string> list = this.GetStringList(key);
			list.Add(value);
			this.FireListChanged(this.StringListChanged, key, list.Count - 1);
		}

		public virtual void AddToList(string key, bool value)
		{
			List<bool> list = this.GetBoolList(key);
			list.Add(value);
			this.FireListChanged(this.BoolListChanged, key, list.Count - 1);
		}

		public virtual void AddToList(string key, int value)
		{
			List<int> list = this.GetIntList(key);
			list.Add(value);
			this.FireListChanged(this.IntListChanged, key, list.Count - 1);
		}

		public virtual void AddToList(string key, float value)
		{
			List<float> list = this.GetFloatList(key);
			list.Add(value);
			this.FireListChanged(this.FloatListChanged, key, list.Count - 1);
		}


		/*
		============================================================================
		Remove
		============================================================================
		*/
		/// <summary>
		/// Removes a variable of the type (all types with VariableRemoveType.All).
		/// </summary>
		public virtual void Remove(string key, VariableRemoveType type)
		{
			if(type == VariableRemoveType.All || type == VariableRemoveType.String)
			{
				this.stringVariables.Remove(key);
				this.stringLists.Remove(key);
			}
			if(type == VariableRemoveType.All || type == VariableRemoveType.Bool)
			{
				this.boolVariables.Remove(key);
				this.boolLists.Remove(key);
			}
			if(type == VariableRemoveType.All || type == VariableRemoveType.Int)
			{
				this.intVariables.Remove(key);
				this.intLists.Remove(key);
			}
			if(type == VariableRemoveType.All || type == VariableRemoveType.Float)
			{
				this.floatVariables.Remove(key);
				this.floatLists.Remove(key);
			}
			if(type == VariableRemoveType.All || type == VariableRemoveType.Vector3)
			{
				this.RemoveVector3(key);
			}
			this.FireChanged();
		}

		/// <summary>
		/// Removes all variables.
		/// </summary>
		public virtual void Clear()
		{
			this.stringVariables.Clear();
			this.boolVariables.Clear();
			this.intVariables.Clear();
			this.floatVariables.Clear();
			this.stringLists.Clear();
			this.boolLists.Clear();
			this.intLists.Clear();
			this.floatLists.Clear();
			this.ClearVector3();
			this.FireChanged();
		}


		/*
		============================================================================
		Compare, copy, save
		============================================================================
		*/
		/// <summary>
		/// True if both handlers hold the same variables.
		/// </summary>
		public virtual bool IsEqual(VariableHandler other)
		{
			if(other == null)
			{
				return false;
			}
			return VariableHandler.SameEntries(this.stringVariables, other.stringVariables) &&
				VariableHandler.SameEntries(this.boolVariables, other.boolVariables) &&
				VariableHandler.SameEntries(this.intVariables, other.intVariables) &&
				VariableHandler.SameEntries(this.floatVariables, other.floatVariables) &&
				VariableHandler.SameLists(this.stringLists, other.stringLists) &&
				VariableHandler.SameLists(this.boolLists, other.boolLists) &&
				VariableHandler.SameLists(this.intLists, other.intLists) &&
				VariableHandler.SameLists(this.floatLists, other.floatLists) &&
				this.IsVector3Equal(other);
		}

		protected static bool SameEntries<T>(Dictionary<string, T> a, Dictionary<string, T> b)
		{
			if(a.Count != b.Count)
			{
				return false;
			}
			foreach(KeyValuePair<string, T> pair in a)
			{
				T value;
				if(!b.TryGetValue(pair.Key, out value) || !EqualityComparer<T>.Default.Equals(pair.Value, value))
				{
					return false;
				}
			}
			return true;
		}

		protected static bool SameLists<T>(Dictionary<string, List<T>> a, Dictionary<string, List<T>> b)
		{
			if(a.Count != b.Count)
			{
				return false;
			}
			foreach(KeyValuePair<string, List<T>> pair in a)
			{
				List<T> list;
				if(!b.TryGetValue(pair.Key, out list) || list.Count != pair.Value.Count)
				{
					return false;
				}
				for(int i = 0; i < list.Count; i++)
				{
					if(!EqualityComparer<T>.Default.Equals(pair.Value[i], list[i]))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the data of the variables, to load them into another handler.
		/// </summary>
		public virtual DataObject GetCopyData()
		{
			return this.SaveGame();
		}

		/// <summary>
		/// Stores the variables by type.
		/// </summary>
		public virtual DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("string", VariableHandler.SaveEntries(this.stringVariables));
			data.Set("bool", VariableHandler.SaveEntries(this.boolVariables));
			data.Set("int", VariableHandler.SaveEntries(this.intVariables));
			data.Set("float", VariableHandler.SaveEntries(this.floatVariables));
			data.Set("stringList", VariableHandler.SaveLists(this.stringLists));
			data.Set("boolList", VariableHandler.SaveLists(this.boolLists));
			data.Set("intList", VariableHandler.SaveLists(this.intLists));
			data.Set("floatList", VariableHandler.SaveLists(this.floatLists));
			this.SaveVector3(data);
			return data;
		}

		/// <summary>
		/// Replaces the variables with the saved ones.
		/// </summary>
		public virtual void LoadGame(DataObject data)
		{
			this.stringVariables.Clear();
			this.boolVariables.Clear();
			this.intVariables.Clear();
			this.floatVariables.Clear();
			this.stringLists.Clear();
			this.boolLists.Clear();
			this.intLists.Clear();
			this.floatLists.Clear();
			this.ClearVector3();
			if(data != null)
			{
				VariableHandler.LoadEntries(data.GetFile("string"), this.stringVariables);
				VariableHandler.LoadEntries(data.GetFile("bool"), this.boolVariables);
				VariableHandler.LoadEntries(data.GetFile("int"), this.intVariables);
				VariableHandler.LoadEntries(data.GetFile("float"), this.floatVariables);
				VariableHandler.LoadLists(data.GetFile("stringList"), this.stringLists);
				VariableHandler.LoadLists(data.GetFile("boolList"), this.boolLists);
				VariableHandler.LoadLists(data.GetFile("intList"), this.intLists);
				VariableHandler.LoadLists(data.GetFile("floatList"), this.floatLists);
				this.LoadVector3(data);
			}
			this.FireChanged();
		}

		protected static DataObject SaveEntries<T>(Dictionary<string, T> entries)
		{
			DataObject data = new DataObject();
			foreach(KeyValuePair<string, T> pair in entries)
			{
				data.Set(pair.Key, pair.Value);
			}
			return data;
		}

		protected static DataObject SaveLists<T>(Dictionary<string, List<T>> lists)
		{
			DataObject data = new DataObject();
			foreach(KeyValuePair<string, List<T>> pair in lists)
			{
				data.Set(pair.Key, pair.Value.ToArray());
			}
			return data;
		}

		protected static void LoadEntries<T>(DataObject data, Dictionary<string, T> entries)
		{
			if(data != null)
			{
				foreach(string key in data.Keys)
				{
					T value = default(T);
					if(data.Get(key, ref value))
					{
						entries[key] = value;
					}
				}
			}
		}

		protected static void LoadLists<T>(DataObject data, Dictionary<string, List<T>> lists)
		{
			if(data != null)
			{
				foreach(string key in data.Keys)
				{
					T[] value = null;
					if(data.Get(key, ref value) && value != null)
					{
						lists[key] = new List<T>(value);
					}
				}
			}
		}
	}
}
