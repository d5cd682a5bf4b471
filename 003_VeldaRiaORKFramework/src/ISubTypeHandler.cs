using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface for sub type handler: what the menu type lists ask of a type source
	/// (the types, the sub-types of a parent type, and whether a type is present).
	/// </summary>
	public interface ISubTypeHandler<T, V> where T : MakinomGenericAsset<V> 
		where V : BaseSubTypeData<T, V>, new()
	{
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
		bool HasType(bool checkParent, V type, bool checkNewContent = false);
	}
}
