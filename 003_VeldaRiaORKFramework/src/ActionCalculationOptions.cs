using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle action calculation options.
	/// </summary>
	public class ActionCalculationOptions : BaseData
	{
		/// <summary>
		/// Play animations.
		/// </summary>
		[EditorHelp ("Animate Target", "Automatically play an animation according to the result of " +
			"the battle action calculation (e.g. damage, evade, etc.).\n" +
			"The action's damage type defines which animation types will be played.\n" +
			"The combatant's animation settings define which animation is played for the animation type.", "")]
		public bool animate = true;

		/// <summary>
		/// Use target changes.
		/// </summary>
		[EditorHelp("Use Target Changes", "Select if target changes will be used (abilities, items):\n" +
			"- All: Uses all target changes.\n" +
			"- One: Uses only a defined target change (e.g. 1st defined).\n" +
			"- None: Doesn't use target changes.")]
		public UseTargetChanges useTargetChanges = UseTargetChanges.All;
		
		/// <summary>
		/// The target change index.
		/// </summary>
		[EditorHelp("Target Change Index", "Define the index of the target change that will be used.\n" +
			"E.g. index 0 is the 1st target change, index 1 the 2nd target change, etc.")]
		[EditorIndent]
		[EditorLimit (0)]
		[EditorCondition ("useTargetChanges", UseTargetChanges.One)]
		[EditorEndCondition]
		public int targetChangeIndex = 0;

		/// <summary>
		/// Use user changes.
		/// </summary>
		[EditorHelp("Use User Changes", "Use the user changes of an ability or item.\n" +
			"If disabled, the user changes will not be used.\n" +
			"This doesn't affect use costs.")]
		public bool useUserChanges = true;
	}
}
