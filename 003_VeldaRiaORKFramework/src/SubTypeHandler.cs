using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Sub type handler. (Handles the parent-child categories)
	/// </summary>
	public class SubTypeHandler<T, V> : ISubTypeHandler<T, V> 
		where T : MakinomGenericAsset<V> 
		where V : BaseSubTypeData<T, V>, new()
	{
		#region Variables Declaration
		protected Notify checkListUpdate;
		protected List<V> types = new List<V>();
		protected List<V> newTypes = new List<V>();
		#endregion

		public SubTypeHandler(Notify checkListUpdate)
		{
			this.checkListUpdate = checkListUpdate;
		}

		/// <summary>
		/// Clear the sub type list.
		/// </summary>
		public virtual void Clear()
		{
			this.types.Clear();
			this.newTypes.Clear();
		}
		
		/// <summary>
		/// Add the specified type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		public virtual void Add(T type)
		{
			// Null assets are ignored; the asset overload never stores null.
			if (type != null && !this.types.Contains(type.Settings))
			{
				this.types.Add(type.Settings);
			}
		}

		/// <summary>
		/// Add the specified type.
		/// </summary>
		/// <param name="type">Type.</param>
		public virtual void Add(V type)
		{
			// A null V is not rejected here, so null can enter the list once.
			if (!this.types.Contains(type))
			{
				this.types.Add(type);
			}
		}
		
		/// <summary>
		/// Check if the sub type list contains the given type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		/// <returns><c>true</c>, if has type, <c>false</c> otherwise.</returns>
		public virtual bool Contains(T type)
		{
			return type != null && this.types.Contains(type.Settings);
		}

		/// <summary>
		/// Check if the sub type list contains the given type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		/// <returns><c>true</c>, if has type, <c>false</c> otherwise.</returns>
		public virtual bool Contains(V type)
		{
			return this.types.Contains(type);
		}
		
		/// <summary>
		/// Add a new type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		public virtual void AddNew(T type)
		{
			if (type != null && !this.newTypes.Contains(type.Settings))
			{
				this.newTypes.Add(type.Settings);
			}
		}

		/// <summary>
		/// Add a new type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		public virtual void AddNew(V type)
		{
			if (!this.newTypes.Contains(type))
			{
				this.newTypes.Add(type);
			}
		}
		
		/// <summary>
		/// Check if the sub type list contains the given type as a new type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		/// <returns><c>true</c>, if has new type, <c>false</c> otherwise.</returns>
		public virtual bool ContainsNew(T type)
		{
			return type != null && this.newTypes.Contains(type.Settings);
		}

		/// <summary>
		/// Check if the sub type list contains the given type as a new type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		/// <returns><c>true</c>, if has new type, <c>false</c> otherwise.</returns>
		public virtual bool ContainsNew(V type)
		{
			return this.newTypes.Contains(type);
		}
		
		/// <summary>
		/// The list of sub types.
		/// </summary>
		/// <value>The types.</value>
		public virtual List<V> Types
		{
			get
			{
				return this.types;
			}
		}
		
		/// <summary>
		/// The list of sub types that will be added as new types.
		/// </summary>
		/// <value>The new types.</value>
		public virtual List<V> NewTypes
		{
			get
			{
				return this.newTypes;
			}
		}

		/// <summary>
		/// Gets a list of all sub-types.
		/// </summary>
		/// <returns>A list of all sub-types.</returns>
		public virtual List<V> GetTypes()
		{
			// Refresh before reading so the copy reflects current data.
			if (this.checkListUpdate != null)
			{
				this.checkListUpdate();
			}
	        // Duplicates are removed again for safety; the result is a new list that callers may
	        // change.
	        var list = new List<V>();
			for (int i = 0; i < this.types.Count; ++i)
			{
				if (!list.Contains(this.types[i]))
				{
					list.Add(this.types[i]);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Gets a list of all sub-types of the given parent type.
		/// </summary>
		/// <returns>A list of all sub-types of the given parent type.</returns>
		/// <param name="parentType">Parent type.</param>
		public virtual List<V> GetTypes(V parentType)
		{
			if (this.checkListUpdate != null)
			{
				this.checkListUpdate();
			}
	        var list = new List<V>();
			for (int i = 0; i < this.types.Count; ++i)
			{
				// Each type adds itself or its children for the given parent into the shared list;
				// null entries are skipped.
				if (this.types[i] != null) this.types[i].AddTypeToList(parentType, ref list);
			}
			return list;
		}
		
		/// <summary>
		/// Check if the list has a sub-type.
		/// </summary>
		/// <param name="checkParent">If set to <c>true</c> check the sub-types of the sub-types.</param>
		/// <param name="type">The sub-type to search for.</param>
		/// <param name="checkNewContent">Check the new sub-type list instead.</param>
		/// <returns><c>true</c>, if has type, <c>false</c> otherwise.</returns>
		public virtual bool HasType(bool checkParent, V type, bool checkNewContent)
		{
			if (this.checkListUpdate != null)
			{
				this.checkListUpdate();
			}
			return CheckType(checkParent, type, checkNewContent ? this.newTypes : this.types);
		}
		
		/// <summary>
		/// Check for sub-types that were added as new contents.
		/// </summary>
		/// <param name="checkParent">If set to <c>true</c> check the sub-types of the sub-types.</param>
		/// <param name="types">List of som sub-types to check for.</param>
		/// <returns><c>true</c>, if new types, <c>false</c> otherwise.</returns>
		public virtual bool HasNewTypes(bool checkParent, List<V> types)
		{
			if (this.checkListUpdate != null)
			{
				this.checkListUpdate();
			}
			// An empty new list returns false at once without walking the given types.
			if (this.newTypes.Count > 0)
			{
				for (int i = 0; i < types.Count; ++i)
				{
					// HasType refreshes again per entry, so the callback may run many times per
					// call.
					if (types[i] != null && HasType(checkParent, types[i], true))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Check for sub-types that were added as new contents.
		/// </summary>
		/// <param name="checkParent">If set to <c>true</c> check the sub-types of the sub-types.</param>
		/// <param name="types">List of som sub-types to check for.</param>
		/// <returns><c>true</c>, if new types, <c>false</c> otherwise.</returns>
		public virtual bool HasNewTypes(bool checkParent, List<BaseLanguageData> types)
		{
			if (this.checkListUpdate != null)
			{
				this.checkListUpdate();
			}
			if (this.newTypes.Count > 0)
			{
				for (int i = 0; i < types.Count; ++i)
				{
					// Entries that are not V turn into null and are skipped.
					var type = types[i] as V;
					if (type != null && HasType(checkParent, type, true))
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Check the given type in the type list.
		/// </summary>
		/// <returns><c>true</c>, if found, <c>false</c> otherwise.</returns>
		/// <param name="checkParent">Check the sub-types of the sub-types.</param>
		/// <param name="type">Type.</param>
		/// <param name="list">List.</param>
		protected virtual bool CheckType(bool checkParent, V type, List<V> list)
		{
	        // Remembers entries already checked so a type listed twice is only checked once for
	        // ancestry.
	        var checkedParents = new HashSet<V>();
			for (int i = 0; i < list.Count; ++i)
			{
				// Direct reference match ends the search before any ancestry walk.
				if (list[i] == type)
				{
					return true;
				}

				// recursive check in type if it's a sub-type of the given type
				if (checkParent && list[i] != null && !checkedParents.Contains(list[i]))
				{
	                // The entry counts when it lies below the searched type in the parent chain.
	                if (list[i].IsSubTypeOf(type))
	                {
	                	return true;
	                } 
	                else
	                {
	                	checkedParents.Add(list[i]);
	                }
				}
			}
			return false;
		}
	}
}
