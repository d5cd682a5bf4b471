/*
 * Stores a combatant's object variable options: whether to attach object variables, their setup,
 * and whether descriptions and custom content read text codes from them instead of from global
 * variables.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	public class CombatantObjectVariableSetting : BaseData
	{
		[EditorHelp("Use Object Variables", "Automatically adds an 'Object Variables' component to the combatant's game object.\nObject variables are used to bind variables to game objects in the scene.", "")]
		public bool useObjectVariables = false;

		/// <summary>
		/// Has no field initializer and the constructor sets nothing, so it may be null until
		/// filled elsewhere.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("useObjectVariables", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ObjectVariableSetting objectVariables;

		[EditorHelp("Use In Description", "Replace variable text codes in the description with the combatant's object variables.\nIf disabled, the description will use global variables.", "")]
		public bool useObjectVariableDescription = false;

		[EditorHelp("Use In Custom Content", "Replace variable text codes in the custom content with the combatant's object variables.\nIf disabled, the custom content will use global variables.", "")]
		public bool useObjectVariableCustomContent = false;



		public CombatantObjectVariableSetting()
		{
		}
	}
}
