using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface for sub type handler.
	/// </summary>
	public interface ISubTypeHandler<T, V> where T : MakinomGenericAsset<V> 
		where V : BaseSubTypeData<T, V>, new()
	{
		/// <summary>
		/// Clear the sub type list.
		/// </summary>
		void Clear();
		
		/// <summary>
		/// Add the specified type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		void Add(T type);

		/// <summary>
		/// Add the specified type.
		/// </summary>
		/// <param name="type">Type.</param>
		void Add(V type);
		
		/// <summary>
		/// Check if the sub type list contains the given type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		/// <returns><c>true</c>, if has type, <c>false</c> otherwise.</returns>
		bool Contains(T type);

		/// <summary>
		/// Check if the sub type list contains the given type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		/// <returns><c>true</c>, if has type, <c>false</c> otherwise.</returns>
		bool Contains(V type);
		
		/// <summary>
		/// Add a new type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		void AddNew(T type);

		/// <summary>
		/// Add a new type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		void AddNew(V type);
		
		/// <summary>
		/// Check if the sub type list contains the given type as a new type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		/// <returns><c>true</c>, if has new type, <c>false</c> otherwise.</returns>
		bool ContainsNew(T type);

		/// <summary>
		/// Check if the sub type list contains the given type as a new type.
		/// </summary>
		/// <param name="type">Sub-type.</param>
		/// <returns><c>true</c>, if has new type, <c>false</c> otherwise.</returns>
		bool ContainsNew(V type);

		/// <summary>
		/// The list of sub types.
		/// </summary>
		/// <value>The types.</value>
		List<V> Types
		{
			get;
		}
		
		/// <summary>
		/// The list of sub types that will be added as new types.
		/// </summary>
		/// <value>The new types.</value>
		List<V> NewTypes
		{
			get;
		}
		
		/// <summary>
		/// Gets a list of all sub-types.
		/// </summary>
		/// <returns>A list of all sub-types.</returns>
		List<V> GetTypes();
		
		/// <summary>
		/// Gets a list of all sub-types of the given parent type.
		/// </summary>
		/// <returns>A list of all sub-types of the given parent type.</returns>
		/// <param name="parentType">Parent type.</param>
		List<V> GetTypes(V parentType);
		
		/// <summary>
		/// Check if the list has a sub-type.
		/// </summary>
		/// <param name="checkParent">If set to <c>true</c> check the sub-types of the sub-types.</param>
		/// <param name="type">The sub-type to search for.</param>
		/// <param name="checkNewContent">Check the new sub-type list instead.</param>
		/// <returns><c>true</c>, if has type, <c>false</c> otherwise.</returns>
		bool HasType(bool checkParent, V type, bool checkNewContent);
		
		/// <summary>
		/// Check for sub-types that were added as new contents.
		/// </summary>
		/// <param name="checkParent">If set to <c>true</c> check the sub-types of the sub-types.</param>
		/// <param name="types">List of som sub-types to check for.</param>
		/// <returns><c>true</c>, if new types, <c>false</c> otherwise.</returns>
		bool HasNewTypes(bool checkParent, List<V> types);
		
		/// <summary>
		/// Check for sub-types that were added as new contents.
		/// </summary>
		/// <param name="checkParent">If set to <c>true</c> check the sub-types of the sub-types.</param>
		/// <param name="types">List of som sub-types to check for.</param>
		/// <returns><c>true</c>, if new types, <c>false</c> otherwise.</returns>
		bool HasNewTypes(bool checkParent, List<BaseLanguageData> types);
	}
}
