// Stand-in for the base framework (VeldaRia.Makinom): variable origins (where variables are taken from),
// conditions on variables, variable changes, variable sources and sorting by variables.
using System;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Something that holds variables (e.g. an item or a combatant).
	/// </summary>
	public interface IVariableSource
	{
		bool HasVariables { get; }

		VariableHandler Variables { get; }
	}

	/// <summary>
	/// Where variables are taken from.
	/// </summary>
	public enum VariableOriginType
	{
		Local,
		Global,
		Selected
	}

	/// <summary>
	/// Change of a string.
	/// </summary>
	public enum StringOperator
	{
		Set,
		Add
	}

	/// <summary>
	/// Variable helpers.
	/// </summary>
	public static class VariableTool
	{
		/// <summary>
		/// The variables of a source, or null if it has none.
		/// </summary>
		public static VariableHandler GetHandler(IVariableSource source)
		{
			return source != null && source.HasVariables ? source.Variables : null;
		}
	}

	/// <summary>
	/// Selects the variable handlers used: the call's local variables, the global variables or the
	/// variables of selected data (variable sources stored under a key).
	/// </summary>
	public class VariableOrigin<T> : BaseData
	{
		[EditorHelp("Variable Origin", "Select where the variables come from:\n- Local: The local variables of the call.\n- Global: The global variables (Maki.Game.Variables).\n- Selected: The variables of the selected data.", "")]
		public VariableOriginType origin = VariableOriginType.Global;

		[EditorHelp("Selected Data Key", "The key of the selected data holding the variables.", "")]
		[EditorCondition("origin", VariableOriginType.Selected)]
		[EditorEndCondition]
		public StringValue<T> selectedKey = new StringValue<T>();

		public VariableOrigin()
		{
		}

		/// <summary>
		/// The variable handlers of the origin.
		/// </summary>
		public virtual List<VariableHandler> GetHandlers(IDataCall call)
		{
			List<VariableHandler> list = new List<VariableHandler>();
			if(this.origin == VariableOriginType.Global)
			{
				list.Add(Maki.Game.Variables);
			}
			else if(this.origin == VariableOriginType.Local)
			{
				if(call != null && call.Variables != null)
				{
					list.Add(call.Variables);
				}
			}
			else if(call != null && call.SelectedData != null)
			{
				List<object> data = call.SelectedData.Get(this.selectedKey.GetValue(call));
				for(int i = 0; i < data.Count; i++)
				{
					VariableHandler handler = data[i] as VariableHandler;
					if(handler == null)
					{
						handler = VariableTool.GetHandler(data[i] as IVariableSource);
					}
					if(handler != null && !list.Contains(handler))
					{
						list.Add(handler);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// The first variable handler of the origin, or null.
		/// </summary>
		public virtual VariableHandler GetFirstHandler(IDataCall call)
		{
			List<VariableHandler> list = this.GetHandlers(call);
			return list.Count > 0 ? list[0] : null;
		}

		public override string ToString()
		{
			return this.origin == VariableOriginType.Selected ?
				this.origin + "(" + this.selectedKey + ")" : this.origin.ToString();
		}
	}

	/// <summary>
	/// A single variable check.
	/// </summary>
	public class VariableCheck<T> : BaseData
	{
		public VariableOrigin<T> origin = new VariableOrigin<T>();

		[EditorHelp("Variable Key", "The key of the checked variable.", "")]
		public StringValue<T> key = new StringValue<T>();

		[EditorHelp("Variable Type", "The type of the checked variable.", "")]
		public VariableType type = VariableType.Bool;

		[EditorHelp("Bool Value", "The value the bool variable must have.", "")]
		public bool boolValue = true;

		[EditorHelp("String Value", "The value the string variable is checked with.", "")]
		public StringValue<T> stringValue = new StringValue<T>();

		public StringValueCheck stringCheck = StringValueCheck.IsEqual;

		[EditorHelp("Check", "The check of the number variable (of a vector's length).", "")]
		public ValueCheck<T> valueCheck = new ValueCheck<T>();

		public VariableCheck()
		{
		}

		/// <summary>
		/// True if the variable passes the check in every handler of the origin.
		/// </summary>
		public virtual bool Check(IDataCall call)
		{
			List<VariableHandler> handlers = this.origin.GetHandlers(call);
			string usedKey = this.key.GetValue(call);
			if(handlers.Count == 0)
			{
				return false;
			}
			for(int i = 0; i < handlers.Count; i++)
			{
				bool valid;
				if(this.type == VariableType.Bool)
				{
					valid = handlers[i].GetBool(usedKey) == this.boolValue;
				}
				else if(this.type == VariableType.String)
				{
					valid = handlers[i].CheckString(usedKey, this.stringValue.GetValue(call), this.stringCheck);
				}
				else if(this.type == VariableType.Int)
				{
					valid = this.valueCheck.Check(handlers[i].GetInt(usedKey), call);
				}
				else if(this.type == VariableType.Float)
				{
					valid = this.valueCheck.Check(handlers[i].GetFloat(usedKey), call);
				}
				else
				{
					// vectors are checked by their length
					valid = this.valueCheck.Check(handlers[i].GetVector3(usedKey).magnitude, call);
				}
				if(!valid)
				{
					return false;
				}
			}
			return true;
		}

		public override string ToString()
		{
			return this.origin + " " + this.key + " (" + this.type + ")";
		}
	}

	/// <summary>
	/// Conditions on variables: all or one of the checks must be valid.
	/// </summary>
	public class VariableCondition<T> : BaseData
	{
		[EditorHelp("Needed", "Either all or only one of the variable checks must be valid.", "")]
		public Needed needed = Needed.All;

		[EditorArray("Add Variable Check", "Adds a variable check.", "", "Remove", "Removes this variable check.", "")]
		public VariableCheck<T>[] check = new VariableCheck<T>[0];

		public VariableCondition()
		{
		}

		/// <summary>
		/// True if there are checks.
		/// </summary>
		public virtual bool Has
		{
			get { return this.check != null && this.check.Length > 0; }
		}

		/// <summary>
		/// Checks the variables (valid without checks).
		/// </summary>
		public virtual bool CheckVariables(IDataCall call)
		{
			if(!this.Has)
			{
				return true;
			}
			for(int i = 0; i < this.check.Length; i++)
			{
				bool valid = this.check[i].Check(call);
				if(valid && this.needed == Needed.One)
				{
					return true;
				}
				else if(!valid && this.needed == Needed.All)
				{
					return false;
				}
			}
			return this.needed == Needed.All;
		}
	}

	/// <summary>
	/// A variable key with its origin; changes variables of the origin's handlers.
	/// </summary>
	public partial class VariableSet<T> : VariableOrigin<T>
	{
		[EditorHelp("Variable Key", "The key of the variable.", "")]
		public StringValue<T> key = new StringValue<T>();

		public VariableSet()
		{
		}

		public virtual void ChangeString(IDataCall call, VariableHandler handler, string key, string value, StringOperator op, string separator)
		{
			if(handler != null)
			{
				handler.Set(key, op == StringOperator.Add ?
					handler.GetString(key) + separator + value : value);
			}
		}

		public virtual void ChangeInt(IDataCall call, VariableHandler handler, string key, int value, FloatOperator op)
		{
			if(handler != null)
			{
				handler.Set(key, (int)op.Use((float)handler.GetInt(key), value));
			}
		}

		public virtual void ChangeFloat(IDataCall call, VariableHandler handler, string key, float value, FloatOperator op)
		{
			if(handler != null)
			{
				handler.Set(key, op.Use(handler.GetFloat(key), value));
			}
		}

		public virtual void ChangeBool(IDataCall call, VariableHandler handler, string key, bool value)
		{
			if(handler != null)
			{
				handler.Set(key, value);
			}
		}

		public override string ToString()
		{
			return base.ToString() + " " + this.key;
		}
	}

	/// <summary>
	/// A variable change: sets a variable of the origin's handlers to a value.
	/// </summary>
	public class VariableChange<T> : BaseData
	{
		public VariableOrigin<T> origin = new VariableOrigin<T>();

		[EditorHelp("Variable Key", "The key of the variable.", "")]
		public StringValue<T> key = new StringValue<T>();

		[EditorHelp("Variable Type", "The type of the changed variable.", "")]
		public VariableType type = VariableType.Bool;

		public bool boolValue = true;

		public StringValue<T> stringValue = new StringValue<T>();

		public FloatValue<T> floatValue = new FloatValue<T>();

		public FloatOperator floatOperator = FloatOperator.Set;

		public VariableChange()
		{
		}

		/// <summary>
		/// Changes the variable in the origin's handlers.
		/// </summary>
		public virtual void Change(IDataCall call)
		{
			List<VariableHandler> handlers = this.origin.GetHandlers(call);
			string usedKey = this.key.GetValue(call);
			for(int i = 0; i < handlers.Count; i++)
			{
				if(this.type == VariableType.Bool)
				{
					handlers[i].Set(usedKey, this.boolValue);
				}
				else if(this.type == VariableType.String)
				{
					handlers[i].Set(usedKey, this.stringValue.GetValue(call));
				}
				else if(this.type == VariableType.Int)
				{
					handlers[i].Set(usedKey, (int)this.floatOperator.Use((float)handlers[i].GetInt(usedKey), this.floatValue.GetValue(call)));
				}
				else if(this.type == VariableType.Float)
				{
					handlers[i].Set(usedKey, this.floatOperator.Use(handlers[i].GetFloat(usedKey), this.floatValue.GetValue(call)));
				}
			}
		}
	}

	/// <summary>
	/// A list of variable changes.
	/// </summary>
	public class VariableSetter<T> : BaseData
	{
		[EditorArray("Add Variable Change", "Adds a variable change.", "", "Remove", "Removes this variable change.", "")]
		public VariableChange<T>[] change = new VariableChange<T>[0];

		public VariableSetter()
		{
		}

		/// <summary>
		/// True if there are changes.
		/// </summary>
		public virtual bool HasChanges
		{
			get { return this.change != null && this.change.Length > 0; }
		}

		/// <summary>
		/// Makes the changes.
		/// </summary>
		public virtual void SetVariables(IDataCall call)
		{
			if(this.change != null)
			{
				for(int i = 0; i < this.change.Length; i++)
				{
					this.change[i].Change(call);
				}
			}
		}
	}

	/// <summary>
	/// Object variables of a game object: local to the object, or shared by an object ID.
	/// </summary>
	public class ObjectVariableSetting : BaseData
	{
		[EditorHelp("Local Variables", "The variables are local to the game object.\nIf disabled, variables are shared by the object ID.", "")]
		public bool isLocal = true;

		[EditorHelp("Object ID", "The ID shared by game objects using the same variables.", "")]
		[EditorCondition("isLocal", false)]
		[EditorEndCondition]
		public string objectID = "";

		private static Dictionary<string, VariableHandler> shared = new Dictionary<string, VariableHandler>();

		public ObjectVariableSetting()
		{
		}

		/// <summary>
		/// Adds an object variables component to the game object (or returns the one it has).
		/// </summary>
		public virtual ObjectVariablesComponent AddComponent(UnityEngine.GameObject gameObject)
		{
			if(gameObject == null)
			{
				return null;
			}
			ObjectVariablesComponent component = gameObject.GetComponent<ObjectVariablesComponent>();
			if(component == null)
			{
				component = gameObject.AddComponent<ObjectVariablesComponent>();
			}
			return component;
		}

		/// <summary>
		/// The handler of the object: a new one for local variables, the shared one of the object ID.
		/// </summary>
		public virtual VariableHandler GetHandler()
		{
			if(this.isLocal)
			{
				return new VariableHandler();
			}
			VariableHandler handler;
			if(!ObjectVariableSetting.shared.TryGetValue(this.objectID, out handler))
			{
				handler = new VariableHandler();
				ObjectVariableSetting.shared.Add(this.objectID, handler);
			}
			return handler;
		}
	}

	/// <summary>
	/// Base of sorting by a variable of the sorted variable sources.
	/// </summary>
	public abstract class BaseVariableSorter : IComparer<object>
	{
		protected string key;

		protected bool inverse;

		public BaseVariableSorter(string key, bool inverse)
		{
			this.key = key;
			this.inverse = inverse;
		}

		/// <summary>
		/// Compares the variables of two variable sources (or variable handlers); ones without variables come last.
		/// </summary>
		public int Compare(object x, object y)
		{
			VariableHandler a = x as VariableHandler != null ? (VariableHandler)x : VariableTool.GetHandler(x as IVariableSource);
			VariableHandler b = y as VariableHandler != null ? (VariableHandler)y : VariableTool.GetHandler(y as IVariableSource);
			int result;
			if(a == null || b == null)
			{
				result = (a == null ? 1 : 0) - (b == null ? 1 : 0);
			}
			else
			{
				result = this.Compare(a, b);
			}
			return this.inverse ? -result : result;
		}

		protected abstract int Compare(VariableHandler x, VariableHandler y);
	}

	public class BoolVariableSorter : BaseVariableSorter
	{
		public BoolVariableSorter(string key, bool inverse) : base(key, inverse)
		{
		}

		protected override int Compare(VariableHandler x, VariableHandler y)
		{
			return y.GetBool(this.key).CompareTo(x.GetBool(this.key));
		}
	}

	public class IntVariableSorter : BaseVariableSorter
	{
		public IntVariableSorter(string key, bool inverse) : base(key, inverse)
		{
		}

		protected override int Compare(VariableHandler x, VariableHandler y)
		{
			return x.GetInt(this.key).CompareTo(y.GetInt(this.key));
		}
	}

	public class FloatVariableSorter : BaseVariableSorter
	{
		public FloatVariableSorter(string key, bool inverse) : base(key, inverse)
		{
		}

		protected override int Compare(VariableHandler x, VariableHandler y)
		{
			return x.GetFloat(this.key).CompareTo(y.GetFloat(this.key));
		}
	}

	public class StringVariableSorter : BaseVariableSorter
	{
		public StringVariableSorter(string key, bool inverse) : base(key, inverse)
		{
		}

		protected override int Compare(VariableHandler x, VariableHandler y)
		{
			return string.Compare(x.GetString(this.key), y.GetString(this.key), StringComparison.Ordinal);
		}
	}

	/// <summary>
	/// Sorts by an ID (e.g. of data in a list).
	/// </summary>
	public class IDSorter<T> : IComparer<T> where T : BaseIndexData
	{
		protected bool inverse;

		public IDSorter(bool inverse)
		{
			this.inverse = inverse;
		}

		public int Compare(T x, T y)
		{
			int result = (x != null ? x.ID : -1).CompareTo(y != null ? y.ID : -1);
			return this.inverse ? -result : result;
		}
	}
}
