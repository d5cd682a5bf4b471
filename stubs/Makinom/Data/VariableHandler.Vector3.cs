// Stand-in for the base framework (VeldaRia.Makinom): the Vector3 variables of the variable handler.
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	public partial class VariableHandler
	{
		protected Dictionary<string, Vector3> vector3Variables = new Dictionary<string, Vector3>();

		protected Dictionary<string, List<Vector3>> vector3Lists = new Dictionary<string, List<Vector3>>();

		public event NotifyVariableChanged Vector3Changed;

		public event NotifyVariableListChanged Vector3ListChanged;

		public virtual void Set(string key, Vector3 value)
		{
			this.vector3Variables[key] = value;
			this.FireChanged(this.Vector3Changed, key);
		}

		/// <summary>
		/// The Vector3 variable, or Vector3.zero if it isn't set.
		/// </summary>
		public virtual Vector3 GetVector3(string key)
		{
			Vector3 value;
			return key != null && this.vector3Variables.TryGetValue(key, out value) ? value : Vector3.zero;
		}

		public virtual bool ContainsVector3(string key)
		{
			return key != null && this.vector3Variables.ContainsKey(key);
		}

		public virtual List<Vector3> GetVector3List(string key)
		{
			return VariableHandler.GetList(this.vector3Lists, key, true);
		}

		public virtual void AddToList(string key, Vector3 value)
		{
			List<Vector3> list = this.GetVector3List(key);
			list.Add(value);
			this.FireListChanged(this.Vector3ListChanged, key, list.Count - 1);
		}

		protected virtual bool IsVector3Empty
		{
			get { return this.vector3Variables.Count == 0 && this.vector3Lists.Count == 0; }
		}

		protected virtual void RemoveVector3(string key)
		{
			this.vector3Variables.Remove(key);
			this.vector3Lists.Remove(key);
		}

		protected virtual void ClearVector3()
		{
			this.vector3Variables.Clear();
			this.vector3Lists.Clear();
		}

		protected virtual bool IsVector3Equal(VariableHandler other)
		{
			return VariableHandler.SameEntries(this.vector3Variables, other.vector3Variables) &&
				VariableHandler.SameLists(this.vector3Lists, other.vector3Lists);
		}

		/// <summary>
		/// Vectors are saved as float arrays (x, y, z).
		/// </summary>
		protected virtual void SaveVector3(DataObject data)
		{
			DataObject single = new DataObject();
			foreach(KeyValuePair<string, Vector3> pair in this.vector3Variables)
			{
				single.Set(pair.Key, new float[] { pair.Value.x, pair.Value.y, pair.Value.z });
			}
			data.Set("vector3", single);
			DataObject lists = new DataObject();
			foreach(KeyValuePair<string, List<Vector3>> pair in this.vector3Lists)
			{
				float[] values = new float[pair.Value.Count * 3];
				for(int i = 0; i < pair.Value.Count; i++)
				{
					values[i * 3] = pair.Value[i].x;
					values[i * 3 + 1] = pair.Value[i].y;
					values[i * 3 + 2] = pair.Value[i].z;
				}
				lists.Set(pair.Key, values);
			}
			data.Set("vector3List", lists);
		}

		protected virtual void LoadVector3(DataObject data)
		{
			DataObject single = data.GetFile("vector3");
			if(single != null)
			{
				foreach(string key in single.Keys)
				{
					float[] values = null;
					if(single.Get(key, ref values) && values != null && values.Length >= 3)
					{
						this.vector3Variables[key] = new Vector3(values[0], values[1], values[2]);
					}
				}
			}
			DataObject lists = data.GetFile("vector3List");
			if(lists != null)
			{
				foreach(string key in lists.Keys)
				{
					float[] values = null;
					if(lists.Get(key, ref values) && values != null)
					{
						List<Vector3> list = new List<Vector3>();
						for(int i = 0; i + 2 < values.Length; i += 3)
						{
							list.Add(new Vector3(values[i], values[i + 1], values[i + 2]));
						}
						this.vector3Lists[key] = list;
					}
				}
			}
		}
	}
}
