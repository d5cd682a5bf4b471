/*
 * Holds a component name and a scope and, given a game object, switches the matching components
 * off. DisableComponent picks one of two lookup paths from the scope: single scopes resolve at
 * most one component, while the other scopes resolve an array. Each component found is passed to
 * ComponentHelper.EnableComponent with false.
 */
using System;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Disable component settings that are used to disable UI components based on different conditions.
	/// </summary>
	public class DisableComponentSettings : BaseData
	{
		[EditorHelp("Component Name", "The name of the component that will be disabled.", "")]
		[EditorWidth(true)]
		[EditorReflectionField(EditorReflectionFieldType.Component, typeof(Component))]
		[EditorElseCondition]
		public string componentName = "";
	
		/// <summary>
		/// ComponentHelper.IsSingleScope on this value decides which lookup branch DisableComponent
		/// runs, so changing the scope can change the path as well as the search range.
		/// </summary>
		[EditorHelp("Scope", "Select the scope of components that will be used:\n"
			+ "- Single: A single component attached to the game object.\n"
			+ "- In Children: A single component attached to the game object or any child object.\n"
			+ "- In Parent: A single component attached to the game object or any parent object.\n"
			+ "- From Root: A single component attached to the game object's root or any child object (from the root).\n"
			+ "- All: All components attached to the game object.\n"
			+ "- All In Children: All components attached to the game object and child objects.\n"
			+ "- All In Parent: All components attached to the game object and parent objects.\n"
			+ "- All From Root: All components attached to the game object's root and child objects (from the root).",
			"")]
		public ComponentScope scope = ComponentScope.AllInChildren;
	
	
		/// <summary>
		/// Disable the defined component on the game object.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		public virtual void DisableComponent(GameObject gameObject)
		{
			if (ComponentHelper.IsSingleScope(this.scope))
			{
				Component c = ComponentHelper.GetSingle(gameObject, scope, componentName);
			
				// A null result means nothing matched, and the method then returns without
				// changing anything.
				if (c != null)
				{
					ComponentHelper.EnableComponent(c, false);
				}
			}
			else
			{
				Component[] list = ComponentHelper.GetAll(gameObject, scope, componentName);
			
				// Both the array and each of its entries are checked for null, so a missing result
				// or empty slots are skipped instead of being passed to EnableComponent.
				if (list != null)
				{
					for (int i = 0; i < list.Length; i++)
					{
						if (list[i] != null)
						{
							ComponentHelper.EnableComponent(list[i], false);
						}
					}
				}
			}
		}
	}
}
